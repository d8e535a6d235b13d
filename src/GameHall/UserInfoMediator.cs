/*
 * Mediates the user-info screen. It builds UserInfoView on LOAD, or on a SHOW that arrives while
 * the base is waiting. It fills the view from PlayerProxy.MyInfo and turns the view's button names
 * into notifications for other screens. Notifications that arrive while waiting are queued, not
 * handled. DESTROY and HIDE tear the view down and release the UIMask lock the view takes. The
 * phone binding mediator's finish event is hooked so that a successful bind or unbind refreshes
 * the view.
 */
using UnityEngine;
using GameHall;
using System.Collections.Generic;

namespace GameHall
{

    public class UserInfoMediator : MediatorBase
    {
        public const string NAME = "UserInfoMediator";
        /// <summary>
        /// Each name is NAME plus a suffix, which keeps it distinct from other mediators'
        /// notifications.
        /// </summary>
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string UPDATE_ROLE_INFO = NAME + "update role info";
        public const string DESTROY = NAME + "destroy";

        private PlayerProxy proxy;

        public event System.Action loadFinish;

        public UserInfoMediator() : base(NAME)
        {
            
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }
        /// <summary>
        /// Creates the view, hooks its events and shows it; base Init runs after the handlers are
        /// attached.
        /// </summary>
        public override void Init()
        {
            ViewComponent = new UserInfoView(AssetsManager.Instance.GetUIAsset(UILib.UserInfo));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.function += Function;
            ViewComponent.backcenter += BackCenter;
            ViewComponent.exitcenter += ExitCenter;
            ViewComponent.Show();

            base.Init();
        }
        public override void OnRemove()
        {
            ViewComponent.loadFinish -= LoadFinish;
            ViewComponent.function -= Function;
            base.OnRemove();
        }

        /// <summary>
        /// Raises this mediator's own loadFinish before the base handling.
        /// </summary>
        protected override void LoadFinish()
        {
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
        }
        static Dictionary<string, int> pf;
        static Dictionary<string, int> pg;
        private string fromname = string.Empty;
        /// <summary>
        /// Receives the clicked object's name from the view and maps it to an action. Names that
        /// are not listed, such as bg_photo, fall to default and do nothing.
        /// </summary>
        private void Function(string name)
        {
            switch (name)
            {
                case "btn_changename":
                    OpenChangeName();
                    break;
                case "btn_binding_idcard":
                    SendNotification("open id verification");
                    break;
                case "btn_unbundling_phone":
                    SendNotification("BindingNumMediatorshow unbinding");
                    BindingNumMediator m2 = GameFacade.Instance.RetrieveMediator("BindingNumMediator") as BindingNumMediator;
                    // Removing before adding keeps a single BindingResult subscription, however
                    // often the button is pressed.
                    m2.finish -= BindingResult;
                    m2.finish += BindingResult;
                    break;
                case "btn_changepwd":
                    SendNotification("open change password");
                    break;
                case "btn_back":
                    SendNotification(DESTROY);
                    break;
                case "btn_bindling_phone":
                    SendNotification("BindingNumMediatorshow binding");
                    BindingNumMediator m3 = GameFacade.Instance.RetrieveMediator("BindingNumMediator") as BindingNumMediator;
                    m3.finish -= BindingResult;
                    m3.finish += BindingResult;
                    break;
                case "btn_changeHead":
                    HeadPortraitProxy headPortraitProxy = GameFacade.Instance.RetrieveProxy("HeadPortraitProxy") as HeadPortraitProxy;
                    headPortraitProxy.InitData();
                    break;
                case "btnExit":
                    SendNotification(DESTROY);
                    break;
                default:
                    break;
            }
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> lst = new List<string>();
            lst.Add(SHOW);
            lst.Add(LOAD);
            lst.Add(CLOSE);
            lst.Add(HIDE);
            lst.Add(UPDATE_ROLE_INFO);
            lst.Add(DESTROY);
            return lst;
        }
        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            if (waiting)
            {
                //排队，将通知加入队列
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
                    // A SHOW arriving after DESTROY finds no view and is taken by the waiting
                    // branch above, which builds the view again.
                    ViewComponent.Show();
                    if (ViewComponent != null)
                    {
                        // The SHOW body is kept as text; ExitCenter compares it with "1".
                        fromname = notification.Body.ToString();
                        proxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
                        ViewComponent.ShowUI(proxy.MyInfo);
                    }
                    break;
                case CLOSE:
                    break;
                case HIDE:
                    Exit();
                    break;
                case UPDATE_ROLE_INFO:
                    // Role updates can arrive while the screen is closed, so the refresh happens
                    // only when a view exists.
                    if (ViewComponent == null)
                    {
                        return;
                    }
                    proxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
                    ViewComponent.UpdateInfo(proxy.MyInfo);
                    break;
                case DESTROY:
                    if (ViewComponent != null)
                    {
                        // Releases the lock the view took in InitView and detaches BindingResult
                        // before the view is dropped.
                        UIMask.Instance.UnLock(NAME);
                        BindingNumMediator m2 = GameFacade.Instance.RetrieveMediator("BindingNumMediator") as BindingNumMediator;
                        m2.finish -= BindingResult;
                        ViewComponent.Destroy();
                        ViewComponent = null;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Refreshes the whole view from MyInfo after a successful bind or unbind. Failure is
        /// ignored, and so is a result that comes once the view is gone.
        /// </summary>
        void BindingResult(bool success)
        {
            if (success&&ViewComponent!=null)
            {
                proxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
                ViewComponent.ShowUI(proxy.MyInfo);
            }
        }

        public UserInfoView ViewComponent
        {
            get { return (UserInfoView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        /// <summary>
        /// When the screen was opened with body "1", the lobby centre is shown before DESTROY;
        /// otherwise only DESTROY is sent.
        /// </summary>
        private void ExitCenter()
        {
            
            if (fromname == "1")
            {
                SendNotification("LobbyMediatorShowCenter");
                SendNotification(DESTROY);

            }
            else {
                SendNotification(DESTROY);
            }
        }

        /// <summary>
        /// Unlike DESTROY, this does not detach the binding handler.
        /// </summary>
        void Exit()
        {
            UIMask.Instance.UnLock(NAME);
            ViewComponent.Destroy();
            ViewComponent = null;
        }

        void OpenChangeName()
        {
            SendNotification("open change name");
        }

        /// <summary>
        /// Sends DESTROY first and then the lobby centre notification, the reverse of the order in
        /// ExitCenter.
        /// </summary>
        void BackCenter()
        {
            SendNotification(DESTROY);
            SendNotification("LobbyMediatorShowCenter");
        }
    }
}
