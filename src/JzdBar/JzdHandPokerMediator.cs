/*
 * Connects the hand-of-cards view to the PureMVC notification system, turning named notifications
 * into calls on a JzdHandPokerView and passing the view's card-count updates back out as
 * notifications. Init builds the view and subscribes to its callbacks, and OnRemove unsubscribes
 * them. While the inherited waiting flag is set, incoming notifications are queued instead of
 * handled; a LOAD arriving then with no view builds it first. DESTROY destroys the view and drops
 * the reference.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using GameHall;
using PeldaVio.JzdClient;
using DdzBar;

namespace JzdBar
{
    public class JzdHandPokerMediator : MediatorBase
    {
        public JzdHandPokerMediator()
            : base(NAME)
        {
        }
        /// <summary>
        /// Hides the base NAME; each notification constant below is this string with a suffix, so
        /// they are unique to this mediator.
        /// </summary>
        public new const string NAME = "JzdHandPokerMediator";

        /// <summary>
        /// 以下为监听的地方
        /// </summary>
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        //发牌
        public const string SENDPOKER = NAME + "send poker";
        public const string SETMYPOKERBG = NAME + "setmypokerbg";
        public const string UPDATECARDS = NAME + "updatecards";
        public const string RESTMYPOKERPOSITION = NAME + "restmypokerposition";
        public const string UPDATECLICKPOKERS = NAME + "updateclickpokers";
        public const string DESTROY = NAME + "destroy";
        public const string CLEARMYHANDPOKER = NAME + "clearmyhandpoker";

        public event Action loadFinish;

        public override void OnRegister()
        {
            base.OnRegister();
        }

        /// <summary>
        /// Builds the view from the hand-poker UI asset and subscribes its two callbacks; OnRemove
        /// must undo these subscriptions, or the view keeps calling into a removed mediator.
        /// </summary>
        public override void Init()
        {
            ViewComponent = new JzdHandPokerView(AssetsManager.Instance.GetUIAsset(UILib.Handpoker));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.refreshPokerNum += RefreshPokerNum;
            ViewComponent.Show();
        }

        public override void OnRemove()
        {
            // The view may already have been cleared by DESTROY, so unsubscribing is guarded.
            if (ViewComponent != null)
            {
                ViewComponent.loadFinish -= LoadFinish;
                ViewComponent.refreshPokerNum -= RefreshPokerNum;
            }
            base.OnRemove();
        }

        //监听方法
        public override IList<string> ListNotificationInterests()
        {
            // Each constant listed here is one this mediator receives; a constant missing from
            // this list never reaches HandleNotification.
            IList<string> result = new List<string>();
            result.Add(SHOW);
            result.Add(LOAD);
            result.Add(CLOSE);
            result.Add(HIDE);
            result.Add(DESTROY);
            result.Add(SENDPOKER);
            result.Add(SETMYPOKERBG);
            result.Add(UPDATECARDS);
            result.Add(UPDATECLICKPOKERS);
            result.Add(RESTMYPOKERPOSITION);
            result.Add(CLEARMYHANDPOKER);
            return result;
        }

        //挂起处理
        public override void HandleNotification(INotification notification)
        {
            // While waiting, a LOAD with no view still creates the view, so later queued
            // notifications have something to act on; every notification, including that LOAD, is
            // then queued rather than handled now.
            if (waiting)
            {
                if (notification.Name.Equals(LOAD) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }

            switch (notification.Name)
            {
                //公用
                case LOAD:
                    ViewComponent.Show(false);
                    break;
                case SHOW:
                    ViewComponent.Show(true);
                    break;
                case CLOSE:
                    break;
                case HIDE:
                    // Destroys the view through Exit; unlike DESTROY, ViewComponent is not set to
                    // null here.
                    Exit();
                    break;
                //发牌
                case SENDPOKER:
                    // The body must be a string array of two comma-separated card lists, as
                    // SendPokerForSelf reads indices 0 and 1.
                    ViewComponent.SendPokerForSelf(notification.Body as string[]);
                    break;
                //底座
                case SETMYPOKERBG:
                    // The body must be a boxed bool; any other type makes this unboxing cast
                    // throw.
                    ViewComponent.SetPokerBox((bool)notification.Body);
                    break;
                case UPDATECARDS:
                    // The body is turned into text, either a comma-separated list of card ids or
                    // "0" to clear the hand.
                    ViewComponent.UpdateMypoker(notification.Body.ToString());
                    break;
                case UPDATECLICKPOKERS:
                    ViewComponent.UpdateClickPoker(notification.Body.ToString());
                    break;
                case RESTMYPOKERPOSITION:
                    ViewComponent.ResetAllPokerPositionForSelf();
                    break;
                case CLEARMYHANDPOKER:
                    if (ViewComponent != null)
                        ViewComponent.ClearMyHandPoker();
                    break;

                //销毁主面板
                case DESTROY:
                    // Clearing the reference lets a later LOAD during waiting create a fresh view
                    // through Init.
                    if (ViewComponent != null)
                    {
                        ViewComponent.Destroy();
                        ViewComponent = null;
                    }
                    break;
            }
        }

        //视图组件
        public JzdHandPokerView ViewComponent
        {
            // Stores the view in the base class field and casts it back on read.
            get { return (JzdHandPokerView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        //退出
        private void Exit()
        {
            ViewComponent.Destroy();
        }

        private static Dictionary<string, int> kq;

        //设置手牌数目
        private void RefreshPokerNum(int n)
        {
            // Sends the same count twice with the same notification name, once with 0 and once
            // with 1 as the first DeskInfo argument.
            SendNotification("JzdDeskMediatorsetpokernumner", new DdzBar.DeskInfo(0, n));
            SendNotification("JzdDeskMediatorsetpokernumner", new DdzBar.DeskInfo(1, n));
        }
    }



}
