/*
 * Requests log records from the support server and turns recharge and backpack replies into row
 * lists for the log window. Send_Log_Reco_Message locks the UI mask and shows the loading
 * indicator under NAME, then sends CMD_FETCH_LOG_INFO with the numeric log type and page "0",
 * choosing a callback by type. Every callback releases the mask and loading indicator first. The
 * recharge and crab callbacks then parse a successful reply into rechargelist or backpackloglist
 * and send SHOW followed by the matching init notification with that list as body. The game and
 * phone callbacks only release the UI.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.Comm;
using PeldaVio.GameHall;

namespace GameHall
{
    public class LogProxy : Proxy
    {
        public new static string NAME = "LogProxy";
        /// <summary>
        /// Title the mediator puts on the backpack panel; nothing in this class assigns it.
        /// </summary>
        public static string titel = string.Empty;
        /// <summary>
        /// Reset to 1 by each page-less request; the paged overload sends its page without touching
        /// this value.
        /// </summary>
        public static int curpage = 1;
        /// <summary>
        /// Both lists are reused across replies and passed by reference as notification bodies, so
        /// the next reply of the same type clears what the view was given.
        /// </summary>
        public List<RechargeData> rechargelist = new List<RechargeData>();
        public List<BackPackLogData> backpackloglist = new List<BackPackLogData>();


        public LogProxy()
            : base(NAME)
        {
        }

        /// <summary>
        /// 充值日志
        /// </summary>
        public class RechargeData
        {
            /// <summary>
            /// Every field is kept as the raw string from the reply; LogView later parses dou and
            /// state as numbers.
            /// </summary>
            public string ordernumber = string.Empty;
            public string timer = string.Empty;
            public string channel = string.Empty;
            public string amount = string.Empty;
            public string dou = string.Empty;
            public string state = string.Empty;

        }

        /// <summary>
        /// 蟹卡日志
        /// </summary>
        public class BackPackLogData
        {
            public string PrizeName = string.Empty;
            public string timer = string.Empty;
            public string changes_reason = string.Empty;
            public string changes_num = string.Empty;
            public string remaining = string.Empty;

        }

        /// <summary>
        /// The numeric value is what goes on the wire, e.g. crab is sent as "1".
        /// </summary>
        public enum LogType : uint
        {
            recharge=0,
            crab,
            game,
            phone,
        }


        public void Send_Log_Reco_Message(LogType type)
        {
            // Both are released at the start of whichever callback the reply reaches, whatever its
            // result.
            UIMask.Instance.Lock(NAME, 20);
            UILoading.Instance.Show(NAME);

            ReceivesMessageType(type);
        }

        /// <summary>
        /// 带页数的
        /// </summary>
        /// <param name="type"></param>
        /// <param name="page"></param>
        public void ReceivesMessageType(LogType type, int page)
        {
            // Parameters are the type number then the page, e.g. game on page 3 gives ["2", "3"].
            List<string> pxie_param = new List<string>();
            pxie_param.Add(((uint)type).ToString());
            pxie_param.Add(page.ToString());
            SendToSupportServer(type, pxie_param);
        }

        /// <summary>
        /// 不带页数的
        /// </summary>
        /// <param name="type"></param>
        public void ReceivesMessageType(LogType type)
        {
            curpage = 1;
            List<string> pxie_param = new List<string>();
            pxie_param.Add(((uint)type).ToString());
            // Page is sent as "0" here, while curpage is set to 1 above.
            pxie_param.Add("0");
            SendToSupportServer(type, pxie_param);
        }

        private void SendToSupportServer(LogType type, List<string> pxie_param)
        {
            switch (type)
            {
                case LogType.recharge:
                    {
                        // All four types send the same command with the same parameters; only the
                        // callback that receives the reply differs.
                        SupportConnect.SendToSupportServer(DataCommand.CMD_FETCH_LOG_INFO, pxie_param, GetLogRechargeMsg_CallBack);
                    }
                    break;
                case LogType.crab:
                    {
                        SupportConnect.SendToSupportServer(DataCommand.CMD_FETCH_LOG_INFO, pxie_param, GetLogCrabMsg_CallBack);

                    }
                    break;
                case LogType.game:
                    {
                        SupportConnect.SendToSupportServer(DataCommand.CMD_FETCH_LOG_INFO, pxie_param, GetLogGameMsg_CallBack);
                    }
                    break;
                case LogType.phone:
                    {
                        SupportConnect.SendToSupportServer(DataCommand.CMD_FETCH_LOG_INFO, pxie_param, GetLogPhoneMsg_CallBack);
                    }
                    break;
                default:
                    break;
            }

        }

       

        internal void GetLogRechargeMsg_CallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            // Cleared before the result is checked, so a reply that is not '1' leaves the list
            // empty and sends no notification.
            rechargelist.Clear();
            if (re_result == '1')
            {
                // Entries are separated by ';'; the first two are skipped and each later one is a
                // comma list of six fields. For "x;y;A1,t,c,10,500,2;A2,t,c,5,90,0" two rows are
                // built, while a third entry of "-" means no rows.
                string[] loglist = msg.Split(';');
                if (loglist[2] != "-")
                {
                    for (int i = 2; i < loglist.Length; i++)
                    {
                        RechargeData rd = new RechargeData();
                        string[] laststr = loglist[i].Split(',');

                        rd.ordernumber = laststr[0];
                        rd.timer = laststr[1];
                        rd.channel = laststr[2];
                        rd.amount = laststr[3];
                        rd.dou = laststr[4];
                        rd.state = laststr[5];
                        rechargelist.Add(rd);
                    }

                }
                // SHOW is sent before the data notification, so the mediator handles the window
                // display first; an empty list still reaches the view, which then shows its
                // empty-list tip.
                SendNotification(LogMediator.SHOW);
                SendNotification(LogMediator.INITRECHAREGEDATA, rechargelist);
            }
            else if (re_result == '0')
            {
                
            }
        }

        internal void GetLogCrabMsg_CallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            backpackloglist.Clear();
            if (re_result == '1')
            {
                string[] loglist = msg.Split(';');
                // Same layout as the recharge reply but five fields per entry: prize name, time,
                // reason, change and remaining.
                if (loglist[2] != "-")
                {
                    for (int i = 2; i < loglist.Length; i++)
                    {
                        BackPackLogData bd = new BackPackLogData();
                        string[] laststr = loglist[i].Split(',');
                        bd.PrizeName = laststr[0];
                        bd.timer = laststr[1];
                        bd.changes_reason = laststr[2];
                        bd.changes_num = laststr[3];
                        bd.remaining = laststr[4];
                        backpackloglist.Add(bd);
                    }

                }
                SendNotification(LogMediator.SHOW);
                SendNotification(LogMediator.INITBACKPACKDATA, backpackloglist);
            }
            else if (re_result == '0')
            {
                
            }
        }

        internal void GetLogGameMsg_CallBack(char re_result, string msg)
        {
            // Only releases the mask and loading indicator; no notification follows for this log
            // type.
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            backpackloglist.Clear();
            if (re_result == '1')
            {


            }
            else if (re_result == '0')
            {
              
            }
        }

        internal void GetLogPhoneMsg_CallBack(char re_result, string msg)
        {
            // As with the game type, only the mask and loading indicator are released here.
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if (re_result == '1')
            {

            }
            else if (re_result == '0')
            {
              
            }
        }







    }
}
