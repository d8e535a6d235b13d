/*
 * Asks the support server to change the nickname to the string body, sending that string as both
 * parameters. The screen stays masked under "change name" until the reply is forwarded to the
 * change-name view.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

namespace GameHall
{
    public class ChangeNameCmd : SimpleCommand
    {
        public ChangeNameCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            string str = (string) notification.Body;
            List<string> supportMsgParamList = new List<string> { str, str };
            SupportConnect.SendToSupportServer(DataCommand.NewNick, supportMsgParamList, new SupportConnCallBack(this.CallBack));
            UIMask.Instance.Lock("change name", 30);
            UILoading.Instance.Show("change name");
        }

        private void CallBack(char ch, string str)
        {
            UIMask.Instance.UnLock("change name");
            UILoading.Instance.Hide("change name");
            // Result and text are joined with a comma, so '0' with "taken" becomes "0,taken".
            string sendbody = ch + "," + str;
            this.SendNotification("ChangeNameMediatordealcallback", sendbody);
        }
    }
}
