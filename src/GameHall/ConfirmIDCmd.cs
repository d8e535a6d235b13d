/*
 * Submits an ID check to the support server with the body list and masks the screen under "confirm
 * id" until the reply. The verification view is hidden on every reply. On '0' the reply is shown
 * as an alert. On '1' field 1 of the comma-separated reply is stored as the player's IDCard, the
 * user-info view is refreshed, and a success alert appears whose action destroys the verification
 * view.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

namespace GameHall
{
    public class ConfirmIDCmd : SimpleCommand
    {
        public ConfirmIDCmd()
        {
        }

        public override void Execute(INotification notification)
        {
			List<string> supportMsgParamList = (List<string>) notification.Body;
			UIMask.Instance.Lock("confirm id", 30);
            UILoading.Instance.Show("confirm id");
            SupportConnect.SendToSupportServer(DataCommand.CheckIDNo, supportMsgParamList, new SupportConnCallBack(this.CallBack));
        }

        private void CallBack(char ch, string str)
        {
			UIMask.Instance.UnLock("confirm id");
            UILoading.Instance.Hide("confirm id");
            this.SendNotification("IDVersificationMediatorhide");
            // Replies other than '0' and '1' only unmask and hide the view.
            if (ch == '0')
            {
                this.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), str));
            }
            else if (ch == '1')
            {
                // On '1' the reply needs at least two fields; "x,123" stores "123".
                string[] strArray = str.Split(new char[] { ',' });
                PlayerProxy proxy = (PlayerProxy) Facade.RetrieveProxy("PlayerProxy");
                proxy.MyInfo.IDCard = strArray[1];
                this.SendNotification("UserInfoMediatorupdate role info");
                this.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("200071"), new System.Action(this.CloseIDVerification)));
            }
        }

        private void CloseIDVerification()
        {
            this.SendNotification("IDVersificationMediatordestroy");
        }
    }
}
