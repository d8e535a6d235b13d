/*
 * Sends the body list to the support server as a phone-number check and drives the
 * password-recovery view from the result. On '1' the view moves to its finish step; any other
 * result hides it and shows the reply text in an alert. The "confirm code" mask is released before
 * either branch.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

namespace GameHall
{
    public class ConfirmCodeCmd : SimpleCommand
    {
        public ConfirmCodeCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            List<string> supportMsgParamList = (List<string>) notification.Body;
            SupportConnect.SendToSupportServer(DataCommand.PhoneNumCheck, supportMsgParamList, new SupportConnCallBack(this.CallBack));
            UIMask.Instance.Lock("confirm code", 40);
            UILoading.Instance.Show("confirm code");
        }

        private void CallBack(char ch, string str)
        {
            UIMask.Instance.UnLock("confirm code");
            UILoading.Instance.Hide("confirm code");
            if (ch.Equals('1'))
            {
                this.SendNotification("GetPassworldMediatorfinish");
            }
            else
            {
                this.SendNotification("GetPassworldMediatorhide");
                this.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), str));
            }
        }
    }
}
