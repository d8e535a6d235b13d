/*
 * Mediator for the change-password screen. It builds ChangePasswordView on Init, wires the view's
 * load, exit, code and change events, and turns them into a "change password" notification or a
 * ChangePasswordproxy code request. Notifications that arrive while waiting are queued, and a SHOW
 * still creates the view if none exists. A 60-second resend countdown runs through
 * Main.updateEvent; its state lives on the mediator, so it outlasts a recreated view.
 */
using PureMVC.Interfaces;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using PeldaVio;
using PeldaVio.GameHall;
using PeldaVio.Comm;

namespace GameHall
{
    public class ChangePasswordMediator : MediatorBase
    {
        /// <summary>
        /// The handler's switch matches notifications on these exact strings.
        /// </summary>
        public new const string NAME = "GetPasswardMediator";
        public const string LOAD = "GetPasswardMediatorload";
        public new const string SHOW = "GetPasswardMediatorshow";
        public const string CLOSE = "GetPasswardMediatorclose";
        public const string HIDE = "GetPasswardMediatorhide";
        public new const string DESTROY = "GetPasswardMediatordestroy";
        public const string UPDATEBTNGETCODELABLE = "GetPasswardMediatorupdatebtngetcodelable";
        public const string UODATEINFO = "GetPasswardMediatorUODATEINFO";
        public const string STARTDAOJISHI = "GetPasswardMediatorSTARTDAOJISHI";
        #region 事件
        /// <summary>
        /// 加载完成
        /// </summary>
        public event Action loadFinish;
        /// <summary>
        /// 退出
        /// </summary>
        public event Action<bool> finish;
        #endregion
        /// <summary>
        /// Time.time of the last code request; the countdown is measured from it.
        /// </summary>
        private float _lastSendTime;
        /// <summary>
        /// Whole seconds left in the countdown; a nonzero value means a countdown is still running.
        /// </summary>
        private int currentime;
        #region 构造器
        public ChangePasswordMediator()
            : base(ChangePasswordMediator.NAME)
        {
        }
        #endregion
        #region 重载方法
        public override void OnRegister()
        {
            base.OnRegister();

        }

        /// <summary>
        /// Creates the view, subscribes to its four events, and shows it before the base Init runs.
        /// OnRemove unsubscribes the same four.
        /// </summary>
        public override void Init()
        {
            this.ViewComponent = new ChangePasswordView(AssetsManager.Instance.GetUIAsset(UILib.ChangePassword));

            this.ViewComponent.loadFinish += LoadFinish;
            this.ViewComponent.exit += Exit;
            this.ViewComponent.changePwd += ChangePassword;
            this.ViewComponent.getCode += GetCode;
            this.ViewComponent.Show();
            base.Init();

        }



        public override void OnRemove()
        {
            this.ViewComponent.loadFinish -= LoadFinish;
            this.ViewComponent.exit -= Exit;
            this.ViewComponent.getCode -= GetCode;
            this.ViewComponent.changePwd -= ChangePassword;
            base.OnRemove();
        }

        /// <summary>
        /// Raises loadFinish before the base handling. If a countdown is still running, it restores
        /// the SMS info on the new view and resubscribes RefreshTime.
        /// </summary>
        protected override void LoadFinish()
        {
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
            if (currentime != 0)
            {
                if (ViewComponent != null)
                { 
                    ViewComponent.ReShowSmsInfo();
                }
                Main.updateEvent += RefreshTime;
            }
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> notis = new List<string>();

            notis.Add(SHOW);
            notis.Add(LOAD);
            notis.Add(CLOSE);
            notis.Add(HIDE);
            notis.Add(DESTROY);
            notis.Add(UODATEINFO);
            notis.Add(UPDATEBTNGETCODELABLE);
            notis.Add(STARTDAOJISHI);

            return notis;
        }

        public override void HandleNotification(INotification notification)
        {
            // While waiting, every notification is queued; a SHOW with no view also creates the
            // view first.
            if (this.waiting)
            {
                if (notification.Name.Equals(ChangePasswordMediator.SHOW) && ViewComponent == null)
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
                    this.ViewComponent.Show();
                    this.ViewComponent.ShowUI();
                    break;
                case CLOSE:

                    break;
                case HIDE:
                    Exit(true);
                    break;
                case DESTROY:
                    // Stops the countdown updates, destroys the view, and releases the mask lock
                    // under NAME.
                    Main.updateEvent -= RefreshTime;
                    this.ViewComponent.Destroy();
                    this.ViewComponent = null;
                    UIMask.Instance.UnLock(NAME);
                    break;
                case STARTDAOJISHI:
                    StartTime();
                    break;
              
                case UPDATEBTNGETCODELABLE:
                    this.ViewComponent.SetBtnGetCodeLable((notification.Body as string));
                    break;
                case UODATEINFO:
                    this.ViewComponent.UpdateInfo(notification.Body as string);
                    break;
                default:
                    break;
            }
        }
        #endregion



        #region 自定义方法
        /// <summary>
        /// 退出
        /// </summary>
        void Exit(bool sucess)
        {
          // Without a stored user name, the login screen is shown. finish fires at most once,
          // because it is cleared right after, so later exits do not reach earlier listeners.
          string userName = XDataMessage.m_GameClient.GetMyUserName();
        if (string.IsNullOrEmpty(userName))
        {
          SendNotification("LoginMediatorshow");
        }
        if (finish != null)
            {
                finish(sucess);
                finish = null;
            }
  
            UIMask.Instance.UnLock(NAME);
            this.ViewComponent.Destroy();
            this.ViewComponent = null;
        }

        void ChangePassword(List<string> pwd)
        {
            SendNotification("change password", pwd);
     
        }
        void GetCode(GameObject go)
        {
            ChangePasswordproxy proxy = Facade.RetrieveProxy("ChangePasswordproxy") as ChangePasswordproxy;
            proxy.GetCheckCode();
        }

        /// <summary>
        /// Starts the 60-second countdown from now; RefreshTime then recomputes the remaining
        /// seconds on each update.
        /// </summary>
        void StartTime()
        {
            _lastSendTime = Time.time;
            Main.updateEvent += RefreshTime;
        }

        void RefreshTime()
        {
            // Remaining time is truncated toward zero. With _lastSendTime 100 and Time.time 130.4,
            // 29.6 becomes 29. At 160.5 the value is -0.5, which truncates to 0, so the handler
            // unsubscribes only once seconds reach -1 or less.
            float seconds = _lastSendTime + 60 - Time.time;
            currentime = (int)seconds;
            if (currentime < 0)
            {
                currentime = 0;
                Main.updateEvent -= RefreshTime;

            }
            if (ViewComponent != null)
            {
                // currentime is never negative here, so the uint cast keeps its value.
                ViewComponent.RefreshTime((uint)currentime);
            }
        }


        #endregion
        #region 属性POJO
        public ChangePasswordView ViewComponent
        {
            get { return (ChangePasswordView)m_viewComponent; }
            set { m_viewComponent = value; }
        }
        private static Dictionary<string, int> oi;
        #endregion
    }
}
