/*
 * Connects the settlement screen to PureMVC. Init builds a DdzSettlementView from the
 * UILib.DdzSettlement asset, hooks its load and button callbacks and shows it. HandleNotification
 * passes show, hide, destroy and score notifications on to that view. While the base class reports
 * waiting, notifications are queued, and a LOAD with no view calls Init. When the view reports one
 * of five named buttons, DdzHandPokerMediator's restmypokerposition notification is sent.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using System.Collections;

using GameHall;

namespace DdzBar
{
    public class DdzSettlementMediator : MediatorBase
    {
        #region Const
        public const string NAME = "DdzSettlementMediator";
        /// <summary>
        /// new hides the base class's LOAD, so LOAD here, including the waiting check, means this
        /// prefixed value.
        /// </summary>
        public new const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME + "destroy";
        public const string SHOWSETTLEMENTSCORE = NAME + "showsettlementscore";
        #endregion
        public DdzSettlementMediator()
            : base(NAME)
        {
           
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }
        public override void Init()
        {
            this.ViewComponent = new DdzSettlementView(GameHall.AssetsManager.Instance.GetUIAsset(UILib.DdzSettlement));
            this.ViewComponent.loadFinish += LoadFinish;
            this.ViewComponent.function += Function;
            this.ViewComponent.Show();
        }

        /// <summary>
        /// Unhooking stops later view callbacks from reaching this mediator once it is removed.
        /// </summary>
        public override void OnRemove()
        {
            if (this.ViewComponent != null)
            {
                this.ViewComponent.loadFinish -= LoadFinish;
                this.ViewComponent.function -= Function;
            }
            base.OnRemove();
        }
        /// <summary>
        /// Receives a name from the view's function callback; the five listed names all send the
        /// same notification, and any other name is ignored.
        /// </summary>
        void Function(string name)
        {
            switch (name)
            {
                case "xinshoubg":
                case "chujibg":
                case "zhongjibg":
                case "gaojibg":
                case "champinshigamebg":
                    SendNotification("DdzHandPokerMediatorrestmypokerposition");
                    break;
                default:
                    break;
            }
        }
        #region 监听消息

        public override IList<string> ListNotificationInterests()
        {
            IList<string> notifications = new List<string>();
            notifications.Add(SHOW);
            notifications.Add(LOAD);
            notifications.Add(CLOSE);
            notifications.Add(HIDE);
            notifications.Add(DESTROY);
            notifications.Add(SHOWSETTLEMENTSCORE);
            return notifications;
        }

        public override void HandleNotification(INotification notification)
        {
            // While waiting, notifications go to Enqueue and are not acted on here; only a LOAD
            // with no view also builds one through Init.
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
                case LOAD:
                    this.ViewComponent.Show(false);
                    break;
                case SHOW:
                    this.ViewComponent.Show(true);
                    break;
                // CLOSE and HIDE both only hide the view; neither destroys it.
                case CLOSE:
                    if (this.ViewComponent != null)
                    {
                        this.ViewComponent.Hide();
                    }
                    break;
                case HIDE:
                    if (this.ViewComponent != null)
                    {
                        this.ViewComponent.Hide();
                    }
                    break;
                // Clearing the reference lets a later LOAD during waiting pass the null test and
                // rebuild the view through Init.
                case DESTROY:
                    if (this.ViewComponent != null)
                    {
                        this.ViewComponent.Destroy();
                        this.ViewComponent = null;
                    }
                    break;
                // There is no null check here, unlike the cases above; after DESTROY the view is
                // null, so waiting above queues or drops this. Body must be a string array.
                case SHOWSETTLEMENTSCORE:
                    this.ViewComponent.ShowSettleMent((string[])notification.Body);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Typed view over the base class's m_viewComponent; the getter's cast throws if another
        /// type was stored.
        /// </summary>
        public DdzSettlementView ViewComponent
        {
            get { return (DdzSettlementView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        #endregion

    }
}
