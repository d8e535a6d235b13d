/*
 * Shows the tickets view by sending "TicketsMediatorshow"; the notification body is not used.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenTicketCmd : SimpleCommand
    {
        public OpenTicketCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            SendNotification("TicketsMediatorshow");
        }
    }
}
