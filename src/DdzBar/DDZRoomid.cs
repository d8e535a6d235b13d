// Project's own (missing from the first commit), written from its caller DdzDeskView.UpdateZuodian:
// rooms with an id up to DDZ_ROOM_BELOW get the first cushion, as in JzdDeskView (room_id <= 2).
namespace DdzBar
{
    public enum DDZRoomid
    {
        DDZ_ROOM_BELOW = 2,
    }
}
