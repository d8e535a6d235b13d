/*
 * Mediates a championship ranking panel: Init builds a ChampShipRankingView from a UI asset, and
 * HandleNotification maps six named notifications onto that view's show, hide, destroy and ranking
 * calls. While the inherited waiting flag is set, notifications are queued instead of handled. A
 * LOAD that arrives while waiting and with no view triggers Init first. HIDE, DESTROY and
 * CLOSERANKING release the UIMask lock keyed by NAME.
 */
namespace GameHall
{
    using PureMVC.Interfaces;
    using PureMVC.Patterns;
    using System;
    using System.Collections.Generic;

    public class ChampinShipRankingMediator : MediatorBase
    {
        public const string NAME = "ChampinShipRankingMediator";
        /// <summary>
        /// Each notification name is NAME plus a lowercase suffix, and ListNotificationInterests
        /// subscribes to all six.
        /// </summary>
        public const string LOAD = "ChampinShipRankingMediatorload";
        public const string SHOW = "ChampinShipRankingMediatorshow";
        public const string HIDE = "ChampinShipRankingMediatorhide";
        public const string DESTROY = "ChampinShipRankingMediatordestroy";
        public const string SHOWCHAMPINSHIPRANKING = "ChampinShipRankingMediatorshowchampinshipranking";
        public const string CLOSERANKING = "ChampinShipRankingMediatorcloseranking";


        public ChampinShipRankingMediator() :
            base(NAME)
        {
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }
        public override void Init()
        {
            ViewComponent = new ChampShipRankingView(AssetsManager.Instance.GetUIAsset(UILib.ChampinShipRanking));
            // OnRemove unsubscribes this handler, so the view stops calling back into a removed
            // mediator.
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.Show(false);
            base.Init();
        }

        public override void OnRemove()
        {
            // The view is null after DESTROY, or if Init never ran, so the unsubscribe is guarded.
            if (ViewComponent != null)
            {
                ViewComponent.loadFinish -= LoadFinish;
            }

            base.OnRemove();
        }

        public ChampShipRankingView ViewComponent
        {
            get
            {
                // Whatever is stored in m_viewComponent must be a ChampShipRankingView or null, or
                // this cast throws.
                return (ChampShipRankingView)m_viewComponent;
            }
            set
            {
                m_viewComponent = value;
            }
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> a = new List<string>();
            a.Add(LOAD);
            a.Add(SHOW);
            a.Add(HIDE);
            a.Add(DESTROY);
            a.Add(SHOWCHAMPINSHIPRANKING);
            a.Add(CLOSERANKING);

            return a;
        }

        public override void HandleNotification(INotification notification)
        {
            if (waiting)
            {
                // Init runs only when no view exists, so a repeated LOAD while waiting does not
                // build a second view; the LOAD itself is still queued.
                if (notification.Name.Equals(LOAD) && ViewComponent == null)
                {
                    Init();
                }

                Enqueue(notification);
                return;
            }

            switch (notification.Name)
            {

                // LOAD, SHOW, HIDE and SHOWCHAMPINSHIPRANKING expect a view to exist, meaning Init
                // has run and DESTROY has not.
                case LOAD:
                    {
                        ViewComponent.Show(false);
                        break;
                    }
                case SHOW:
                    {
                        ViewComponent.Show(true);
                        break;
                    }
                case HIDE:
                    {
                        ViewComponent.Hide();
                        UIMask.Instance.UnLock(NAME);
                        break;
                    }
                case DESTROY:
                    {
                        if (ViewComponent != null)
                        {
                            ViewComponent.Destroy();
                            // Clearing the view lets a later LOAD rebuild it through Init and
                            // turns a repeated DESTROY into a no-op.
                            ViewComponent=null;
                            UIMask.Instance.UnLock(NAME);
                        }
                        break;
                    }
                case SHOWCHAMPINSHIPRANKING:
                    {
                        ViewComponent.ShowRanking();
                        break;
                    }
                case CLOSERANKING:
                    {
                        // The null check means CLOSERANKING after DESTROY neither touches the view
                        // nor unlocks the mask.
                        if (ViewComponent != null)
                        {
                            ViewComponent.CloseRanking();
                            UIMask.Instance.UnLock(NAME);
                        }
                        break;
                    }
                // Names outside the subscribed set are ignored.
                default:
                    break;
            }
        }
    }
}
