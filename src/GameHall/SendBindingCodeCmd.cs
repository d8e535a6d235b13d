/*
 * Requests a binding verification code for the phone number in the body, with a 60-second resend
 * countdown kept in BindingNumMediator.CurTime. The number is stored in the static num so that
 * CallBack can pass it on to the code view.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    public class SendBindingCodeCmd : SimpleCommand
    {
        public static string num;
        public static int CurTime = -1;

        public SendBindingCodeCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            SendBindingCodeCmd.num = notification.Body.ToString();
            List<string> supportMsgParamList = new List<string> { "0", SendBindingCodeCmd.num, "123456" };
            // A request goes out only when the countdown is -1 or 0. While the countdown runs, the
            // code view is shown again without a new request.
            if ((BindingNumMediator.CurTime == -1) || (BindingNumMediator.CurTime == 0))
            {
                BindingNumMediator.CurTime = 60;
                Main.instance.StartCoroutine(this.WaitForSecond());
                SupportConnect.SendToSupportServer(DataCommand.Binding, supportMsgParamList, new SupportConnCallBack(this.CallBack));
            }
            else
            {
                this.SendNotification("BindingNumMediatorshow binding vcode", SendBindingCodeCmd.num);
            }
        }

        private void CallBack(char ch, string str)
        {
            if (ch.Equals('1'))
            {
                this.SendNotification("BindingNumMediatorshow binding vcode", SendBindingCodeCmd.num);
            }
            else
            {
                this.SendNotification("BindingNumMediatorshow result", str);
            }
        }

        private IEnumerator WaitForSecond()
        {
            // The countdown is decremented before each one-second wait, so from 60 the view gets
            // 59 at once, then 58 and so on. The 0 arrives about 59 seconds after the start, and
            // the loop then ends.
            while (BindingNumMediator.CurTime != 0)
            {
                BindingNumMediator.CurTime--;
                this.SendNotification("BindingNumMediatorupdate time", BindingNumMediator.CurTime);
                yield return new WaitForSeconds(1f);
            }
        }
    }
}
