// Game-server stand-in (not the game's server): mahjong tables.
namespace GameServer
{
    public class MahjongTable : Table
    {
        protected override void StartHand() { }
        protected override void Play(string action) { }
    }
}
