// Game-server stand-in (not the game's server): JinHua and Showhand tables.
namespace GameServer
{
    public class StudTable : Table
    {
        public StudTable(bool showhand) { }
        protected override void StartHand() { }
        protected override void Play(string action) { }
    }
}
