/*
 * Reacts to the open step finishing by sending the notification that shows the desk view. The body
 * is ignored.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenFinishCmd : SimpleCommand
    {
        public OpenFinishCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            SendNotification("DeskMediatorshow");
        }
    }
}
