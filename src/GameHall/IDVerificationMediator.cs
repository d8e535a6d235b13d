/*
 * A PureMVC mediator for an identity-verification dialog. LOAD, or a SHOW that arrives while
 * waiting with no view, builds the IDVerificationView and subscribes to its events. When the view
 * finishes, the entered name and ID are sent as a "confirm id" notification. The answer comes back
 * as DEALCALLBACK with a comma-separated body. A "0" status shows an alert whose callback destroys
 * the view and sends "open id verification". A "1" status stores the ID card on the player proxy
 * and shows an alert that closes the dialog through Exit, which raises dealfinish, unlocks the
 * mask and destroys the view.
 */
using System;
using System.Collections;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using System.Collections.Generic;

namespace GameHall
{
    public class IDVerificationMediator : MediatorBase
    {
        /// <summary>
        /// Each notification name is NAME plus a suffix, so SHOW is "IDVersificationMediatorshow".
        /// </summary>
        public new const string NAME = "IDVersificationMediator";
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME + "destroy";
        public const string DEALCALLBACK = NAME + "dealcallback";

        public event Action loadFinish;
        public event Action<bool> dealfinish;

        public IDVerificationMediator()
            : base(NAME)
        {

        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void Init()
        {
            ViewComponent = new IDVerificationView(AssetsManager.Instance.GetUIAsset(UILib.IDVerification));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.exit += Exit;
            ViewComponent.exitBox += ExitView;
            ViewComponent.finish += Finish;
            ViewComponent.Show();
            base.Init();
        }

        public override void OnRemove()
        {
            ViewComponent.loadFinish -= LoadFinish;
            ViewComponent.exit -= Exit;
            ViewComponent.exitBox -= ExitView;
            ViewComponent.finish -= Finish;
            base.OnRemove();
        }

        protected override void LoadFinish()
        {
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
        }

        //监听事件列表
        public override IList<string> ListNotificationInterests()
        {
            List<String> list = new List<string>();
            list.Add(SHOW);
            list.Add(LOAD);
            list.Add(CLOSE);
            list.Add(HIDE);
            list.Add(DEALCALLBACK);
            list.Add(DESTROY);

            return list;
        }

        //处理
        public override void HandleNotification(INotification notification)
        {           
            // While waiting, each notification is queued instead of handled, but a SHOW with no
            // view first builds one through Init.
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
                case CLOSE:
                    break;
                case HIDE:
                    break;
                case DESTROY:
                    Exit(true);
                    break;
                case DEALCALLBACK:
                    DealCallBack(notification.Body as string);
                    break;
                default:
                    break;
            }
        }


        private void DealCallBack(string msg)
        {
            if (!string.IsNullOrEmpty(msg))
            {
                // The body is split on the first comma only; arr[0] is the status, "0" for failure and
                // "1" for success, and arr[1] is the rest of the body.
                string[] arr = msg.Split(new char[] { ',' }, 2);

                if (arr[0] == "0")
                {
                    SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), arr[1], CallbackFail));
                }
                else if (arr[0] == "1")
                {
                    // arr[1] still holds the remaining comma-separated fields, split again here.
                    string[] data = arr[1].Split(new char[] { ',' });

                    PlayerProxy ins = (PlayerProxy)Facade.RetrieveProxy("PlayerProxy");
                    // The ID card is the second field after the status. For example, the body
                    // "1,A,B" splits into "1" and "A,B", then into "A" and "B", so IDCard becomes
                    // "B". A success body therefore needs at least two fields after the status.
                    ins.MyInfo.IDCard = data[1];
                    SendNotification("UserInfoMediatorupdate role info");
                    // Dismissing this success alert runs Callback, which closes the dialog through
                    // Exit(true).
                    SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("200071"), Callback));
                }

            }
        }

        private void Callback()
        {
            Exit(true);
        }

        private void ExitView(GameObject go)
        {
            Exit(true);
        }

        /// <summary>
        /// The view is destroyed here without raising dealfinish, so the subscriber stays attached;
        /// "open id verification" is sent after teardown.
        /// </summary>
        private void CallbackFail()
        {
            UIMask.Instance.UnLock(NAME);
            ViewComponent.Destroy();
            ViewComponent = null;
            SendNotification("open id verification");
        }

        /// <summary>
        /// The getter casts the base field, so it returns null after Exit or CallbackFail clear it.
        /// </summary>
        public new IDVerificationView ViewComponent
        {
            get { return (IDVerificationView)m_viewComponent; }
            set { m_viewComponent = value; }
        }


        /// <summary>
        /// dealfinish is cleared right after being raised, so it fires at most once per
        /// subscription. The unlock releases the lock the view takes under NAME in its InitView.
        /// </summary>
        private void Exit(bool success)
        {
            if (dealfinish != null)
            {
                dealfinish(success);
                dealfinish = null;
            }
            UIMask.Instance.UnLock(NAME);
            ViewComponent.Destroy();
            ViewComponent = null;
        }

        /// <summary>
        /// Receivers of "confirm id" get a two-item list in this order: name first, then ID.
        /// </summary>
        private void Finish(string name, string id)
        {
            List<string> msgList = new List<string>(2);
            msgList.Add(name);
            msgList.Add(id);
            SendNotification("confirm id", msgList);
        }
    }
}
