/*
 * Drives the message window through PureMVC notifications. LOAD builds a MsgView, and clicks on a
 * message item ask MsgProxy for that message's body. MsgProxy answers with OPENMSGBODY or
 * FLUSHMSGLISTVIEW, which this mediator forwards to the view. Notifications that arrive while
 * waiting is set are queued with Enqueue instead of handled. Destroying the view also releases the
 * UI mask locks and notifies the lobby.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall {
    public class MsgMediator : MediatorBase {

        /// <summary>
        /// Raised from LoadFinish once the view reports its asset loaded, before the base handling
        /// runs.
        /// </summary>
        public event Action loadFinish;
        public const string NAME = "MsgMediator";
        public const string LOAD = "MsgMediatorload";
        public const string SHOW = "MsgMediatorshow";
        public const string CLOSE = "MsgMediatorclose";
        public const string HIDE = "MsgMediatorhide";
        public const string DESTROY = "MsgMediatordestroy";

        public const string SHOWMSGPAGE = "MsgMediatorshowmsgpage";

        public const string FLUSHMSGLISTVIEW = "MsgMediatorflushmsglistview";
        public const string OPENMSGBODY = "MsgMediatoropenmsgbody";
        public const string FLUSHPANEL = "MsgMediatorflushpanel";


        private static Dictionary<string, int> ms;
        private static Dictionary<string, int> mt;

        public MsgMediator() : base(NAME) { }

        public override void OnRegister()
        {
            base.OnRegister();

        }


        /// <summary>
        /// The view's callbacks are hooked before Show so its load completion, button functions and
        /// item clicks reach this mediator.
        /// </summary>
        public override void Init() {

            ViewComponent = new MsgView(AssetsManager.Instance.GetUIAsset(UILib.MsgActivity));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.function += Function;
            ViewComponent.onClickMsgItems += OnClickMsgItems;//操作按钮
            ViewComponent.Show();
            base.Init();
        }

        protected override void LoadFinish() {

            if (loadFinish != null) {
                loadFinish();
            }

            base.LoadFinish();
            if (ViewComponent != null) {
                // Once loaded, the view opens panel 1, the same panel SHOWMSGPAGE selects.
                ViewComponent.showWhichpanel(1);
            }
        }

        private void OnClickMsgItems(GameObject go) {

            ShowMsgBody(go);

        }

        public void ShowMsgBody(GameObject go)
        {

            MsgProxy msgProxy = GameFacade.Instance.RetrieveProxy(MsgProxy.NAME) as MsgProxy;
            // The clicked button's parent is named after the message id, so the name must parse as
            // an int. That id becomes the proxy's current key before the body request is sent.
            msgProxy.id_key_Msg = Int32.Parse(go.transform.parent.name);
            msgProxy.LoadMsgListData(msgProxy.id_key_Msg.ToString());
        }

        public MsgView ViewComponent {
            get { return (MsgView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        public override IList<string> ListNotificationInterests() {

            List<string> notifications = new List<string>();
            notifications.Add(LOAD);
            notifications.Add(SHOW);
            notifications.Add(HIDE);
            notifications.Add(DESTROY);
            notifications.Add(SHOWMSGPAGE);
            notifications.Add(OPENMSGBODY);
            notifications.Add(FLUSHMSGLISTVIEW);
            notifications.Add(FLUSHPANEL);
            

            return notifications;
        }

        public override void HandleNotification(PureMVC.Interfaces.INotification notification) {

            MsgProxy MsgProxy = GameFacade.Instance.RetrieveProxy(MsgProxy.NAME) as MsgProxy;

            // While waiting is set, every notification is queued. A SHOW arriving with no view
            // still builds one first, so the queued work has a view to act on.
            if (waiting == true) {

                if (notification.Name.Equals(SHOW) == true && ViewComponent == null) {

                    Init();

                }

                Enqueue(notification);

                return;
            }

            switch (notification.Name) {

                case LOAD:

                    Init();

                    break;

                case SHOW:

                    ViewComponent.Show();

                    break;

                case HIDE:

                    if (ViewComponent != null) {
                        ViewComponent.Hide();
                    }

                    break;

                case DESTROY:
                    DestroyMsg();
                    break;
                case SHOWMSGPAGE:
                    ViewComponent.showWhichpanel(1);
                    break;
                case FLUSHMSGLISTVIEW:
                    // The body is the message id as a boxed int, sent by MsgProxy.
                    ViewComponent.UpdateMsgListView((int)notification.Body);
                    break;
                case OPENMSGBODY:
                    ViewComponent.OpenMsgBody((int)notification.Body);
                    break;
                case FLUSHPANEL:
                    ViewComponent.ShowMsgitem();
                    break;
                default:

                    break;
            }
        }

        #region private method

        /// <summary>
        /// Only the exit button has an effect; any other name falls through.
        /// </summary>
        private void Function(string name) {
            
            MsgProxy MsgProxy = GameFacade.Instance.RetrieveProxy(MsgProxy.NAME) as MsgProxy;

            switch (name) {
                case "btnExit":
                    DestroyMsg();
                    break;
                default:
                    break;
            }
            
        }
        
        /// <summary>
        /// Clearing ViewComponent lets a later LOAD build a fresh view; both mask locks are
        /// released even when no view existed.
        /// </summary>
        private void DestroyMsg() {

            if (ViewComponent != null) {
                ViewComponent.Destroy();
                ViewComponent = null;
            }

            UIMask.Instance.UnLock(MsgMediator.NAME);
            UIMask.Instance.UnLock("LobbyMediator");

            // The lobby mediator is notified once the message window is gone.
            SendNotification("LobbyMediatorsendpupmsgcount");

        }

        #endregion

    }
}
