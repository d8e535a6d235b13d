/*
 * Connects PureMVC notifications to the local player's hand-card view. Init builds a
 * DdzHandPokerView from a UI asset, hooks its load-finished and card-count callbacks, and shows
 * it. HandleNotification then sends each subscribed name to one view method, passing the
 * notification body in the form that method expects. While the base class reports waiting,
 * notifications are not dispatched to the view. DESTROY releases the view so a later LOAD can
 * build a new one.
 */
using System;
using System.Collections.Generic;

namespace DdzBar
{
    public class DdzHandPokerMediator : GameHall.MediatorBase
	{
		/// <summary>
		/// Hides the base NAME. Every constant below is this name plus a suffix, so LOAD is
		/// "DdzHandPokerMediatorload".
		/// </summary>
		public new const string NAME = "DdzHandPokerMediator";
		public const string LOAD = NAME + "load";
		public const string SHOW = NAME + "show";
		public const string CLOSE = NAME + "close";
		public const string HIDE = NAME + "hide";
        public const string SENDPOKER = NAME + "send poker"; //游戏开始时先显示的自己的手牌
        public const string SETMYPOKERBG = NAME + "setmypokerbg";

        public const string UPDATECARDS = NAME + "updatecards"; //通知界面中的手牌可以显示了

        public const string RESTMYPOKERPOSITION = NAME + "restmypokerposition"; //重置手牌的位置

        public const string UPDATECLICKPOKERS = NAME + "updateclickpokers"; //使用提示的牌

        public const string DESTROY = NAME + "destroy";

        public const string CLEARMYHANDPOKER = NAME + "clearmyhandpoker";

        public event Action loadFinish;

        public DdzHandPokerMediator()
            : base(NAME)
		{
		}

		public override void OnRegister()
		{
			base.OnRegister();
		}

		/// <summary>
		/// Does not call base.Init, so isLoading stays false and no mask is shown. Once
		/// ViewComponent is set, waiting turns false and later notifications go straight to the
		/// switch.
		/// </summary>
		public override void Init()
		{
            this.ViewComponent = new DdzHandPokerView(GameHall.AssetsManager.Instance.GetUIAsset(GameHall.UILib.Handpoker));

            this.ViewComponent.loadFinish += LoadFinish;
            this.ViewComponent.refreshPokerNum += RefreshPokerNum;

            ViewComponent.Show();
		}
			
		/// <summary>
		/// Unsubscribes from the same view that Init subscribed to; skipped if DESTROY has already
		/// cleared ViewComponent.
		/// </summary>
		public override void OnRemove()
		{
			if (ViewComponent != null)
			{
				ViewComponent.loadFinish -= LoadFinish;
				ViewComponent.refreshPokerNum -= RefreshPokerNum;
			}
			base.OnRemove();
		}

		/// <summary>
		/// Subscribes to all eleven constants above except NAME. A name left out of this list never
		/// reaches HandleNotification.
		/// </summary>
		public override IList<string> ListNotificationInterests()
		{
			List<string> result = new List<string>();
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

		public override void HandleNotification(PureMVC.Interfaces.INotification notification)
		{

			// While waiting, only a LOAD with no view does work here, by building the view. Every
			// notification then goes to Enqueue, which keeps it only when isLoading is true.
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
				case LOAD:					
					ViewComponent.Show(false);
					break;
				case SHOW:
					ViewComponent.Show(true);			
					break;
				case CLOSE:
					break;
				case HIDE:
                    Exit();
					break;
                case SENDPOKER:
                    // The body must be a string array whose entries 0 and 1 are comma-separated
                    // card id lists.
                    string[] data = notification.Body as string[];
                    ViewComponent.SendPokerForSelf(data);
                    break;
                case SETMYPOKERBG:
                    // This is an unboxing cast, so a body that is not a bool throws here.
                    bool isActive = (bool)notification.Body;
                    ViewComponent.SetPokerBox(isActive);
                    break;
                case UPDATECARDS:
                    ViewComponent.UpdateMypoker(notification.Body.ToString());
                    break;
                case UPDATECLICKPOKERS:
                    ViewComponent.UpdateClickPoker(notification.Body.ToString());
                    break;
                case RESTMYPOKERPOSITION:
                    ViewComponent.ResetAllPokerPositionForSelf();
                    break;
                case DESTROY:
                    if (ViewComponent != null)
                    {
                        ViewComponent.Destroy();
                        // Clearing the reference makes waiting true again, so the next LOAD runs
                        // Init and builds a fresh view.
                        ViewComponent = null;
                    }
                    break;
                case CLEARMYHANDPOKER:
                    if (ViewComponent != null)
                    {
                        ViewComponent.ClearMyHandPoker();
                    }
                    break;
				default:
					break;
			}
		}

		public DdzHandPokerView ViewComponent
		{
			get { return (DdzHandPokerView)m_viewComponent; }
			set { m_viewComponent = value; }
		}

		/// <summary>
		/// 退出游戏
		/// </summary>
		void Exit()
		{
			// Destroys the view but leaves ViewComponent set, so unlike DESTROY the mediator does
			// not return to the waiting state.
			ViewComponent.Destroy();
		}	

        void RefreshPokerNum(int n)
        {
            // Sends the same count n twice, with 0 and then 1 as the first DeskInfo argument.
            SendNotification("DdzDeskMediatorsetpokernumner", new DeskInfo(0,n));
            SendNotification("DdzDeskMediatorsetpokernumner", new DeskInfo(1, n));
        }
	}
}
