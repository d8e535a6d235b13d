/*
 * Connects the avatar picker view to the PureMVC notification flow: LOAD, or a SHOW arriving while
 * waiting with no view, builds the view, SHOW displays it, and DESTROY tears it down and fires the
 * finish callback. View events are routed to HeadPortraitProxy, which does the server save and in
 * turn sends SHOW, INITTYPELIST and DESTROY back here. The view component is rebuilt by each Init
 * and set to null on DESTROY, so notifications that touch it depend on that order.
 */
using PeldaVio.GameHall;
using PureMVC.Patterns;
using System;
using System.Collections.Generic;

namespace GameHall {
    public class HeadPortraitMediator : MediatorBase {
        public const string NAME = "HeadPortraitMediator";

        //跟视图通信
        public const string LOAD = "HeadPortraitMediatorload";
        public const string SHOW = "HeadPortraitMediatorshow";
        public const string CLOSE = "HeadPortraitMediatorclose";
        public const string DESTROY = "HeadPortraitMediatorDestroy";
        public const string HIDE = "HeadPortraitMediatorHide";

        public const string INITTYPELIST = "HeadPortraitMediatorInitTypeList";
        public const string INITIIDLIST = "HeadPortraitMediatorInitIDList";
        public const string INITDATA = "HeadPortraitMediatorInitData";

        HeadPortraitProxy proxy;
        PlayerProxy playerproxy;
        /// <summary>
        /// Raised with true by Exit during DESTROY and then cleared, so each subscriber hears at
        /// most one outcome.
        /// </summary>
        public event System.Action<bool> finish;
        public event Action loadFinish;
        static Dictionary<string, int> mc;

        public HeadPortraitMediator()
            : base(NAME) {

        }
        public override void OnRegister() {
            base.OnRegister();
        }

        /// <summary>
        /// Builds a fresh view from the HeadPortrait UI asset and hooks its four events to this
        /// mediator before showing it.
        /// </summary>
        public override void Init() {
            ViewComponent = new HeadPortraitView(AssetsManager.Instance.GetUIAsset(UILib.HeadPortrait));
            ViewComponent.loadFinish += this.LoadFinish;
            ViewComponent.close += this.Close;
            ViewComponent.next += this.NextEvent;
            ViewComponent.submit += this.SubmitEvent;
            ViewComponent.Show();
            base.Init();
        }

        public override void OnRemove() {
            ViewComponent.loadFinish -= this.LoadFinish;
            ViewComponent.close -= this.Close;
            base.OnRemove();
        }
        protected override void LoadFinish() {
            if (loadFinish != null) {
                loadFinish();
            }
            base.LoadFinish();
        }
        public override IList<string> ListNotificationInterests() {
            IList<string> res = new List<string>();
            res.Add(SHOW);
            res.Add(LOAD);
            res.Add(CLOSE);
            res.Add(DESTROY);
            res.Add(INITTYPELIST);
            res.Add(INITIIDLIST);
            res.Add(INITDATA);
            res.Add(HIDE);
            return res;
        }
        public override void HandleNotification(PureMVC.Interfaces.INotification notification) {
            // While the base class is waiting, notifications are queued with Enqueue; a SHOW with
            // no view yet builds the view first.
            if (waiting) {
                if (notification.Name.Equals(SHOW) && ViewComponent == null) {
                    Init();
                }
                this.Enqueue(notification);
            } else {
                switch (notification.Name) {
                    case LOAD:
                        Init();
                        break;
                    case SHOW:
                        // Releases the mask the proxy locked under its own name in InitData.
                        UIMask.Instance.UnLock(HeadPortraitProxy.NAME);
                        InputMng.instance.Stop(HeadPortraitProxy.NAME);
                        ViewComponent.ShowUI();
                        break;
                    case CLOSE:
                        break;
                    case DESTROY:
                        // finish fires before the view is destroyed, and the view is set to null
                        // so a later LOAD or SHOW builds a new one.
                        InputMng.instance.Start(HeadPortraitProxy.NAME);
                        Exit(true);
                        UIMask.Instance.UnLock(NAME);
                        ViewComponent.Destroy();
                        ViewComponent = null;
                        break;
                    case INITTYPELIST:
                        this.ViewComponent.ShowMainPanel();
                        // The notification body must be a List<string>; the cast throws otherwise.
                        ViewComponent.CreatMainList((List<string>)notification.Body);
                        break;
                    case HIDE:
                        this.ViewComponent.Hide();
                        break;
                    case INITDATA:
                        InitTypeData();
                        break;
                    default:
                        break;
                }
            }
        }

        public HeadPortraitView ViewComponent {
            get {
                return (HeadPortraitView)m_viewComponent;
            }
            set {
                m_viewComponent = value;
            }
        }
        void Exit(bool success) {
            if (finish != null) {
                finish(success);
                finish = null;
            }
        }
        /// <summary>
        /// 关闭
        /// </summary>
        void Close() {
            playerproxy = this.Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
            Player playerinfo = playerproxy.MyInfo;
            // A player still on HeadID "0" gets a fixed avatar id saved on close. The proxy is
            // retrieved here so it is available even without an earlier NextEvent or SubmitEvent.
            if (playerinfo.HeadID == "0") {
                proxy = (HeadPortraitProxy)GameFacade.Instance.RetrieveProxy(HeadPortraitProxy.NAME);
                proxy.Send_SaveHeadImageMessage("011001110");
            }
            SendNotification(HeadPortraitMediator.DESTROY);
        }
        /// <summary>
        /// 分类列表切换事件
        /// </summary>
        /// <param name="type"></param>
        void NextEvent(string type) {
            // Fetches the proxy on each call rather than keeping one from registration.
            proxy = (HeadPortraitProxy)GameFacade.Instance.RetrieveProxy(HeadPortraitProxy.NAME);
            proxy.InitID(type);
        }
        /// <summary>
        /// 保存头像事件
        /// </summary>
        void SubmitEvent(string headid) {
            // The server reply arrives in HeadPortraitProxy.Set_HeadID_CallBack, which sends
            // DESTROY on success.
            proxy = (HeadPortraitProxy)GameFacade.Instance.RetrieveProxy(HeadPortraitProxy.NAME);
            proxy.Send_SaveHeadImageMessage(headid);
        }
        public void InitTypeData() {
        }
    }
}
