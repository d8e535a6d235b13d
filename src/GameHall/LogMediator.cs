/*
 * Mediates the log window: on LOAD, or on a SHOW while waiting with no view yet, it builds a
 * LogView from the Log UI asset. On the two data notifications it switches the view to the
 * matching panel, sets the title and fills the list from the notification body. While the base
 * class reports waiting, incoming notifications are handed to Enqueue instead of being handled
 * here. SHOW takes a UI mask lock under NAME. Destroy, reached through DESTROY or the view's close
 * action, tears down the view and releases that lock.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace GameHall
{
    public class LogMediator : MediatorBase
    {

        public new const string NAME = "LogMediator";

        public const string LOAD = NAME + "Load";

        public const string SHOW = NAME + "ShowUI";

        public const string DESTROY = NAME + "Destroy";

        public const string HIDE = NAME + "Hide";

        public const string INITRECHAREGEDATA = NAME + "init recharge data";

        public const string INITBACKPACKDATA = NAME + "init backpack data";


        private static Dictionary<string, int> me;

        public LogMediator()
            : base(NAME)
        {
        }

        public event Action loadFinish;

        public event Action<bool> finish;


        // 注册
        public override void OnRegister()
        {
            base.OnRegister();

        }

        // 初始化
        public override void Init()
        {
            ViewComponent = new LogView(AssetsManager.Instance.GetUIAsset(UILib.Log));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.Show();
            // The view's close action is wired to Destroy, so closing from the window runs the
            // same teardown as a DESTROY notification.
            ViewComponent.close += Destroy;
            base.Init();
        }

        protected override void LoadFinish()
        {
            // The local loadFinish event is raised only when a listener exists, and always before
            // the base LoadFinish runs.
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
        }

        public LogView ViewComponent
        {
            // Casts the base field on every read; Destroy assigns null through this setter, and
            // that null is what the waiting branch checks before calling Init.
            get { return (LogView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        // 兴趣
        public override IList<string> ListNotificationInterests()
        {
            IList<string> list = new List<string>();

            list.Add(SHOW);
            list.Add(LOAD);
            list.Add(DESTROY);
            list.Add(INITRECHAREGEDATA);
            list.Add(INITBACKPACKDATA);

            return list;

        }
        // 处理通知
        public override void HandleNotification(INotification notification)
        {
            if (waiting)
            {
                // A SHOW arriving while waiting with no view builds the view at once, but the SHOW
                // notification itself is still passed to Enqueue like any other.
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
                    {
                        Init();
                    }
                    break;
                case SHOW:
                    {
                        ViewComponent.ShowUI();
                        // The lock is keyed by NAME and is released in Destroy when the window
                        // closes.
                        UIMask.Instance.Lock(LogMediator.NAME, 30);
                    }
                    break;
                case DESTROY:
                    {
                        Destroy();
                    }
                    break;
                case INITRECHAREGEDATA:
                    {
                        ViewComponent.SetPanelShow("RechargePanel");
                        ViewComponent.SetTitelText("充值日志");
                        // Body must be a List<LogProxy.RechargeData>; the proxy sends its own
                        // rechargelist instance here, so the view reads the proxy's list directly.
                        ViewComponent.InitRecharegUIList((List<LogProxy.RechargeData>)notification.Body);
                         
                    }
                    break;
                case INITBACKPACKDATA:
                    {
                        ViewComponent.SetPanelShow("BackPackPanel");
                        ViewComponent.SetTitelText(LogProxy.titel);
                        ViewComponent.InitBackPackLogUIList((List<LogProxy.BackPackLogData>)notification.Body);
                    }
                    break;
                default:
                    break;
            }
        }

        void Destroy()
        {
            // Event handlers are detached before the view is destroyed, then the reference is
            // cleared so later notifications see no view.
            ViewComponent.DectroyUpdateEvent();

            ViewComponent.Destroy();
            ViewComponent = null;
            UIMask.Instance.UnLock(NAME);
        }
    }
}
