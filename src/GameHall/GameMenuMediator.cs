/*
 * Mediates the in-game menu view. Init builds a GameMenuView from the GameMenu asset and
 * subscribes ten view callbacks, and OnRemove unsubscribes them again. HandleNotification turns
 * the mediator's notifications into view calls. It queues every notification while the base
 * waiting or loading flag is set, building the view first when a load arrives before one exists.
 * View callbacks go outward as other mediators' notifications or GameClient calls: rank panels on
 * press, card dealing after the pot effect, and match give-up after a confirm dialog. The
 * _reSignUp flag, set by a resignup notification, swallows the next show-waiting request with a
 * true body.
 */
using Common;
using PeldaVio.Comm;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;

namespace GameHall
{
    public class GameMenuMediator : MediatorBase
    {
        public new const string NAME = "GameMenuMediator";
        /// <summary>
        /// Each value is the mediator name followed by the action; ListNotificationInterests and
        /// HandleNotification repeat them as literals, so all three must stay identical.
        /// </summary>
        public const string LOAD = "GameMenuMediatorload";
        public const string SHOW = "GameMenuMediatorshow";
        public const string CLOSE = "GameMenuMediatorclose";
        public const string HIDE = "GameMenuMediatorhide";
        public const string WAITING = "GameMenuMediatorshow waiting";
        public const string START = "GameMenuMediatorshow start";
        public const string DESTROY = "GameMenuMediatordestroy";
        public const string UPDATE_BUTTON = "GameMenuMediatorupdate button";
        public const string SHOW_BACK_LOBBY = "GameMenuMediatorshow back lobby";
        public const string SHOW_EXIT_MATCH = "GameMenuMediatorshow exit match";
        public const string DISCONNECT = "GameMenuMediatordisconnect";
        public const string RESIGNUP = "GameMenuMediatorresignup";
        public const string SHOW_INFO = "GameMenuMediatorshow info";
        public const string SHOW_MATCHINFO = "GameMenuMediatorshow match info";
        public const string UPDATE_INFO = "GameMenuMediatorupdate info";
        public const string HIDE_INFO = "GameMenuMediatorhide info";
        public const string SHOWNEXTEXIT = "GameMenuMediatorshow next exit";
        public const string HIDENEXTEXIT = "GameMenuMediatorhide next exit";
        public const string SHOW_POT_EFFECT = "GameMenuMediatorshow pot effect";
        public const string HIDE_POT = "GameMenuMediatorhide pot";
        public const string PLAY_AWARD_EFFECT = "GameMenuMediatorplay award effect";
        public const string SHOW_TUISAI_BUTTON = "GameMenuMediatorshow tuisai button";
        public const string FRIEND_MODE = "GameMenuMediatorfriend mode";
        public const string AUTOPLAY = "GameMenuMediatorautomatic play";
        public const string AUTOPLAY_EFFECT = "GameMenuMediatorautomatic play effect";
        public const string SHOW_CHAMPIONSHIP_INFO = "GameMenuMediatorshow championship info";
        public const string SHOW_FUNNY = "GameMenuMediatorshow funny";
        public const string SHOW_SIHU_ALERT = "GameMenuMediatorshow sihu alert";
        /// <summary>
        /// Set by a resignup notification; cleared either when it swallows one show-waiting request
        /// with a true body or when the view is destroyed.
        /// </summary>
        private bool _reSignUp;
        /// <summary>
        /// Raised from LoadFinish once the view reports it has loaded, before the base class's own
        /// handling.
        /// </summary>
        public event Action loadFinish;
        public GameMenuMediator()
            : base("GameMenuMediator")
        {
        }
        public override void OnRegister()
        {
            base.OnRegister();
        }
        public override void Init()
        {
            // All ten view callbacks are attached before Show, so any callback raised while
            // showing already reaches this mediator.
            this.ViewComponent = new GameMenuView(AssetsManager.Instance.GetUIAsset(UILib.GameMenu));
            this.ViewComponent.loadFinish += new Action(this.LoadFinish);
            this.ViewComponent.clickButton += new Action<string>(this.ButtonEvent);
            this.ViewComponent.backToLobby += new Action(this.BackToLobby);
            this.ViewComponent.exitMatch += new Action(this.ExitMatch);
            this.ViewComponent.onPress += new Action<bool>(this.OnPress);
            this.ViewComponent.exitWait += new Action(this.ExitWaiting);
            this.ViewComponent.alert += new Action(this.Alert);
            this.ViewComponent.potEffectFinish += new Action(this.PotEffectFinish);
            this.ViewComponent.autoPlay += new Action<bool>(this.AutoPlay);
            this.ViewComponent.giveup += new Action(this.ShowExitAlert);
            this.ViewComponent.Show(false);
            base.Init();
        }
        public override void OnRemove()
        {
            if (this.ViewComponent != null)
            {
                // Each removal pairs with a subscription in Init; delegate equality compares
                // target and method, so fresh delegates still remove the originals.
                this.ViewComponent.loadFinish -= new Action(this.LoadFinish);
                this.ViewComponent.clickButton -= new Action<string>(this.ButtonEvent);
                this.ViewComponent.backToLobby -= new Action(this.BackToLobby);
                this.ViewComponent.exitMatch -= new Action(this.ExitMatch);
                this.ViewComponent.onPress -= new Action<bool>(this.OnPress);
                this.ViewComponent.exitWait -= new Action(this.ExitWaiting);
                this.ViewComponent.alert -= new Action(this.Alert);
                this.ViewComponent.potEffectFinish -= new Action(this.PotEffectFinish);
                this.ViewComponent.autoPlay -= new Action<bool>(this.AutoPlay);
                this.ViewComponent.giveup -= new Action(this.ShowExitAlert);
            }
            base.OnRemove();
        }
        protected override void LoadFinish()
        {
            if (this.loadFinish != null)
            {
                this.loadFinish();
            }
            base.LoadFinish();
        }
        public override IList<string> ListNotificationInterests()
        {
            // Lists all 28 action constants; NAME is the only constant left out.
            return new List<string>
	        {
		        "GameMenuMediatorshow",
		        "GameMenuMediatorload",
		        "GameMenuMediatorclose",
		        "GameMenuMediatorhide",
		        "GameMenuMediatorshow waiting",
		        "GameMenuMediatorshow start",
		        "GameMenuMediatordestroy",
		        "GameMenuMediatorupdate button",
		        "GameMenuMediatorshow back lobby",
		        "GameMenuMediatorshow exit match",
		        "GameMenuMediatordisconnect",
		        "GameMenuMediatorresignup",
		        "GameMenuMediatorshow info",
		        "GameMenuMediatorshow match info",
		        "GameMenuMediatorupdate info",
		        "GameMenuMediatorhide info",
		        "GameMenuMediatorshow next exit",
		        "GameMenuMediatorhide next exit",
		        "GameMenuMediatorshow pot effect",
		        "GameMenuMediatorhide pot",
		        "GameMenuMediatorplay award effect",
		        "GameMenuMediatorshow tuisai button",
		        "GameMenuMediatorfriend mode",
		        "GameMenuMediatorautomatic play",
		        "GameMenuMediatorshow championship info",
		        "GameMenuMediatorautomatic play effect",
		        "GameMenuMediatorshow funny",
		        "GameMenuMediatorshow sihu alert"
	        };
        }
        public override void HandleNotification(INotification notification)
        {
            // Checked before the queuing test, so a resignup takes effect at once, even while the
            // notification itself is being queued.
            if (notification.Name.Equals("GameMenuMediatorresignup"))
            {
                this._reSignUp = true;
            }
            // This queues while the base loading flag is set as well as the waiting flag; a load
            // with no view builds the view before anything is queued.
            if (base.waiting || base.isLoading)
            {
                if (notification.Name.Equals("GameMenuMediatorload") && ViewComponent == null)
                {
                    this.Init();
                }
                this.Enqueue(notification);
                return;
            }
            string name = notification.Name;
            if (name == null)
            {
                return;
            }
            if (name == "GameMenuMediatorload")
            {
                this.ViewComponent.Show(false);
                return;
            }
            if (name == "GameMenuMediatorshow")
            {
                this.ViewComponent.ShowUI();
                return;
            }
            if (name == "GameMenuMediatorclose")
            {
                // Close is accepted but leaves the view as it is.
                return;
            }
            if (name == "GameMenuMediatorhide")
            {
                // Turns off start and close, sends the rank-close notification through
                // OnPress(false), then hides the view.
                this.ViewComponent.ShowStart(false);
                this.ViewComponent.ShowClose(false);
                this.OnPress(false);
                this.ViewComponent.Hide();
                return;
            }
            if (name == "GameMenuMediatorshow waiting")
            {
                // The body is unboxed to bool, so a null or non-bool body throws. Example: after a
                // resignup, show waiting with true is dropped and clears the flag, and the next
                // show waiting with true reaches the view.
                bool flag = (bool)notification.Body;
                if (flag && this._reSignUp)
                {
                    this._reSignUp = false;
                    return;
                }
                // The waiting indicator changes only while the settlement mediator's view is
                // inactive; otherwise the request is dropped.
                SettlementMediator settlementMediator = base.Facade.RetrieveMediator("SettlementMediator") as SettlementMediator;
                if (!settlementMediator.IsViewActive)
                {
                    this.ViewComponent.ShowAWaiting(flag);
                    return;
                }
            }
            else
            {
                if (name == "GameMenuMediatorshow start")
                {
                    bool flag2 = (bool)notification.Body;
                    this.ViewComponent.ShowStart(flag2);
                    return;
                }
                if (name == "GameMenuMediatordestroy")
                {
                    // Clearing the flag here keeps a pending resignup from swallowing a waiting
                    // request on the next view.
                    this._reSignUp = false;
                    this.ViewComponent.Destroy();
                    this.ViewComponent = null;
                    return;
                }
                if (name == "GameMenuMediatorupdate button")
                {
                    this.ViewComponent.UpdateState();
                    return;
                }
                if (name == "GameMenuMediatorshow back lobby")
                {
                    // A missing body counts as false.
                    bool showExit = (notification.Body == null) ? false : ((bool)notification.Body);
                    this.ViewComponent.ShowBackLobby(showExit);
                    return;
                }
                if (name == "GameMenuMediatorshow exit match")
                {
                    this.ViewComponent.ShowExitMatch();
                    return;
                }
                if (name == "GameMenuMediatordisconnect")
                {
                    // The body is unboxed before the view check, so it must be a bool even when no
                    // view exists; with no view the request is ignored.
                    bool flag3 = (bool)notification.Body;
                    if (this.ViewComponent != null)
                    {
                        this.ViewComponent.ShowDisconnect(flag3);
                        return;
                    }
                }
                else
                {
                    if (name == "GameMenuMediatorresignup")
                    {
                        // The flag was already set at the top of the method; this branch only ends
                        // the handling.
                        this._reSignUp = true;
                        return;
                    }
                    if (name == "GameMenuMediatorshow info")
                    {
                        this.ViewComponent.ShowInfo();
                        return;
                    }
                    if (name == "GameMenuMediatorshow match info")
                    {
                        // A missing body counts as false, as with show back lobby.
                        bool showMatch = (notification.Body == null) ? false : ((bool)notification.Body);
                        this.ViewComponent.ShowMatchInfo(showMatch);
                        return;
                    }
                    if (name == "GameMenuMediatorupdate info")
                    {
                        this.ViewComponent.UpdateInfo();
                        return;
                    }
                    if (name == "GameMenuMediatorhide info")
                    {
                        this.ViewComponent.HideMatchInfo();
                        return;
                    }
                    if (name == "GameMenuMediatorshow next exit")
                    {
                        this.ViewComponent.ShowNextExit();
                        return;
                    }
                    if (name == "GameMenuMediatorhide next exit")
                    {
                        this.ViewComponent.HideNextExit();
                        return;
                    }
                    if (name == "GameMenuMediatorshow pot effect")
                    {
                        this.ViewComponent.ShowPot();
                        return;
                    }
                    if (name == "GameMenuMediatorhide pot")
                    {
                        this.ViewComponent.HidePot();
                        return;
                    }
                    if (name == "GameMenuMediatorplay award effect")
                    {
                        this.ViewComponent.ShowAwardEffect();
                        return;
                    }
                    if (name == "GameMenuMediatorshow tuisai button")
                    {
                        this.ViewComponent.ShowTuisai();
                        return;
                    }
                    if (name == "GameMenuMediatorfriend mode")
                    {
                        this.ViewComponent.FriendMode();
                        return;
                    }
                    if (name == "GameMenuMediatorautomatic play")
                    {
                        // The bool overload sets the auto-play state from the body; the effect
                        // notification below uses the parameterless overload.
                        bool flag4 = (bool)notification.Body;
                        this.ViewComponent.SetAutoPlay(flag4);
                        return;
                    }
                    if (name == "GameMenuMediatorshow championship info")
                    {
                        this.ViewComponent.ShowChampionship();
                        return;
                    }
                    if (name == "GameMenuMediatorautomatic play effect")
                    {
                        this.ViewComponent.SetAutoPlay();
                        return;
                    }
                    if (name == "GameMenuMediatorshow funny")
                    {
                        this.ViewComponent.ShowFunnyButton();
                        return;
                    }
                    if (name == "GameMenuMediatorshow sihu alert")
                    {
                        // As with auto play, this body must be a bool or the unboxing throws.
                        bool show = (bool)notification.Body;
                        this.ViewComponent.ShowSiHuAlert(show);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Typed view over the base m_viewComponent field; the getter casts, so another view type
        /// stored there throws on the next read.
        /// </summary>
        public GameMenuView ViewComponent
        {
            get
            {
                return (GameMenuView)this.m_viewComponent;
            }
            set
            {
                this.m_viewComponent = value;
            }
        }
        private void Exit()
        {
            this.ViewComponent.Hide();
            this.ViewComponent.Destroy();
            this.ViewComponent = null;
        }
        /// <summary>
        /// Only the btn_funny button is handled; every other name is ignored.
        /// </summary>
        private void ButtonEvent(string name)
        {
            if (name.Equals("btn_funny"))
            {
                this.SendNotification("InterestingMediatorPopPage");
            }
        }
        /// <summary>
        /// The view's back-lobby callback lands here; ConfirmExit sends the same notification when
        /// no match can be given up.
        /// </summary>
        private void BackToLobby()
        {
            this.SendNotification("back lobby");
        }
        /// <summary>
        /// Gives up through GameClient directly, with no confirmation; the view's giveup callback
        /// goes through ShowExitAlert instead.
        /// </summary>
        private void ExitMatch()
        {
            GameClient.ClickGiveUpMatch();
        }
        /// <summary>
        /// Forwards the view's exit-wait callback as the exit match wait notification.
        /// </summary>
        private void ExitWaiting()
        {
            this.SendNotification("exit match wait");
        }
        /// <summary>
        /// Room type 4 selects the championship ranking notifications; any other type sends the
        /// rank notification with the press state as its body. Example: pressing in a type 4 room
        /// sends showchampinshipranking and releasing sends closeranking; in a type 1 room both
        /// send show rank, with true and then false. With no current room nothing is sent.
        /// </summary>
        private void OnPress(bool flag)
        {
            if (GameClient.GetCurGameRoom() != null)
            {
                if (flag)
                {
                    if (GameClient.GetCurGameRoom().room_Type != 4)
                    {
                        this.SendNotification("ZLSMediatorshow rank", true);
                    }
                    else
                    {
                        this.SendNotification("ChampinShipRankingMediatorshowchampinshipranking");
                    }
                }
                else
                {
                    if (GameClient.GetCurGameRoom().room_Type != 4)
                    {
                        this.SendNotification("ZLSMediatorshow rank", false);
                    }
                    else
                    {
                        this.SendNotification("ChampinShipRankingMediatorcloseranking");
                    }
                }
            }
        }
        /// <summary>
        /// Sends a tweened alert whose message text is looked up in TextManager by id.
        /// </summary>
        private void Alert()
        {
            this.SendNotification("deal auto tween alert", new AlertTweenInfo(TextManager.Instance.GetByID("240005"), 2f, MsgType.Nomal));
        }
        /// <summary>
        /// The view's pot-effect finish is what starts card dealing here.
        /// </summary>
        private void PotEffectFinish()
        {
            this.SendNotification("start give cards");
        }
        /// <summary>
        /// Both notifications go out on every call whatever the flag, with the star-effect toggle
        /// first and the last-card request second.
        /// </summary>
        private void AutoPlay(bool flag)
        {
            this.SendNotification("HandCardMediatorset ting star effect", flag);
            this.SendNotification("HandCardMediatorplay last card");
        }
        /// <summary>
        /// Shows a two-button confirm dialog; the cancel callback does nothing and the confirm
        /// callback runs ConfirmExit.
        /// </summary>
        private void ShowExitAlert()
        {
            this.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("2301113"), TextManager.Instance.GetByID("2301118"), TextManager.Instance.GetByID("2301117"), new Action(this.CancerExit), new Action(this.ConfirmExit), BtnColor.green, BtnColor.red, true));
        }
        private void CancerExit()
        {
        }
        private void ConfirmExit()
        {
            // For game type 4 it gives up through the current match room when the match is found
            // and its state is below 7, then sends the give-up mask notification; otherwise it
            // returns to the lobby. Example: a match in state 3 is given up by match_id, while
            // state 7 or no match room sends back lobby. Other game types give up through
            // GameClient.
            GameProxy gameProxy = base.Facade.RetrieveProxy("GameProxy") as GameProxy;
            if (gameProxy.GameType == 4)
            {
                MatchRoom curMatchRoom = PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom;
                ChampMatchObj matchObj = (curMatchRoom != null) ? curMatchRoom.GetMatchObj(gameProxy.MatchID) : null;
                if (curMatchRoom != null && matchObj != null && (int)matchObj.match_state < 7)
                {
                    curMatchRoom.ClickMatchGiveUp(matchObj.match_id);
                    this.SendNotification("top price match giveup mask", true);
                }
                else
                {
                    this.SendNotification("back lobby");
                }
            }
            else
            {
                GameClient.ClickGiveUpMatch();
            }
        }
    }
}
