/*
 * Shows the ID verification view by sending "IDVersificationMediatorshow", the view that
 * ConfirmIDCmd later hides and destroys.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenIDVerificationCmd : SimpleCommand
    {
        public OpenIDVerificationCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            SendNotification("IDVersificationMediatorshow");
        }
    }
}
