// Project's own (missing from the first commit), written from its caller MahjongGameBase:
// keys under which a game holds the loading sign and the input mask; the same keys are used as
// literals by MahjongChampionshipGame, GameMenuView and the other games ("recoverygame" ...).
namespace GameHall
{
	public static class UILoadingBtn
	{
		public const string GAMEBASE_LOADASSETS = "gamebase loadassets";
		public const string RECOVERYGAME = "recoverygame";
		public const string EXIT_GAME_TABLE = "exitgametable";
	}
}
