/*
 * PureMVC mediator for the lucky-card screen. It builds a LuckyCardView on LOAD, or on SHOW while
 * waiting with no view, and keeps it hidden until SHOW supplies the card list and the chosen card
 * id. It tears the view down on DESTROY or when the view raises closeView. Notifications that
 * arrive while the base class's waiting flag is set are enqueued rather than handled. SHOWA
 * forwards an int body to the view's ShowA.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using GameHall;
using PeldaVio.Comm;

namespace GameHall
{
    public class LuckyCardMediator : MediatorBase
    {
        #region 成员变量

        public const string NAME = "LuckyCardMediator";

        public const string LOAD = NAME + "load";

        public const string SHOW = NAME + "show";

        public const string CLOSE = NAME + "close";

        public const string DESTROY = NAME + "destroy";

        public const string SHOWA = NAME + "ShowA";
        #endregion

        public LuckyCardMediator() : base(NAME)
        {
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void Init()
        {
            // The view starts hidden; only a SHOW notification makes it visible and fills it with
            // data.
            ViewComponent = new LuckyCardView(AssetsManager.Instance.GetUIAsset(UILib.LuckyCard));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.closeView += CloseView;

            ViewComponent.Show(false);
            base.Init();
        }

        public override void OnRemove()
        {
            if (ViewComponent != null)
            {
                // Unsubscribing here keeps a removed mediator from reacting to events of a view it
                // no longer owns.
                ViewComponent.loadFinish -= LoadFinish;
                ViewComponent.closeView -= CloseView;
            }
            base.OnRemove();
        }

        private void CloseView(GameObject go)
        {
            DestroyView();
        }

        public LuckyCardView ViewComponent
        {
            get { return (LuckyCardView) m_viewComponent; }
            set { m_viewComponent = value; }
        }

        public override IList<string> ListNotificationInterests()
        {
            IList<string> notification = new List<string>();
            notification.Add(LOAD);
            notification.Add(SHOW);
            notification.Add(DESTROY);
            notification.Add(SHOWA); //展示动画
            return notification;
        }

        public override void HandleNotification(INotification notification)
        {
            //处理当view还没加载进来的时候通知
            if (waiting)
            {
                // While waiting, a SHOW that finds no view creates one first, so the queued SHOW
                // has a view to act on when it is replayed. The SHOW itself is queued, not handled
                // now.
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
                    // Show is called only when a view exists.
                    if (ViewComponent != null)
                    {
                        ViewComponent.Show(true);

                        // The body is converted to a string and then to an int id, so a body of 3
                        // becomes "3" and then 3. OnGetLuckCardOk is passed to the view and also
                        // called right away.
                        string showId = notification.Body.ToString();
                        List<LuckCardItem> luckCardItemList = LuckCard.GetLuckCardItemList();
                        LuckCardItem showCard = LuckCard.GetLuckCardItemById(Convert.ToInt32(showId));
                        ViewComponent.initData(luckCardItemList, showCard, LuckCard.OnGetLuckCardOk);
                        LuckCard.OnGetLuckCardOk();
                    }
                    break;
                case DESTROY:
                    if (ViewComponent != null)
                    {
                        // Update subscriptions and coroutines are stopped before the view is
                        // destroyed.
                        ViewComponent.RemoveAllUpdateEventAndCoroutine();
                    }
                    DestroyView();
                    break;
                case SHOWA:
                    // The body must be a boxed int, or the cast throws.
                    ViewComponent.ShowA((int) notification.Body);
                    break;
                default:
                    break;
            }
        }

        private void DestroyView()
        {
            if (ViewComponent != null)
            {
                // Clearing ViewComponent makes a second DestroyView call do nothing. Only a real
                // teardown restores the mask alpha to 200 and unlocks the mask held under NAME.
                ViewComponent.Destroy();
                ViewComponent = null;

                UIMask.Instance.SetMaskAlpha(200);
                UIMask.Instance.UnLock(NAME);
            }
        }
    }
}
