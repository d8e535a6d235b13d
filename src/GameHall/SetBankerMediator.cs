/*
 * Drives the banker-selection panel through PureMVC notifications and passes the player's choice
 * to BankerProxy. Init builds a SetBankerView, subscribes to its load, selection and alert events,
 * and loads it without showing it. While the base class's waiting flag is set, notes go to
 * Enqueue, and a LOAD builds the view first if there is none. Once the flag is clear, each
 * listened notification maps to one view call, and DESTROY destroys the view and clears the
 * reference. A selection from the view is stored in BankerProxy.CurSelect before a "set banker"
 * notification is sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PeldaVio.Comm;
using PureMVC.Interfaces;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// 设置庄家
    /// </summary>
    public class SetBankerMediator : MediatorBase
    {
        #region 参数

        public const string NAME = "SetBankerMediator";
        public const string LOAD = "SetBankerMediatorload";
        public const string SHOW = "SetBankerMediatorshow";
        public const string CLOSE = "SetBankerMediatorclose";
        public const string HIDE = "SetBankerMediatorhide";
        public const string SHOW_INFO = "SetBankerMediatorshow info";

        /// <summary>
        /// 显示左拉炮提界面
        /// </summary>
        public const string SHOWZUOLAPAOTI = "SetBankerMediatorshow zuo la pao ti";

        public const string SHOWZUOLAPAOTIWAITING = "SetBankerMediatorshow zuo la pao ti waiting";

        public const string DESTROY = "SetBankerMediatordestroy";

        private BankerProxy _bProxy;
        #endregion

        #region 构造

        public SetBankerMediator() : base(SetBankerMediator.NAME) { }

        #endregion

        public event Action loadFinish;

        #region 重写自定义接口

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void Init()
        {
            // The subscriptions made here are mirrored in OnRemove, and base.Init runs last, after
            // the view exists.
            ViewComponent = new SetBankerView(AssetsManager.Instance.GetUIAsset(UILib.SetBanker));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.dBanker += SetBanker;
            ViewComponent.alertFinish += AlertFinish;
            ViewComponent.Show(false);
            base.Init();
        }

        public override void OnRemove()
        {
            // The null check covers removal after DESTROY or Exit has cleared the view.
            if (ViewComponent != null)
            {
                ViewComponent.loadFinish -= LoadFinish;
                ViewComponent.dBanker -= SetBanker;
                ViewComponent.alertFinish -= AlertFinish;
            }
            base.OnRemove();
        }

        /// <summary>
        /// 加载界面完成
        /// </summary>
        protected override void LoadFinish()
        {
            // This mediator's listeners are told first, then the base class handles its own load
            // completion.
            if (loadFinish != null)
                loadFinish();
            base.LoadFinish();
        }
        /// <summary>
        /// 选择庄家事件
        /// </summary>
        /// <param name="msg"></param>
        private void SetBanker(List<int> msg)
        {
            _bProxy = Facade.RetrieveProxy("BankerProxy") as BankerProxy;
            // The selection is stored before notifying, so handlers of "set banker" can read it
            // from the proxy.
            _bProxy.CurSelect = msg;
            //通知我自己
            SendNotification("set banker");
            // The view is checked again because it may have been cleared while the notification
            // was being handled.
            if (ViewComponent != null) ViewComponent.HideAndWait();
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
            list.Add(SHOW_INFO);
            list.Add(SHOWZUOLAPAOTI);
            list.Add(SHOWZUOLAPAOTIWAITING);
            list.Add(DESTROY);

            return list;
        }

        /// <summary>
        /// 信使处理函数
        /// </summary>
        /// <param name="notification">Notification.</param>
        public override void HandleNotification(INotification notification)
        {
            if (waiting)
            {
                // The null check keeps a repeated LOAD while waiting from building a second view.
                if (notification.Name.Equals(SetBankerMediator.LOAD) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }

            switch (notification.Name)
            {
                case SetBankerMediator.LOAD:
                    ViewComponent.Show(false);
                    break;
                case SetBankerMediator.SHOW:
                    // The proxy reference is refreshed each time the panel is shown.
                    _bProxy = Facade.RetrieveProxy("BankerProxy") as BankerProxy;
                    ViewComponent.ShowUI();
                    MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.OpenZuoPaoTiWindow);
                    break;
                case SetBankerMediator.CLOSE:
                    break;
                case SetBankerMediator.HIDE:
                    ViewComponent.Hide();
                    break;
                case SetBankerMediator.SHOW_INFO:
                    ViewComponent.ShowInfo();
                    break;
                case SetBankerMediator.DESTROY:
                    ViewComponent.Destroy();
                    // Clearing the reference lets OnRemove and SetBanker skip the destroyed view.
                    ViewComponent = null;
                    break;
                case SetBankerMediator.SHOWZUOLAPAOTI:
                    // The note body is converted with ToString, so it must not be null.
                    ViewComponent.ReceiveZuoLaPaoTiInfo(notification.Body.ToString());
                    break;
                case SetBankerMediator.SHOWZUOLAPAOTIWAITING:
                    ViewComponent.ShowWaitingTip();
                    break;
            }
        }

        /// <summary>
        /// 播放欸欸欸声音
        /// </summary>
        private IEnumerator PlayZuoPaoTip()
        {
            //进入此方法就播放动画了所以强制设置延迟时间0.3f
            yield return new WaitForSeconds(0.3f);
            // The 0.3 second wait only takes effect when Unity runs this iterator as a coroutine,
            // for example through StartCoroutine.
            MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.ZuoPaoTip);
        }

        #endregion

        /// <summary>
        /// 界面脚本引用
        /// </summary>
        /// <value>The view component.</value>
        public new SetBankerView ViewComponent
        {
            get { return (SetBankerView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        /// <summary>
        /// 面板退出方法
        /// </summary>
        void Exit()
        {
            // Hide runs before Destroy, and the reference is cleared afterwards so later null
            // checks see no view.
            ViewComponent.Hide();
            ViewComponent.Destroy();
            ViewComponent = null;
        }

        /// <summary>
        /// 警告回调
        /// </summary>
        private void AlertFinish()
        {
        }

    }

}
