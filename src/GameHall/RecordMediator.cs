/*
 * A PureMVC mediator that owns the record screen and listens for load, show, hide, destroy and the
 * two panel-switch notifications, all named with the RecordMediator prefix. Init builds the
 * RecordView from the Record UI asset, hooks its load-finished and exit events, and shows it. The
 * view's exit event becomes a DESTROY notification, which destroys the view and clears the
 * reference.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using UnityEngine;


namespace GameHall
{
    public class RecordMediator : MediatorBase
    {
        /// <summary>
        /// new hides the base NAME; each notification name below is this prefix plus a suffix, for
        /// example RecordMediatorshow.
        /// </summary>
        public new const string NAME = "RecordMediator";
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME + "destroy";

        public const string SHOWHISTORYRECRD = NAME + "showhistoryrecrd";
        public const string SHOWMYRECORD = NAME + "showmyrecord";

        public RecordMediator()
            : base(RecordMediator.NAME)
        {
        }

        public override void Init()
        {
            // The view is created, hooked to LoadFinish and Exit, and shown before the base Init
            // runs.
            ViewComponent = new RecordView(AssetsManager.Instance.GetUIAsset(UILib.Record));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.exit += Exit;
            ViewComponent.Show();
            base.Init();
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void OnRemove()
        {
            // Unhooks both view events when a view exists, so a removed mediator stops receiving
            // them.
            if (ViewComponent != null)
            {
                ViewComponent.loadFinish -= LoadFinish;
                ViewComponent.exit -= Exit;
            }
            base.OnRemove();
        }
        protected override void LoadFinish()
        {
            base.LoadFinish();
        }
        /// <summary>
        /// Hides the base property; it writes the base field m_viewComponent and casts it back to
        /// RecordView when read.
        /// </summary>
        new public RecordView ViewComponent
        {
            set { m_viewComponent = value; }
            get { return (RecordView)m_viewComponent; }
        }


        /// <summary>
        /// Only these six names reach HandleNotification.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();
            list.Add(LOAD);
            list.Add(SHOW);
            list.Add(HIDE);
            list.Add(DESTROY);
            list.Add(SHOWHISTORYRECRD);
            list.Add(SHOWMYRECORD);
            return list;
        }

        /// <summary>
        /// While the base class reports waiting, notifications are queued; a SHOW with no view yet
        /// also triggers Init so the view starts loading, and the queued SHOW is handled after that.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            if (waiting)
            {
                if (notification.Name.Equals(SHOW) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }
            switch (notification.Name)
            {
                case LOAD:
                    Init();
                    break;
                case SHOW:
                    ViewComponent.Show();
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;
                case SHOWMYRECORD:
                    // Both panel notifications are ignored while no view exists.
                    if (ViewComponent != null)
                    {
                        ViewComponent.ShowMyRecode();
                    }
                    break;
                case SHOWHISTORYRECRD:

                    if (ViewComponent != null)
                    {
                        ViewComponent.ShowHistoryRecode();
                    }
                    break;
                case DESTROY:
                    if (ViewComponent != null)
                    {
                        // The reference is cleared after Destroy, so later panel notifications are
                        // ignored until Init runs again.
                        ViewComponent.Destroy();
                        ViewComponent = null;
                    }
                    break;
                default:
                    break;
            }
        }


        #region Event

        /// <summary>
        /// Sends DESTROY rather than destroying directly, so the view is torn down through the same
        /// notification path.
        /// </summary>
        private void Exit(GameObject go)
        {
            SendNotification(DESTROY);
        }

        #endregion
    }


}
