/*
 * Submits a password change to the support server and reacts to its one-character result. The body
 * list is sent unchanged, with item 0 kept as code and item 1 as newPwd, so it needs at least two
 * items. On '1' the password view is destroyed, an alert offers ReLogin, and an Account built from
 * the current login name, newPwd and the reply text is sent to be saved. Any other result destroys
 * the view and shows the reply in an alert.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

namespace GameHall
{
    public class ChangePasswordCmd : SimpleCommand
    {
        private string newPwd = string.Empty;
        private string code = string.Empty;

        public ChangePasswordCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            List<string> supportMsgParamList = (List<string>) notification.Body;
            this.code = supportMsgParamList[0];
            this.newPwd = supportMsgParamList[1];
            SupportConnect.SendToSupportServer(DataCommand.ModifyPwd, supportMsgParamList, new SupportConnCallBack(this.CallBack));
            UIMask.Instance.Lock("change password", 30);
            UILoading.Instance.Show("change password");
        }

        private void CallBack(char ch, string str)
        {
            UIMask.Instance.UnLock("change password");
            UILoading.Instance.Hide("change password");
            // Only '1' counts as success; every other character takes the error branch.
            if (ch.Equals('1'))
            {
                this.SendNotification("GetPasswardMediatordestroy");
                this.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("200092"), TextManager.Instance.GetByID("200093"), TextManager.Instance.GetByID("200094"), new System.Action(this.ReLogin)));
                AccountProxy proxy = GameFacade.Instance.RetrieveProxy("AccountProxy") as AccountProxy;
                PeldaVio.Comm.LoginData loginData = proxy.LoginData;
                Account account = new Account(loginData.username, this.newPwd, str);
                this.SendNotification("save player information", account);
            }
            else
            {
                this.SendNotification("GetPasswardMediatordestroy");
                this.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("200092"), str));
            }
        }

        /// <summary>
        /// Run as the success alert's action: it restarts input under the "AlertMediator" key, then
        /// opens the re-login view.
        /// </summary>
        private void ReLogin()
        {
            InputMng.instance.Start("AlertMediator");
            this.SendNotification("openrelogin");
        }
    }
}
