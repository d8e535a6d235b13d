/*
 * Mediates the wheel sign-up window. Init creates the view, starts its load and hooks its
 * load-finish, room-entry and close events. Notifications received while waiting are queued, and a
 * SHOW or LOAD with no view runs Init first; later notifications show, hide or destroy the view.
 * Room entry goes through the RoomProxy, and closing destroys the view and sends "exit wheel sign
 * up".
 */
using System;
using System.Collections.Generic;

namespace GameHall
{
    public class WheelToSignUpMediator : MediatorBase
    {
        public new const string NAME = "WheelToSignUpMediator";
        public const string LOAD = NAME + "Load";
        public const string SHOW = NAME + "ShowUI";
        public const string DESTROY = NAME + "Destroy";
        public const string HIDE = NAME + "Hide";
        public const string INITWHEELDATA = NAME + "InitWheelData";
        WheelToSignUpProxy wheeltosignproxy;
        RoomProxy _roomproxy;

        /// <summary>
        /// Raised from LoadFinish before the base handling, so outside listeners learn of the
        /// finished load from this mediator rather than from the view.
        /// </summary>
        public event Action loadFinish;

        public event Action<bool> finish;

        public WheelToSignUpMediator()
            : base(NAME)
        {

        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void Init()
        {
            base.m_viewComponent = new WheelToSignUpView(AssetsManager.Instance.GetUIAsset(UILib.WheelToSignUp));
           
            // loadFinish is attached before Show, which starts the download; enterroom and
            // closeevent are attached afterwards.
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.Show();
            ViewComponent.enterroom += EnterRoomEvent;
            ViewComponent.closeevent += Close;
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
        /// 获得视图组件
        /// </summary>
        public WheelToSignUpView ViewComponent
        {
            get { return (WheelToSignUpView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        /// <summary>
        /// 列举通知
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> str = new List<string>();
            str.Add(SHOW);
            str.Add(LOAD);
            str.Add(DESTROY);
            str.Add(INITWHEELDATA);
            str.Add(HIDE);
            return str;
        }

        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            if (waiting)
            {
                // Here SHOW as well as LOAD can trigger Init when no view exists, and the
                // notification is then queued as well.
                if ((notification.Name.Equals(SHOW) || notification.Name.Equals(LOAD)) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }

            switch (notification.Name)
            {
                case LOAD:
                    // Show(false) loads or reuses the view while keeping it hidden.
                    ViewComponent.Show(false);
                   
                    break;
                case SHOW:
                   
                    ViewComponent.ShowUI();
                   
                    break;
                case DESTROY:
                    // A second DESTROY after Close or DESTROY finds no view and is taken by the
                    // waiting branch above, so it never reaches here.
                    ViewComponent.Destroy();
                    ViewComponent = null;
                   
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;
            }
        }

        /// <summary>
        /// 加入房间事件
        /// </summary>
        private void EnterRoomEvent(string roomid,string gameid,string match_signup,String code="")
        {
            // The RoomProxy is looked up on every call and kept in _roomproxy. The entry request
            // is sent with an empty string as its last argument.
            _roomproxy = GameFacade.Instance.RetrieveProxy("RoomProxy") as RoomProxy;
            _roomproxy.Send_EnterRoom_Info(roomid,gameid,match_signup,string.Empty);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void Close()
        {
            // Guarded so that a close event arriving after the view is gone sends nothing.
            if (ViewComponent == null)
            {
                return;
            }
            ViewComponent.Destroy();
            ViewComponent = null;
            SendNotification("exit wheel sign up");
        }

        public void SetRenderQueue()
        {
            // Forwards to the view, so it needs a live view component.
            ViewComponent.SetRenderQueue();
        }
    }
}
