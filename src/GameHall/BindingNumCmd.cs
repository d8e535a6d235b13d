/*
 * Sends a number-binding request to the support server and forwards the reply to the binding view.
 * The body is a string pair whose Key is kept as _num and sent with Value after the literal "3".
 * The screen stays masked under the "binding num" key until CallBack releases it.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

namespace GameHall
{
    public class BindingNumCmd : SimpleCommand
    {
        private string _num;

        public BindingNumCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            KeyValuePair<string, string> body = (KeyValuePair<string, string>) notification.Body;
            List<string> supportMsgParamList = new List<string> { "3", body.Key, body.Value };
            this._num = body.Key;
            SupportConnect.SendToSupportServer(DataCommand.Binding, supportMsgParamList, new SupportConnCallBack(this.CallBack));
            UIMask.Instance.Lock("binding num", 30);
            UILoading.Instance.Show("binding num");
        }

        private void CallBack(char ch, string str)
        {
            UIMask.Instance.UnLock("binding num");
            UILoading.Instance.Hide("binding num");
            // The reply is joined as result char, '|', text, so '1' with "ok" becomes "1|ok";
            // ChangeNameCmd joins with ',' instead.
            string sendbody = ch + "|" + str;
            this.SendNotification("BindingNumMediatordealcallback", sendbody);
        }
    }
}
