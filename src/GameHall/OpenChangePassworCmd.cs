/*
 * Chooses how to start a password change from the player's state. A bound phone opens the password
 * view directly. Otherwise, an empty user name from the game client brings up an alert whose
 * action shows the login view, and a known name brings up a two-button alert that offers the
 * binding view through GotoBinding.
 */
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenChangePassworCmd : SimpleCommand
    {
        public OpenChangePassworCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            this.ChangePwd();
        }

        private void ChangePwd()
        {
            PlayerProxy proxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
            // IsBindingPhone is checked first, so a bound player never reaches the user-name
            // check.
            if (proxy.MyInfo.IsBindingPhone)
            {
                this.SendNotification("GetPasswardMediatorshow");
            }
            else if (string.IsNullOrEmpty(XDataMessage.m_GameClient.GetMyUserName()))
            {
                this.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("200082"), TextManager.Instance.GetByID("130078"), new System.Action(this.GoToLogin)));
            }
            else
            {
                // The buttons are coloured red for CloseAlert and green for GotoBinding, in that
                // order.
                this.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("200082"), TextManager.Instance.GetByID("200083"), TextManager.Instance.GetByID("200084"), TextManager.Instance.GetByID("200085"), new System.Action(this.CloseAlert), new System.Action(this.GotoBinding), BtnColor.red, BtnColor.green, false));
            }
        }

        private void GoToLogin()
        {
            this.SendNotification("LoginMediatorshow");
        }

        private void CloseAlert()
        {
        }

        private void GotoBinding()
        {
            this.SendNotification("BindingNumMediatorshow binding");
        }
    }
}
