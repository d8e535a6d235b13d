/*
 * Routes PureMVC notifications about the card table to a DdzPokerView. These cover played cards,
 * the three dipai cards, bomb and feiji effects, and show, hide and destroy. Init builds the view
 * from the UILib.DdzPoker asset, hooks its three callbacks and shows it, and OnRemove unhooks them
 * again. While the base class reports waiting, notifications are queued instead of handled, and a
 * LOAD that arrives with no view is what calls Init. View callbacks go back out as notifications:
 * the card count to DdzDeskMediator and the end of the dipai reveal to DdzMenuMediator.
 */
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;

using GameHall;

namespace DdzBar
{
    public class DdzPokerMediator : MediatorBase
    {
        #region Const
        /// <summary>
        /// Each notification name is NAME plus a lowercase suffix, which keeps the names unique to
        /// this mediator; other mediators are addressed the same way, as in the literal strings
        /// sent further down.
        /// </summary>
        public const string NAME = "DdzPokerMediator";
        /// <summary>
        /// new hides the base class's LOAD, so LOAD inside this class, including the waiting check
        /// below, means this prefixed value.
        /// </summary>
        public new const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME + "destroy";
        public const string SHOWSENDPOKERS = NAME + "showsendpokers";
        public const string CLEARSENDPOKERBYSITE = NAME + "clearsendpokerbysite";
        public const string CLEARDIPAI = NAME + "cleardipai";
        public const string UPDATEDIPAI = NAME + "updatedipai";
        public const string UPDATEDIPAIWITHOUTANMITION = NAME + "updatedipaiwithoutanmition";
        public const string SHOWLASTCARDS = NAME + "showlastcards";
        public const string SETTOPDIPAIACTIVE = NAME + "settopdipaiactive";
        public const string PLAYZHADANANMITION = NAME + "playzhadananmition";
        public const string PLAYFEIJIANMITION = NAME + "playfeijianmition";
        public const string SHOWDIPAIBACK = NAME + "showdipaiback";

        #endregion

        public event Action loadFinish;
        public DdzPokerMediator()
            : base(NAME)
        {
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }
        public override void Init()
        {
            this.ViewComponent = new DdzPokerView(AssetsManager.Instance.GetUIAsset (UILib.DdzPoker));
            // The handlers are attached before Show is called, so callbacks raised during or after
            // loading reach this mediator.
            this.ViewComponent.loadFinish += LoadFinish;
			this.ViewComponent.refreshPokerNum += RefreshPokerNum;
            this.ViewComponent.showDipaiFinish += ShowDipaiFinish;
            this.ViewComponent.Show();
        }
		
        public override void OnRemove()
        {
            if (this.ViewComponent != null)
            {
                // Unhooking here stops later view callbacks from reaching this mediator after it
                // is removed; the null check covers a view already cleared by Exit.
                this.ViewComponent.loadFinish -= LoadFinish;
                this.ViewComponent.refreshPokerNum -= RefreshPokerNum;
                this.ViewComponent.showDipaiFinish -= ShowDipaiFinish;
            }
            base.OnRemove();
        }

        /// <summary>
        /// Raised by the view once the animated dipai reveal has put the static dipai on screen;
        /// tells DdzMenuMediator's settopinfoactive notification false.
        /// </summary>
        private void ShowDipaiFinish()
        {
            this.SendNotification("DdzMenuMediatorsettopinfoactive", false);
        }

        #region 监听消息

        /// <summary>
        /// Only names in this list are delivered to HandleNotification, so a new constant does
        /// nothing until it is added here as well.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            IList<string> notifications = new List<string>();
            notifications.Add(SHOW);
            notifications.Add(LOAD);
            notifications.Add(CLOSE);
            notifications.Add(HIDE);
            notifications.Add(DESTROY);

            notifications.Add(SHOWSENDPOKERS);
            notifications.Add(CLEARSENDPOKERBYSITE);
            notifications.Add(CLEARDIPAI);

            notifications.Add(UPDATEDIPAI);

            notifications.Add(SHOWLASTCARDS);
            notifications.Add(SETTOPDIPAIACTIVE);

            notifications.Add(PLAYZHADANANMITION);
            notifications.Add(PLAYFEIJIANMITION);

            notifications.Add(SHOWDIPAIBACK);

            notifications.Add(UPDATEDIPAIWITHOUTANMITION);

            return notifications;
        }

        public override void HandleNotification(INotification notification)
        {
            // While the base is waiting, every notification is handed to Enqueue and not acted on
            // here; the first LOAD seen with no view also builds one through Init.
            if (this.waiting)
            {
                if (notification.Name.Equals(LOAD) && ViewComponent == null)
                {
                    this.Init();
                }
                this.Enqueue(notification);
                return;
            }
            switch (notification.Name)
            {
                // LOAD and SHOW differ only in the flag passed to Show.
                case LOAD:
                    this.ViewComponent.Show(false);
                    break;
                case SHOW:
                    this.ViewComponent.Show(true);
                    break;
                case HIDE:
                    this.ViewComponent.Hide();
                    break;
                case DESTROY:
                    this.Exit();
                    break;

                case SHOWSENDPOKERS:
                    // Each Body is cast to the type its method needs, so a Body of any other type
                    // throws InvalidCastException here.
                    this.ViewComponent.ShowCard((PokerInfo)notification.Body);
                    break;
                case UPDATEDIPAI:
                    this.ViewComponent.UpdateDipai((string[])notification.Body);
                    break;
                case CLEARSENDPOKERBYSITE:
                    // Body must be a boxed int, the seat index 0, 1 or 2; the view ignores any
                    // other value.
                    this.ViewComponent.ClearPokerBySite((int)notification.Body);
                    break;
                case CLEARDIPAI:
                    this.ViewComponent.ClearDipai();
                    break;
                case SHOWLASTCARDS:
                    // ToString is called on Body, so a null Body throws before the view is
                    // reached.
                    this.ViewComponent.ShowLastCards(notification.Body.ToString());
                    break;
                case SETTOPDIPAIACTIVE:
                    this.ViewComponent.SetTopDiPaiActive((bool)notification.Body);
                    break;
                case PLAYZHADANANMITION:
                    this.ViewComponent.PlayZhaDanAnimition((AnmitionInfo)notification.Body);
                    break;
                case PLAYFEIJIANMITION:
                    this.ViewComponent.PlayFeijiAnmition();
                    break;
                case SHOWDIPAIBACK:
                    this.ViewComponent.ShowDipai();
                    break;
                case UPDATEDIPAIWITHOUTANMITION:
                    this.ViewComponent.UpdateDipaiWithOutAnmition((string[])notification.Body);
                    break;
                default:
                    break;
            }
            
        }

        /// <summary>
        /// Typed view over the base class's m_viewComponent; the getter's cast throws if something
        /// other than a DdzPokerView was stored there.
        /// </summary>
        public DdzPokerView ViewComponent
        {
            get { return (DdzPokerView)m_viewComponent; }
            set { m_viewComponent = value; }
        }
        /// <summary>
        /// Destroys the view and clears the reference. With ViewComponent null again, a later LOAD
        /// received while waiting passes the null test and calls Init to build a fresh view.
        /// </summary>
        void Exit()
        {
            if (this.ViewComponent != null)
            {
                this.ViewComponent.Destroy();
                this.ViewComponent = null;
            }
        }
        /// <summary>
        /// Raised by the view with a card count n. The same n goes twice to DdzDeskMediator's
        /// setpokernumner notification, first as DeskInfo(0, n) and then as DeskInfo(1, n).
        /// </summary>
        void RefreshPokerNum(int n)
        {
            SendNotification("DdzDeskMediatorsetpokernumner", new DeskInfo(0, n));
            SendNotification("DdzDeskMediatorsetpokernumner", new DeskInfo(1, n));
        }

        #endregion

    }
}
