/*
 * Sends registration and user-name check requests to the support server and turns its
 * one-character result into notifications for LoginMediator. Both requests use
 * DataCommand.LOGIN_AUTHENTICATION and share OnRegCallBack. A success reply containing a comma
 * keeps its second and third fields in regFinishMsg, for the login that follows registration.
 */
using System.Collections.Generic;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Patterns;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// 与login跟reg相关的消息提交
    /// </summary>
    public class LoginProxy : Proxy
    {
        public new const string NAME = "LoginProxy";

        /// <summary>
        /// Holds the name and password taken from a success reply. OnRegFinishToStartGame reads it.
        /// </summary>
        public List<string> regFinishMsg = new List<string>();

        private string _tempName = string.Empty;

        public LoginProxy()
            : base(NAME)
        {
        }

        //买点验证登录/注册
        public void Regist(RegisterBody body)
        {
            // The mask and loading indicator are keyed by NAME. OnRegCallBack releases both before
            // it checks the result.
            UIMask.Instance.Lock(NAME, 99);
            UILoading.Instance.Show(NAME);
            List<string> data = new List<string>();
            data.Add(body.account);
            data.Add(body.pwd);
            data.Add(body.realName);
            data.Add(body.cardId);
            // The phone number is optional, so the request carries four or five entries.
            if (!string.IsNullOrEmpty(body.phoneNum))
            {
                data.Add(body.phoneNum);
            }
            SupportConnect.SendToSupportServer(DataCommand.LOGIN_AUTHENTICATION, data, OnRegCallBack);
        }

        private void OnRegCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if (re_result == '1')
            {
                // A comma after the first character marks a registration reply. For example,
                // "ok,alice,pw1" stores ["alice","pw1"], hides the form and shows the finish view.
                // Without such a comma, msg is shown as the name-check error.
                if (msg.IndexOf(',') > 0)
                {
                    regFinishMsg.Clear();
                    string[] tempMsg = msg.Split(',');
                    regFinishMsg.Add(tempMsg[1]);
                    regFinishMsg.Add(tempMsg[2]);
                    SendNotification(LoginMediator.HIDEREGVIEW);
                    SendNotification(LoginMediator.SHOWREGFINISH, true);
                }
                else
                    SendNotification(LoginMediator.UPDATEUSERNAMEERRORMSG, msg);               
            }
            else if (re_result == '0')
            {
                // A '0' result shows msg in an alert. Any other character only releases the mask
                // and loading indicator.
                SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(TextManager.Instance.GetByID("260008"), msg));               
            }
        }
        //检查_接口未投入使用
        public void CheckUserNameFromServer(string uName)
        {
            List<string> data = new List<string>();
            data.Add(uName);
            SupportConnect.SendToSupportServer(DataCommand.LOGIN_AUTHENTICATION, data, OnRegCallBack);
        }
    }
}
