/*
 * Connects a DeskView to PureMVC notifications whose names all start with "DeskMediator".
 * ListNotificationInterests registers eleven names, and HandleNotification turns each one into a
 * single call on the view. Init builds the view from the UILib.Desk asset and wires the view's
 * load completion to LoadFinish, which raises this mediator's own loadFinish and then
 * base.LoadFinish. While waiting or isLoading is set, notifications are handed to Enqueue instead
 * of being handled, and a LOAD that arrives with no view first triggers Init. DESTROY destroys the
 * view and sets it to null, so the other cases rely on Init having run.
 */
using System;
using System.Collections.Generic;

namespace GameHall
{
    public class DeskMediator : MediatorBase
    {
        /// <summary>
        /// Hides the base NAME; every notification constant is prefixed with it, so SHOW here is
        /// "DeskMediatorshow" and cannot collide with another mediator's "show".
        /// </summary>
        public new const string NAME = "DeskMediator";
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";   // 显示
        public const string CLOSE = NAME + "close"; // 关闭
        public const string HIDE = NAME + "hide";   // 隐藏
        public const string UPDATE_POSITION = NAME + "update position";
        public const string UPDATE_NUM = NAME + "update num";
        public const string UPDATE_INDEX = NAME + "update index";
        public const string DESTROY = NAME + "destroy";
        public const string STOP_UPDATE_POSITION = NAME + "stop update position";
        public const string PLAY_EFFECT = NAME + "play effect";
        public const string SETROOMINFO = NAME + "setroominfo";

        /// <summary>
        /// Hides the base event; listeners added here fire from LoadFinish when the view reports
        /// that its load is done.
        /// </summary>
        public new event Action loadFinish;


        public DeskMediator()
            : base(NAME)
        {
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        public override void Init()
        {
              ViewComponent = new DeskView(AssetsManager.Instance.GetUIAsset(UILib.Desk));
            // Subscribed before Show so that a completion raised during Show still reaches
            // LoadFinish.
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.Show();

            base.Init();
        }

        public override void OnRemove()
        {
            // Detaches the handler so a destroyed view cannot call back into this removed
            // mediator. After DESTROY the view is already null and there is nothing to detach.
            if (ViewComponent != null)
            {
                ViewComponent.loadFinish -= LoadFinish;
            }
            base.OnRemove();
        }

        protected override void LoadFinish()
        {
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
        }


        public override IList<string> ListNotificationInterests()
        {
            List<string> arr = new List<string>();
            arr.Add(SHOW);
            arr.Add(LOAD);
            arr.Add(CLOSE);
            arr.Add(HIDE);
            arr.Add(UPDATE_POSITION);
            arr.Add(UPDATE_NUM);
            arr.Add(UPDATE_INDEX);
            arr.Add(DESTROY);
            arr.Add(STOP_UPDATE_POSITION);
            arr.Add(PLAY_EFFECT);
            arr.Add(SETROOMINFO);
            return arr;
        }

        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            // After Init the LOAD itself is enqueued as well; the null check keeps repeated LOADs
            // from building a second view.
            if (waiting || isLoading)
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
                case LOAD:
                    ViewComponent.Show();
                    break;
                case SHOW:
                    ViewComponent.ShowUI();
                    break;
                case CLOSE:
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;
                case UPDATE_POSITION:
                    // The proxy is looked up by its registered name; the as-cast yields null if
                    // that proxy is absent or of another type.
                    MahjongGameProxy mahGP = Facade.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;
                    ViewComponent.Init(mahGP.MySite, mahGP.BankerPositiion);
                    break;
                case UPDATE_NUM:
                    ViewComponent.UpdateLabel();
                    break;
                case UPDATE_INDEX:
                    // Body must be a boxed int, which is unboxed and then converted, so for
                    // example 2 becomes the PlayerSite whose value is 2.
                    PlayerSite index = (PlayerSite)((int)notification.Body);
                    ViewComponent.UpdateIndex(index);
                    break;
                case DESTROY:
                    Exit();
                    break;
                case STOP_UPDATE_POSITION:
                    ViewComponent.SetEffect(true);
                    break;
                case PLAY_EFFECT:
                    ViewComponent.PlayEffect();
                    break;
                case SETROOMINFO:
                    ViewComponent.SetRoomInfo(notification.Body as PeldaVio.Comm.GameRoom);
                    break;
            }
        }


        public new DeskView ViewComponent
        {
            // Casts the base field; if any other view type is stored there, this getter throws
            // InvalidCastException.
            get { return (DeskView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        void Exit()
        {
            // Destroy runs before the reference is cleared; the null lets a LOAD that arrives
            // during waiting or loading build a fresh view through Init.
            ViewComponent.Destroy();
            ViewComponent = null;
        }
    }
}
