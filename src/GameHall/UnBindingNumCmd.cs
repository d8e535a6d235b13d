/*
 * Submits a phone number and verification code to unbind the phone, and on success stores the
 * phone value the server returns. The notification body must be a KeyValuePair<string,string> of
 * phone and code, or the cast throws. It uses the same AskVerificationCode command as
 * SendUnbindingCodeCmd, with a leading "1" where that command sends "0". On success it resets
 * BindingNumMediator.CurTime to 0, which ends any running countdown.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

namespace GameHall
{
    /// <summary>
    /// 解除绑定手机号命令类
    /// </summary>
    public class UnBindingNumCmd : SimpleCommand
    {
        /// <summary>
        /// 执行方法
        /// </summary>
        /// <param name="notification"></param>
        public override void Execute(INotification notification)
        {
            KeyValuePair<string, string> phoneAndVCode = (KeyValuePair < string, string >)notification.Body;
            List<string> datas = new List<string>();
            datas.Add("1");
            datas.Add(phoneAndVCode.Key);
            datas.Add(phoneAndVCode.Value);
            // 发送解除绑定命令
            SupportConnect.SendToSupportServer(DataCommand.AskVerificationCode, datas, new SupportConnCallBack(CallBack));
            UIMask.Instance.Lock("unbinding num",30);
            UILoading.Instance.Show("unbinding num");
        }

        private void CallBack(char ch,string str)
        {
            UIMask.Instance.UnLock("unbinding num");
            UILoading.Instance.Hide("unbinding num");
            if (ch.Equals('1'))
            {
                // The reply is split on commas and index 1 is taken as the phone. A reply with
                // fewer than two parts throws here.
                string[] strArray = str.Split(',');
                PlayerProxy proxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
                proxy.MyInfo.Phone = strArray[1];

                // CloseBinding is handed to the alert so that it can destroy the binding view.
                SendNotification("AlertMediatorshow_message_public", new AlertInfo( TextManager.Instance.GetByID("200056"), TextManager.Instance.GetByID("200057") ,CloseBinding));
                // A zero here stops SendUnbindingCodeCmd's countdown at its next check and lets a
                // later code request start a fresh one.
                BindingNumMediator.CurTime = 0;
                GameFacade.Instance.SendNotification("update role info");
            }
            else
            {
                SendNotification("BindingNumMediatorshow result",str);
            }
        }

        private void CloseBinding()
        {
            SendNotification("BindingNumMediatordestroy");
        }
    }
}
