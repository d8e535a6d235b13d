/*
 * Runs the first step of password recovery by sending a phone-number check to the support server.
 * A '1' reply with content saves the user id and updates the view's phone and name before moving
 * it to the next step. A failure destroys the view and shows the reply in an alert.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    public class GetPasswordCodeCmd : SimpleCommand
    {
        public GetPasswordCodeCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            List<string> supportMsgParamList = (List<string>) notification.Body;
            SupportConnect.SendToSupportServer(DataCommand.PhoneNumCheck, supportMsgParamList, new SupportConnCallBack(this.CallBack));
            UIMask.Instance.Lock("get password code", 40);
            UILoading.Instance.Show("get password code");
        }

        private void CallBack(char ch, string str)
        {
            UIMask.Instance.UnLock("get password code");
            UILoading.Instance.Hide("get password code");
            if (ch.Equals('1'))
            {
                // A success reply that is empty or "-" sends nothing, so the view stays on its
                // current step with the mask removed.
                if (!(string.IsNullOrEmpty(str) || (str == "-")))
                {
                    // Field 1 is the user id, 2 the name and 3 the phone, so four fields are
                    // needed; "a,u1,n,p" gives tempUserId "u1".
                    string[] strArray = str.Split(',');
                    PlayerProxy proxy = (PlayerProxy) Facade.RetrieveProxy("PlayerProxy");
                    proxy.tempUserId = strArray[1];
                    this.SendNotification("GetPassworldMediatorupdatephonenum", strArray[3]);
                    this.SendNotification("GetPassworldMediatorupdatenamenum", strArray[2]);
                    this.SendNotification("GetPassworldMediatornext");
                }
            }
            else
            {
                this.SendNotification("GetPassworldMediatordestroy");
                this.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), str));
            }
        }
    }
}
