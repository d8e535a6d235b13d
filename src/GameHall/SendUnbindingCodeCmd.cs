/*
 * Requests a verification code for the phone number stored on the player's profile and runs a
 * shared 60-second resend countdown. Execute locks the UI mask and shows the loading indicator
 * under one key, builds the request from the PlayerProxy phone and sends it with CallBack as the
 * reply handler. CallBack releases both under the same key. On success it starts the countdown
 * only when BindingNumMediator.CurTime is idle (-1 or 0), so a repeat request during a countdown
 * only re-shows the code view and starts no second coroutine. On failure the reply text goes to
 * the mediator's result view.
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
    /// <summary>
    /// 发送解除绑定的验证码短信
    /// </summary>
    public class SendUnbindingCodeCmd : SimpleCommand
    {
        private string num;

        public static int CurTime = -1;

        public override void Execute(INotification notification)
        {
            UIMask.Instance.Lock("SendUnbindingCodeCmd", 40);
            UILoading.Instance.Show("SendUnbindingCodeCmd");
            PlayerProxy proxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            // The number is kept in a field so CallBack can pass it on with its notifications
            // after the reply arrives.
            num = proxy.MyInfo.Phone;
            List<string> datas = new List<string>();
            datas.Add("0");
            datas.Add(num);
            datas.Add("123456");

            SupportConnect.SendToSupportServer(PeldaVio.Comm.DataCommand.AskVerificationCode, datas,
                new SupportConnCallBack(CallBack));
        }

        private void CallBack(char ch,string str)
        {
            UIMask.Instance.UnLock("SendUnbindingCodeCmd");
            UILoading.Instance.Hide("SendUnbindingCodeCmd");
            if (ch.Equals('1'))
            {
                // 倒计时
                if (BindingNumMediator.CurTime == -1 || BindingNumMediator.CurTime == 0)
                {
                    // CurTime is set before the coroutine starts so the loop has a nonzero value
                    // to count down from.
                    BindingNumMediator.CurTime = 60;
                 // The command is not a MonoBehaviour, so the coroutine is started on
                 // Main.instance.
                 Main.instance.StartCoroutine(
                       WaitForSecond());
                   SendNotification("BindingNumMediatorshow unbinding vcode",num);                                
                }
                else
                {
                    SendNotification("BindingNumMediatorshow unbinding vcode",num);
                }
            }
            else
            {
                SendNotification("BindingNumMediatorshow result",str);
            }
        }

        private void SendCloseBinding()
        {
            SendNotification("BindingNumMediatordestroy");
        }

        private IEnumerator WaitForSecond()
        {
            // Starting from 60, the first pass sends 59 at once and the last pass sends 0, one
            // second apart. If another command sets CurTime to 0, the loop ends at the next check
            // after the current wait.
            while (BindingNumMediator.CurTime != 0)
            {
                BindingNumMediator.CurTime--;
                SendNotification("BindingNumMediatorupdate time", BindingNumMediator.CurTime);
                yield return new WaitForSeconds(1);
            }
        }
    }
}
