// Project's own (missing from the first commit), written from its caller MahjongGameBase:
// ids of the texts (TextManager.GetByID) that the loading sign shows, the same ids that the other
// games pass for the same moments.
namespace GameHall
{
	public static class ResourceSetting
	{
		public const string LOADING_GAMECONFIG = "230006";
		public const string Recovering_Game = "230005";
	}
}
