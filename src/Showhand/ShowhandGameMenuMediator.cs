/*
 * Builds the Showhand game menu view and connects it both ways: view events become server calls,
 * notifications to other mediators, or calls on the desk mediator and the player-state proxy,
 * while incoming notifications become calls on the view. Init creates the view and attaches every
 * handler, and OnRemove detaches the same set, so the two lists must be changed together. While
 * the inherited waiting flag is set, notifications are queued, and a LOAD that arrives with no
 * view first runs Init. The ShowhandPlayerGameStateProxy flags IsStartNextPart and
 * IsluckBoxComplete, plus GameProxy.waitingState, are the state this code shares with the desk
 * side.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Common;
using PeldaVio;
using GameHall;

using JinHuaBar;
using Showhand;
namespace Showhand
{
    /// <summary>
    /// Mediator registered under NAME that owns a ShowhandGameMenuView and translates between it
    /// and the rest of the facade.
    /// </summary>
    public class ShowhandGameMenuMediator : MediatorBase
    {
        /// <summary>
        /// Hides the base NAME with new; each notification name below is NAME plus a suffix, e.g.
        /// SHOW is "ShowhandGameMenuMediatorshow", so the names cannot collide with those of other
        /// mediators.
        /// </summary>
        public new const string NAME = "ShowhandGameMenuMediator";
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME + "destroy";
        public const string USERTALK = NAME + "usertalk";
        public const string JUBAOPEN = NAME + "jubaopen";
        public const string HIDEOPEATORBUTTON = NAME + "hideopeatorbutton";
        public const string CONTINUEGAMEINITUI = NAME + "continuegameinitui";
        public const string SHOWSTARTGAME = NAME + "showstartgame";
        public const string SHOWBUTTONEXIT = NAME + "showbuttonexit";
        public const string SHOWTOGGLEEXIT = NAME + "showtoggleexit";
        public const string HIDETOGGLEEXIT = NAME + "hidetoggleexit";
        public const string SHOWWAITPLAYERTIP = NAME + "showwaitplayertip";
        public const string HIDEWAITPLAYERTIP = NAME + "hidewaitplayertip";
        public const string MODIFYALPHA = NAME + "modifyalpha";


        public const string CHECKLUCKBOX = NAME + "checkluckbox";


        public const string SHOWLOOKCARD = NAME + "showlookcard";
        public const string HIDELOOKCARD = NAME + "hidelookcard";
        public const string SHOWFOLD = NAME + "showfold";
        public const string HIDEFOLD = NAME + "hidefold";
        public const string TOGGLELOOKCARDSTATE = NAME + "togglelookcardstate";
        public const string SETFOLDSTATE = NAME + "setfoldstate";


        public const string SHOWQUYUBUTTON = NAME + "showquyubutton";
        public const string HIDEQUYUBUTTON = NAME + "hidequyubutton";
        public const string SHOWBOTTOMBG = NAME + "showbottombg";
        public const string HIDEBOTTOMBG = NAME + "hidebottombg";
        public const string SETLOOKCARD = NAME + "setlookcard";
        /// <summary>
        /// The string ends in "setisbetmax", not in the constant's own name, so senders must use
        /// the constant rather than a hand-written string; HandleNotification answers it with
        /// SetIsBetMax.
        /// </summary>
        public const string SETNOTISBETMAX = NAME + "setisbetmax";
        public const string SENDNEXTEXITSTATE = NAME + "sendnextexitstate";
        /// <summary>
        /// Passes NAME to the base so the facade can retrieve this mediator by that key.
        /// </summary>
        public ShowhandGameMenuMediator() : base(NAME) { }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void Init()
        {
            // The view is built from the JinHuaBarGameMenu UI asset; handlers are attached next,
            // and Show runs only after all of them are in place.
            ViewComponent = new ShowhandGameMenuView(AssetsManager.Instance.GetUIAsset(GameHall.UILib.JinHuaBarGameMenu));

            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.SendMessageToServer += SendToServer;
            ViewComponent.SendPrepareMessageToServer += SendPrepareToServer;
            ViewComponent.UserTalkTimer += UserTalkTimer;
            ViewComponent.StopTalkTimer += StopUserTalkTimer;
            ViewComponent.ExitGame += ExitGame;
            ViewComponent.BackHall += ExitTip;
            ViewComponent.ModifyUiAlpha += ModifyAlpha;
            /*****************新加邀请发起代码****************************/
            ViewComponent.ShowInteresting += ShowInteresting;
            ViewComponent.HideInteresting += HideInteresting;
            /*************************************************************/
            /****************************捞副本******************************/
            ViewComponent.CheckIsClickFold += ClickFold_CallBack;
            ViewComponent.ShowOpeator += ShowOpeatorArea;
            ViewComponent.HideOpeator += HideOpeatorArea;
            /*******************************************************************/
            ViewComponent.CheckEmptyTable += CheckEmptyTable;
            ViewComponent.SetStartPart += StartNextPart;

            ViewComponent.EnableLookCardClick += EnableLookCardPokerClick;
            ViewComponent.SendNextExitState += SendNextExitState;
            ViewComponent.Show();

            // The base Init runs last, after the view exists and is wired.
            base.Init();
        }
        public override void OnRemove()
        {

            // Detaches exactly the handlers attached in Init; any event added there must be
            // removed here as well, or the view keeps calling into a removed mediator.
            ViewComponent.loadFinish -= LoadFinish;
            ViewComponent.SendMessageToServer -= SendToServer;
            ViewComponent.SendPrepareMessageToServer -= SendPrepareToServer;
            ViewComponent.UserTalkTimer -= UserTalkTimer;
            ViewComponent.StopTalkTimer -= StopUserTalkTimer; ViewComponent.ExitGame -= ExitGame;

            ViewComponent.BackHall -= ExitTip;
            ViewComponent.ModifyUiAlpha -= ModifyAlpha;
            /*****************新加邀请发起代码****************************/
            ViewComponent.ShowInteresting -= ShowInteresting;
            ViewComponent.HideInteresting -= HideInteresting;

            /*************************************************************/
            /*************************捞副本*********************************/
            ViewComponent.CheckIsClickFold -= ClickFold_CallBack;

            ViewComponent.ShowOpeator -= ShowOpeatorArea;
            ViewComponent.HideOpeator -= HideOpeatorArea;

            /**************************************************************/
            ViewComponent.CheckEmptyTable -= CheckEmptyTable;
            ViewComponent.SetStartPart -= StartNextPart;

            ViewComponent.EnableLookCardClick -= EnableLookCardPokerClick;
            ViewComponent.SendNextExitState -= SendNextExitState;
            base.OnRemove();
        }
        /// <summary>
        /// Typed wrapper over the inherited m_viewComponent field; the getter casts to
        /// ShowhandGameMenuView, and setting null is how DESTROY releases the view.
        /// </summary>
        public ShowhandGameMenuView ViewComponent
        {
            set { m_viewComponent = value; }
            get { return (ShowhandGameMenuView)m_viewComponent; }
        }
        /// <summary>
        /// Builds a new list on each call; a name missing from this list never reaches
        /// HandleNotification, so every case in the switch needs a matching entry here.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            IList<string> list = new List<string>();
            list.Add(SHOW);
            list.Add(LOAD);
            list.Add(CLOSE);
            list.Add(HIDE);
            list.Add(DESTROY);
            list.Add(USERTALK);
            list.Add(JUBAOPEN);
            list.Add(HIDEOPEATORBUTTON);
            list.Add(CONTINUEGAMEINITUI);
            list.Add(SHOWSTARTGAME);
            list.Add(SHOWBUTTONEXIT);
            list.Add(SHOWTOGGLEEXIT);
            list.Add(HIDETOGGLEEXIT);
            list.Add(SHOWWAITPLAYERTIP);
            list.Add(HIDEWAITPLAYERTIP);
            list.Add(MODIFYALPHA);
            /*****************捞副本***************************/
            list.Add(CHECKLUCKBOX);
            /************************************************/
            list.Add(SHOWLOOKCARD);
            list.Add(HIDELOOKCARD);
            list.Add(SHOWFOLD);
            list.Add(HIDEFOLD);
            list.Add(TOGGLELOOKCARDSTATE);
            list.Add(SETFOLDSTATE);


            list.Add(SHOWQUYUBUTTON);
            list.Add(HIDEQUYUBUTTON);
            list.Add(SHOWBOTTOMBG);
            list.Add(HIDEBOTTOMBG);
            list.Add(SETLOOKCARD);
            list.Add(SETNOTISBETMAX);
            list.Add(SENDNEXTEXITSTATE);
            return list;
        }
        /// <summary>
        /// Game time (Time.time) at which the exit alert was last shown, used by ExitGame to
        /// throttle it; starting at 0 means the first alert appears once more than 3 seconds of
        /// game time have passed.
        /// </summary>
        private float currentTime = 0f;
        public override void HandleNotification(INotification notification)
        {
            // While waiting, nothing is handled directly. A LOAD with no view creates one first,
            // and the LOAD itself is still queued, so when the queue is replayed it reaches the
            // switch and calls Show(false) on that view.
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
                case LOAD:
                    // Shows the view with false instead of the plain Show() used in Init.
                    ViewComponent.Show(false);
                    break;
                case SHOW:
                    ViewComponent.ShowUI();
                    break;
                // CLOSE is subscribed to but deliberately does nothing.
                case CLOSE:
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;
                case DESTROY:
                    // After Destroy the property is set to null, so a later LOAD arriving while
                    // waiting will run Init and build a new view.
                    ViewComponent.Destroy();
                    ViewComponent = null;
                    break;
                case JUBAOPEN:
                    // The as cast yields null when the body is not a string array, and that null
                    // is passed on to the view.
                    ViewComponent.SetJuBaoPen(notification.Body as string[]);
                    break;
                case USERTALK:
                    ViewComponent.UserTalk(notification.Body as UserTalkData);
                    break;
                case HIDEOPEATORBUTTON:
                    ViewComponent.HideAllOpeatorUi();
                    break;
                case CONTINUEGAMEINITUI:
                    ViewComponent.ContinueGameInitUi();
                    break;
                case SHOWSTARTGAME:
                    ViewComponent.ShowStartGame();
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
                case SHOWWAITPLAYERTIP:
                    // The body must be a boxed int: the (int) unboxing throws InvalidCastException
                    // for any other boxed type before the enum conversion happens.
                    ViewComponent.ShowWaitPlayTip((GameTableEnum)(int)notification.Body);
                    break;
                case HIDEWAITPLAYERTIP:
                    ViewComponent.HideWaitPlayerTip();
                    break;
                case MODIFYALPHA:
                    // Convert.ToSingle accepts any IConvertible body, such as a float, an int or a
                    // numeric string; a null body gives 0.
                    ViewComponent.ModifyAlpha(Convert.ToSingle(notification.Body));
                    break;
                /***************捞副本启动***************/
                case CHECKLUCKBOX:
                    ViewComponent.CheckClickFold();
                    break;
                /*************************************/
                case SHOWLOOKCARD:
                    ViewComponent.ShowLookCard();
                    break;
                case HIDELOOKCARD:
                    ViewComponent.HideLookCard();
                    break;
                case SHOWFOLD:
                    ViewComponent.ShowFold();
                    break;
                case HIDEFOLD:
                    ViewComponent.HideFold();
                    break;
                case TOGGLELOOKCARDSTATE:
                    // Convert.ToBoolean turns a null body into false, and a string body must read
                    // "true" or "false".
                    ViewComponent.LookCardEnable(Convert.ToBoolean(notification.Body));
                    break;
                case SETFOLDSTATE:
                    ViewComponent.SetFoldState(Convert.ToBoolean(notification.Body));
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
                case SETLOOKCARD:
                    ViewComponent.SetLookCard();
                    break;
                case SETNOTISBETMAX:
                    ViewComponent.SetIsBetMax();
                    break;
                case SENDNEXTEXITSTATE:
                    ViewComponent.SetNextExitState();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Passes the exit-after-part state to the game client; any exception from that call is
        /// caught and dropped, so the view never sees a failure.
        /// </summary>
        private void SendNextExitState(bool state)
        {
            try
            {
                PeldaVio.Comm.GameClient.SetExitPartState(state);
            }
            catch
            {
            }
        }
        private void EnableLookCardPokerClick()
        {
            // Notification named by a literal string; it reaches the desk mediator only if that
            // exact string is among the desk mediator's interests.
            SendNotification("ShowhandDeskMediatorenablelookcardpokerclick");
        }
        private void ShowOpeatorArea()
        {
            // The as cast gives null if no mediator is registered under that name, and the next
            // line then throws NullReferenceException.
            var deskMedia = Facade.RetrieveMediator(ShowhandDeskMediator.NAME) as ShowhandDeskMediator;
            deskMedia.SelfTalkClearOther();
        }
        private void HideOpeatorArea()
        {
            // Hiding the operator area makes the desk mediator show its luck box.
            var deskMedia = Facade.RetrieveMediator(ShowhandDeskMediator.NAME) as ShowhandDeskMediator;
            deskMedia.ShowLuckBox();
        }
        private void ShowInteresting()
        {
            // Raised by the view's ShowInteresting event; asks the Interesting mediator, by
            // literal name, to pop its page.
            SendNotification("InterestingMediatorPopPage");
        }

        private void HideInteresting()
        {
            SendNotification("InterestingMediatorBouncePage");
        }
        private void ModifyAlpha(float a)
        {
            // Forwards the alpha value unchanged, by literal name, to the Showhand game UI
            // mediator, which receives it as the notification body.
            SendNotification("ShowhandGameUiMediatormodifyalpha", a);
        }
        //显示退出游戏按钮
        public void ShowButtonExit() { ViewComponent.ShowButtonExit(); }
        public void SetAutoBet(bool auto)
        {
            ViewComponent.SetAutoBetState(auto);
        }
        //显示自动下注切换状态
        public void ShowAutoBet() { ViewComponent.ShowAutoBet(); }
        //隐藏自动下注切换状态
        public void HideAutoBet() { ViewComponent.HideAutoBet(); }

        //发送行为请求服务器
        void SendToServer(string msg)
        {
            PeldaVio.GameHall.GameClient.sendPlayAction(msg);
        }
        public void SendPrepareToServer(int state)
        {
            // Forwards the view's prepare state as the next-play value.
            PeldaVio.GameHall.GameClient.SetNextPlayValue(state);
        }
        private void StartNextPart()
        {
            // Marks in the shared player-state proxy that the next part should start;
            // CheckEmptyTable clears the same flag when the table is empty.
            ShowhandPlayerGameStateProxy shp = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
            shp.IsStartNextPart = true;
        }
        /// <summary>
        /// Decides what follows a part: on a non-empty table the desk mediator checks the luck box;
        /// on an empty one the client sends the action "Y1", the global GameProxy enters its
        /// waiting state and IsStartNextPart is cleared.
        /// </summary>
        private void CheckEmptyTable()
        {
            ShowhandPlayerGameStateProxy shp = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
            ShowhandDeskMediator shDesk = Facade.RetrieveMediator(ShowhandDeskMediator.NAME) as ShowhandDeskMediator;
            var isempty = shDesk.CheckEmptyTable();
            if (!isempty)
            {
                shDesk.CheckLuckBox();
            }
            else
            {
                SendToServer("Y1");

                var proxy = GameHall.GameFacade.Instance.RetrieveProxy(GameProxy.NAME) as GameProxy;
                // GameProxy comes from the hall GameFacade, not this mediator's Facade, so this
                // flag is global to the hall.
                proxy.waitingState = true;
                shp.IsStartNextPart = false;
            }
        }
        //对话倒计时开始
        private void UserTalkTimer(int seat, int time) { SendNotification("ShowhandDeskMediatorstarttimer", new int[] { seat, time }); }
        //对话倒计时停止
        private void StopUserTalkTimer() { SendNotification("ShowhandDeskMediatorstoptimer"); }
        //退出游戏
        private void ExitGame(bool flag)
        {
            // The exit flag reaches the client on every call, whether or not an alert is then
            // shown.
            PeldaVio.GameHall.GameClient.SetExitAfterPartEnd(flag);
            if (flag)
            {
                // Throttles the alert: with calls at 10s, 12s and 14s of game time, 10s shows (10
                // − 0 > 3), 12s is skipped (2 ≤ 3) and 14s shows (4 > 3). currentTime is updated
                // only when an alert is shown.
                if (Time.time - currentTime > 3)
                {
                    currentTime = Time.time;
                    var str = TextManager.Instance.GetByID("240005");
                    // The localized text is shown as a 2-second tween alert through the hall
                    // facade.
                    GameFacade.Instance.SendNotification("deal auto tween alert", new AlertTweenInfo(str, 2f, MsgType.Nomal));
                }
            }
        }
        /// <summary>
        /// 接收show进来的发送按钮状态
        /// </summary>
        /// <param name="flag"></param>
        public void SetExitGameState(bool flag)
        {
            ViewComponent.SetExitGameState(flag);
        }
        //退出提示
        private void ExitTip() { Confirm_CallBack(); }
        private void Confirm_CallBack()
        {  //退出游戏
            ShowhandPlayerGameStateProxy shp = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
            // Returning to the lobby is handled by whoever listens for "back lobby" on the hall
            // facade.
            GameFacade.Instance.SendNotification("back lobby");
        }
        //捞副本点击事件
        private void ClickFold_CallBack(bool flag)
        {
            // Acts only when the view reports true and the proxy says the previous luck box is
            // complete. The flag is cleared before the coroutine starts, so further clicks during
            // the 2-second delay start no second check; it stays false until other code sets it
            // back.
            if (flag)
            {
                ShowhandPlayerGameStateProxy shp = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
                if (shp.IsluckBoxComplete)
                {
                    shp.IsluckBoxComplete = false;
                    // The coroutine is started through Main.instance's StartCoroutine.
                    Main.instance.StartCoroutine(DelayCheckLuckBox());
                }
            }
        }//捞副本
        IEnumerator DelayCheckLuckBox()
        {
            // WaitForSeconds counts scaled time, so a changed Time.timeScale stretches or shortens
            // this delay.
            yield return new WaitForSeconds(2f);
            ShowhandDeskMediator deskMediator = Facade.RetrieveMediator(ShowhandDeskMediator.NAME) as ShowhandDeskMediator;
            // After the delay the desk mediator is fetched again, so the instance registered at
            // that moment is the one used.
            deskMediator.CheckLuckBoxAndPlay();
        }
    }
}
