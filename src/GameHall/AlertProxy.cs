/*
 * Keeps the hall's alert state and sends the support-server requests that alert buttons trigger.
 * It holds a queue of pending alert events, a list of auto-fading messages whose first entry is
 * the one on screen, and the connection-failure type and update URL that other code sets before
 * calling ReLoginHall or UpDateGame. Each support request locks the UI mask and shows the loading
 * indicator under one key. Its callback unlocks and hides under that same key, then sends
 * notifications to the alert mediator. AlertTweenCmd adds fading messages to the list, and
 * DeleltOneMsgFromQueueAlert removes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.Comm;
using PeldaVio.GameHall;
namespace GameHall
{
    class AlertProxy : Proxy
    {
        public new const string NAME = "AlertProxy";

        /// <summary>
        /// Pending alert events in arrival order. Both setEventInfo overloads add to the back, and
        /// ClearQuenevent drops them all at once.
        /// </summary>
        public Queue<AlertEventInfo> qeventInfo;

        /// <summary>
        /// Read only by ReLoginHall: "0" goes back through the login screen, "1" reconnects to the
        /// game room, and null, empty or "-" does nothing.
        /// </summary>
        private string _connectFailType=string.Empty;

        private string _newVersionUrl = string.Empty;

        private int _showtype;
        private int _waittime;
        private int _almsmoney;
        public int curRoomgrade;
        //提示消息队列
        public List<AlertTweenInfo> listTweenInfo = new List<AlertTweenInfo>();

        public bool isStopTweenAlert;

        //是否退出大厅
        private bool _isHallLogOut;

        public AlertProxy() : base(NAME)
        {
            qeventInfo = new Queue<AlertEventInfo>();
        }

        public bool IsHallLogOut
        {
            get { return _isHallLogOut; }
            set { _isHallLogOut = value; }
        }

        public string ConnectFailType
        {
            get { return _connectFailType; }
            set { _connectFailType = value; }
        }

        public string NewVersionUrl
        {
            get { return _newVersionUrl; }
            set { _newVersionUrl = value; }
        }

        /// <summary>
        /// The exit-all notification goes out only when something was actually queued, so clearing
        /// an empty queue is silent.
        /// </summary>
        public void ClearQuenevent()
        {
            if (qeventInfo.Count > 0)
            {
                qeventInfo.Clear();
                SendNotification("AlertMediatorexitallalert");
            }
        }

        public void setEventInfo(int mb_type,int grade,string title,string text,string icon_id,string param)
        {
            AlertEventInfo info = new AlertEventInfo(mb_type,grade,title,text,icon_id,param);
            qeventInfo.Enqueue(info);
        }

        public void setEventInfo(AlertEventInfo ainfo)
        {
            qeventInfo.Enqueue(ainfo);
        }

        //删除列表中完成消息消息，以及显示下一个消息
        public void DeleltOneMsgFromQueueAlert()
        {
            // The first check drops the finished head message, and the second shows the next one
            // only if any remain. For example, [A, B] becomes [B] and B is shown, while [A]
            // becomes [] and nothing is sent. On an empty list it does nothing at all.
            if (listTweenInfo.Count != 0)
            {
                listTweenInfo.RemoveAt(0);
            }
            if (listTweenInfo.Count != 0)
            {
                SendNotification("AlertMediatorshowautotweenalert");
            }
        }

        #region 连接握手失败重连代码
       

        public void ReLoginHall()
        {
            if (!string.IsNullOrEmpty(ConnectFailType)&&ConnectFailType!="-")
            {
                if (ConnectFailType=="0")
                {
                    // The proxy cannot run a coroutine itself, so the one-second wait runs on
                    // Main.instance.
                    Main.instance.StartCoroutine(WaitSecondToReSend());
                }
                else if (ConnectFailType == "1")
                {
                    // Inside a game scene the disconnect notification is sent; outside one, the
                    // loading text is shown and the mask is locked under "newwork". Both paths
                    // then restart the room login.
                    if (Main.instance.scene != null)
                    {
                        GameFacade.Instance.SendNotification("disconnect");
                    }
                    else
                    {
                        UILoading.Instance.Show("newwork");
                        UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230003"));
                        UIMask.Instance.Lock("newwork", 99);
                    }
                   
                    XDataMessage.m_GameClient.ReStartLoginGameRoom();
                    
                }
            }
           
        }

        IEnumerator WaitSecondToReSend()
        {
            // Assumes a mediator is registered as "LoginMediator". isActive is read before and
            // after the one-second wait, so the mask lock and the "login" notification can follow
            // different states.
            LoginMediator login = (LoginMediator)Facade.RetrieveMediator("LoginMediator");
            if (!login.isActive)
            {
                UIMask.Instance.Lock("LoginMediator", 9);
            }
            yield return new UnityEngine.WaitForSeconds(1);
            if (Main.instance.scene != null)
            {
                // Loaded game resources are destroyed before any new login starts.
                SendNotification("destorygamereresource");
            }
            if (login.isActive)
            {
                SendNotification("login");
            }

        }

        #endregion

        public void UpDateGame()
        {
            string url = NewVersionUrl;
            // Downloads from whatever NewVersionUrl holds at the moment of the call.
            XDataMessage.StartDownZipFile("打牌吧游戏大厅更新", url, false, true);
        }

        //跳转到修改逆境值界面
        public void SuportToChangeChallenge()
        {
            // The request is sent first, and the mask and loading are then keyed by NAME, which
            // matches the unlock in CallBackChangeChallenge.
            SupportConnect.SendToSupportServer(DataCommand.CHANGE_CHALLENGE, null, CallBackChangeChallenge);
            UIMask.Instance.Lock(NAME, 150);
            UILoading.Instance.Show(NAME);
            
        }

        /// <summary>
        /// Result and message are ignored; the callback only releases the UI.
        /// </summary>
        private void CallBackChangeChallenge(char result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
        }

        //跳转到好评界面
        public void GoToscore(string url)
        {
            // "-" is treated the same as no URL, so only a real value is opened.
            if (url!=null && !url.Equals(string.Empty) &&! url.Equals("-"))
            {
                UnityEngine.Application.OpenURL(url);
            }
        }



        //跳转到投诉意见反馈界面
        public void GoToVote_Invite(List<string> info)
        {
            SupportConnect.SendToSupportServer(DataCommand.NOTICE_WRITE_VOTE, info, OnVote_Invite_Re);
            UIMask.Instance.Lock(NAME, 150);
            UILoading.Instance.Show(NAME);
        }




        /// <summary>
        /// On '0', msg is shown in a box whose close calls Comfirm. Any other result reads msg as
        /// comma-separated fields, where the second is an integer score and the third a suffix. For
        /// example, "100,5,pt,x" gives score 5 &gt; 0 and a suffix other than "-", so text 130058
        /// is formatted with "5pt".
        /// </summary>
        private void OnVote_Invite_Re(char result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if (result=='0')
            {
                SendNotification("AlertMediatorshow message",new AlertInfo(TextManager.Instance.GetByID("260008"),msg,TextManager.Instance.GetByID("260005"),Comfirm));

            }
            else
            {
                PlayerProxy playProxy = (PlayerProxy)Facade.RetrieveProxy("PlayerProxy");
                string[] str = msg.Split(',');
                string money = str[0];
                string score = str[1];
                string str_score = str[2];
                string hallmsg = str[3];

                // Role info is refreshed for every non-'0' result, whether or not a score box
                // follows.
                SendNotification("update role info");
               

                if (int.Parse(score)>0 && str_score!="-")
                {
                    string hname = TextManager.Instance.GetByID("130058", (score + str_score));

                    SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("130057"), hname, TextManager.Instance.GetByID("260005"), Comfirm));
                }
                


            }
        }

        /// <summary>
        /// Used as the close action of the boxes above; it tells the mediator that the current
        /// alert is finished.
        /// </summary>
        private void Comfirm()
        {
            SendNotification("AlertMediatordealfinishcallback");
        }

        //跳转到游戏授权协议界面
        public void AgreeLicence()
        {
            SupportConnect.SendToSupportServer(DataCommand.COMMUNITY_LICENSE_AGREE, null, OnLicense_Agree);
            UIMask.Instance.Lock(NAME, 150);
            UILoading.Instance.Show(NAME);
        }

        /// <summary>
        /// The result is ignored, so the alert flow always continues after the agreement reply.
        /// </summary>
        private void OnLicense_Agree(char result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            SendNotification("AlertMediatordealfinishcallback");
        }

        //领取救济金



        public void GetJiuJiJin()
        {
            SupportConnect.SendToSupportServer(DataCommand.GET_GAIL_MONEY, null, OnGetJiuJiJin);
            UIMask.Instance.Lock(NAME,99);
            UILoading.Instance.Show(NAME);
        }

        



        /// <summary>
        /// Role info is refreshed whatever the result. Both '0' and '1' show msg in a public box,
        /// and any other code shows nothing.
        /// </summary>
        private void OnGetJiuJiJin(char result, string msg)
        {

            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            SendNotification("update role info");
            if (result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
            else if (result == '1')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        //领取新手礼包
        public void GetNovicePacks()
        {
            SupportConnect.SendToSupportServer(DataCommand.GET_NOVICE_PACKS, null, OnGetNovicePacks);
            UIMask.Instance.Lock(NAME, 150);
            UILoading.Instance.Show(NAME,151);
        }

        private void OnGetNovicePacks(char result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if (result == '0')
            {
                // A refused pack ends its box when the message is closed, so the next box can show.
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg, TextManager.Instance.GetByID("260005"), Comfirm));
            }
            else if (result == '1')
            {
                // On success the raw msg is passed on unparsed as the notification body.
                SendNotification("show novice packs carbs", msg);
            }
        }

        //请求分享得奖励 
        public void RequestShareGetAward()
        {

            // Same command as RequestAward but with a null payload. Its mask key differs from
            // RequestAward's, so each callback releases only its own lock.
            SupportConnect.SendToSupportServer(DataCommand.SHARE_STATE_REQUEST, null, ResponseShareGetAward);

            UIMask.Instance.Lock("show share get award", 150);
            UILoading.Instance.Show("show share get award" , 151);
        }
        
        public void ResponseShareGetAward(char result, string msg)
        {
            UIMask.Instance.UnLock("show share get award");
            UILoading.Instance.Hide("show share get award");
            if (result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
            else if (result == '1')
            {
                SendNotification("AlertMediatorshow share get award");
            }
        }

       //请求领取奖励
        public void RequestAward(int type)
        {
            // Type 0 or 1 becomes a one-element payload; any other value sends an empty list.
            List<string> info = new List<string>();
            if (type == 0)
            {
                info.Add("0");
            }
            else if (type == 1)
            {
                info.Add("1");
            }
            SupportConnect.SendToSupportServer(DataCommand.SHARE_STATE_REQUEST, info, ResponseAward);
    
            UIMask.Instance.Lock("share request award", 150);
            UILoading.Instance.Show("share request award" , 151);
        }

        public void ResponseAward(char result, string msg)
        {
            UIMask.Instance.UnLock("share request award");
            UILoading.Instance.Hide("share request award");
            if (result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
            else if (result == '1')
            {
                // The award text goes to the mediator as the notification body.
                SendNotification("AlertMediatorshow share award",msg);
            }
        }



        /// <summary>
        /// Needs a non-null room. The answer comes from MyTableInfo for the current
        /// GlobalVar.GAME_ID and that room's id.
        /// </summary>
        public bool IsCanGetJiuJiJin(GameRoom groom)
        {
            //判断是否能补助
            return MyTableInfo.GetAlmsMoneyState(GlobalVar.GAME_ID,groom.room_id);
        }

        public void GetJiujiJinAlert()
        {
            MyTableInfo.StartGetAlmsMoney(true);
        }

        public int Showtype
        {
            get { return _showtype; }
            set { _showtype = value; }
        }

        public int Waittime
        {
            get { return _waittime; }
            set { _waittime = value; }
        }

        public int Almsmoney
        {
            get { return _almsmoney; }
            set { _almsmoney = value; }
        }
    }
}
