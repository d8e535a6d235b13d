/*
 * Acts as the PureMVC mediator between the Jin Hua game's menu view and the rest of the game: view
 * events become server calls, notifications to other mediators, or direct calls on the desk
 * mediator and player state proxy. Incoming notifications named by the constants below are matched
 * in HandleNotification to view methods. Init must run before anything touches ViewComponent,
 * because it builds the view and wires every view event. OnRemove undoes each subscription.
 * Exit-warning throttling keeps its own timestamp across calls, and the luck-box check goes
 * through a shared flag on the state proxy plus a delayed coroutine.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using GameHall;
using PeldaVio.Comm;
using PureMVC.Interfaces;
using UnityEngine;

#endregion

namespace JinHuaBar
{
    /// <summary>
    /// Other code reaches this mediator through the PureMVC facade by NAME, and through the public
    /// notification constants and the public view-forwarding methods.
    /// </summary>
    public class JinHuaBarGameMenuMediator : MediatorBase
    {
        /// <summary>
        /// Hides the base NAME so this mediator registers under its own key; every notification
        /// constant below is NAME plus a suffix, which keeps them distinct from other mediators'
        /// names.
        /// </summary>
        public new const string NAME = "JinHuaBarGameMenuMediator";
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME + "destroy";
        public const string USERTALK = NAME + "usertalk";
        public const string JUBAOPEN = NAME + "jubaopen";
        public const string SHOWENABLELOOKCARD = NAME + "showenablelookcard";

        public const string SHOWFOLD = NAME + "showfold";
        public const string SHOWQUICKOPEATOR = NAME + "showquickopeator";
        public const string HIDEQUICKOPEATOR = NAME + "hidequickopeator";
        public const string HIDEOPEATORBUTTON = NAME + "hideopeatorbutton";
        public const string CONTINUEGAMEINITUI = NAME + "continuegameinitui";
        public const string SHOWSTARTGAME = NAME + "showstartgame";
        public const string HIDESTARTGAME = NAME + "hidestartgame";
        public const string SHOWBUTTONEXIT = NAME + "showbuttonexit";
        public const string SHOWTOGGLEEXIT = NAME + "showtoggleexit";
        public const string HIDETOGGLEEXIT = NAME + "hidetoggleexit";
        public const string SHOWWAITPLAYERTIP = NAME + "showwaitplayertip";
        public const string HIDEWAITPLAYERTIP = NAME + "hidewaitplayertip";
        public const string MODIFYALPHA = NAME + "modifyalpha";
        public const string CHECKLUCKBOX = NAME + "checkluckbox";
        public const string SETFOLDSTATE = NAME + "setfoldstate";
        public const string SETLOOKCARDCOMPLETE = NAME + "setlookcardcomplete";
        public const string SHOWQUYUBUTTON = NAME + "showquyubutton";
        public const string HIDEQUYUBUTTON = NAME + "hidequyubutton";
        public const string SHOWBOTTOMBG = NAME + "showbottombg";
        public const string HIDEBOTTOMBG = NAME + "hidebottombg";
        public const string ENABLELEFTBUTTON = NAME + "enableleftbutton";
        public const string SENDNEXTEXITSTATE = NAME + "sendnextexitstate";

        /// <summary>
        /// Time.time of the last exit warning shown by ExitGame, used to space warnings at least
        /// three seconds apart; starts at zero.
        /// </summary>
        private float currentTime;
        private static Dictionary<string, int> kn;

        public JinHuaBarGameMenuMediator() : base(NAME)
        {
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }


        /// <summary>
        /// Builds the view from the loaded UI asset and wires each view event to a handler here
        /// before showing the view and calling the base Init.
        /// </summary>
        public override void Init()
        {
            //初始化必要的变量
            ViewComponent =
              new JinHuaBarGameMenuView(AssetsManager.Instance.GetUIAsset(UILib.JinHuaBarGameMenu));
            // Every event subscribed here has a matching unsubscribe in OnRemove; adding an event
            // in one place without the other leaves a handler attached to a dead mediator.
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.SendMessageToServer += SendToServer;
            ViewComponent.SendPrepareMessageToServer += SendPrepareToServer;
            ViewComponent.BetterCard += BetterCard;
            ViewComponent.UserTalkTimer += UserTalkTimer;
            ViewComponent.StopTalkTimer += StopUserTalkTimer;
            // The explicit Action wrapper compares equal to the one built in OnRemove (same target
            // and method), so the later removal still detaches it.
            ViewComponent.ExitGame += new Action<bool>(ExitGame);
            ViewComponent.CancleBetterCard += CancleBetterCard;

            ViewComponent.BackHall += ExitTip; // 退出游戏

            ViewComponent.ModifyUiAlpha += ModifyAlpha; // 修改透明度

            ViewComponent.ShowInteresting += ShowInteresting;
            ViewComponent.HideInteresting += HideInteresting;

            ViewComponent.CheckIsClickFold += ClickFold_CallBack;
            ViewComponent.ShowOpeator += ShowOpeatorArea;
            ViewComponent.HideOpeator += HideOpeatorArea;

            ViewComponent.CheckEmptyTable += CheckEmptyTable;
            ViewComponent.SetStartPart += StartNextPart;

            ViewComponent.CheckIsShowFold += CheckIsShowFold;

            ViewComponent.SendNextExitState += SendNextExitState;

            ViewComponent.Show();
            base.Init();
        }

        public JinHuaBarGameMenuView ViewComponent
        {
            // Casts the base field on each read, so the getter returns null after DESTROY clears
            // it.
            get { return (JinHuaBarGameMenuView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        /// <summary>
        /// Detaches the same handlers Init attached, then lets the base class finish removal.
        /// </summary>
        public override void OnRemove()
        {
            ViewComponent.loadFinish -= LoadFinish;
            ViewComponent.SendMessageToServer -= SendToServer;
            ViewComponent.SendPrepareMessageToServer -= SendPrepareToServer;
            ViewComponent.BetterCard -= BetterCard;
            ViewComponent.UserTalkTimer -= UserTalkTimer;
            ViewComponent.StopTalkTimer -= StopUserTalkTimer;
            ViewComponent.ExitGame -= new Action<bool>(ExitGame);
            ViewComponent.CancleBetterCard -= CancleBetterCard;

            ViewComponent.BackHall -= ExitTip; // 退出游戏

            ViewComponent.ModifyUiAlpha -= ModifyAlpha; // 修改透明度

            ViewComponent.ShowInteresting -= ShowInteresting;
            ViewComponent.HideInteresting -= HideInteresting;
            ViewComponent.CheckIsClickFold -= ClickFold_CallBack;
            ViewComponent.ShowOpeator -= ShowOpeatorArea;
            ViewComponent.HideOpeator -= HideOpeatorArea;
            ViewComponent.CheckEmptyTable -= CheckEmptyTable;
            ViewComponent.SetStartPart -= StartNextPart;
            ViewComponent.CheckIsShowFold -= CheckIsShowFold;

            ViewComponent.SendNextExitState -= SendNextExitState;
            base.OnRemove();
        }

        /// <summary>
        /// Lists all thirty constants declared above; a new constant only reaches
        /// HandleNotification if it is added here and given a case in the switch.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            var notificationInterests = new List<string>();
            notificationInterests.Add(SHOW);
            notificationInterests.Add(LOAD);
            notificationInterests.Add(CLOSE);
            notificationInterests.Add(HIDE);
            notificationInterests.Add(DESTROY);
            notificationInterests.Add(USERTALK);
            notificationInterests.Add(JUBAOPEN);
            notificationInterests.Add(SHOWWAITPLAYERTIP);
            notificationInterests.Add(HIDEWAITPLAYERTIP);

            notificationInterests.Add(HIDEOPEATORBUTTON);
            notificationInterests.Add(CONTINUEGAMEINITUI);
            notificationInterests.Add(SHOWSTARTGAME);
            notificationInterests.Add(HIDESTARTGAME);
            notificationInterests.Add(SHOWBUTTONEXIT);
            notificationInterests.Add(SHOWTOGGLEEXIT);
            notificationInterests.Add(HIDETOGGLEEXIT);
            notificationInterests.Add(MODIFYALPHA);
            notificationInterests.Add(CHECKLUCKBOX);
            notificationInterests.Add(SETFOLDSTATE);
            notificationInterests.Add(SHOWFOLD);

            notificationInterests.Add(HIDEQUICKOPEATOR);
            notificationInterests.Add(SHOWQUICKOPEATOR);
            notificationInterests.Add(SHOWENABLELOOKCARD);
            notificationInterests.Add(SETLOOKCARDCOMPLETE);

            notificationInterests.Add(SHOWQUYUBUTTON);
            notificationInterests.Add(HIDEQUYUBUTTON);
            notificationInterests.Add(SHOWBOTTOMBG);
            notificationInterests.Add(HIDEBOTTOMBG);
            notificationInterests.Add(ENABLELEFTBUTTON);
            notificationInterests.Add(SENDNEXTEXITSTATE);

            return notificationInterests;
        }

        public override void HandleNotification(INotification notification)
        {
            // While the base class reports waiting, notifications are queued with Enqueue instead
            // of handled. The one exception is a LOAD that arrives with no view, which first
            // triggers Init so the view exists.
            if (waiting)
            {
                if (notification.Name.Equals(LOAD) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }
            switch (notification.Name)
            {
                // Calls Show with false, unlike the plain Show() used at the end of Init.
                case LOAD:
                    ViewComponent.Show(false);
                    break;
                case SHOW:
                    ViewComponent.ShowUI();
                    break;
                case CLOSE:
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;
                // Clears the view reference after destroying it. Only the LOAD branch of the
                // waiting path rebuilds it, and only when the reference is null.
                case DESTROY:
                    ViewComponent.Destroy();
                    ViewComponent = null;
                    break;
                case JUBAOPEN:
                    // The body must be a string array with at least two entries; the first two are
                    // handed to the view in order.
                    var openlist = notification.Body as string[];
                    ViewComponent.SetJuBaoPen(openlist[0], openlist[1]);
                    break;
                case USERTALK:
                    ViewComponent.UserTalk(notification.Body as UserTalkData);
                    break;
                case SHOWWAITPLAYERTIP:
                    // The body is unboxed as an int and then cast to the enum, so senders pass a
                    // boxed int.
                    ViewComponent.ShowWaitPlayTip((GameTableEnum) (int) notification.Body);
                    break;
                case HIDEWAITPLAYERTIP:
                    ViewComponent.HideWaitPlayerTip();
                    break;
                case HIDEOPEATORBUTTON:
                    ViewComponent.HideOpeatorArea();
                    break;
                case CONTINUEGAMEINITUI:
                    ViewComponent.ContinueGameInitUi();
                    break;
                case SHOWSTARTGAME:
                    ViewComponent.ShowStartGame();
                    break;
                case HIDESTARTGAME:
                    ViewComponent.HideStartGame();
                    break;
                case SHOWBUTTONEXIT:
                    ShowButtonExit();
                    break;
                case SHOWTOGGLEEXIT:
                    ViewComponent.ShowToggleExit();
                    break;
                case HIDETOGGLEEXIT:
                    ViewComponent.HideToggleExit();
                    break;
                case MODIFYALPHA:
                    // Convert.ToSingle accepts any convertible numeric body, for example a double
                    // 0.5 or an int 1.
                    ViewComponent.ModifyAlpha(Convert.ToSingle(notification.Body));
                    break;
                case CHECKLUCKBOX:
                    ViewComponent.CheckClickFold();
                    break;
                case SETFOLDSTATE:
                    // The body goes through Convert.ToBoolean, so a bool or a string such as
                    // "true" both work.
                    ViewComponent.SetFoldState(Convert.ToBoolean(notification.Body));
                    break;

                case SHOWFOLD:
                    // Routes through the parameterless check below, so the fold button appears
                    // only when the state proxy reports IsMingPai.
                    CheckIsShowFold();
                    break;

                case HIDEQUICKOPEATOR:
                    ViewComponent.HideFold();
                    ViewComponent.HideLookCard();
                    break;
                case SHOWQUICKOPEATOR:
                    ViewComponent.ShowEnableFold();
                    ViewComponent.ShowLookCard();
                    break;
                case SHOWENABLELOOKCARD:
                    ViewComponent.ShowEnableLookCard();
                    break;
                case SETLOOKCARDCOMPLETE:
                    ViewComponent.SetLookCardComplete();
                    break;
                case SHOWQUYUBUTTON:
                    ViewComponent.ShowQuYu();
                    break;
                case HIDEQUYUBUTTON:
                    ViewComponent.HideQuYu();
                    break;
                case SHOWBOTTOMBG:
                    ViewComponent.ShowBottomBg();
                    break;
                case HIDEBOTTOMBG:
                    ViewComponent.HideBottomBg();
                    break;
                case ENABLELEFTBUTTON:
                    // The notification Type names which left button to change, and the body gives
                    // its enabled state.
                    ViewComponent.EnableLeftBtn(notification.Type, Convert.ToBoolean(notification.Body));
                    break;

                case SENDNEXTEXITSTATE:
                    ViewComponent.SetNextExitState();
                    break;
            }
        }

        /// <summary>
        /// Passes the view's exit-after-round choice to the game client. An exception from that
        /// call is caught here and not rethrown, so the view's event returns normally.
        /// </summary>
        private void SendNextExitState(bool state)
        {
            try
            {
                GameClient.SetExitPartState(state);
            }
            catch
            {
            }
           
        }

        /// <summary>
        /// Reads IsMingPai from the player state proxy on each call and shows the fold control only
        /// when it is true; otherwise it does nothing.
        /// </summary>
        private void CheckIsShowFold()
        {
            var stateProxy =
                Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            if (stateProxy.IsMingPai)
            {
                 ViewComponent.ShowFold();
            }
        }

        /// <summary>
        /// Same gate as the parameterless overload, but passes the view's selected flag through to
        /// ShowFold.
        /// </summary>
        private void CheckIsShowFold(bool selected)
        {
            var stateProxy =
             Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            if (stateProxy.IsMingPai)
            {
                ViewComponent.ShowFold(selected);
            }
        }

        /// <summary>
        /// The view's show-operator event makes the desk mediator run SelfTalkClearOther; no view
        /// change happens here.
        /// </summary>
        private void ShowOpeatorArea()
        {
            var _denlMedi =
              Facade.RetrieveMediator(JinHuaBarDeskMediator.NAME) as JinHuaBarDeskMediator;
            _denlMedi.SelfTalkClearOther();
        }

        /// <summary>
        /// The view's hide-operator event makes the desk mediator show its luck box.
        /// </summary>
        private void HideOpeatorArea()
        {
            var _denlMedi =
             Facade.RetrieveMediator(JinHuaBarDeskMediator.NAME) as JinHuaBarDeskMediator;
            _denlMedi.ShowLuckBox();
        }

        private void ShowInteresting()
        {
            // Sent by name as a plain string rather than a constant, so it must match the
            // receiving mediator's notification name exactly.
            SendNotification("InterestingMediatorPopPage");
        }

        private void HideInteresting()
        {
            SendNotification("InterestingMediatorBouncePage");
        }
        private void ModifyAlpha(float a)
        {
            // Forwards the alpha value to the game UI mediator so both menus change opacity
            // together.
            SendNotification(JinHuaBarGameUiMediator.MODIFYALPHA, a);
        }
        public void ShowButtonExit()
        {
            //退出游戏
            ViewComponent.ShowButtonExit();
        }


        /// <summary>
        /// Public forwarders like this one call the view directly and need Init to have run.
        /// </summary>
        public void SetAutoBet(bool auto)
        {
            ViewComponent.SetAutoBetState(auto);
        }

        public void ShowAutoBet()
        {
            ViewComponent.ShowAutoBet();
        }

        public void HideAutoBet()
        {
            ViewComponent.HideAutoBet();
        }

        private void SendToServer(string msg)
        {
            // Sends the raw action string to the game client.
            PeldaVio.GameHall.GameClient.sendPlayAction(msg);

        }

        private void SendPrepareToServer(int state)
        {
            // Passes the view's ready state for the next round to the game client.
            PeldaVio.GameHall.GameClient.SetNextPlayValue(state);
        }

        ///重置下一局等待状态
        ///
        private void StartNextPart()
        {
            var stateProxy =
        Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            // Marks that the next round has been asked for; CheckEmptyTable clears this when it
            // starts matching a new table.
            stateProxy.IsStartNextPart = true;
        }

        /// <summary>
        /// Asks the desk mediator whether the table is empty. If not, it only rechecks the luck
        /// box. If it is empty, it shows the match-table tip, sends "Y1" to the server, flags the
        /// global GameProxy as waiting and clears IsStartNextPart. The state proxy and desk
        /// mediator are fetched before the branch because both outcomes use at least one of them.
        /// </summary>
        private void CheckEmptyTable()
        {
            var stateProxy =
        Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            var _jinhuaDesk = Facade.RetrieveMediator(JinHuaBarDeskMediator.NAME) as JinHuaBarDeskMediator;


            var complete = _jinhuaDesk.CheckEmptyTable();
            if (!complete)
            {
                _jinhuaDesk.CheckLuckBox();
            }
            else
            {
                ViewComponent.ShowWaitPlayTip(GameTableEnum.MatchTableTip);
                SendToServer("Y1");
                var _gameProxy = GameFacade.Instance.RetrieveProxy(GameProxy.NAME) as GameProxy;
                _gameProxy.waitingState = true;
                stateProxy.IsStartNextPart = false;
            }
        }

        private void BetterCard()
        {
            // Uses a notification rather than a direct call, while cancelling below calls the desk
            // mediator directly.
            SendNotification(JinHuaBarDeskMediator.SHOWBETTERCARDBTN);
        }

        private void CancleBetterCard()
        {
            var _denlMedi =
             Facade.RetrieveMediator(JinHuaBarDeskMediator.NAME) as JinHuaBarDeskMediator;
            _denlMedi.HideBetterCardButton();
        }

        private void UserTalkTimer(int seat, int time)
        {
            //玩家思考倒计时
            SendNotification(JinHuaBarDeskMediator.STARTTIMER, new[] {seat, time});
        }

        private void StopUserTalkTimer()
        {
            //结束玩家思考时间
            SendNotification(JinHuaBarDeskMediator.STOPTIMER);
        }

        /// <summary>
        /// Always forwards the exit-after-round flag to the client. Only when it is set, a warning
        /// alert is shown at most once per three seconds. For example, with currentTime 0, a call
        /// at Time.time 10 shows it and stores 10; a call at 12 is skipped (2 is not above 3); a
        /// call at 13.5 shows it again.
        /// </summary>
        private void ExitGame(bool flag)
        {
            PeldaVio.GameHall.GameClient.SetExitAfterPartEnd(flag);
            if (flag)
            {
                if (Time.time - currentTime > 3)
                {
                    currentTime = Time.time;
                    // The tip text is looked up by its text ID through TextManager, then sent as a
                    // two-second tween alert to the game-wide facade.
                    string tip = TextManager.Instance.GetByID("240005");
                    GameFacade.Instance.SendNotification("deal auto tween alert",
                        new AlertTweenInfo(tip, 2, MsgType.Nomal));
                }
            }
        }

        public void SetExitGameState(bool flag)
        {
            // Lets other code set the view's exit toggle without going through notifications.
            ViewComponent.SetExitGameState(flag);
        }

        /// <summary>
        ///     退出游戏询问
        /// </summary>
        private void ExitTip()
        {
            // Returns to the lobby straight away, with no confirmation step in between.
            Confirm_CallBack();
        }

        /// <summary>
        ///     确定退出
        /// </summary>
        private void Confirm_CallBack()
        {
            var stateProxy =
        Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            // "back lobby" is sent on the game-wide facade, not this module's facade.
            GameFacade.Instance.SendNotification("back lobby");
        }

        /// <summary>
        /// Acts only when flag is true and the state proxy says the luck box is complete. The flag
        /// is cleared before the coroutine starts, so repeated clicks during the two-second delay
        /// do not schedule a second check.
        /// </summary>
        private void ClickFold_CallBack(bool flag)
        {
            if (flag)
            {
                var stateProxy =
                Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
                if (stateProxy.IsluckBoxComplete)
                {
                    stateProxy.IsluckBoxComplete = false;
                    // The coroutine runs on Main.instance because this mediator is not a
                    // MonoBehaviour and cannot start coroutines itself.
                    Main.instance.StartCoroutine(this.DelayCheckLuckBox());
                }
            }
        }
        private IEnumerator DelayCheckLuckBox()
        {
            // WaitForSeconds uses scaled game time, so a changed Time.timeScale stretches or
            // shortens this delay.
            yield return new WaitForSeconds(2);
            var _jinhuaDesk = Facade.RetrieveMediator(JinHuaBarDeskMediator.NAME) as JinHuaBarDeskMediator;
            // The desk mediator is looked up after the wait, so it reflects whatever is registered
            // when the delay ends.
            _jinhuaDesk.CheckLuckBoxAndPlay();
        }
    }
}
