/*
 * Fetches a match's description text from the support server. RequestDescription shows a loading
 * indicator and locks the UI under lockDescKey, then sends the match id with ResponseDescription
 * as its callback. The response posts either an alert or the description to the mediators, then
 * releases both the indicator and the lock under the same key.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using Common;
using PeldaVio.Comm;
using PeldaVio.GameHall;

namespace GameHall
{
    /// <summary>
    /// 大奖赛协议管理
    /// </summary>
    public class TopPriceMatchProxy : Proxy
    {
        /// <summary>
        /// Name under which the proxy is registered; new hides the base class's NAME.
        /// </summary>
        public new const string NAME = "TopPriceMatchProxy";

        //屏蔽词描述
        string lockDescKey = "TopPriceMatchDescription";

        public TopPriceMatchProxy()
            : base(NAME)
        {

        }

        /// <summary>
        /// 比赛描述请求
        /// </summary>
        /// <param name="matchid"></param>
        public void RequestDescription(string matchid)
        {
            UILoading.Instance.Show(lockDescKey);
            UIMask.Instance.Lock(lockDescKey, 99);
            List<string> list = new List<string>();
            list.Add(matchid);
            SupportConnect.SendToSupportServer(DataCommand.READ_MATCH_DESC, list, ResponseDescription);
        }

        /// <summary>
        /// 比赛描述应答
        /// </summary>
        /// <param name="result"></param>
        /// <param name="msg"></param>
        public void ResponseDescription(char result, string msg)
        {
            // '0' means failure: msg becomes the alert body under the text with id 260008. Any
            // other result is taken as the description.
            if (result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
            else
            {
                SendNotification("TopPriceMatchMediatorshow description", msg);
            }
            // Unlocked on both branches, so every answer releases what RequestDescription locked.
            UILoading.Instance.Hide(lockDescKey);
            UIMask.Instance.UnLock(lockDescKey);
        }
    }
}
