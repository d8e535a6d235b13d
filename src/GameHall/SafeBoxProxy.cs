/*
 * Sends the safe-box requests to the support server through SupportConnect and turns each reply
 * into notifications for SafeBoxMediator, the alert mediator and role-info refreshes. Each Send
 * method locks the UI mask under NAME and shows loading, and the matching callback releases both
 * before it branches on the result character. The branch is '1' for success and '0' for an alert
 * showing the server text; the pxie withdrawal treats anything other than '0' as success. State is
 * shared with the mediator and view through static fields: the parsed bank fields, the withdrawal
 * amount and the reset code. The password reset sends COMMAND_RESET_SAFEPAW three times with step
 * markers "0", "1" and "2", and step 2 reuses the code saved by step 1.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using PeldaVio.Comm;
using PeldaVio.GameHall;

namespace GameHall
{
    public class SafeBoxProxy : Proxy
    {
        public const string NAME = "SafeBoxProxy";

        private static SafeBoxProxy _instance;

        private PlayerProxy playerproxy;

        /// <summary>
        /// Holds the last deposit or withdrawal amount for the success alert text. There is one
        /// slot, so overlapping requests share it.
        /// </summary>
        private string safeval = string.Empty;

        public SafeBoxProxy() : base(NAME)
        {
        }


        /// <summary>
        /// Comma-split fields of the bank main reply. Index 5 equal to "1" marks the box password
        /// as set. The mediator hands this list to the dou and pangxie panels.
        /// </summary>
        public static List<string> _bankinfo = new List<string>();

        /// <summary>
        /// Sent as the first item of both withdrawal requests. It starts as "0", so whatever writes
        /// it before the security code is submitted decides the amount.
        /// </summary>
        public static string extractvalue = "0";

        /// <summary>
        /// Written by reset step 1 and sent again by step 2.
        /// </summary>
        public static string safecode = "0";


        /// <summary>
        /// On success it posts SHOW with the reply text as the body.
        /// </summary>
        public void Send_USet_Main_Message()
        {
            // The lock is held under NAME until the callback unlocks it with the same key.
            UIMask.Instance.Lock(NAME,30);
            UILoading.Instance.Show(NAME);
            SupportConnect.SendToSupportServer(DataCommand.COMMAND_UBANK_MAIN, null, GetUSet_MainCallBack);
        }

        /// <summary>
        /// A result that is neither '1' nor '0' only releases the mask and the loading indicator.
        /// </summary>
        internal void GetUSet_MainCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if(re_result == '1')
            {
                GameFacade.Instance.SendNotification(SafeBoxMediator.SHOW, msg);
            }
            if(re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        public void Send_UBank_Main_Message()
        {
            UIMask.Instance.Lock(NAME,30);
            UILoading.Instance.Show(NAME);
            // Sent when the mediator handles SHOW.
            SupportConnect.SendToSupportServer(DataCommand.COMMAND_UBANK_TOP, null, GetUBank_MainCallBack);
        }

        /// <summary>
        /// The reply is parsed before the result is checked, so _bankinfo is replaced even on '0'.
        /// For example, "a,b,c,d,e,1" gives six fields, and index 5 equal to "1" sets IsSetBoxPwd
        /// to true. A reply with fewer than six fields leaves the flag unchanged.
        /// </summary>
        internal void GetUBank_MainCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            _bankinfo = ParsingData(msg);
            PlayerProxy playerproxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
            Player myInfo = playerproxy.MyInfo;
            if(_bankinfo.Count > 5)
            {
                if(_bankinfo[5] == "1")
                {
                    myInfo.IsSetBoxPwd = true;
                }
                else
                {
                    myInfo.IsSetBoxPwd = false;
                }
            }
            // Role info is refreshed before the panel is chosen, whatever the result.
            SendNotification("update role info");
            if(re_result == '1')
            {
                if(myInfo.IsBindingPhone == false)
                {
                    GameFacade.Instance.SendNotification(SafeBoxMediator.SHOWBINDINGPANEL);
                }
                else
                {
                    SendNotification(SafeBoxMediator.SHOWSELECTPANEL);
                }
            }
            if(re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        /// <summary>
        /// Copies the Split(',') pieces in order. An empty string gives one empty field, so Count
        /// is 1.
        /// </summary>
        private List<string> ParsingData(string data)
        {
            List<string> list = new List<string>();
            string[] str = data.Split(',');
            for (int i = 0; i < str.Length; i++)
			    {
                    list.Add(str[i]);
			    }
            return list;
        }

        public void Send_UBank_Save_Money_Message(string vaule)
        {
            UIMask.Instance.Lock(NAME,30);
            UILoading.Instance.Show(NAME);
            // Kept so the success alert can show the amount.
            safeval = vaule;
            List<string> msg = new List<string>();
            msg.Add(vaule);
            SupportConnect.SendToSupportServer(DataCommand.COMMAND_UBANK_SAVEMONEY, msg, SaveBankMoneyCallBack);
        }

        public void Send_UBank_Save_Pxie_Message(string vaule)
        {
            UIMask.Instance.Lock(NAME,30);
            UILoading.Instance.Show(NAME);
            safeval = vaule;
            List<string> msg = new List<string>();
            msg.Add(vaule);
            SupportConnect.SendToSupportServer(DataCommand.COMMAND_UBANK_SAVE_PXIE, msg, SaveBankPxieCallBack);
        }

        /// <summary>
        /// The parameter is the security code; the amount sent comes from extractvalue. The list
        /// order is [amount, code].
        /// </summary>
        public void Send_UBank_Get_Money_Message(string vaule)
        {
            UIMask.Instance.Lock(NAME,30);
            UILoading.Instance.Show(NAME);
            safeval = extractvalue;
            List<string> msg = new List<string>();
            msg.Add(extractvalue);
            msg.Add(vaule);
            SupportConnect.SendToSupportServer(DataCommand.COMMAND_UBANK_GET_MONEY, msg, GetBankMoneyCallBack);
        }

        public void Send_UBank_Get_Pxie_Message(string vaule)
        {
            UIMask.Instance.Lock(NAME,30);
            UILoading.Instance.Show(NAME);
            safeval = extractvalue;
            List<string> msg = new List<string>();
            msg.Add(extractvalue);
            msg.Add(vaule);
            SupportConnect.SendToSupportServer(DataCommand.COMMAND_UBANK_GET_PXIE, msg, GetBankPxieCallBack);
        }

        public void Send_USet_SetBankPsw_Message(string pw)
        {
            UIMask.Instance.Lock(NAME,30);
            UILoading.Instance.Show(NAME);
            List<string> msg = new List<string>();
            msg.Add(pw);
            SupportConnect.SendToSupportServer(DataCommand.COMMAND_USET_SETBANKPSW, msg, SetBankPswCallBack);
        }

        public void Send_ReSetBankPsw_Message()
        {
            UIMask.Instance.Lock(NAME,30);
            UILoading.Instance.Show(NAME);
            List<string> msg = new List<string>();
            // "0" is the first reset step, which requests verification.
            msg.Add("0");
            SupportConnect.SendToSupportServer(DataCommand.COMMAND_RESET_SAFEPAW, msg, GetReSetBankPswCallBack);
        }

        public void Send_ReSetBankPsw_Message(string code)
        {
            UIMask.Instance.Lock(NAME,30);
            UILoading.Instance.Show(NAME);
            List<string> msg = new List<string>();
            msg.Add("1");
            // Saved here so that Send_SetNewBankPsw_Message can send it again.
            safecode = code;
            msg.Add(code);
            SupportConnect.SendToSupportServer(DataCommand.COMMAND_RESET_SAFEPAW, msg, SetBankCodeCallBack);
        }
        
        public void Send_SetNewBankPsw_Message(string code)
        {
            UIMask.Instance.Lock(NAME,30);
            UILoading.Instance.Show(NAME);
            List<string> msg = new List<string>();
            // The list order is ["2", saved step-1 code, new password].
            msg.Add("2");
            msg.Add(safecode);
            msg.Add(code);
            SupportConnect.SendToSupportServer(DataCommand.COMMAND_RESET_SAFEPAW, msg, SetNewBankPswCallBack);
        }

        internal void GetReSetBankPswCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if(re_result == '1')
            {
                SendNotification(SafeBoxMediator.GETRETRIEVEINFO, msg);
            }
            if(re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        /// <summary>
        /// On step 1 success the set-new-password panel opens.
        /// </summary>
        internal void SetBankCodeCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if(re_result == '1')
            {
                SendNotification(SafeBoxMediator.SHOWSETNEWSECURITYPANEL);
            }
            if(re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        internal void SetNewBankPswCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if(re_result == '1')
            {
                // ClosePanel is handed to the alert, which gives the alert a way to close the safe
                // box.
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("100056"), TextManager.Instance.GetByID("100057"), ClosePanel));
            }
            if(re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        /// <summary>
        /// Goes through the mediator's CLOSE, which refreshes the backpack and destroys the view.
        /// </summary>
        private void ClosePanel()
        {
            SendNotification(SafeBoxMediator.CLOSE);
        }

        internal void SetBankPswCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if(re_result == '1')
            {
                playerproxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
                Player myInfo = playerproxy.MyInfo;
                // Set locally so that ShowDouPanel and ShowPangXiePanel stop sending the user to
                // the set-password panel without waiting for a new bank reply.
                myInfo.IsSetBoxPwd = true;
                SendNotification(SafeBoxMediator.SHOWSELECTPANEL);
            }
            if(re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        internal void GetBankMoneyCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if(re_result == '1')
            {
                playerproxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
                SendNotification("update role info");
                // safeval, the amount sent, is passed into text 100068 for the confirmation.
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("100069"), TextManager.Instance.GetByID("100068",safeval), TextManager.Instance.GetByID("100070"), ClosePanel));
            }
            if(re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        internal void GetBankPxieCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            // Only '0' counts as failure here. On failure, INPUTSECURITY clears the entered code
            // before the alert so that it can be typed again.
            if(re_result != '0')
            {
                SendNotification("update role info");
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("100069"), TextManager.Instance.GetByID("100066",safeval), TextManager.Instance.GetByID("100070"), ClosePanel));
            }
            else
            {
                SendNotification(SafeBoxMediator.INPUTSECURITY);
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), "[000000]"+msg));
            }
        }

        internal void SaveBankMoneyCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if(re_result == '1')
            {
                playerproxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
                Player myInfo = playerproxy.MyInfo;
                // The first comma field of the reply is parsed as an int, so a field that is not a
                // number throws before any notification is sent.
                int coinDiff = int.Parse(msg.Split(',')[0]) - myInfo.Coin;
                SendNotification("update role info");
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("100069"), TextManager.Instance.GetByID("100067",safeval), TextManager.Instance.GetByID("100070"), ClosePanel));
            }
            if(re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        internal void SaveBankPxieCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if(re_result == '1')
            {
                SendNotification("update role info");
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("100069"), TextManager.Instance.GetByID("100065",safeval), TextManager.Instance.GetByID("100070"), ClosePanel));
            }
            if(re_result == '0')
            {
                // The failure alert uses title 100069, where the other failure alerts use 260008.
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("100069"), msg));
            }
        }
    }
}
