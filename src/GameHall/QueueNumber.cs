// Project's own (missing from the first commit), written from its caller MahjongGameBase:
// panel depths by rank, passed to UILoading.Show(key, depth).
namespace GameHall
{
	public static class QueueNumber
	{
		public const int Twelfth = 12;
	}
}
