/*
 * Runs the settlement screen as a PureMVC mediator: it builds a SettlementView, routes the view's
 * button events to notifications and proxy updates, and answers its own notifications by showing,
 * hiding or destroying that view. Notifications that arrive while the base mediator is waiting are
 * queued, and a LOAD at that point first creates the view through Init. Sharing is tracked through
 * the IsShareProc flag on GameProxy: the share and save paths set it, and ShareFinish acts only
 * while it is set and then clears it. Several handlers run work one frame later through coroutines
 * started on Main.instance.
 */
using GameHall;
using System;
using System.Collections;
using System.Collections.Generic;
using PeldaVio.Comm;

namespace GameHall
{
    public class SettlementMediator: MediatorBase
    {
        /// <summary>
        /// Every name below is NAME plus a suffix, which keeps it apart from other mediators'
        /// notifications; each one, apart from NAME, is registered in ListNotificationInterests and
        /// has a case in HandleNotification.
        /// </summary>
        public const string NAME = "SettlementMediator";
        public const string LOAD = NAME + "load";
        public const string SHOW   = NAME + "show";
        public const string SHOW_LIUJU = NAME + "show liu ju";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME + "destroy";
        public const string UPDATE_BUTOTN_STATE = NAME + "update button state";
        public const string CONTINUECURRENTGAME = NAME + "continuecurrentgame";
        public const string SHARE_FINISH = NAME + "continue cur effect";
        public const string SHARE = NAME + "share match";
        public const string TOGGLEFENBG = NAME + "toggle fen bg";
        public const string BUTTON_ACTIVE = NAME + "button active";

        bool flag = false;
        /// <summary>
        /// Set to true when SHOW carries false, and reset to false by HIDE, Exit, Continue and
        /// ContinueCurrentGame.
        /// </summary>
        private bool _isEnd = false;

        /// <summary>
        /// Both proxy fields are fetched again from the facade before each use, so a value held
        /// from an earlier call is not relied on.
        /// </summary>
        MahjongGameProxy gProxy;
        Common.GameProxy proxy;

        private List<string> _curGameInfo = null;
        private static Dictionary<string, int> od = null;

        public SettlementMediator()
            : base(NAME)
        {
        }

        /// <summary>
        /// Raised from LoadFinish before the base class handles the load.
        /// </summary>
        public event Action loadFinish;

        /// <summary>
        /// Raised by Next before the lucky box notification is sent.
        /// </summary>
        public event Action effectFinish;

        public override void OnRegister()
        {
            base.OnRegister();
        }

        /// <summary>
        /// Builds the view from the settlement UI asset and wires all nine view events before
        /// calling base.Init, so the view exists and starts hidden by the time the base class sees
        /// it.
        /// </summary>
        public override void Init()
        {
            ViewComponent = new SettlementView(AssetsManager.Instance.GetUIAsset(UILib.Settlement));

            ViewComponent.loadFinish+= new Action(LoadFinish);
            ViewComponent.goOn += new Action(Continue);
            ViewComponent.backHall += new Action(BackHall);
            ViewComponent.next += new Action(Next);
            ViewComponent.shareFriend += new Action(ShareFriend);
            ViewComponent.shareCircle += new Action(ShareCircle);
            ViewComponent.save += new Action(SavePhoto);
            ViewComponent.exit += new Action(QuitShare);
            ViewComponent.showEnd += new Action(DestoryDeskModel);
            ViewComponent.Show(false);
            base.Init();
        }

        /// <summary>
        /// Each handler is removed with a new Action; delegates compare equal by target and method,
        /// so this removes the handler that Init added.
        /// </summary>
        public override void OnRemove()
        {
            ViewComponent.loadFinish -= new Action(LoadFinish);
            ViewComponent.goOn -= new Action(Continue);
            ViewComponent.backHall -= new Action(BackHall);
            ViewComponent.next -= new Action(Next);
            ViewComponent.shareFriend -= new Action(ShareFriend);
            ViewComponent.shareCircle -= new Action(ShareCircle);
            ViewComponent.save -= new Action(SavePhoto);
            ViewComponent.exit -= new Action(QuitShare);
            ViewComponent.showEnd -= new Action(DestoryDeskModel);
            base.OnRemove();
        }

        protected override void LoadFinish()
        {
            if (null != loadFinish)
            {
                loadFinish();
            }

            base.LoadFinish();
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> temp = new List<string>();
            temp.Add(SHOW);
            temp.Add(LOAD);
            temp.Add(CLOSE);
            temp.Add(HIDE);
            temp.Add(DESTROY);
            temp.Add(UPDATE_BUTOTN_STATE);
            temp.Add(CONTINUECURRENTGAME);
            temp.Add(SHARE_FINISH);
            temp.Add(SHARE);
            temp.Add(TOGGLEFENBG);
            temp.Add(BUTTON_ACTIVE);
            temp.Add(SHOW_LIUJU);
            return temp;
        }
        /// <summary>
        /// While the base mediator is waiting, each notification is queued instead of handled. A
        /// LOAD that arrives with no view creates it first, so later queued notifications find a
        /// view. Only UPDATE_BUTOTN_STATE checks for a null view before using it.
        /// </summary>
        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            if (waiting)
            {
                if (notification.Name.Equals(LOAD) && ViewComponent == null)
                    Init();
                Enqueue(notification);
                return;
            }

            switch (notification.Name)
            {
                case LOAD:
                    ViewComponent.Show(false);
                    break;

                case SHOW:
                    // A null body or true shows the normal UI. Only an explicit false switches to
                    // the end view and marks _isEnd. A body that is not a bool makes this cast
                    // throw.
                    if (notification.Body != null && !(bool)notification.Body)
                    {
                        _isEnd = true;
                        ViewComponent.ShowEnd();
                    }
                    else
                    {
                        ViewComponent.ShowUI();

                    }
                    break;

                case CLOSE:
                    Exit();
                    break;

                case HIDE:
                    ViewComponent.Hide();
                    _isEnd = false;
                    break;

                case DESTROY:
                    // Unlike CLOSE, this leaves _isEnd unchanged.
                    ViewComponent.Destroy();
                    ViewComponent = null;
                    break;

                case UPDATE_BUTOTN_STATE:
                    gProxy = Facade.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;
                    if(ViewComponent!=null)
                    ViewComponent.InitFenButton(gProxy.IsStandUp);
                    break;
                case CONTINUECURRENTGAME:
                    ContinueCurrentGame();
                    break;
                case SHARE_FINISH:
					ShareFinish();
                    break;
                case SHARE:
                    ShowShare();
                    break;
                case TOGGLEFENBG:
                    // Convert.ToBoolean turns a null body into false, while BUTTON_ACTIVE below
                    // unboxes directly and throws on null.
                    ViewComponent.ToggleFenBg(Convert.ToBoolean(notification.Body));
                    break;
                case BUTTON_ACTIVE:
                    bool state = (bool)notification.Body;
                    ViewComponent.SetButtonAlpha(state);
                    break;
                case SHOW_LIUJU:
                    ViewComponent.ShowLiuju();
                    break;
            }
        }


        /// <summary>
        /// Hides the base property and casts the stored m_viewComponent to SettlementView, so the
        /// getter throws if any other view type was stored there.
        /// </summary>
        public new SettlementView ViewComponent
        {
            get { return (SettlementView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        private void Exit()
        {
            _isEnd = false;
            ViewComponent.Destroy();
            ViewComponent = null;
        }

        /// <summary>
        /// Called from the view's goOn event. It sends continue with false, while
        /// ContinueCurrentGame sends true, and it resets the score button before hiding.
        /// </summary>
        private void Continue()
        {
            SendNotification("continue", false);
            ViewComponent.InitFenButton(false);
            ViewComponent.Hide();
            _isEnd = false;
        }

        /// <summary>
        /// In a match room, the player leaves only once the match info exists and reports IsEnd.
        /// Otherwise only the wait notification is sent. In other rooms the loading UI is shown and
        /// the mask is locked before the lobby notification and BackToHall.
        /// </summary>
        private void BackHall()
        {
            if (GameClient.GetCurGameRoom() != null && GameClient.GetCurGameRoom().IsMatchRoom())
            {
                if (GameClient.GetCurMatchInfo() == null
                    || !GameClient.GetCurMatchInfo().IsEnd)
                {
                    SendNotification("exit match wait");
                    return;
                }
            }

            UILoading.Instance.Show("back lobby");
            UIMask.Instance.Lock("back lobby", 30);

            SendNotification("back lobby");
            PeldaVio.GameHall.XDataMessage.tblMessageEvent.BackToHall();
        }

        private void Next()
        {
            if (null != effectFinish)
            {
                effectFinish();
            }

            SendNotification("openluckybox", LuckyType.ToPlayEffect);
        }

        /// <summary>
        /// Clears SettlementPlaying first. A player who has stood up is moved to the end view
        /// before continue is sent with true.
        /// </summary>
        private void ContinueCurrentGame()
        {
            gProxy = Facade.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;
            gProxy.SettlementPlaying = false;
            if (gProxy.IsStandUp)
            {
                ViewComponent.ShowEnd();
            }
            SendNotification("continue", true);
            _isEnd = false;
        }

        private void ShareFriend()
        {
            SendNotification("open wechat share to friend");
            proxy = Facade.RetrieveProxy("GameProxy") as Common.GameProxy;
            proxy.IsShareProc = true;
        }

        /// <summary>
        /// Share parameters are set only when a current room exists, but IsShareProc is set to true
        /// either way.
        /// </summary>
        private void ShareCircle()
        {
            SendNotification("open wechat share");
            GameRoom room = PeldaVio.Comm.GameClient.GetCurGameRoom();
            if (room != null)
            {
                ShareProxy shareProxy = GameFacade.Instance.RetrieveProxy("ShareProxy") as ShareProxy;
                shareProxy.SetShareParam(Shareobjective.NomalGameShare, 1, room.gameid, room.room_id.ToString(), "4", "~~");
            }
            proxy = Facade.RetrieveProxy("GameProxy") as Common.GameProxy;
            proxy.IsShareProc = true;
        }

        /// <summary>
        /// Does nothing unless a view exists and a share is in progress. Match rooms resume the
        /// match UI and hide. Other rooms play the score animation when IsPartEnd is true and
        /// otherwise hide. The flag is cleared even when there is no current room.
        /// </summary>
        private void ShareFinish()
        {
            proxy = Facade.RetrieveProxy("GameProxy") as Common.GameProxy;
            if (ViewComponent != null&&proxy.IsShareProc)
            { 
                GameRoom room = PeldaVio.Comm.GameClient.GetCurGameRoom();
                if (room != null)
                {
                    if (room.IsMatchRoom())
                    {
                        SendNotification("ZLSMediatorshow continue", true);
                        SendNotification("WheelToSignUpMediatorHide");
                        ViewComponent.Hide();
                    }
                    else
                    {
                        bool isPartEnd = PeldaVio.Comm.GameClient.IsPartEnd();
                        if (isPartEnd)
                        {
                            Main.instance.StartCoroutine(WaitForPlayFan());
                        }
                        else
                        {
                            ViewComponent.Hide();
                        }
                    }
                }

                proxy.IsShareProc = false;
            }
        }

        private IEnumerator WaitForPlayFan()
        { 
            // Yielding once defers PlayFen to a later frame instead of running it inside the
            // notification that triggered ShareFinish.
            yield return 0;

            ViewComponent.PlayFen();
        }

        private void ShowShare()
        {
            ViewComponent.ShareMatch();
        }

        private void SavePhoto()
        {
            Main.instance.StartCoroutine(StartNext());
        }

        private void QuitShare()
        {
            SendNotification("ZLSMediatorshow continue", true);
            SendNotification("WheelToSignUpMediatorHide");
            ViewComponent.Hide();
        }

        /// <summary>
        /// Waits one frame, then asks for the picture to be saved with ShareFinishAlert as the
        /// first PictureInfo argument. IsShareProc is set only after that notification has been
        /// sent, and ShareFinish, called from ShareFinishAlert, acts only when the flag is set.
        /// </summary>
        IEnumerator StartNext()
        {
            yield return 0;
            SendNotification("save picture to desktop",
                new PictureInfo(
                    ShareFinishAlert
                    , null));
            proxy = Facade.RetrieveProxy("GameProxy") as Common.GameProxy;
            proxy.IsShareProc = true;
        }

        /// <summary>
        /// Hooked to the view's showEnd event; it resets the player's card data when the end view
        /// is shown.
        /// </summary>
        private void DestoryDeskModel()
        {
            PlayerProxy playerProxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
            playerProxy.ResetCardData();
        }

        /// <summary>
        /// Returns false when no view exists, for example after CLOSE or DESTROY, and otherwise
        /// reports the view's own active state.
        /// </summary>
        public bool IsViewActive
        {
            get
            {
                if (ViewComponent == null)
                    return false;

                return ViewComponent.GetActive();
            }
        }

        /// <summary>
        /// Finishes the share flow first and then shows the public alert. The state picks between
        /// two message IDs, while the title and button IDs stay the same.
        /// </summary>
        void ShareFinishAlert(bool state)
        {
            ShareFinish();
            if(state)
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public",
                new AlertInfo(TextManager.Instance.GetByID("160016")
                , TextManager.Instance.GetByID("160017")
                , TextManager.Instance.GetByID("160018")
                , AlertOk));
            else
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public",
                new AlertInfo(TextManager.Instance.GetByID("160016")
                , TextManager.Instance.GetByID("160034")
                , TextManager.Instance.GetByID("160018")
                , AlertOk));
        }
        /// <summary>
        /// Has the same shape as ShareFinishAlert but uses its own pair of message IDs.
        /// </summary>
        void ShareQQFinishAlert(bool state)
        {
            ShareFinish();
            if (state)
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public",
                new AlertInfo(TextManager.Instance.GetByID("160016")
                , TextManager.Instance.GetByID("160014")
                , TextManager.Instance.GetByID("160018")
                , AlertOk));
            else
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public",
                new AlertInfo(TextManager.Instance.GetByID("160016")
                , TextManager.Instance.GetByID("160033")
                , TextManager.Instance.GetByID("160018")
                , AlertOk));
        }

        /// <summary>
        /// Passed as the last AlertInfo argument by both alert methods; it has no body.
        /// </summary>
        void AlertOk()
        { 
        }
    }
}
