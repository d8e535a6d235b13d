/*
 * Shows a network-delay alert built from a NetWorkDelayData body and lets the player either log in
 * again or retry. Input is stopped under the "AlertMediator" key while the alert is up, and either
 * button restarts it. Retry waits one second in a coroutine run on Main before asking the support
 * client to resend its data.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.Comm;

namespace GameHall
{
    public class NetWorkDelayCmd : SimpleCommand
    {
        NetWorkDelayData netWorkDelayData;
        public NetWorkDelayCmd()
        {
        } 
 
        public override void Execute(INotification notification)
        {
            // The as-cast gives null for any other body type, so those notifications are ignored
            // instead of throwing.
            netWorkDelayData = notification.Body as NetWorkDelayData;
            if (netWorkDelayData != null)
            {
                PopAlert(netWorkDelayData);
            }
        }
        private void PopAlert(NetWorkDelayData netWorkdata)
        {
            if (netWorkdata != null)
            {
                InputMng.instance.Stop("AlertMediator");
                SendNotification("AlertMediatorshow message", new AlertInfo(netWorkdata.Title, netWorkdata.Msg, "重新登录", "重试", ReLogin,Retry, BtnColor.red, BtnColor.green,false));
            }
        }

        private void ReLogin()
        {
            InputMng.instance.Start("AlertMediator");
            SendNotification("openrelogin");
        }
        private void Retry()
        {
            InputMng.instance.Start("AlertMediator");
            Main.instance.StartCoroutine(WaitSecondToReSend());
        }

        private IEnumerator WaitSecondToReSend()
        {
            yield return new WaitForSeconds(1f);           
            SupportClient.ReSendDataToServer();
        }

    }
}
