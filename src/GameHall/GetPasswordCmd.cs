/*
 * Sends the password-recovery body list to the support server as a phone-number check and handles
 * the result. On '1' it shows an alert that takes field 2 of the comma-separated reply as its text
 * argument. It also sends "save player information" with an Account made from that field and list
 * item 3. The alert's Confirm action destroys the recovery view and shows the login view. Any
 * other result destroys the view at once and shows the reply in an alert.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;
using System.Collections.Generic;

namespace GameHall
{
    public class GetPasswordCmd : SimpleCommand
    {
        /// <summary>
        /// Kept from Execute so that CallBack can still read item 3 when the reply arrives.
        /// </summary>
        public List<string> list;

        public GetPasswordCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            this.list = (List<string>) notification.Body;
            SupportConnect.SendToSupportServer(DataCommand.PhoneNumCheck, this.list, new SupportConnCallBack(this.CallBack));
            UIMask.Instance.Lock("get password", 40);
            UILoading.Instance.Show("get password");
        }

        private void CallBack(char ch, string str)
        {
            UIMask.Instance.UnLock("get password");
            UILoading.Instance.Hide("get password");
            if (ch.Equals('1'))
            {
                // The reply needs at least three fields; for "a,b,name", field 2 is "name".
                string[] strArray = str.Split(new char[] { ',' });
                this.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("220034"), TextManager.Instance.GetByID("220035", strArray[2]), TextManager.Instance.GetByID("220036"), new System.Action(this.Confirm), false));
                AccountProxy proxy = GameFacade.Instance.RetrieveProxy("AccountProxy") as AccountProxy;
                LoginData loginData = proxy.LoginData;
                // this.list[3] is used as the password, so the body list must have at least four
                // items; its MD5 is the key that a remembered login sends.
                Account account = new Account(strArray[2], this.list[3], ZXBase.getMD5String(this.list[3]));
                GameFacade.Instance.SendNotification("save player information", account);
            }
            else
            {
                this.SendNotification("GetPassworldMediatordestroy");
                this.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("220034"), str));
            }
        }

        private void Confirm()
        {
            this.SendNotification("GetPassworldMediatordestroy");
            this.SendNotification("LoginMediatorshow");
        }
    }
}
