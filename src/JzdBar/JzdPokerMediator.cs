/*
 * Routes PureMVC notifications for the card-table view to a JzdPokerView, and turns that view's
 * callbacks back into notifications. Init builds the view, hooks three of its callbacks and calls
 * Show(). OnRemove undoes the hooks, and DESTROY tears the view down through Exit. While the
 * inherited waiting flag is set, incoming notifications go to Enqueue instead of being handled,
 * and a LOAD that finds no view is what calls Init. Otherwise each notification name maps to one
 * view call, with its Body cast to the type that call needs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameHall;
using UnityEngine;
using PureMVC.Interfaces;
using DdzBar;

namespace JzdBar
{
    public class JzdPokerMediator : MediatorBase
    {
        public new const string NAME = "JzdPokerMediator";

        /// <summary>
        /// Each name is prefixed with NAME so it cannot collide with another mediator's action of
        /// the same name; SHOW, for example, is the string "JzdPokerMediatorshow".
        /// </summary>
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME + "destroy";

        public const string SHOWSENDPOKERS = NAME + "showsendpokers";
        public const string CLEARSENDPOKERBYSITE = NAME + "clearsendpokerbysite";
        public const string CLEARDIPAI = NAME + "cleardipai";
        public const string UPDATEDIPAI = NAME + "updatedipai";
        public const string UPDATEDIPAIWITHOUTANMITION = NAME + "updatedipaiwithoutanmition";
        public const string SHOWLASTCARDS = NAME + "showlastcards";
        public const string SETTOPDIPAIACTIVE = NAME + "settopdipaiactive";
        public const string PLAYZHADANANMITION = NAME + "playzhadananmition";
        public const string PLAYFEIJIANMITION = NAME + "playfeijianmition";
        public const string SHOWDIPAIBACK = NAME + "showdipaiback";
        public const string PLAYGETBOMBPOKERANMITION = NAME + "playgetbombpokeranmition";
        static Dictionary<string, int> ku;

        public JzdPokerMediator() : base(JzdPokerMediator.NAME)
        {
        }

        public event Action loadFinish;

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void Init()
        {
            // Init must run before any handler that uses ViewComponent. The three subscriptions
            // made here are the ones OnRemove removes, so a new subscription needs a matching
            // removal there.
            ViewComponent = new JzdPokerView(AssetsManager.Instance.GetUIAsset(UILib.DdzPoker));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.refreshPokerNum += RefreshPokerNum;
            ViewComponent.showDipaiFinish += ShowDipaiFinish;
            ViewComponent.Show();
        }

        private void ShowDipaiFinish()
        {
            // Raised by the view when the coroutine that turns the three dipai cards face up
            // finishes, and passes false on. The name is a literal, so it must match the
            // receiver's notification name character for character.
            base.SendNotification("JzdMenuMediatorsettopinfoactive", false);
        }

        public override void OnRemove()
        {
            // Unsubscribes the handlers added in Init. If no view was ever built, or Exit has
            // already cleared it, there is nothing to unsubscribe.
            if (ViewComponent != null)
            {
                ViewComponent.loadFinish -= LoadFinish;
                ViewComponent.refreshPokerNum -= RefreshPokerNum;
                ViewComponent.showDipaiFinish -= ShowDipaiFinish;
            }
            base.OnRemove();
        }

        public override IList<string> ListNotificationInterests()
        {
            // Names left out of this list are never delivered to HandleNotification, so a new
            // constant needs both an entry here and a case in the switch below.
            var notificationList = new List<string>();

            notificationList.Add(JzdPokerMediator.SHOW);
            notificationList.Add(JzdPokerMediator.LOAD);
            notificationList.Add(JzdPokerMediator.CLOSE);
            notificationList.Add(JzdPokerMediator.HIDE);
            notificationList.Add(JzdPokerMediator.DESTROY);
            notificationList.Add(JzdPokerMediator.SHOWSENDPOKERS);
            notificationList.Add(JzdPokerMediator.CLEARSENDPOKERBYSITE);
            notificationList.Add(JzdPokerMediator.CLEARDIPAI);
            notificationList.Add(JzdPokerMediator.UPDATEDIPAI);
            notificationList.Add(JzdPokerMediator.SHOWLASTCARDS);
            notificationList.Add(JzdPokerMediator.SETTOPDIPAIACTIVE);
            notificationList.Add(JzdPokerMediator.PLAYZHADANANMITION);
            notificationList.Add(JzdPokerMediator.PLAYFEIJIANMITION);
            notificationList.Add(JzdPokerMediator.SHOWDIPAIBACK);
            notificationList.Add(JzdPokerMediator.UPDATEDIPAIWITHOUTANMITION);
            notificationList.Add(JzdPokerMediator.PLAYGETBOMBPOKERANMITION);

            return notificationList;
        }

        public override void HandleNotification(INotification notification)
        {
            // While waiting, nothing reaches the view and the notification goes to Enqueue. The
            // only extra step is building the view when a LOAD finds none.
            if (waiting)
            {
                if (notification.Name.Equals(JzdPokerMediator.LOAD) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }
            // Apart from CLOSE, DESTROY, CLEARSENDPOKERBYSITE and unknown names, every case
            // dereferences ViewComponent, so these need Init to have run and no DESTROY since.
            // Bodies must be a PokerInfo, a string[] for both dipai updates, an int site, a bool,
            // an AnmitionInfo, or any object whose ToString gives the expected text.
            switch (notification.Name)
            {
                case LOAD:
                    ViewComponent.Show(false);
                    break;
                case SHOW:
                    ViewComponent.Show(true);
                    break;
                case CLOSE:
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;
                case DESTROY:
                    Exit();
                    break;
                case SHOWSENDPOKERS:
                    ViewComponent.ShowCard((PokerInfo)notification.Body);
                    break;
                case UPDATEDIPAI:
                    ViewComponent.UpdateDipai((string[])notification.Body);
                    break;
                case CLEARSENDPOKERBYSITE:
                    if (ViewComponent != null)
                    {
                        ViewComponent.ClearPokerBySite((int)notification.Body);
                    }
                    break;
                case CLEARDIPAI:
                    ViewComponent.ClearDipai();
                    break;
                case SHOWLASTCARDS:
                    ViewComponent.ShowLastCards(notification.Body.ToString());
                    break;
                case SETTOPDIPAIACTIVE:
                    ViewComponent.SetTopDiPaiActive((bool)notification.Body);
                    break;
                case PLAYZHADANANMITION:
                    ViewComponent.PlayZhaDanAnimition((AnmitionInfo)notification.Body);
                    break;
                case PLAYFEIJIANMITION:
                    ViewComponent.PlayFeijiAnmition();
                    break;
                case SHOWDIPAIBACK:
                    ViewComponent.ShowDipai();
                    break;
                case UPDATEDIPAIWITHOUTANMITION:
                    ViewComponent.UpdateDipaiWithOutAnmition((string[])notification.Body);
                    break;
                case PLAYGETBOMBPOKERANMITION:
                    ViewComponent.PlayGetBombPokerAnmition(notification.Body.ToString());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hides the base property with a typed view. The getter's cast throws InvalidCastException
        /// if m_viewComponent holds another view type, and it lets null through.
        /// </summary>
        new public JzdPokerView ViewComponent
        {
            get
            {
                return (JzdPokerView)(m_viewComponent);
            }
            set
            {
                m_viewComponent = value;
            }
        }

        /// <summary>
        /// Nulling the reference after Destroy lets the null checks in OnRemove and
        /// CLEARSENDPOKERBYSITE skip the destroyed view. It also lets a LOAD received while waiting
        /// rebuild the view through Init.
        /// </summary>
        private void Exit()
        {
            if (ViewComponent != null)
            {
                ViewComponent.Destroy();
                ViewComponent = null;
            }
        }

        /// <summary>
        /// Sends two notifications with the same count n and first argument 0, then 1: n = 17
        /// yields DeskInfo(0, 17), then DeskInfo(1, 17). The name is a literal and must match the
        /// receiver exactly.
        /// </summary>
        private void RefreshPokerNum(int n)
        {
            base.SendNotification("JzdDeskMediatorsetpokernumner", new DeskInfo(0, n));
            base.SendNotification("JzdDeskMediatorsetpokernumner", new DeskInfo(1, n));
        }


    }
}
