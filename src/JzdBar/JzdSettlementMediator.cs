/*
 * Connects the settlement view to PureMVC. Init creates a JzdSettlementView, subscribes to its
 * load and button callbacks and calls Show(), and OnRemove removes those subscriptions. While the
 * inherited waiting flag is set, notifications go to Enqueue, and a LOAD that finds no view calls
 * Init first. Otherwise LOAD and SHOW show the view, CLOSE and HIDE both hide it, and DESTROY
 * destroys and forgets it. SHOWSETTLEMENTSCORE passes a string[] to ShowSettleMent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameHall;
using UnityEngine;
using PureMVC.Interfaces;

namespace JzdBar
{
    public class JzdSettlementMediator : MediatorBase
    {
        public new const string NAME = "JzdSettlementMediator";

        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME + "destroy";
        public const string SHOWSETTLEMENTSCORE = NAME + "showsettlementscore";
        static Dictionary<string, int> kv;

        static Dictionary<string, int> kw;

        public JzdSettlementMediator() : base(JzdSettlementMediator.NAME)
        {
        }

        public event Action loadFinish;

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void Init()
        {
            ViewComponent = new JzdSettlementView(AssetsManager.Instance.GetUIAsset(UILib.DdzSettlement));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.function += Function;
            ViewComponent.Show();
        }

        public override void OnRemove()
        {
            if (ViewComponent != null)
            {
                ViewComponent.loadFinish -= LoadFinish;
                ViewComponent.function -= Function;
            }
            base.OnRemove();
        }

        //------------------------------- event function ----------------------------------
        private void Function(string name)
        {
            switch (name)
            {
                // 休闲场 初级竞技场 中级竞技场 高级竞技场 冠军赛
                case "xinshoubg":
                case "chujibg":
                case "zhongjibg":
                case "gaojibg":
                case "champinshigamebg":
                    base.SendNotification("JzdHandPokerMediatorrestmypokerposition");
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Only these six names are delivered to HandleNotification.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            var notificationList = new List<string>();

            notificationList.Add(JzdSettlementMediator.SHOW);
            notificationList.Add(JzdSettlementMediator.LOAD);
            notificationList.Add(JzdSettlementMediator.CLOSE);
            notificationList.Add(JzdSettlementMediator.HIDE);
            notificationList.Add(JzdSettlementMediator.DESTROY);
            notificationList.Add(JzdSettlementMediator.SHOWSETTLEMENTSCORE);

            return notificationList;
        }

        public override void HandleNotification(INotification notification)
        {
            if (waiting)
            {
                // While waiting, the notification goes to Enqueue instead of being handled; only a
                // LOAD with no view does more, building the view through Init.
                if (notification.Name.Equals(JzdSettlementMediator.LOAD) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }
            switch (notification.Name)
            {
                // LOAD, SHOW and SHOWSETTLEMENTSCORE call the view without a null check, so they
                // need Init to have run and no DESTROY since; the other cases check first.
                case LOAD:
                    ViewComponent.Show(false);
                    break;
                case SHOW:
                    ViewComponent.Show(true);
                    break;
                case CLOSE:
                    if (ViewComponent != null)
                    {
                        ViewComponent.Hide();
                    }
                    break;
                case HIDE:
                    if (ViewComponent != null)
                    {
                        ViewComponent.Hide();
                    }
                    break;
                case DESTROY:
                    if (ViewComponent != null)
                    {
                        ViewComponent.Destroy();
                        // Clearing the reference lets OnRemove's null check skip the destroyed
                        // view, and lets a LOAD received while waiting build a new one.
                        ViewComponent = null;
                    }
                    break;
                case SHOWSETTLEMENTSCORE:
                    ViewComponent.ShowSettleMent((string[])notification.Body);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The getter casts the base's stored view and throws InvalidCastException if it holds
        /// another type; it lets null through.
        /// </summary>
        new public JzdSettlementView ViewComponent
        {
            get
            {
                return (JzdSettlementView)(m_viewComponent);
            }
            set
            {
                m_viewComponent = value;
            }
        }
    }
}
