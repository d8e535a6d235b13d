using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenRechargeCmd : SimpleCommand
    {
        public OpenRechargeCmd()
        {
        }

        /// <summary>
        /// Does nothing when executed.
        /// </summary>
        public override void Execute(INotification notification)
        {
        }
    }
}
