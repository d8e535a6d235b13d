/*
 * Connects the hand-card view to PureMVC notifications and to the player proxy. Init builds a
 * HandCardView, hooks the mediator's handlers to its events, hides it and fetches PlayerProxy;
 * OnRemove detaches the same handlers. HandleNotification queues incoming notifications while the
 * base class's waiting flag is set, and otherwise maps each name to one view call. Going the other
 * way, view events either reach the proxy (card plays, actions, cancelling auto play) or become
 * notifications for other mediators, whose names are built the same way as the constants here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace GameHall
{
    public class HandCardMediator : MediatorBase
    {
        /// <summary>
        /// Hides the base NAME with new. Every notification name below is NAME plus a suffix with
        /// no separator (SHOW is "HandCardMediatorshow"), so each name is unique to this mediator.
        /// </summary>
        public new const string NAME = "HandCardMediator";
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string GET_CARD = NAME + "get card";
        public const string UPDATE_CARD = NAME + "update card";
        public const string CARD_EVENT = NAME + "card event";
        public const string UPDATE_MY_ACTION = NAME + "update my action";
        public const string HIDE_BUTTON = NAME + "hide button";
        public const string DESTROY = NAME + "destroy";
        public const string CLEAR_DATA = NAME + "clear data";
        public const string START_TIMER = NAME + "start timer";
        public const string STOP_TIMER = NAME + "stop timer";
        public const string SHOW_AUTO_CANCEL = NAME + "show auto cancel";
        public const string SHOW_DIEFFECT = NAME + "show di effect";
        public const string SHOW_GETCARD_EFFECT = NAME + "show get card effect";
        public const string CANCEL_TING = NAME + "cancel ting";
        public const string SHOW_LOOK_TING = NAME + "show look ting";
        public const string CAN_NOT_PLAY_CARD = NAME + "can not play card";
        public const string UPDATE_PLAY_TIME = NAME + "update play time";
        public const string HIDECANCLETING = NAME + "hidecancleting";
        public const string SHOW_ZIMO_EFFECT = NAME + "show zimo effect";
        public const string RESTITUTION = NAME + "restitution";
        public const string SET_TING_STAR_EFFECT = NAME + "set ting star effect";
        public const string PLAY_LAST_CARD = NAME + "play last card";
        public const string START_PLAY_TING_ALERT_EFFECT = NAME + "start play ting alert effect";
        public const string RESTITUTION_HAVE_NOT_PLAY_CARD = NAME + "restitution have not play card";

        /// <summary>
        /// Set in Init and fetched again on SHOW. Every handler that sends to the server goes
        /// through it, so those handlers need Init to have run first.
        /// </summary>
        PlayerProxy pProxy;
        /// <summary> 用来存储当前我能执行的操作 </summary>
        List<SendPlayActionType> actions;

        /// <summary>
        /// Registers under NAME, the same prefix used by the notification constants.
        /// </summary>
        public HandCardMediator() : base(NAME)
        {
        }

        /// <summary>
        /// Raised from LoadFinish before the base class does its own load handling.
        /// </summary>
        public event System.Action loadFinish;

        public override void OnRegister()
        {
            base.OnRegister();
        }
        public override void Init()
        {
            // The view must exist before any of the subscriptions below. It starts hidden, and
            // base.Init runs only after the proxy is in place.
            ViewComponent = new HandCardView(AssetsManager.Instance.GetUIAsset(UILib.HandCard));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.sendCard += new System.Action<string>(SendPlayCard);
            ViewComponent.sendAction += new System.Action<SendPlayActionType, string>(SendPlayAction);
            ViewComponent.cancelAuto += new System.Action(AutoCancelClick);
            ViewComponent.canStartPlay += CanStartPlay;
            ViewComponent.tingAlert += TingAlertFinished;
            ViewComponent.showAutoButton += ShowAutoPlayButton;
            ViewComponent.Show(false);
            pProxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
            base.Init();
        }
        public override void OnRemove()
        {
            // Passing new delegate wrappers still detaches the handlers, because delegate removal
            // compares target and method, not the wrapper instance.
            ViewComponent.loadFinish -= LoadFinish;
            ViewComponent.sendCard -= new System.Action<string>(SendPlayCard);
            ViewComponent.sendAction -= new System.Action<SendPlayActionType, string>(SendPlayAction);
            ViewComponent.cancelAuto -= new System.Action(AutoCancelClick);
            ViewComponent.canStartPlay -= CanStartPlay;
            ViewComponent.tingAlert -= TingAlertFinished;
            ViewComponent.showAutoButton -= ShowAutoPlayButton;
            base.OnRemove();
        }
        protected override void LoadFinish()
        {
            // Runs outside subscribers first and then the base class, so subscribers see the load
            // before base processing.
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
        }


        public override IList<string> ListNotificationInterests()
        {
            // Must list every case handled in HandleNotification. A name missing from this list is
            // never delivered to the mediator.
            List<string> list = new List<string>();
            list.Add(SHOW);
            list.Add(LOAD);
            list.Add(CLOSE);
            list.Add(HIDE);
            list.Add(GET_CARD);
            list.Add(UPDATE_CARD);
            list.Add(CARD_EVENT);
            list.Add(UPDATE_MY_ACTION);
            list.Add(HIDE_BUTTON);
            list.Add(DESTROY);
            list.Add(CLEAR_DATA);
            list.Add(START_TIMER);
            list.Add(STOP_TIMER);
            list.Add(SHOW_AUTO_CANCEL);
            list.Add(SHOW_DIEFFECT);
            list.Add(SHOW_GETCARD_EFFECT);
            list.Add(CANCEL_TING);
            list.Add(SHOW_LOOK_TING);
            list.Add(CAN_NOT_PLAY_CARD);
            list.Add(UPDATE_PLAY_TIME);
            list.Add(HIDECANCLETING);
            list.Add(SHOW_ZIMO_EFFECT);
            list.Add(RESTITUTION);
            list.Add(SET_TING_STAR_EFFECT);
            list.Add(PLAY_LAST_CARD);
            list.Add(START_PLAY_TING_ALERT_EFFECT);
            list.Add(RESTITUTION_HAVE_NOT_PLAY_CARD);
            return list;
        }

        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            // While waiting, nothing is dispatched: notifications go to the base queue. A LOAD
            // that arrives when there is no view calls Init first, which also rebuilds the view
            // after DESTROY has set it to null.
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
                    ViewComponent.Show(false);
                    break;
                case SHOW:
                    // Only a SHOW with a null body shows the UI. Any body returns early and leaves
                    // the view untouched.
                    if (notification.Body != null)
                    {
                        return;
                    }
                    pProxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
                    ViewComponent.ShowUI();
                    break;
                case CLOSE:
             
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    ViewComponent.SetAutoActivate(false);
                    break;
                case GET_CARD:
                    ViewComponent.GetCard();
                    break;
                case UPDATE_CARD:
                    ViewComponent.UpdateCard();
                    break;
                case CARD_EVENT:
                    // The body is a List<int> of the form {site, action}. Index 0 is cast to
                    // PlayerSite and index 1 to PlayActionType, so a list with fewer than two
                    // items throws.
                    List<int> cardEvent = (List<int>)notification.Body;
                    PlayerSite site = (PlayerSite)cardEvent[0];
                    PlayActionType type = (PlayActionType)cardEvent[1];
                    ViewComponent.CardEvent(site, type);
                    break;
                case UPDATE_MY_ACTION:
                    // actions ends up referring to the sender's list itself, and the button
                    // refresh reads that list.
                    if (actions == null)
                    {
                        actions = new List<SendPlayActionType>();
                    }
                    actions = (List<SendPlayActionType>)notification.Body;
                    UpdateButton();
                    break;
                case HIDE_BUTTON:
                    // Hides the action buttons and also stops the countdown, so no timer keeps
                    // running for buttons that are gone.
                    ViewComponent.HideButtons();
                    ViewComponent.StopTime();
                    break;
                case DESTROY:
                    // Destroys the view and sets the reference to null. Of the handlers that use
                    // the view, only SHOW_AUTO_CANCEL and UpdateButton check for null.
                    Exit();
                    break;
                case CLEAR_DATA:
                    ViewComponent.InitCard();
                    break;
                case START_TIMER:
                    // The body must be a boxed int. Any other boxed type makes the unboxing cast
                    // throw.
                    int time = (int)notification.Body;
                    ViewComponent.StartTime(time);
                    break;
                case STOP_TIMER:
                    ViewComponent.StopTime();
                    break;
                case SHOW_AUTO_CANCEL:
                    // This is the only case that checks for a missing view, so it can arrive after
                    // DESTROY without failing.
                    if (ViewComponent != null)
                    {
                        bool autoShow = (bool)notification.Body;
                        ViewComponent.SetAutoActivate(autoShow);
                    }
                    break;
                case SHOW_DIEFFECT:
                    bool dieActive = (bool)notification.Body;
                    ViewComponent.DiEffectActive(dieActive);
                    break;
                case SHOW_GETCARD_EFFECT:
                    ViewComponent.EffectCard();
                    break;
                case CANCEL_TING:
                    ViewComponent.CancelTing();
                    break;
                case SHOW_LOOK_TING:
                    ViewComponent.ShowLookTing();
                    break;
                case CAN_NOT_PLAY_CARD:
                    // The bool body is assigned directly to the view flag that controls whether
                    // the current card may be played.
                    ViewComponent.CanPlayCurCard = (bool)notification.Body;
                    break;
                case UPDATE_PLAY_TIME:
                    ViewComponent.UpdatePlayTime();
                    break;
                case HIDECANCLETING:
                    ViewComponent.HideCancleTing();
                    break;
                case SHOW_ZIMO_EFFECT:
                    ViewComponent.ShowZiMoEffect();
                    break;
                case RESTITUTION:
                    ViewComponent.DealTingRestitution();
                    break;
                case SET_TING_STAR_EFFECT:
                    bool wait = (bool)notification.Body;
                    ViewComponent.SetTingAlertEffect(wait);
                    break;
                case PLAY_LAST_CARD:
                    ViewComponent.PlayLastCard();
                    break;
                case START_PLAY_TING_ALERT_EFFECT:
                    ViewComponent.StartPlayTingAlertEffect();
                    break;
                case RESTITUTION_HAVE_NOT_PLAY_CARD:
                    // The body is the seat passed to the view as a string, not the PlayerSite enum
                    // used by CARD_EVENT.
                    string site1 = (string)notification.Body;
                    ViewComponent.HaveNotPlayCard(site1);
                    break;
                default:
                    break;
            }
        }
        public HandCardView ViewComponent
        {
            // Casts the base field. A null field passes through as null, and a view of any other
            // type throws InvalidCastException.
            get { return (HandCardView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        void Exit()
        {
            // Destroy is called before the reference is cleared, so the view can release its
            // objects while it is still reachable.
            ViewComponent.Destroy();
            ViewComponent = null;
        }
        void SendPlayCard(string name)
        {
            // Forwards the name of the card the view played to the proxy unchanged.
            pProxy.SendPlayCard(name);
        }
        void SendPlayAction(SendPlayActionType type, string msg)
        {
            // Forwards the action type and message from the view's button to the proxy.
            pProxy.SendPlayAction(type, msg);
        }
        private static Dictionary<string, int> ny = null;

        void AutoCancelClick()
        {
            // The view's cancel button only reaches the proxy; the auto button's visibility is
            // changed by SHOW_AUTO_CANCEL notifications.
            pProxy.CancelAutoPlay();
        }

        void CanStartPlay()
        {
            string[] handCard = pProxy.PlayerModels[PlayerSite.MySite].HandCards;
            // Hand size modulo 3 is 2 right after drawing (14 cards gives 2). At any other size,
            // such as 13 giving 1, the ting display notification is sent. Sending "G2" and opening
            // the lucky box happen in both cases.
            int count = handCard.Length % 3;
            if (count != 2)
            {
                SendNotification("DeskPlayerInfoMediatorshow ting");
            }
            PeldaVio.GameHall.GameClient.sendPlayAction("G2");
            SendNotification("openluckybox", LuckyType.Open);
        }

        void TingAlertFinished()
        {
            // Tells the game menu to play its automatic-play effect once the view's ting alert has
            // finished.
            SendNotification("GameMenuMediatorautomatic play effect", true);
        }

        void UpdateButton()
        {
            // Skipped when there is no view, such as after DESTROY. It reads actions, so it relies
            // on UPDATE_MY_ACTION having supplied a list.
            if (ViewComponent != null)
            {
                ViewComponent.UpdateButtons(actions);
                // When Hu is among the available actions, the menu is switched to manual play and
                // the sihu alert is turned off.
                if (actions.Contains(SendPlayActionType.Hu))
                {
                    SendNotification("GameMenuMediatorautomatic play", false);// 显示手动
                    SendNotification("GameMenuMediatorshow sihu alert", false);
                }
            }
        }

        void ShowAutoPlayButton()
        {
            // Raised by the view when it wants the automatic-play button shown. The true body is
            // the opposite of the false sent in UpdateButton.
            SendNotification("GameMenuMediatorautomatic play", true);// 显示自动
        }

      
    }
}
