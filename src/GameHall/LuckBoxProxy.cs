/*
 * Holds the last luck-box award amount and award type. LuckBoxCmd stores them when the box effect
 * starts, and LuckBoxView reads the amount to fill in the reward label.
 */
using PureMVC.Patterns;
using System.Runtime.CompilerServices;

namespace GameHall
{
public class LuckBoxProxy : Proxy
{
    private int finalAward;
    public const string NAME = "LuckBoxProxy";
    private int _awardType;

    public LuckBoxProxy() : base("LuckBoxProxy")
    {
    }

    public int FinalAward
    {
        get
        {
            return this.finalAward;
        }
        set
        {
            this.finalAward = value;
        }
    }

    public int AwardType
    {
        get
        {
            return this._awardType;
        }
        set
        {
            this._awardType = value;
        }
    }
}
}
