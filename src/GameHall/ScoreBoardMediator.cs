/*
 * Connects a score-board view to PureMVC notifications. A LOAD notification builds a
 * ScoreBoardView from its UI asset and shows it, SHOW activates that view again, and HIDE hides
 * it. When the view reports that loading finished, the mediator raises its own loadFinish event
 * and then runs the base class's handling.
 */
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace GameHall
{
    /// 得分榜mediator.
    public class ScoreBoardMediator : MediatorBase
    {
        public const string NAME = "ScoreBoardMediator";

        /// <summary>
        /// Each notification name is the mediator NAME plus a suffix, so LOAD is
        /// "ScoreBoardMediatorload"; senders must use these exact strings.
        /// </summary>
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";

        /// 构造函数.
        public ScoreBoardMediator() : base(NAME) { }

        /// 加载完成事件.
        public event Action loadFinish;

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public void Init()
        {
            // Each LOAD builds a new view from the asset and replaces the one held in
            // m_viewComponent.
            ViewComponent = new ScoreBoardView(AssetsManager.Instance.GetUIAsset(UILib.ScoreBoardView));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.Show();
            base.Init();
        }

        public override void OnRemove()
        {
            // Detaches the handler attached in Init, if Init has run.
            if (ViewComponent != null)
            {
                ViewComponent.loadFinish -= LoadFinish;
            }
            base.OnRemove();
        }

        private void LoadFinish()
        {
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> lists = new List<string>();
            lists.Add(SHOW);
            lists.Add(LOAD);
            lists.Add(CLOSE);
            lists.Add(HIDE);
            return lists;
        }

        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case LOAD:
                    Init();
                    break;
                case SHOW:
                    // SHOW and HIDE use ViewComponent directly, so a LOAD must have been handled
                    // first.
                    ViewComponent.ShowUI();
                    break;
                case CLOSE:
                    break;
                case HIDE:
                    Exit();
                    break;
            }
        }

        /// 对应View属性.
        public new ScoreBoardView ViewComponent
        {
            get
            {
                return (ScoreBoardView)m_viewComponent;
            }
            set
            {
                m_viewComponent = value;
            }
        }

        private void Exit()
        {
            ViewComponent.Hide();
        }
    }
}
