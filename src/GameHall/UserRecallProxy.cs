/*
 * Sends the user-recall requests to the support server and routes the replies to the recall UI
 * through notifications. Each request shows a loading indicator and locks the UI mask under its
 * own key, and its reply handler releases that key first, so the UI unlocks whatever the result. A
 * '0' result shows the server message in a public alert. Any other result sends a notification
 * that carries the message.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Patterns;
using System.Collections.Generic;

namespace GameHall
{
    public class UserRecallProxy : Proxy
    {

        public const string NAME = "UserRecallProxy";
        private UserRecallMediator userRecallMediator;
        /// <summary>
        /// Separate keys let overlapping requests lock and unlock the mask on their own.
        /// </summary>
        private string LockKey = "UserRecall";
        private string recallListLockKey = "recalllist";
        private string getAwardKey = "getAwardKey";
        private string getAwardOldUserBackKey = "getAwardOldUserBackKey";


        public UserRecallProxy() : base(NAME) { }

        /// <summary>
        /// Sends "0" as the only argument, then loads and shows the recall window once the reply
        /// arrives.
        /// </summary>
        public void RequestShowUserRecall()
        {
            UILoading.Instance.Show(LockKey);
            UIMask.Instance.Lock(LockKey, 99);
            List<string> ss = new List<string>();
            ss.Add("0");
            SupportConnect.SendToSupportServer(DataCommand.GET_SERVER_ATTACK, ss, ResponseUserRecall);
        }

        void ResponseUserRecall(char result, string msg)
        {
            UILoading.Instance.Hide(LockKey);
            UIMask.Instance.UnLock(LockKey);
            if (result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
            else
            {
                userRecallMediator = GameFacade.Instance.RetrieveMediator("UserRecallMediator") as UserRecallMediator;
                // The handler is subscribed before the load notification is sent, so it is in
                // place when loading finishes.
                userRecallMediator.loadFinishWithName += UserRecallComplete;
                SendNotification("UserRecallMediatorload");
            }
        }

        void UserRecallComplete(string name)
        {
            // Unsubscribes before showing, so that opening the window again does not stack
            // handlers.
            userRecallMediator.loadFinishWithName -= UserRecallComplete;
            SendNotification("UserRecallMediatorshow");
            SendNotification("UserRecallMediatorshow user recall");
        }

        public void RequestUserRecallList()
        {
            UILoading.Instance.Show(recallListLockKey, 109);
            UIMask.Instance.Lock(recallListLockKey, 108);
            List<string> ss = new List<string>();
            ss.Add("5");
            SupportConnect.SendToSupportServer(DataCommand.GET_SERVER_ATTACK, ss, ResponseUserRecallList);
        }

        void ResponseUserRecallList(char result, string msg)
        {
            UILoading.Instance.Hide(recallListLockKey);
            UIMask.Instance.UnLock(recallListLockKey);
            if (result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
            else
            {
                SendNotification("UserRecallMediatorshow recall list", msg);
            }
        }

        /// <summary>
        /// Unlike the other requests, the award value is sent as the only argument, with no fixed
        /// leading code.
        /// </summary>
        public void RequestGetAward(string awardVal)
        {
            UILoading.Instance.Show(getAwardKey, 109);
            UIMask.Instance.Lock(getAwardKey, 108);
            List<string> ss = new List<string>();
            ss.Add(awardVal);
            SupportConnect.SendToSupportServer(DataCommand.GET_SERVER_ATTACK, ss, ResponseGetAward);
        }

        void ResponseGetAward(char result, string msg)
        {
            UILoading.Instance.Hide(getAwardKey);
            UIMask.Instance.UnLock(getAwardKey);
            if (result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
            else
            {
                SendNotification("UserRecallMediatorgetawardsuccess", msg);
            }
        }

        /// <summary>
        /// Sends "6" followed by the user name.
        /// </summary>
        public void RequestGetAwardOldUserBack(string username)
        {
            UILoading.Instance.Show(getAwardOldUserBackKey, 122);
            UIMask.Instance.Lock(getAwardOldUserBackKey, 121);
            List<string> ss = new List<string>();
            ss.Add("6");
            ss.Add(username);            
            SupportConnect.SendToSupportServer(DataCommand.GET_SERVER_ATTACK, ss, ResponseGetAwardOldUserBack);
        }

        void ResponseGetAwardOldUserBack(char result, string msg)
        {
            UILoading.Instance.Hide(getAwardOldUserBackKey);
            UIMask.Instance.UnLock(getAwardOldUserBackKey);
            if (result == '0')
            {                                
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
                // On failure, the old-user-back input is also told to cancel, besides the alert.
                SendNotification("cancle old user back input");
            }
            else
            {
                SendNotification("show old user back award", msg);
            }
        }
    }
}
