/*
 * Sends the "open store" notification with the integer -1 as its body, ignoring its own
 * notification.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenRechargeCmd : SimpleCommand
    {
        public OpenRechargeCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            SendNotification("open store", -1);
        }
    }
}
