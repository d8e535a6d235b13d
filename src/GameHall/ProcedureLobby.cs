/*
 * Lobby procedure state that keeps the base no-op activation hooks.
 */
namespace GameHall
{
    public class ProcedureLobby : ClientProcedure
    {
        public ProcedureLobby()
        {
        }
    }
}
