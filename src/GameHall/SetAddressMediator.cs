/*
 * A PureMVC mediator for the address-setting dialog. LOAD, or a SHOW that arrives while waiting
 * with no view, builds SetAddressView and subscribes to its loadFinish, exit and eArea events. The
 * mask is locked under NAME once loading finishes, and released by Exit or by the DESTROY
 * notification. A selection in the view becomes a "set address" notification. Exit, reached from
 * the view's exit event or from HIDE, destroys the view and raises finish once, while DESTROY
 * tears the view down without raising finish.
 */
using System;
using System.Collections;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using System.Collections.Generic;

namespace GameHall
{
    public class SetAddressMediator : MediatorBase
    {
        public new const string NAME = "SetAddressMediator";
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME + "destroy";

        public const string SETBACKBTNHIDE = NAME + "setbackbtnhide";

        public event Action loadFinish;
        public event Action<bool> finish;        

        public SetAddressMediator()
            : base(NAME)
        {

        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void Init()
        {
            ViewComponent = new SetAddressView(AssetsManager.Instance.GetUIAsset(UILib.SetAddress));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.exit += Exit;
            ViewComponent.eArea += SelectFinish;
            ViewComponent.Show();
            base.Init();
        }

        public override void OnRemove()
        {
            // The view is null after Exit or DESTROY, so unsubscribing is skipped in that case.
            if (ViewComponent != null)
            {
                ViewComponent.loadFinish -= LoadFinish;
                ViewComponent.exit -= Exit;
                ViewComponent.eArea -= SelectFinish;
            }
            base.OnRemove();
        }

        protected override void LoadFinish()
        {
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
            // The lock is taken only after loading finishes, and is released in Exit and in the
            // DESTROY case.
            UIMask.Instance.Lock(NAME, 14);
        }

        //监听事件列表
        public override IList<string> ListNotificationInterests()
        {
            List<String> list = new List<string>();
            list.Add(SHOW);
            list.Add(LOAD);
            list.Add(CLOSE);
            list.Add(HIDE);
            list.Add(SETBACKBTNHIDE);
            list.Add(DESTROY);

            return list;
        }

        //处理
        public override void HandleNotification(INotification notification)
        {
            // While waiting, notifications are queued rather than handled, with a SHOW first
            // building a missing view.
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
                    // SHOW calls ShowUI on the existing view, so a view must already have been
                    // built by LOAD or Init.
                    ViewComponent.ShowUI();
                    break;
                case CLOSE:
                    break;
                case HIDE:
                    // HIDE destroys the view via Exit, so a later SHOW rebuilds it.
                    Exit(true);
                    break;
                case DESTROY:
                    // Unlike Exit, this path does not raise finish.
                    UIMask.Instance.UnLock(NAME);
                    ViewComponent.loadFinish -= LoadFinish;
                    ViewComponent.exit -= Exit;
                    ViewComponent.eArea -= SelectFinish;
                    ViewComponent.Destroy();
                    ViewComponent = null;
                    break;
                case SETBACKBTNHIDE:
                    // The request is ignored while no view exists.
                    if (ViewComponent != null)
                    {
                        ViewComponent.SetBtnBackHide();
                    }
                    break;

                default:
                    break;
            }

        }

        public new SetAddressView ViewComponent
        {
            get { return (SetAddressView)m_viewComponent; }
            set { m_viewComponent = value; }
        }


        /// <summary>
        /// finish is raised after the view has been destroyed and set to null, then cleared.
        /// Handlers therefore find no view, and each subscription fires at most once.
        /// </summary>
        private void Exit(bool success)
        {
            UIMask.Instance.UnLock(NAME);
            ViewComponent.Destroy();
            ViewComponent = null;
            if (finish != null)
            {
                finish(success);
                finish = null;
            }
        }

        /// <summary>
        /// The selected id is not passed on; only a bodyless "set address" notification is sent.
        /// </summary>
        private void SelectFinish(string id)
        {
            SendNotification("set address");
        }
    }
}
