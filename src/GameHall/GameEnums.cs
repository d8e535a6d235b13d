/*
 * Declares plain enums for device type, message kind, mahjong play actions, seat position, player
 * state, share target and shown meld type.
 */
namespace GameHall
{
    /// <summary>
    /// Starts at 1, so default(MobileType), which is 0, is no named member.
    /// </summary>
    public enum MobileType
    {
        iPad = 1,
        iPhone4 = 2,
        iPhone5_android = 3,
    }

    public enum MsgType
    {
        Nomal,
        BroadCast,
        OutTime,
    }

    public enum PersonSex
    {
        Man,
        Women,
    }

    public enum PlayActionType
    {
        Play,
        Peng,
        Minggang,
        Angang,
        Zuan,
        Bian,
        Za,
        MingGangZa,
        AnGangZa,
        Hu,
        ZiMo,
        Ting,
        Cancel,
    }

    public enum PlayerSite
    {
        MySite,
        Right,
        Opposite,
        Left,
    }

    public enum PlayerState
    {
        Normal,
        Escape,
        NoMsg,
        Dropped,
        Break,
        /// <summary>
        /// Normal to Break take 0 to 4, and Seat to Computer are pinned at 10 to 14, leaving 5 to 9
        /// unused.
        /// </summary>
        Seat = 10,
        Ready = 11,
        Game = 12,
        GameEnd = 13,
        Computer = 14,
    }

    /// <summary>
    /// Numbers diverge from PlayActionType after Za (6): Hu is 8 here but 9 there, so a cast
    /// between the two changes the action.
    /// </summary>
    public enum SendPlayActionType
    {
        Play = 0,
        Peng = 1,
        Gang = 2,
        Zuan = 4,
        Bian = 5,
        Za = 6,
        GangZa = 7,
        Hu = 8,
        Cancel = 9,
        Ting = 10,
        HuCancel = 11,
    }

    public enum Shareobjective
    {
        NomalGameShare,
        MallShare,
        ChampGameShare,
        EveryDayShare,
        GetAwardShare,
    }

    public enum ShowCardType
    {
        PENG,
        ZA,
        MINGGANG,
        ANGANG,
        ZAGANG,
        ZAANGANG,
        ZUAN,
        BIAN,
    }
}
