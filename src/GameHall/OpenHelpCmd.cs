/*
 * Shows the help view by sending "HelpMediatorshow"; the notification body is ignored.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenHelpCmd : SimpleCommand
    {
        public OpenHelpCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            SendNotification("HelpMediatorshow");
        }
    }
}
