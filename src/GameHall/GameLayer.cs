// Project's own (missing from the first commit), written from its caller MahjongGameBase:
// the Unity layer of the game scene's 3D objects, the layer 8 that DeskView and DeskPlayerInfoView
// give to the desk objects.
namespace GameHall
{
	public enum GameLayer
	{
		GameObject = 8,
	}
}
