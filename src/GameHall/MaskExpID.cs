// Project's own (missing from the first commit), written from its caller AwardMediator:
// depths at which a screen's extra panel locks the input mask. The award help panel sits inside
// the award view, whose own lock ("AwardMediatorshow") is at depth 12.
namespace GameHall
{
	public static class MaskExpID
	{
		public const int LOCK_ShowAwardHelp = 12;
	}
}
