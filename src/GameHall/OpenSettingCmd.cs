/*
 * Sends "LoginMediatorshow", so running this command opens the login view; the notification body
 * is ignored.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenSettingCmd : SimpleCommand
    {
        public OpenSettingCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            this.SendNotification("LoginMediatorshow");
        }
    }
}
