/*
 * Connects the rank panel to PureMVC notifications and relays the view's load-finished event to
 * this mediator's own loadFinish listeners. While the base class's waiting flag is set, every note
 * goes to Enqueue instead of being acted on, and a LOAD builds the RankView first if none exists.
 * Once the flag is clear, SHOW fills and shows the panel and HIDE hides it.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using PeldaVio.Comm;

namespace GameHall
{
    /// <summary>
    /// 排名信使
    /// </summary>
    public class RankMediator : MediatorBase
    {
        #region 监听接口

        public const string NAME = "RankMediator";
        public const string LOAD = "RankMediatorload";
        public const string SHOW = "RankMediatorshow";
        public const string CLOSE = "RankMediatorclose";
        public const string HIDE = "RankMediatorhide";

        public RankMediator() : base(RankMediator.NAME) { }

        public event Action loadFinish;

        #endregion

        #region 重写Async接口
        public override void OnRegister()
        {
            base.OnRegister();
        }

        public void Init()
        {
            // Init must run before SHOW or HIDE are handled, because both call through
            // ViewComponent; the subscription made here is undone in OnRemove.
            ViewComponent = new RankView(AssetsManager.Instance.GetUIAsset(UILib.RANK));
            ViewComponent.loadFinish += LoadFinish;

            ViewComponent.Show();
        }

        public override void OnRemove()
        {
            ViewComponent.loadFinish -= LoadFinish;

            base.OnRemove();
        }

        void LoadFinish()
        {
            // The null check keeps the relay from throwing when no one has subscribed to
            // loadFinish.
            if (loadFinish != null)
                loadFinish();
        }

        /// <summary>
        /// 通知初始化
        /// </summary>
        /// <returns>The notification interests.</returns>
        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();

            list.Add(SHOW);
            list.Add(LOAD);
            list.Add(CLOSE);
            list.Add(HIDE);

            return list;
        }

        /// <summary>
        /// 信使处理函数
        /// </summary>
        /// <param name="note">Note.</param>
        public override void HandleNotification(INotification note)
        {
            if (waiting)
            {
                // The ViewComponent null check keeps a repeated LOAD from building a second view.
                if (note.Name.Equals(RankMediator.LOAD) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(note);
                return;
            }

            switch (note.Name)
            {
                // LOAD and CLOSE are accepted but do nothing once the mediator is no longer
                // waiting.
                case RankMediator.LOAD:

                    break;
                case RankMediator.SHOW:
                    ViewComponent.ShowUI();
                    break;
                case RankMediator.CLOSE:

                    break;
                case RankMediator.HIDE:
                    Exit();
                    break;

            }
        }
        #endregion


        /// <summary>
        /// 界面脚本引用
        /// </summary>
        /// <value>The view component.</value>
        public new RankView ViewComponent
        {
            // The cast assumes the component stored in the base field is a RankView.
            get { return (RankView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        /// <summary>
        /// 排行榜面板退出方法
        /// </summary>
        void Exit()
        {
            ViewComponent.Hide();
        }

    }
}
