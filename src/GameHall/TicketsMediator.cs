/*
 * PureMVC mediator for the tickets panel. Init builds the view, and once the view finishes
 * loading, LoadFinish asks TicketsProxy for the ticket list. The proxy answers with an INITLIST
 * notification carrying a List<MatchTicket>. Choosing a sort type makes the proxy fetch again.
 * Submitting a ticket closes the panel and sends room-entry notifications. HIDE and DESTROY both
 * run the full Exit teardown.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using PeldaVio.Comm;

namespace GameHall
{
    public class TicketsMediator : MediatorBase
    {
        public new const string NAME = "TicketsMediator";

        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        /// <summary>
        /// TicketsProxy sends the literal "TicketsMediatorInitList", so INITLIST must keep this
        /// exact suffix.
        /// </summary>
        public const string DESTROY = NAME + "Destroy";

        public const string INITLIST = NAME + "InitList";
        public const string GETTICKETSDATA = NAME + "GetTicketsData";

        private TicketsProxy ticketproxy;

        public event Action loadFinish;

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public TicketsMediator()
            : base(NAME)
        {
        }

        public override void Init()
        {
            ViewComponent = new TicketsView(AssetsManager.Instance.GetUIAsset(UILib.TicketsView));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.Show();
            ViewComponent.closepage += Exit;     
            ViewComponent.selectsort += SelectTypeSort;
            ViewComponent.submitevent += SubmitEvent;
            base.Init();
        }

        public override void OnRemove()
        {
            ViewComponent.loadFinish -= LoadFinish;
            base.OnRemove();
        }

        /// <summary>
        /// The ticket request is only sent after the view has loaded, so INITLIST has a view to
        /// fill.
        /// </summary>
        void LoadFinish()
        {
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
            ticketproxy = GameFacade.Instance.RetrieveProxy(TicketsProxy.NAME) as TicketsProxy;
            ticketproxy.GetMatchTicketList();
        }

        public override IList<string> ListNotificationInterests()
        {
            var attentionList = new List<string>();
            attentionList.Add(SHOW);
            attentionList.Add(LOAD);
            attentionList.Add(CLOSE);
            attentionList.Add(HIDE);
            attentionList.Add(DESTROY);

            attentionList.Add(INITLIST);
            attentionList.Add(GETTICKETSDATA);
            return attentionList;
        }

        public override void HandleNotification(INotification notification)
        {
            // While waiting, a SHOW with no view starts Init; every notification, SHOW included,
            // is then queued.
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
                    ViewComponent.ShowUI();
                    break;
                case CLOSE:
                    break;
                case HIDE:
                    // HIDE does not just hide the panel: it destroys the view like DESTROY does.
                    Exit();
                    break;
                case DESTROY:
                    Exit();
                    break;
                case INITLIST:
                    // The body must be a List<MatchTicket> or the cast throws.
                    ViewComponent.InitTicketsList((List<MatchTicket>)notification.Body);
                    break;
                case GETTICKETSDATA:                  
                    ticketproxy = GameFacade.Instance.RetrieveProxy(TicketsProxy.NAME) as TicketsProxy;
                    ticketproxy.GetMatchTicketList();
                    break;
                default:
                    break;
            }
        }

        public TicketsView ViewComponent
        {
            set { m_viewComponent = value; }
            get { return (TicketsView)m_viewComponent; }
        }

        /// <summary>
        /// The update hook is removed before the view is destroyed; the reference is then cleared
        /// and the NAME lock released. ViewComponent must be set when this is called.
        /// </summary>
        void Exit()
        {
            ViewComponent.RemoveUpdateEvent();
            ViewComponent.Destroy();
            ViewComponent = null;
            UIMask.Instance.UnLock(NAME);
        }

        void SelectTypeSort(string type)
        {
            // The sort type arrives as a string and is parsed inside TicketsProxy.SetSortType,
            // which then requests the list again.
            ticketproxy = GameFacade.Instance.RetrieveProxy(TicketsProxy.NAME) as TicketsProxy;
            ticketproxy.SetSortType(type);
        }

        void SubmitEvent(string gameid, string roomid,string ticketid)
        {
            // The panel is closed before the room notifications are sent. The room id is sent
            // twice: first inside "roomid;gameid" (e.g. "12;5") and then on its own.
            Exit();
            string SendData = roomid + ";" + gameid;
            SendNotification("RoomMediatorEnterRoom", SendData);
            SendNotification("RoomMediatorsetroomid", roomid);       
        }
        

    }
}
