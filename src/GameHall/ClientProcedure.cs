/*
 * Singleton that is also the base class for procedure states. The singleton starts as its own
 * current procedure. InitProcedure must run before InitLobby or InitMain; otherwise
 * ChangeProcedure receives null and the OnActive call throws. Switching deactivates the old state,
 * then activates the new one.
 */
namespace GameHall
{
    public class ClientProcedure
    {
        private static readonly ClientProcedure _singleton = new ClientProcedure();
        public static ClientProcedure instance
        {
            get
            {
                return _singleton;
            }
        }

        private ProcedureMain _procedureMain = null;
        private ProcedureLobby _procedureLobby = null;
        /// <summary>
        /// Starts as the singleton itself, so the first switch calls the base OnUnActive, which
        /// does nothing.
        /// </summary>
        private ClientProcedure _curprocedure;

        public ClientProcedure()
        {
            _curprocedure = this;
        }

        /// <summary>
        /// 初始化所有流程
        /// </summary>
        public void InitProcedure()
        {
            if (_procedureLobby == null)
            {
                _procedureLobby = new ProcedureLobby();
            }

            if (_procedureMain == null)
            {
                _procedureMain = new ProcedureMain();
            }
        }

        /// <summary>
        /// 只改变procedure状态
        /// </summary>
        public void InitLobby()
        {
            ChangeProcedure(_procedureLobby);
        }

        /// <summary>
        /// 只改变procedure状态
        /// </summary>
        public void InitMain()
        {
            ChangeProcedure(_procedureMain);
        }

        /// <summary>
        /// 当改变procedure
        /// </summary>
        /// <param name="procedure"></param>
        private void ChangeProcedure(ClientProcedure procedure)
        {
            // Deactivation runs before the reference moves, so the outgoing state is notified
            // before the incoming one activates.
            _curprocedure.OnUnActive();
            _curprocedure = procedure;
            _curprocedure.OnActive();
        }

        public virtual void OnActive()
        {
        }

        public virtual void OnUnActive()
        {
        }

        public ClientProcedure GetCurrentProcedure()
        {
            return _curprocedure;
        }

        public ClientProcedure GetProcedureMain()
        {
            return _procedureMain;
        }

        public void EndCurrentProcedure()
        {
            // Only deactivates; _curprocedure still refers to this procedure afterwards.
            _curprocedure.OnUnActive();
        }
    }
}
