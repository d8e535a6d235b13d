/*
 * Mediator for a sign-up screen of scheduled matches. It builds its view on Init and reacts to
 * named notifications. It turns server reply codes for sign-up and retire into alerts and button
 * states. When a start notice arrives for a match the view is not showing, a 10-second countdown
 * ticks on Main.updateEvent while a two-button dialog is open. Either expiry or the start button
 * runs StartMatchCallBack, which locks the UI, switches the game ID and requests an asset update
 * with LoginMatch as its continuation. The callbacks share startMatchId, countdown and the retire
 * fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using PeldaVio.GameHall;
using PeldaVio.Comm;

namespace GameHall{
    /// <summary>
    /// Every notification name below is NAME with a suffix appended, so SHOW is the string NAME +
    /// "show"; senders must use these constants exactly.
    /// </summary>
    public class TopPriceMatchMediator : MediatorBase{
        public const string NAME = "TopPriceMatchMediator";
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME + "destroy";

        public const string SHOWSIGNUP = NAME + "show sign up";
        public const string SHOWDESCRIPTION = NAME + "show description";
        public const string RECEIVESIGNMESSAGE = NAME + "receive sign up message";
        public const string RECEIVERETIREMESSAGE = NAME + "receive retire message";
        public const string GIVEUPMATCHMESSAGE = NAME + "giveup match message";
        public const string RECEIVEMATCHSTART = NAME + "receive match start";
        public const string MATCHALREADYSTARTEDTIP = NAME + "match already started tip";
        public const string REFRESHMATCHLIST= NAME + "refresh match list";
        public const string CANCLERETRIEDATA = NAME + "cancle retrie data";
        public const string CANCLECOUNTDOWN = NAME + "cancle countdown";

        /// <summary>
        /// A value of -1 means no retire is in progress. Retrie sets it, and CancleRetrie and the
        /// retire alert callbacks put it back to -1.
        /// </summary>
        private int _curRetireMatchId = -1;
        /// <summary>
        /// Filled by RetireCallBack from the server reply. AlertConfirm_RetireCallBack reads the
        /// match id to fire On_ChampMatchStart, and CancleRetrie resets both fields to -1.
        /// </summary>
        private int _retrieMatchCallBackId = -1;
        private int _retrieErrorCode = -1;
        /// <summary>
        /// Set true as soon as StartMatchCallBack begins. It goes back to false only if that method
        /// throws or ClearJoinMatchState is called.
        /// </summary>
        private bool isJoinMatch = false;
        public TopPriceMatchMediator() : base(NAME){
        }

        public int curRetireMatchId{
            get{ 
                return _curRetireMatchId;
            }
            set{ 
                _curRetireMatchId = value;
            }
        }

        /// <summary>
        /// Exit and AlertConfirm_RetireClearCallBack clear this flag. If it is still true when the
        /// code 4 or 5 retire alert is confirmed, a match start is raised for the replied match.
        /// </summary>
        private bool _isWaitingStart = false;
        public bool isWaitingStart{
            get{ 
                return _isWaitingStart;
            }
            set{ 
                _isWaitingStart = value;
            }
        }
        public bool IsJoinMatch{
            get{ return isJoinMatch;}
            set{ isJoinMatch = value;}
        }
        /// <summary>
        /// Creates the view from the UI asset and hooks three view events, then shows it before
        /// base.Init. OnRemove unhooks the same three handlers, so any handler added here must also
        /// be removed there. HandleNotification calls this again for SHOW while waiting and no view
        /// exists.
        /// </summary>
        public override void Init(){
            ViewComponent = new TopPriceMatchView(AssetsManager.Instance.GetUIAsset(UILib.TopPriceMatchSignUp));
            ViewComponent.SetMediator(this);
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.Exit += Exit;
            ViewComponent.RetrieCallBack += Retrie;
            ViewComponent.Show();
            base.Init();
        }
        public override void OnRegister(){
            base.OnRegister();
        }
        public override void OnRemove(){
            ViewComponent.loadFinish -= LoadFinish;
            ViewComponent.Exit -= Exit;
            ViewComponent.RetrieCallBack -= Retrie;
            base.OnRemove();
        }

        /// <summary>
        /// Casts the base m_viewComponent. Exit sets it to null, and the null checks in
        /// HandleNotification, Exit and RefreshSignList rely on that to tell a closed screen apart.
        /// </summary>
        public TopPriceMatchView ViewComponent{
            get { return (TopPriceMatchView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        public void ClearJoinMatchState(){
            isJoinMatch = false;
        }

        /// <summary>
        /// PureMVC only delivers notifications whose names appear in this list. Every name tested
        /// in HandleNotification is listed here.
        /// </summary>
        public override IList<string> ListNotificationInterests(){             
            List<string> buttonList = new List<string>();             
            buttonList.Add(SHOW); 
            buttonList.Add(LOAD); 
            buttonList.Add(HIDE); 
            buttonList.Add(DESTROY);
            buttonList.Add(SHOWSIGNUP);
            buttonList.Add(SHOWDESCRIPTION);
            buttonList.Add(RECEIVESIGNMESSAGE);
            buttonList.Add(RECEIVERETIREMESSAGE);
            buttonList.Add(GIVEUPMATCHMESSAGE);
            buttonList.Add(RECEIVEMATCHSTART);
            buttonList.Add(MATCHALREADYSTARTEDTIP);
            buttonList.Add(REFRESHMATCHLIST);
            buttonList.Add(CANCLERETRIEDATA);
            buttonList.Add(CANCLECOUNTDOWN);
            return buttonList; 
        } 

        /// <summary>
        /// Order matters here. The first five names are handled whether or not a view exists or the
        /// mediator is waiting. DESTROY with no view is then dropped. While waiting, notifications
        /// are queued with Enqueue, and SHOW first rebuilds the view. Only after all that does the
        /// switch run.
        /// </summary>
        public override void HandleNotification(PureMVC.Interfaces.INotification notification){
            if(notification.Name == CANCLECOUNTDOWN){
                countdown = 0;
                Main.updateEvent -= UpdateTime;
                return;
            }
            if(notification.Name == CANCLERETRIEDATA){
                CancleRetrie();
                return;
            }
            if(notification.Name == RECEIVEMATCHSTART){
                // The body is the match id, converted with Convert.ToInt32, so both int and
                // numeric string bodies work.
                int receiveId = Convert.ToInt32(notification.Body);
                // If the open view already shows this match, the match is joined at once.
                // Otherwise a 10-second countdown starts and the start dialog opens.
                if(ViewComponent != null && ViewComponent.IsCurrentMatch(receiveId)){
                    startMatchId = receiveId;
                    StartMatchCallBack();
                }else{
                    countdown = 10;
                    // Removing the handler before adding it keeps it attached only once when
                    // several start notices arrive in a row.
                    Main.updateEvent -= UpdateTime;
                    Main.updateEvent += UpdateTime;
                    MatchStartAlert(receiveId);
                }
                return;
            }
            if(notification.Name == GIVEUPMATCHMESSAGE){
                GiveupMatchCallBack(Convert.ToInt32(notification.Body));
                return;
            }
            if(notification.Name == MATCHALREADYSTARTEDTIP){
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250029"), TextManager.Instance.GetByID("260007"), RefreshSignList));
                return;
            }
            if(ViewComponent == null && notification.Name.Equals(DESTROY)){
                return;
            }
            // waiting and Enqueue come from MediatorBase. SHOW with no view calls Init first so
            // the queued notifications have a view to act on.
            if(waiting){
                if(notification.Name.Equals(SHOW) && ViewComponent == null){
                    Init();
                }
                Enqueue(notification);
                return;
            }
            switch(notification.Name){
                case LOAD:
                    ViewComponent.Show(false);
                    break;
                case SHOW:
                    ViewComponent.ShowSignUpList();
                    break;
                case SHOWSIGNUP:
                    ViewComponent.ShowSignUp(Convert.ToInt32(notification.Body));
                    break;
                case SHOWDESCRIPTION:
                    ViewComponent.ShowDescription(notification.Body.ToString());
                    break;
                // HIDE is accepted but does nothing.
                case HIDE:
                    break;
                case DESTROY:
                    Exit();
                    break;
                case RECEIVESIGNMESSAGE:
                    // The body is expected to be an int[] holding the match id at index 0 and the
                    // result code at index 1.
                    int[] CallBackInfo = notification.Body as int[];
                    ShowSignUpCallBack(CallBackInfo[0], CallBackInfo[1]);
                    break;
                case RECEIVERETIREMESSAGE:
                    // Same layout as the sign-up reply: the match id at index 0 and the error code
                    // at index 1.
                    int[] ReireInfo = notification.Body as int[];
                    RetireCallBack(ReireInfo[0], ReireInfo[1]);
                    break;
                case REFRESHMATCHLIST:
                    RefreshSignList();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The view is hidden, destroyed and nulled only if it exists, so a second call skips
        /// straight to clearing the flag and retire state.
        /// </summary>
        public void Exit(){
            if(ViewComponent != null){
                ViewComponent.HideUI();
                ViewComponent.Destroy();
                ViewComponent = null;
            }
            isWaitingStart = false;
            CancleRetrie();
        }

        /// <summary>
        /// Asks the store to open, passing -1 as the body.
        /// </summary>
        public void ShowRecharge(){
            SendNotification("open store", -1);   
        }

        /// <summary>
        /// The proxy is looked up by name. The description arrives later through the
        /// SHOWDESCRIPTION notification.
        /// </summary>
        public void ShowMatchDescription(string matchId){
            TopPriceMatchProxy proxy = Facade.RetrieveProxy("TopPriceMatchProxy") as TopPriceMatchProxy;
            proxy.RequestDescription(matchId);
        }

        /// <summary>
        /// Both the loading indicator and the mask are keyed by RECEIVESIGNMESSAGE.
        /// ShowSignUpCallBack and RetireCallBack release them with the same key.
        /// </summary>
        public void SignUpLock(){
            UILoading.Instance.Show(RECEIVESIGNMESSAGE, 21);
            UIMask.Instance.Lock(RECEIVESIGNMESSAGE, 20);
        }

        /// <summary>
        /// Releases the SignUpLock lock and hides the ticket input, then acts on msgType. Code 0
        /// formats the match start time with ConvertDate, sets the sign-up button to state 1 and
        /// refreshes gold. Codes 1 and 3 alert with AlertMatchEnd_CallBack. Codes 6, 8 and 9 show
        /// an inline ticket error, and 10 opens recharge for the match. The other listed codes
        /// alert with the empty confirm handler, and unlisted codes do nothing more.
        /// </summary>
        public void ShowSignUpCallBack(int matchid, int msgType){
            UILoading.Instance.Hide(RECEIVESIGNMESSAGE);
            UIMask.Instance.UnLock(RECEIVESIGNMESSAGE);
            MatchRoom matchRoom = XDataMessage.m_GameClient.curMatchRoom;
            ChampMatchObj matchObj = matchRoom.GetMatchObj(matchid);
            ViewComponent.HideInputTickets(null);
            switch(msgType){
                case 0:
                    DateTime time = Convert.ToDateTime(matchObj.match_start_time);
                    string date = ViewComponent.ConvertDate(time);
                    ViewComponent.SetBtnSignUpState(1);
                    ViewComponent.RefreshGold();
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250021", date), TextManager.Instance.GetByID("250088"), AlertConfirm_CallBack));
                    break;
                case 1:
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250022"), TextManager.Instance.GetByID("250088"), AlertMatchEnd_CallBack));
                    break;
                case 2:
                    ViewComponent.AlertNotSignUpTime();
                    break;
                case 3:
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250024"), TextManager.Instance.GetByID("250088"), AlertMatchEnd_CallBack));
                    break;
                case 4:
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250045"), TextManager.Instance.GetByID("250088"), AlertConfirm_CallBack));
                    break;
                case 5:
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250025"), TextManager.Instance.GetByID("250088"), AlertConfirm_CallBack));
                    break;
                case 6:
                    ViewComponent.ShowInputTicketsError(TextManager.Instance.GetByID("250044"));
                    break;
                case 7:
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250026"), TextManager.Instance.GetByID("250088"), AlertConfirm_CallBack));
                    break;
                case 8:
                    ViewComponent.ShowInputTicketsError(TextManager.Instance.GetByID("250016"));
                    break;
                case 9:
                    ViewComponent.ShowInputTicketsError(TextManager.Instance.GetByID("250043"));
                    break;
                case 10:
                    ViewComponent.ShowRecharge(matchid);
                    break;
                case 11:
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250027"), TextManager.Instance.GetByID("250088"), AlertConfirm_CallBack));
                    break;
                case 12:
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250028"), TextManager.Instance.GetByID("250088"), AlertConfirm_CallBack));
                    break;
            }
        }

        /// <summary>
        /// Handler for the view's RetrieCallBack. It records the match, sends the quit request and
        /// locks the UI until RetireCallBack arrives.
        /// </summary>
        private void Retrie(int matchid){
            _curRetireMatchId = matchid;
            MatchRoom matchRoom = XDataMessage.m_GameClient.curMatchRoom;
            matchRoom.ClickMatchQuit(matchid);
            SignUpLock();
        }

        /// <summary>
        /// Stores the reply, then releases the RECEIVESIGNMESSAGE lock. Code 0 resets the sign-up
        /// button to state 0, refreshes gold and builds its text with GetRetireTipInfo. Codes 0 to
        /// 3 confirm with AlertConfirm_RetireClearCallBack, while 4 and 5 use
        /// AlertConfirm_RetireCallBack, which may start the match.
        /// </summary>
        public void RetireCallBack(int matchid, int err_code){
            _retrieMatchCallBackId = matchid;
            _retrieErrorCode = err_code;
            UILoading.Instance.Hide(RECEIVESIGNMESSAGE);
            UIMask.Instance.UnLock(RECEIVESIGNMESSAGE);
            switch(err_code){
                case 0:
                    ViewComponent.SetBtnSignUpState(0);
                    ViewComponent.RefreshGold();
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), GetRetireTipInfo(matchid), TextManager.Instance.GetByID("250088"), AlertConfirm_RetireClearCallBack));
                    break;
                case 1:
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250034"), TextManager.Instance.GetByID("250088"), AlertConfirm_RetireClearCallBack));
                    break;
                case 2:
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250035"), TextManager.Instance.GetByID("250088"), AlertConfirm_RetireClearCallBack));
                    break;
                case 3:
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250036"), TextManager.Instance.GetByID("250088"), AlertConfirm_RetireClearCallBack));
                    break;
                case 4:
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250037"), TextManager.Instance.GetByID("250088"), AlertConfirm_RetireCallBack));
                    break;
                case 5:
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250028"), TextManager.Instance.GetByID("250088"), AlertConfirm_RetireCallBack));
                    break;
            }
        }
        /// <summary>
        /// Drops every retire and waiting state once the user dismisses the retire result.
        /// </summary>
        private void AlertConfirm_RetireClearCallBack(){
            isWaitingStart = false;
            _curRetireMatchId = -1;
            CancleRetrie();
        }
        /// <summary>
        /// If a start was being waited for, it raises the start event for the match id from the
        /// reply with 1 as the second argument. It then clears the retire fields either way.
        /// </summary>
        private void AlertConfirm_RetireCallBack(){
            if(isWaitingStart){
                isWaitingStart = false;
                _curRetireMatchId = -1;
                XDataMessage.clientMsgEvent.On_ChampMatchStart(_retrieMatchCallBackId, 1);
            }
            CancleRetrie();
        }
        /// <summary>
        /// Resets all three retire fields to -1. Exit, the retire alerts and the CANCLERETRIEDATA
        /// notification all call it.
        /// </summary>
        public void CancleRetrie(){
            _retrieMatchCallBackId = -1;
            _retrieErrorCode = -1;
            _curRetireMatchId = -1;
        }

        /// <summary>
        /// Server reply to a give-up, reached through GIVEUPMATCHMESSAGE. It re-enables the input
        /// that MatchStartAlert stopped, ends the countdown and shows an alert whose confirm
        /// refreshes the sign-up list.
        /// </summary>
        private void GiveupMatchCallBack(int matchid){
            InputMng.instance.Start();
            countdown = 0;
            Main.updateEvent -= UpdateTime;
            GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("250071"), TextManager.Instance.GetByID("250072"), TextManager.Instance.GetByID("250073"), RefreshSignList));
        }

        /// <summary>
        /// Picks the retire message by bm_type. Type 1 gets one fixed text. Types 2 and 3 insert
        /// bm_value formatted by the view's ConvertUnits. Any other type gets a fallback text.
        /// </summary>
        private string GetRetireTipInfo(int matchid){
            MatchRoom matchRoom = XDataMessage.m_GameClient.curMatchRoom;
            ChampMatchObj matchObj = matchRoom.GetMatchObj(matchid);
            StringBuilder retireTipContent = new StringBuilder();
            switch (matchObj.bm_type) {
                case 1:
                    retireTipContent.Append(TextManager.Instance.GetByID("250107"));
                    break;
                case 2:
                    retireTipContent.Append(TextManager.Instance.GetByID("250032", ViewComponent.ConvertUnits(matchObj.bm_value)));
                    break;
                case 3:
                    retireTipContent.Append(TextManager.Instance.GetByID("250033", ViewComponent.ConvertUnits(matchObj.bm_value)));
                    break;
                default :
                    retireTipContent.Append(TextManager.Instance.GetByID("250108"));
                    break;
            }
            return retireTipContent.ToString();
        }
        /// <summary>
        /// The match that the start dialog, StartMatchCallBack, the give-up paths and LoginMatch
        /// all act on. It must be set before any of them runs.
        /// </summary>
        int startMatchId = 0;
        /// <summary>
        /// If GetGamePartStartTime() is below 10, for example 8, the countdown is cancelled and
        /// MATCHALREADYSTARTEDTIP is raised instead of opening the dialog. Otherwise a game label
        /// is chosen from the game id type, and types not listed leave it empty.
        /// </summary>
        public void MatchStartAlert(int matchid){
            startMatchId = matchid;
            MatchRoom matchRoom = XDataMessage.m_GameClient.curMatchRoom;
            ChampMatchObj matchObj = matchRoom.GetMatchObj(matchid);
            if(matchObj.GetGamePartStartTime() < 10){
                countdown = 0;
                Main.updateEvent -= UpdateTime;
                GameFacade.Instance.SendNotification(MATCHALREADYSTARTEDTIP);
                return;
            }
            string match_name = matchObj.match_name;
            string gameName = string.Empty;
            GameId_Type id = GlobalVar.GetGameIdType(matchObj.gameid);
            switch(id){
                case GameId_Type.CGMJ_PY:
                case GameId_Type.CGMJ_CS:
                    gameName = "麻将";
                    break;
                case GameId_Type.PHZ:
                    gameName = "斗地主";
                    break;
                case GameId_Type.SJSD:
                    gameName = "尖子顶";
                    break;
                default:
                    break;
            }
            // Input stays stopped while the dialog is open. StartMatchCallBack and the give-up
            // reply start it again. The dialog's second button text shows the countdown value at
            // the time of the call, and GetRefreshText is passed so the dialog can update it.
            InputMng.instance.Stop();
            GameFacade.Instance.SendNotification("AlertMediatorshow_message_middle", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250040", gameName, match_name), TextManager.Instance.GetByID("250042"), TextManager.Instance.GetByID("250041") + " (" + countdown + ")", GiveupMatchCallBack, StartMatchCallBack, BtnColor.red, BtnColor.green, false, GetRefreshText));
        }

        /// <summary>
        /// Runs once per frame while subscribed. Starting from 10, a frame with deltaTime 0.016
        /// leaves 9.984. Once the value drops below zero it is clamped to 0, the match is started
        /// and the handler unsubscribes.
        /// </summary>
        private void UpdateTime(){
            countdown -= Time.deltaTime;
            if(countdown < 0){
                countdown = 0;
                StartMatchCallBack();
                Main.updateEvent -= UpdateTime;
            }
        }

        /// <summary>
        /// Returns empty once the countdown is 0. Otherwise it appends the rounded remaining time
        /// to the button text, so 9.6 shows as 10.
        /// </summary>
        private string GetRefreshText(){
            if(countdown == 0){
                return string.Empty;
            }
            return TextManager.Instance.GetByID("250041") + " (" + Mathf.RoundToInt(countdown) + ")";
        }

        /// <summary>
        /// Remaining countdown time. Each path that stops the countdown also removes UpdateTime
        /// from Main.updateEvent. Most of them set the value to 0, but GiveupMatchCallBack keeps it
        /// so GiveupCancle can resume.
        /// </summary>
        private float countdown = 0;
        /// <summary>
        /// Force-clears any existing loading or mask state, then shows a full-alpha mask and
        /// loading label under the "login match" key with lock level 99. Input is restarted and the
        /// countdown is stopped so UpdateTime cannot call this a second time.
        /// </summary>
        private void StartMatchCallBack(){
            isJoinMatch = true;
            UILoading.Instance.ForceHide();
            UIMask.Instance.ForceUnLock();
            UIMask.Instance.SetMaskAlpha(255);
            UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230006"));
            UILoading.Instance.Show("login match");
            UIMask.Instance.Lock("login match", 99);
            InputMng.instance.Start();
            countdown = 0;
            Main.updateEvent -= UpdateTime;
            // Errors while switching games are swallowed. The "login match" lock above is then
            // released.
            try{
                MatchRoom matchRoom = XDataMessage.m_GameClient.curMatchRoom;
                ChampMatchObj matchObj = matchRoom.GetMatchObj(startMatchId);
                // With a scene already loaded, a different game id tears down the current game's
                // resources. The same game id only closes the listed mediators.
                if(Main.instance.scene != null){
                    if(GlobalVar.GAME_ID != matchObj.gameid){
                        GameFacade.Instance.SendNotification("destorygamereresource");
                    }else{
                        SendNotification("ZLSMediatordestroy");
                        SendNotification("LuckBoxMediatordestroy");
                        SendNotification("WheelToSignUpMediatorDestroy");
                        SendNotification("SetBankerMediatordestroy");
                    }
                }
                // The game id is switched before the asset update is requested. LoginMatch runs as
                // that update's continuation.
                XDataMessage.InitGameID(matchObj.gameid);
                SendNotification("startupdategameassets", new UpdateAssetsInfo(LoginMatch));
            }catch(Exception){
                isJoinMatch = false;
                UILoading.Instance.Hide("login match");
                UIMask.Instance.UnLock("login match");
            }
        }

        /// <summary>
        /// Give-up button of the start dialog. A negative start time means it is too late, so only
        /// the already-started alert is shown. A bm_type of 0 gives up directly. Any other type
        /// first asks for confirmation, and the ticking is paused while the remaining countdown
        /// value is kept.
        /// </summary>
        private void GiveupMatchCallBack(){
            MatchRoom matchRoom = XDataMessage.m_GameClient.curMatchRoom;
            ChampMatchObj matchObj = matchRoom.GetMatchObj(startMatchId);
            if(matchObj.GetGamePartStartTime() < 0){
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("250029"), TextManager.Instance.GetByID("260007"), RefreshSignList));
                return;
            }
            if(matchObj.bm_type == 0){
                countdown = 0;
                Main.updateEvent -= UpdateTime;
                matchRoom.ClickMatchGiveUp(startMatchId);
                SendNotification("top price match giveup mask", true);
            }else{
                Main.updateEvent -= UpdateTime;
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_middle", new AlertInfo(TextManager.Instance.GetByID("250067"), TextManager.Instance.GetByID("250068"), TextManager.Instance.GetByID("250069"), TextManager.Instance.GetByID("250070"), GiveupConfirm, GiveupCancle, BtnColor.red, BtnColor.green, false));        
            }
        }

        /// <summary>
        /// Runs after the game assets have updated. It logs into startMatchId and releases any
        /// loading or mask held under the "DownDescriptionPic" and SHOWSIGNUP keys.
        /// </summary>
        private void LoginMatch(){
            MatchRoom matchRoom = XDataMessage.m_GameClient.curMatchRoom;
            matchRoom.LoginMatch(startMatchId);
            UILoading.Instance.Hide("DownDescriptionPic");
            UIMask.Instance.UnLock("DownDescriptionPic");
            UILoading.Instance.Hide(SHOWSIGNUP);
            UIMask.Instance.UnLock(SHOWSIGNUP);
        }

        private void ExitGame_CallBack(){
            XDataMessage.ExitApp();
        }

        /// <summary>
        /// Sends the give-up request for startMatchId after confirmation. The server reply comes
        /// back through GIVEUPMATCHMESSAGE.
        /// </summary>
        private void GiveupConfirm(){
            MatchRoom matchRoom = XDataMessage.m_GameClient.curMatchRoom;
            matchRoom.ClickMatchGiveUp(startMatchId);
            SendNotification("top price match giveup mask", true);
        }
        /// <summary>
        /// Resumes ticking only if time remains, then reopens the start dialog. If by then the
        /// start time is below 10, MatchStartAlert shows the already-started tip instead.
        /// </summary>
        private void GiveupCancle(){
            if(countdown > 0){
                Main.updateEvent -= UpdateTime;
                Main.updateEvent += UpdateTime;
            }
            MatchStartAlert(startMatchId);
        }
        /// <summary>
        /// Starts the given match straight away, skipping the dialog and countdown.
        /// </summary>
        public void StartMatch(int matchid){
            startMatchId = matchid;
            StartMatchCallBack();
        }

        /// <summary>
        /// Does nothing; passed where an alert only needs to be dismissed.
        /// </summary>
        private void AlertConfirm_CallBack(){
        }
        /// <summary>
        /// Used for sign-up reply codes 1 and 3. It hands off to the view's late sign-up handling.
        /// </summary>
        private void AlertMatchEnd_CallBack(){
            ViewComponent.AlertSignUpLate_CallBack();
        }

        /// <summary>
        /// Does nothing after Exit has nulled the view. Otherwise it calls the view's back handler
        /// with a null argument.
        /// </summary>
        private void RefreshSignList(){
            if(ViewComponent != null){
                ViewComponent.BtnBackSignUp_CallBack(null);
            }
        }

        private static Dictionary<string, int> nj;
    }
}
