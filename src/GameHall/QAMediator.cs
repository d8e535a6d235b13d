/*
 * Connects the feedback screen to QAProxy through PureMVC notifications. Init builds a QAView,
 * subscribes to its events and shows it; submit, cancel and back actions from the view go to the
 * proxy or out as notifications. The proxy answers with notifications such as QALISTINITDATA,
 * SHOWPROGRESS and UPLOADIMAGESUCCESSFUL, which HandleNotification forwards to the view. While the
 * inherited waiting flag is set, notifications are queued instead of handled, and DESTROY tears
 * down the view and clears ViewComponent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.GameHall;
using GameHall;
using System.Xml.Linq;
using PeldaVio.Comm;

namespace GameHall
{
    public class QAMediator : MediatorBase
    {
        /// <summary>
        /// Hides the base NAME. Every notification name below is this prefix plus a suffix, e.g.
        /// SHOW is "QAMediatorShowUI".
        /// </summary>
        public new const string NAME = "QAMediator";
        /// <summary>
        /// Raised from LoadFinish before the base class runs its own handling.
        /// </summary>
        public event Action loadFinish;
        #region Notifications
        public const string LOAD = NAME + "Load";
        public const string SUBMIT = NAME + "Submit";
        public const string UPLOADIMAGE = NAME + "UpLoadImage";
        public const string BACKOFF = NAME + "BackOff";
        public const string SHOW = NAME + "ShowUI";
        public const string DESTROY = NAME + "Destroy";
        public const string HIDE = NAME + "Hide";
        public const string DATAINIT = NAME + "DataInit";
        public const string REFRESH = NAME + "Refresh";
        public const string UPLOADTEXRURE = NAME + "UPLOADTEXRURE";
        public const string QALISTINITDATA = NAME + "QAListInitData";
        public const string CANCELUPLOAD = NAME + "CancelUpload";
        public const string SHOWPROGRESS = NAME + "ShowProgress";
        public const string UPLOADIMAGESUCCESSFUL = NAME + "Upload image successful";
        public const string NEWMESSAGE = NAME + "New Message";
        public const string SETTOREPLY = NAME + "SetToReply";
        public const string SHOWREPLY = NAME + "ShowReply";


        #endregion

        /// <summary>
        /// Fetched again from the facade before each use rather than kept from registration.
        /// </summary>
        private QAProxy proxy;
        private static Dictionary<string, int> mu;

        public QAMediator()
            : base(NAME)
        { }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        /// <summary>
        /// All view handlers are subscribed before Show runs, so they are in place for anything
        /// Show triggers.
        /// </summary>
        public override void Init()
        {
            ViewComponent = new QAView(AssetsManager.Instance.GetUIAsset(UILib.QA));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.esubmit += SubmitEvent;
            ViewComponent.eupload += UpLoadImageEvent;
            ViewComponent.back += BackOffEvent;
            ViewComponent.cancelevent += CancelUpLoadImageEvent;
            ViewComponent.recordevent += Record_BtnEvent;
            ViewComponent.backcenter += BackOffEventCenter;
            ViewComponent.Show();
            base.Init();
        }

        protected override void LoadFinish()
        {
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
        }

        /// <summary>
        /// Typed access to the base m_viewComponent. It is null before Init and after DESTROY.
        /// </summary>
        public QAView ViewComponent
        {
            get { return (QAView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        void CancelUpLoadImageEvent()
        {
            proxy = GameFacade.Instance.RetrieveProxy(QAProxy.NAME) as QAProxy;
            proxy.Send_CancelFeedBackUpload_Message();
        }

        /// <summary>
        /// The view's _url chooses the proxy path: a non-null path uploads the image together with
        /// the text, and null sends the text only.
        /// </summary>
        void SubmitEvent()
        {
            proxy = GameFacade.Instance.RetrieveProxy(QAProxy.NAME) as QAProxy;
            proxy.Send_FeedBack_Save_Message(ViewComponent._url, ViewComponent.GetFeedbackInput(), ViewComponent.imagetype);
        }

        IEnumerator Submit()
        {
            yield return new WaitForEndOfFrame();

        }
        void Back(XElement xel)
        {
        }

        /// <summary>
        /// Only sends the open photo notification; nothing else happens here.
        /// </summary>
        void UpLoadImageEvent()
        {
            SendNotification("open photo");
        }
        void Record_BtnEvent()
        {
        }
        /// <summary>
        /// DESTROY is sent first and reaches this mediator's own HandleNotification, which unlocks
        /// the mask and destroys the view before the lobby is asked to show.
        /// </summary>
        void BackOffEvent()
        {
            SendNotification(DESTROY);
            SendNotification("LobbyMediatorshow");
            SendNotification("LobbyMediatorsendpupmsgcount");
        }
        /// <summary>
        /// Same teardown as BackOffEvent, but it sends only LobbyMediatorShowCenter afterwards.
        /// </summary>
        void BackOffEventCenter()
        {
            SendNotification(DESTROY);
            SendNotification("LobbyMediatorShowCenter");
        }
        /// <summary>
        /// PureMVC delivers only the names returned here to HandleNotification.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> eventList = new List<string>();
            eventList.Add(SUBMIT);
            eventList.Add(UPLOADIMAGE);
            eventList.Add(BACKOFF);
            eventList.Add(SHOW);
            eventList.Add(DESTROY);
            eventList.Add(LOAD);
            eventList.Add(DATAINIT);
            eventList.Add(REFRESH);
            eventList.Add(UPLOADTEXRURE);
            eventList.Add(QALISTINITDATA);
            eventList.Add(CANCELUPLOAD);
            eventList.Add(SHOWPROGRESS);
            eventList.Add(UPLOADIMAGESUCCESSFUL);
            eventList.Add(HIDE);
            eventList.Add(NEWMESSAGE);
            eventList.Add(SHOWREPLY);
            return eventList;
        }
        public override void HandleNotification(INotification notification)
        {
            if (waiting)
            {
                // A SHOW that arrives while there is no view runs Init first, so the queued SHOW
                // has a view to act on later.
                if (notification.Name.Equals(QAMediator.SHOW) && ViewComponent == null)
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
                case UPLOADIMAGE:
                    break;
                case BACKOFF:

                    break;
                case SHOW:
                    ViewComponent.ShowUI();
                    break;
                // Unlocks under this mediator's NAME, then nulls ViewComponent, which is the
                // condition the waiting branch checks before calling Init.
                case DESTROY:
                    UIMask.Instance.UnLock(NAME);
                    ViewComponent.Destroy();
                    ViewComponent = null;
                    break;
                case DATAINIT:

                    break;
                // REFRESH and QALISTINITDATA both rebuild the list from a List<string> body. A
                // body of another type makes the cast throw InvalidCastException.
                case REFRESH:
                    QAListInitData((List<string>)(notification.Body));
                    break;
                // The body is passed to the view as text through ToString.
                case UPLOADTEXRURE:
                    ViewComponent.Texture2D(notification.Body.ToString());
                    break;
                case QALISTINITDATA:
                    QAListInitData((List<string>)(notification.Body));
                    break;
                case UPLOADIMAGESUCCESSFUL:
                    ViewComponent.UploadImageSuccessful();
                    break;
                case SHOWPROGRESS:
                    ViewComponent.ShowProgress((string)(notification.Body));
                    break;
                case CANCELUPLOAD:
                    ViewComponent.CancelUpLoad();
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;
                // NEWMESSAGE and SHOWREPLY both run SuccessAndjumpPage, which unlocks, refetches
                // the list and sends UPLOADIMAGESUCCESSFUL back to this mediator.
                case QAMediator.NEWMESSAGE:
                    proxy = GameFacade.Instance.RetrieveProxy(QAProxy.NAME) as QAProxy;
                    proxy.SuccessAndjumpPage();
                    break;
                case QAMediator.SHOWREPLY:
                    proxy = GameFacade.Instance.RetrieveProxy(QAProxy.NAME) as QAProxy;
                    proxy.SuccessAndjumpPage();

                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Hands the parsed feedback entries to the view to build its list.
        /// </summary>
        void QAListInitData(List<string> list)
        {
            ViewComponent.CreatList(list);
        }
        /// <summary>
        /// Writes the static QAProxy.toReply flag, which every QAProxy instance shares.
        /// </summary>
        void SetToReply(bool b)
        {
            proxy = GameFacade.Instance.RetrieveProxy(QAProxy.NAME) as QAProxy;
            QAProxy.toReply = b;
        }
    }
}
