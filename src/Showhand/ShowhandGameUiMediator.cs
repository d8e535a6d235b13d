using PureMVC.Patterns;
using GameHall;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

namespace Showhand
{
    /// <summary>
    /// 游戏ui中介类
    /// </summary>
    public class ShowhandGameUiMediator : MediatorBase
    {
        public new const string NAME = "ShowhandGameUiMediator";

        /// <summary>
        /// 加载界面
        /// </summary>
        public const string LOAD = NAME + "load";

        /// <summary>
        /// 展示界面
        /// </summary>
        public const string SHOW = NAME + "show";

        /// <summary>
        /// 隐藏
        /// </summary>
        public const string HIDE = NAME + "hide";

        /// <summary>
        /// 开始游戏
        /// </summary>
        public const string START = NAME + "show start";

        /// <summary>
        /// 清除一局游戏
        /// </summary>
        public const string DESTROY = NAME + "destroy";

        /// <summary>
        /// 刷新游戏ui
        /// </summary>
        public const string REFRESHGAMEUI = NAME + "refreshgameui";

        /// <summary>
        /// 继续游戏
        /// </summary>
        public const string CONTINUEGAMEINITUI = NAME + "continuegameinitui";

        /// <summary>
        /// 修改ui的透明度
        /// </summary>
        public const string MODIFYALPHA = NAME + "modifyalpha";

        /// <summary>
        /// 获得大国地特效
        /// </summary>
        public const string DAGUODI = NAME + "daguodi";

        /// <summary>
        /// 获得牌型特效
        /// </summary>
        public const string CARDSHAPEEFFECT = NAME + "cardshapeeffect";

        /// <summary>
        /// 显示你赢特效
        /// </summary>
        public const string SHOWYOUWINEFFECT = NAME + "showyouwineffect";

        /// <summary>
        /// 隐藏底池
        /// </summary>
        public const string HIDEBOTTOMPOOL = NAME + "hidebottompool";

        /// <summary>
        /// 停止更新时间
        /// </summary>
        public const string STOPTIME = NAME + "stoptime";

        /// <summary>
        /// 展示电量
        /// </summary>
        public const string SHOWBATTERY = NAME + "showbattery";

        private static Dictionary<string, int> kz = null;

        public ShowhandGameUiMediator() : base(NAME)
        {
        }

        public override void OnRegister()
        {

            base.OnRegister();
        }

        public override void OnRemove()
        {
            // The handler is removed here so that a view which outlives the mediator cannot call
            // back into it.
            if (ViewComponent != null)
            {
                ViewComponent.loadFinish -= LoadFinish;
            }
            base.OnRemove();
        }
        public override void Init()
        {
            ViewComponent = new ShowhandGameUiView(
                AssetsManager.Instance.GetUIAsset(GameHall.UILib.JinHuaBarGameUi)
             );
            // The handler is subscribed before Show so that a load which finishes at once still
            // reaches LoadFinish.
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.Show();
            base.Init();
        }

        /// <summary>
        /// Gets or sets the view component.
        /// </summary>
        /// <value>The view component.</value>
        public new ShowhandGameUiView ViewComponent
        {
            get { return (ShowhandGameUiView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        /// <summary>
        /// List all notifications this Mediator is interested in.
        /// </summary>
        /// <remarks>
        /// <P>
        /// Automatically called by the framework, which then uses the
        /// returned value to registerAction the Mediator as an Observer for
        /// each of the notifications it is interested in.</P>
        /// 
        /// <P>
        /// Subclasses must override this method to supply their list of
        /// interests. This method returns an empty List, indicating that 
        /// the Mediator is not interested in any notifications.</P>
        /// </remarks>
        /// <returns>The list of notifications the Mediator is interested in.</returns>
        public override IList<string> ListNotificationInterests()
        {
            IList<string> notifications = new List<string>();
            notifications.Add(SHOW);
            notifications.Add(HIDE);
            notifications.Add(LOAD);
            notifications.Add(START);
            notifications.Add(MODIFYALPHA);
            notifications.Add(DESTROY);
            notifications.Add(DAGUODI);
            notifications.Add(REFRESHGAMEUI);
            notifications.Add(CARDSHAPEEFFECT);
            notifications.Add(CONTINUEGAMEINITUI);
            notifications.Add(SHOWYOUWINEFFECT);
            notifications.Add(HIDEBOTTOMPOOL);
            notifications.Add(STOPTIME);
            notifications.Add(SHOWBATTERY);
            return notifications;
        }

        /// <summary>
        /// Handle all notifications this Mediator is interested in.
        /// </summary>
        /// <remarks>
        /// <P>
        /// Called by the framework when a notification is sent that
        /// this Mediator expressed an interest in when registerAction;</P>
        /// 
        /// <P>
        /// Must be overridden in subclasses if the Mediator expresses
        /// interest in any notifications by overriding <c>listNotificationInterests</c>.</P>
        /// </remarks>
        /// <param name="notification">the notification to handle.</param>
		public override void HandleNotification(INotification notification)
        {
            // While the view is still loading, a LOAD notification starts Init and every
            // notification, LOAD included, is queued so it can be replayed once loading has
            // finished.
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
                // Once loading is done, LOAD only shows the view again, so Init and the asset load
                // are not repeated.
                case LOAD: ViewComponent.Show(false); break;
                case SHOW:
                    ViewComponent.ShowUI();
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;

                // The timer is unhooked before Destroy, because otherwise Main.updateEvent would
                // keep calling ShowTimer on a view that no longer exists.
                case DESTROY:
                    if (ViewComponent != null)
                    {
                        ViewComponent.StopTimer();
                        ViewComponent.Destroy();
                        // The mediator is left with no view after this, so any later notification
                        // except DESTROY will fail on the null ViewComponent until a new view is
                        // created.
                        ViewComponent = null;
                    }
                    break;

                case MODIFYALPHA:
                    // The body is converted with Convert.ToSingle, so it can be any numeric or
                    // numeric string value, and a null body gives 0, which makes the left panel
                    // fully transparent.
                    ViewComponent.ModifyAlpha(System.Convert.ToSingle(notification.Body));
                    break;

                case REFRESHGAMEUI:
                    RefreshGameUI();
                    break;

                case CONTINUEGAMEINITUI:
                    ViewComponent.ContinueGameInitUI();
                    break;

                case DAGUODI:
                    ViewComponent.ShowDaGuoDiEffect();
                    break;

                case CARDSHAPEEFFECT:
                    // The body is the hand type as an int; the view only reacts to 6, 7 and 8 and
                    // ignores every other value.
                    ViewComponent.ShowCardShapeEffect(System.Convert.ToInt32(notification.Body));
                    break;

                case SHOWYOUWINEFFECT:
                    ViewComponent.ShowYouWinEffect();
                    break;

                case HIDEBOTTOMPOOL:
                    ViewComponent.HideBottomPool();
                    break;

                case STOPTIME:
                    ViewComponent.StopTimer();
                    break;
                case SHOWBATTERY:
                    // This forwards the current battery level to the slider, whose value normally
                    // lies between 0 and 1.
                    ViewComponent.ShowBattery(System.Convert.ToSingle(notification.Body));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This throws if DESTROY has already cleared the view.
        /// </summary>
        public Transform GetViewTransform()
        {
            return ViewComponent.GetRootTransform();
        }

        /// <summary>
        /// 刷新游戏ui
        /// </summary>
        void RefreshGameUI()
        {
            // The proxy must be registered before REFRESHGAMEUI is sent, or the cast gives null
            // and the next line throws.
            ShowhandPlayerGameStateProxy proxy = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
            // The pot is updated through the delayed refresher, while the cap and base stake on
            // the next lines are set right away.
            ViewComponent.DelaySetBottomPool(proxy.BottomPool);

            ViewComponent.SetFengDing(proxy.CurrentWheelCapCount);
            ViewComponent.SetGuoDi(proxy.GuoDiCount);
        }
    }
}
