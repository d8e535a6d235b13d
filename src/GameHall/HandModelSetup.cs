// Project's own (missing from the first commit), written from its caller MahjongGameBase:
// names of the hand and tile models under the game scene, handed to PlayerProxy.InitModels.
namespace GameHall
{
	public static class HandModelSetup
	{
		public const string LEFT_MODEL_NAME = "left_hand";
		public const string RIGHT_MODEL_NAME = "right_hand";
		public const string MJ_MODEL_NAME = "mahjong";
		public const string HAND_MODEL_NAME = "hand";
	}
}
