// Project's own (missing from the first commit), written from its caller JzdDeskProxy:
// the TableSite.g_end_action value of "leave after this hand" (GameClient.SetExitAfterPartEnd sends 3).
namespace JzdBar
{
    public static class BsGameCore
    {
        public static class ROOM_END_ACTION
        {
            public const int ROOM_END_ACTION_DF_LOGOUT = 3;
        }
    }
}
