/*
 * Sends feedback list and save requests to the support server and turns the replies into
 * notifications for QAMediator. Each of these requests locks UIMask and shows UILoading under
 * NAME. The list and text-save replies release them as soon as they arrive. Replies carry a result
 * char: '0' shows an alert with the server message, and '1' means success. For the list request, a
 * '1' reply brings ';'-separated text that ParsingData splits into the static _feebback list.
 */
using System.Collections.Generic;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Patterns;
using UnityEngine;
using GameHall;

namespace GameHall
{
    public class QAProxy : Proxy
    {
        public QAProxy()
            : base(NAME)
        { }
        /// <summary>
        /// Static, hiding the base NAME. It keys every lock and loading indicator here and is the
        /// facade key QAMediator uses to fetch this proxy.
        /// </summary>
        public static new string NAME = "QAProxy";
        /// <summary>
        /// Last parsed feedback list, replaced on each successful list reply.
        /// </summary>
        public static List<string> _feebback = new List<string>();
        public static bool toReply = false ;

        #region Send_Message

        /// <summary>
        /// 发送历史反馈信息请求
        /// </summary>
        public void Send_FeedBack_Reco_Message(bool b)
        {
            toReply = b;
            UIMask.Instance.Lock(NAME, 30);
            UILoading.Instance.Show(NAME);
            // Sends no payload; InitFeedBack_callBack handles the reply.
            SupportConnect.SendToSupportServer(DataCommand.TCP_CID_FLW_FB_MSG, null, InitFeedBack_callBack);
        }
        /// <summary>
        /// On '1', SHOW goes out before QALISTINITDATA, so the mediator has a view, or has queued
        /// both behind Init, before the list arrives. Unknown result chars only release the lock.
        /// </summary>
        internal void InitFeedBack_callBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            switch (re_result)
            {
                case '1':
                    _feebback = ParsingData(msg);
                    SendNotification(QAMediator.SHOW);
                    SendNotification(QAMediator.QALISTINITDATA, _feebback);
                    break;
                case '0':
                    SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 信息反馈发送 
        /// </summary>
        public void Send_FeedBack_Save_Message(string tt ,string msg,string imagetype)
        {
       
            // On the image path, the lock and spinner stay up through progress callbacks. They are
            // released through SuccessAndjumpPage, or when the upload fails.
            UIMask.Instance.Lock(NAME, 30);
            UILoading.Instance.Show(NAME);
       
            // A null path takes the text-only branch, whose single payload entry is the message
            // text.
            if (tt != null)
            {            
                // The bytes are read once the WWW has finished loading the image.
                WWW www = new WWW(tt);
                while (!www.isDone) { }
                byte[] bytes = www.bytes;

                // The image bytes and text go to SupportClient.SetUploadData. Only a null return
                // goes on to the save command, whose replies arrive in FeedImageBack_callback.
                string tthus = SupportClient.SetUploadData("http://m.portal.example/feedback/feedback_save.asp", msg, imagetype, bytes);
                if (tthus == null)
                {
                    SupportConnect.SendToSupportServer(DataCommand.TCP_CID_FLW_FB_SAVE, null, FeedImageBack_callback);
                }
            }
            else
            {
                List<string> list = new List<string>();
                list.Add(msg);
                SupportConnect.SendToSupportServer(DataCommand.TCP_CID_FLW_FB_SAVE, list, FeedBack_callback);
            }
        }
        /// <summary>
        /// '1' forwards the progress text to the view through SHOWPROGRESS while the lock is still
        /// held. '2' shows an alert whose button runs SuccessAndjumpPage. Other chars do nothing.
        /// </summary>
        internal void FeedImageBack_callback(char re_result, string msg)
        {
            switch (re_result)
            {
                case '0':
                    UIMask.Instance.UnLock(NAME);
                    UILoading.Instance.Hide(NAME);
                    SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"),msg));
                    break;
                case '1':
                    SendNotification(QAMediator.SHOWPROGRESS, msg);
                    break;
                case '2':
                    SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg,TextManager.Instance.GetByID("260005"),new System.Action (SuccessAndjumpPage),false));
                    break;
            }
        }
        /// <summary>
        /// Releases the lock before branching. On '1', the success alert's button runs
        /// SuccessAndjumpPage.
        /// </summary>
        internal void FeedBack_callback(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            switch (re_result)
            {
                case '0':
                    SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
                    break;
                case '1':
                    SendNotification("AlertMediatorshow_message_public",new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("190010"), TextManager.Instance.GetByID("260005"), new System.Action(SuccessAndjumpPage), false));
                    break;
            }
        }
        /// <summary>
        /// The unlock comes first because Get_Feebback locks again under the same NAME. Its reply
        /// then rebuilds the list through QALISTINITDATA.
        /// </summary>
        public void SuccessAndjumpPage()
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            Get_Feebback();
            SendNotification(QAMediator.UPLOADIMAGESUCCESSFUL);
        }
        internal void FeedBack_NoIgcallback(char re_result, string msg)
        {
        }
        /// <summary>
        /// Cancels in SupportClient without touching the lock, then tells the mediator to reset the
        /// view.
        /// </summary>
        public void Send_CancelFeedBackUpload_Message()
        {
            SupportClient.CancelFeedBackUpload();
            SendNotification(QAMediator.CANCELUPLOAD);
        }
        /// <summary>
        /// Same server command as Send_FeedBack_Reco_Message, but toReply is left alone and the
        /// reply goes to ReFeebData_callback, which sends no SHOW.
        /// </summary>
        public void Get_Feebback()
        {
            UIMask.Instance.Lock(NAME, 30);
            UILoading.Instance.Show(NAME);
            SupportConnect.SendToSupportServer(DataCommand.TCP_CID_FLW_FB_MSG, null, ReFeebData_callback);
        }
        internal void ReFeebData_callback(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            switch (re_result)
            {
                case '0':
                    SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
                    break;
                case '1':
                    _feebback = ParsingData(msg);
                    SendNotification(QAMediator.QALISTINITDATA, _feebback);
                    break;
                default:            
                    break;
            }
        }
        /// <summary>
        /// "-" means no entries and gives an empty list. Otherwise entries are split on ';' with
        /// empty ones kept, e.g. "a;b;" gives three entries, the last one empty, and "" gives one
        /// empty entry.
        /// </summary>
        private List<string> ParsingData(string data)
        {
            List<string> mlist = new List<string>();
            if(data == "-")
            {
                return mlist;
            }
            string[] temp = data.Split(';');

            for (int i = 0; i < temp.Length; i++)
            {
                mlist.Add(temp[i]);
            }

            return mlist;
        }
        #endregion
    }
}
