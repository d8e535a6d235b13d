/*
 * Keeps hall messages in dict_Msg keyed by id and asks the support server for a message's body or
 * to change its read status. Each request shows a loading overlay under a per-request key, and its
 * callback hides the overlay under the same key. The callback then updates the MsgItem stored
 * under id_key_Msg and notifies MsgMediator with that id. Both callbacks rely on id_key_Msg being
 * set, with its entry already in dict_Msg, before the request goes out.
 */
using System;
using System.Collections.Generic;

using PureMVC.Patterns;

using PeldaVio.Comm;
using PeldaVio.GameHall;

namespace GameHall
{
    /// <summary>
    /// Plain record of one message; either server callback sets Iread to 1.
    /// </summary>
    internal class MsgItem
    {
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private int iread;

        public int Iread
        {
            get { return iread; }
            set { iread = value; }
        }
        private int iMsgType;

        public int IMsgType
        {
            get { return iMsgType; }
            set { iMsgType = value; }
        }
        private string msgTitle;

        public string MsgTitle
        {
            get { return msgTitle; }
            set { msgTitle = value; }
        }
        private string msgBody;

        public string MsgBody
        {
            get { return msgBody; }
            set { msgBody = value; }
        }
        private string msgTime;

        public string MsgTime
        {
            get { return msgTime; }
            set { msgTime = value; }
        }
        private string msgSenderName;

        public string MsgSenderName
        {
            get { return msgSenderName; }
            set { msgSenderName = value; }
        }
    }

    internal class MsgProxy : Proxy
    {
        public const string NAME = "MsgProxy";

        /// <summary>
        /// 消息选项的Id
        /// </summary>
        public int id_key_Msg;
        /// <summary>
        /// 消息集合
        /// </summary>
        public Dictionary<int, MsgItem> dict_Msg;

        public MsgProxy()
            : base(NAME)
        {
            dict_Msg = new Dictionary<int, MsgItem>();
        }

        /// <summary>
        /// 发送发送回话列表的请求，id是消息的ID
        /// </summary>
        public void LoadMsgListData(string msgId)
        {
            List<string> list = new List<string>(1);
            list.Add(msgId);

            // The request carries the single id, and OnGetHallMessageBody receives the reply.
            SupportConnect.SendToSupportServer(DataCommand.GET_HALL_MESSAGE_BODY, list, OnGetHallMessageBody);

            SendNotification("set opensdk loding", new StoreLoadingUi(true, MsgMediator.NAME + "LoadMsgListDataBody", 30));
        }

        /// <summary>
        /// 返回发送公告信息正文
        /// </summary>
        public void OnGetHallMessageBody(char result, string msg)
        {
            SendNotification("set opensdk loding", new StoreLoadingUi(false, MsgMediator.NAME + "LoadMsgListDataBody", 30));

            // A result of '0' only ends the loading overlay; no item changes.
            if (result == '0')
            {

            }
            else//TCP发送成功
            {
                // The reply is comma-separated: index 1 is the id, 2 the title, 3 the time and 5
                // the body, while index 4 is not read. A body containing a comma is cut at that
                // comma by the split.
                string[] strs = msg.Split(',');
                // The entry must already exist under id_key_Msg, or the indexer throws
                // KeyNotFoundException.
                MsgItem item = dict_Msg[id_key_Msg];
                item.Id = int.Parse(strs[1]);
                item.MsgTitle = strs[2];
                item.MsgTime = strs[3];
                string _MsgBody = strs[5];

                item.MsgBody = _MsgBody;
                // id_key_Msg follows the id the server returned, and OPENMSGBODY carries it on to
                // the view.
                this.id_key_Msg = item.Id;
                item.Iread = 1;
                GameFacade.Instance.SendNotification(MsgMediator.OPENMSGBODY, id_key_Msg);
            }
        }
        /// <summary>
        /// 发送消息被阅读的请求，id是消息的ID
        /// </summary>
        public void SendMsgHasRead(string msgid)
        {
            List<string> list = new List<string>();
            list.Add(msgid);
            SupportConnect.SendToSupportServer(DataCommand.CHANGE_READ_STATUS, list, OnGetHallMessageHasRead);
            SendNotification("set opensdk loding", new StoreLoadingUi(true, MsgMediator.NAME + "SendMsgHasRead", 30));
        }

        /// <summary>
        /// 返回消息被阅读的请求
        /// </summary>
        public void OnGetHallMessageHasRead(char result, string msg)
        {
            SendNotification("set opensdk loding", new StoreLoadingUi(false, MsgMediator.NAME + "SendMsgHasRead", 30));

            // On failure the server message is shown in an alert titled by text entry 260008, and
            // the item stays unread.
            if (result == '0')
            {
                popAlertMessage(TextManager.Instance.GetByID("260008"), msg);
            }
            else//TCP发送成功
            {
                string[] strs = msg.Split(',');
                MsgItem item = dict_Msg[id_key_Msg];
                // On success the current item is marked read and the list view is refreshed for
                // that id.
                item.Iread = 1;
                GameFacade.Instance.SendNotification(MsgMediator.FLUSHMSGLISTVIEW, id_key_Msg);
            }
        }
        

        public void popAlertMessage(string title, string info)
        {
            SendNotification("AlertMediatorshow_message_public", new AlertInfo(title, info));
        }


    }
}
