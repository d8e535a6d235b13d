/*
 * Connects the hall's interesting-phrase panel to PureMVC notifications. Notifications that arrive
 * while the base mediator is waiting are queued, and a LOAD that finds no view creates it first
 * through Init. GETCONFIG asks InterestingProxy to parse the config for the current game type. The
 * proxy answers with INITCONFIG, whose list fills the view's phrase slots. A phrase chosen in the
 * view comes back through InterestingSelectEvent and is sent out again as the
 * "interstingtranslate" notification, carrying its id.
 */
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using GameHall;
using PeldaVio.Comm;

namespace GameHall
{
    public class InterestingMediator : MediatorBase
    {
        public new const string NAME = "InterestingMediator";
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string DESTROY = NAME + "Destroy";
        public const string HIDE = NAME + "Hide";
        public const string INITCONFIG= NAME + "InitConfig";
        public const string GETCONFIG = NAME + "Getconfig";
        public const string POPPAGE = NAME + "PopPage";
        public const string BOUNCEPAGE = NAME + "BouncePage";

        public const string SET_RENDER_QUEUE = NAME + "set render queue";
        public const string LOADNOTE = "load";
        public const string DESTROYMEDIATOR = "Destroy";
        private InterestingProxy _mproxy;
        private static Dictionary<string, int> md;

        public InterestingMediator()
            : base(NAME)
        {

        }

        /// <summary>
        /// Raised from LoadFinish when the view reports that its asset is loaded, before the base
        /// class handles the load.
        /// </summary>
        public event Action loadFinish;

        public override void OnRegister()
        {
            base.OnRegister();
        }

        /// <summary>
        /// Creates the view hidden and subscribes to its load and selection events; base.Init runs
        /// last, once the view exists.
        /// </summary>
        public override void Init()
        {
            
            ViewComponent = new InterestingView(AssetsManager.Instance.GetUIAsset(UILib.Interesting));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.Show(false);
            ViewComponent.insterstingevent += InterestingSelectEvent;
            base.Init();
        }

        public override void OnRemove()
        {
            ViewComponent.loadFinish -= LoadFinish;
            base.OnRemove();
        }

        protected override void LoadFinish()
        {
            if (loadFinish != null)
            {
                loadFinish.Invoke();
            }
            base.LoadFinish();
        }

        /// <summary>
        /// HandleNotification receives only the notification names listed here.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();
            list.Add(SHOW);
            list.Add(LOAD);
            list.Add(CLOSE);
            list.Add(DESTROY);
            list.Add(INITCONFIG);
            list.Add(GETCONFIG);
            list.Add(POPPAGE);
            list.Add(HIDE);
            list.Add(BOUNCEPAGE);
            list.Add(SET_RENDER_QUEUE);

            return list;
        }

        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            // While waiting, every notification is queued for later replay. A LOAD that finds no
            // view also builds the view at once, so the queued notifications have a view to act
            // on.
            if (waiting)
            {
                if (notification.Name.Equals(LOAD) && ViewComponent == null)
                    Init();
                Enqueue(notification);
                return;
            }
            switch (notification.Name)
            {
                case LOAD:
                    ViewComponent.Show();
                    break;
                case SHOW:

                    ViewComponent.ShowUI();
                    break;
                case CLOSE:

                    break;
                // After DESTROY the view reference is null, and Init must run again before the
                // other cases can act on a view.
                case DESTROY:
                    ViewComponent.Destroy();
                    ViewComponent = null;
                    break;
                case INITCONFIG:
                    ViewComponent.InitInterstring((List<string>)notification.Body);
                    break;
                case GETCONFIG:
                    GetConfig();
                    break;
                case POPPAGE:
                    ViewComponent.PopPage();
                    break;
                case BOUNCEPAGE:
                    ViewComponent.BouncePage();
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;
                // The body must be a boxed int; any other type throws InvalidCastException here.
                case SET_RENDER_QUEUE:
                    int renderq = (int)notification.Body;
                    ViewComponent.SetPanelRender(renderq);
                    break;
            }

        }

        /// <summary>
        /// Gives typed access to the base class's m_viewComponent; reading it casts, so anything
        /// other than an InterestingView there throws.
        /// </summary>
        public InterestingView ViewComponent
        {
            get { return (InterestingView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        private void Exit()
        {
            ViewComponent.Hide();
        }

        /// <summary>
        /// Chooses the config key by game type. Each listed type has its own fixed key, QIPAI and
        /// MAJIANG share one key, and any other type loads nothing. The proxy's InitConfig then
        /// sends INITCONFIG back to this mediator.
        /// </summary>
        private void GetConfig()
        {
            switch (GlobalVar.GetGameIdType(GlobalVar.GAME_ID))
            {
                case GameId_Type.HONGZHONG:
                    _mproxy= GameFacade.Instance.RetrieveProxy(InterestingProxy.NAME) as InterestingProxy;
                    _mproxy.InitConfig(104000019);
                    break;
                case GameId_Type.ERFEN:
                    _mproxy = GameFacade.Instance.RetrieveProxy(InterestingProxy.NAME) as InterestingProxy;
                    _mproxy.InitConfig(102000019);
                    break;
                case GameId_Type.NANHUI:
                    _mproxy = GameFacade.Instance.RetrieveProxy(InterestingProxy.NAME) as InterestingProxy;
                    _mproxy.InitConfig(103000019);
                    break;
                case GameId_Type.JIUJIU:
                    _mproxy = GameFacade.Instance.RetrieveProxy(InterestingProxy.NAME) as InterestingProxy;
                    _mproxy.InitConfig(105000019);
                    break;
                case GameId_Type.QIPAI:
                case GameId_Type.MAJIANG:
                    _mproxy = GameFacade.Instance.RetrieveProxy(InterestingProxy.NAME) as InterestingProxy;
                    _mproxy.InitConfig(101000019);
                    break;
            }
        }

        /// <summary>
        /// Passes the chosen phrase id on unchanged as the body of "interstingtranslate".
        /// </summary>
        private void InterestingSelectEvent(string id)
        {
            SendNotification("interstingtranslate", id);
        }

    }

}
