/*
 * Main procedure state; activating does nothing, and deactivating defers to the base no-op hook.
 */
namespace GameHall
{
    public class ProcedureMain : ClientProcedure
    {
        public ProcedureMain()
        {
        }

        public override void OnActive()
        {            
        }

        public override void OnUnActive()
        {
            base.OnUnActive();
        }
    }
}
