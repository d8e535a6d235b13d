/*
 * Connects the JinHuaBar game-table view to PureMVC notifications. Init builds a
 * JinHuaBarGameUiView from the JinHuaBarGameUi asset, hooks its loadFinish event and shows it.
 * While the base class reports waiting, incoming notifications are queued, and a LOAD arriving
 * with no view yet runs Init first. Once waiting ends, each notification name maps to one view
 * call, and REFRESHGAMEUI copies numbers from JinHuaBarPlayerGameStateProxy into the view. DESTROY
 * stops the view's timer and clears the view reference.
 */
using System;
using System.Collections.Generic;
using GameHall;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine;

namespace JinHuaBar
{
    public class JinHuaBarGameUiMediator : MediatorBase
    {
        /// <summary>
        /// Every notification name below is NAME plus a suffix, so all of them carry this
        /// mediator's prefix.
        /// </summary>
        public const string NAME   = "JinHuaBarGameUiMediator";

        public const string LOAD = NAME + "load";

        public const string SHOW = NAME + "show";

        public const string HIDE = NAME + "hide";

        public const string START = NAME + "show start";

        public const string DESTROY = NAME + "destroy";

		public const string REFRESHGAMEUI = NAME + "refreshgameui";
		
		public const string CONTINUEGAMEINITUI = NAME + "continuegameinitui";
		
        public const string MODIFYALPHA = NAME + "modifyalpha";
		
		public const string DAGUODI = NAME + "daguodi";
		
		public const string CARDSHAPEEFFECT = NAME + "cardshapeeffect";
		
		public const string SHOWYOUWINEFFECT = NAME + "showyouwineffect";
		
		public const string HIDEBOTTOMPOOL = NAME + "hidebottompool";
		
		public const string STOPTIME = NAME + "stoptime";
		
		public const string SHOWBATTERY = NAME + "showbattery";

        public JinHuaBarGameUiMediator() : base(NAME)
		{
            
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void OnRemove()
        {
            // The handler is detached only when a view exists; after DESTROY the reference is null
            // and there is nothing to detach.
            if (ViewComponent != null)
            {
                ViewComponent.loadFinish -= LoadFinish;
            }

            base.OnRemove();
        }

        public override void Init()
        {
            // The view is built from the asset, loadFinish is hooked to LoadFinish, and then Show
            // is called; OnRemove detaches the same handler.
            ViewComponent = new JinHuaBarGameUiView(AssetsManager.Instance.GetUIAsset(UILib.JinHuaBarGameUi));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.Show();

            base.Init();
        }

        public JinHuaBarGameUiView ViewComponent
        {
            // Casts the base field on each read, so once DESTROY sets it to null, every later read
            // returns null.
            get { return (JinHuaBarGameUiView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        /// <summary>
        /// Only names in this list reach HandleNotification, so a new constant also has to be added
        /// here.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            var list = new List<string>();
            list.Add(SHOW);
            list.Add(HIDE);
            list.Add(LOAD);
            list.Add(START);
            list.Add(MODIFYALPHA);
            list.Add(DESTROY);
			list.Add(DAGUODI);
			list.Add(REFRESHGAMEUI);
			list.Add(CARDSHAPEEFFECT);
			list.Add(CONTINUEGAMEINITUI);
			list.Add(SHOWYOUWINEFFECT);
			list.Add(HIDEBOTTOMPOOL);
			list.Add(STOPTIME);
			list.Add(SHOWBATTERY);

            return list;
        }

        public override void HandleNotification(INotification notification)
        {
            // While waiting, every notification is queued instead of handled. A LOAD with no view
            // yet also runs Init, so the view starts loading while the LOAD itself waits in the
            // queue.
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
                    this.ViewComponent.Show(false);
                    break;
                case SHOW:
                    this.ViewComponent.ShowUI();
                    break;
                case HIDE:
                    this.ViewComponent.Hide();
                    break;
                case DESTROY:
                    if (this.ViewComponent != null)
                    {
                        // StopTimer runs before Destroy so the view's ShowTimer no longer sits on
                        // Main.updateEvent once the view is gone.
                        ViewComponent.StopTimer();
                        this.ViewComponent.Destroy();
                        this.ViewComponent = null;
                    }
                    break;
                case MODIFYALPHA:
                    // The body goes through Convert.ToSingle, so an int body of 1 becomes an alpha
                    // of 1f.
                    this.ViewComponent.ModifyAlpha(Convert.ToSingle(notification.Body));
                    break;
				case REFRESHGAMEUI:
					this.RefreshGameUI();
					break;
				case CONTINUEGAMEINITUI:
					this.ViewComponent.ContinueGameInitUI();
                    break;
				case DAGUODI:
					this.ViewComponent.ShowDaGuoDiEffect();
					break;
				case CARDSHAPEEFFECT:
					// The body becomes the card shape value; the view reacts only to 3, 4 and 5.
					this.ViewComponent.ShowCardShapeEffect(Convert.ToInt32(notification.Body));
					break;
				case SHOWYOUWINEFFECT:
					this.ViewComponent.ShowYouWinEffect();
					break;
				case HIDEBOTTOMPOOL:
					this.ViewComponent.HideBottomPool();
					break;
				case STOPTIME:
					this.ViewComponent.StopTimer();
					break;
				case SHOWBATTERY:
					this.ViewComponent.ShowBattery(Convert.ToSingle(notification.Body));
					break;
				default:
					break;
            }
        }
		
		public Transform GetViewTransform()
		{
			// Hands out the view's root transform, so a view must exist when this is called.
			return this.ViewComponent.GetRootTransform();
		}

		private void RefreshGameUI()
		{
			// The proxy is looked up by name and cast with as. Its four values feed the bottom
			// pool (through the view's delayed refresh), fengDing, guoDi and the wheel counter.
			var playerGameProxy = Facade.RetrieveProxy("JinHuaBarPlayerGameStateProxy") as JinHuaBarPlayerGameStateProxy;
			this.ViewComponent.DelaySetBottomPool(playerGameProxy.BottomPool);
			this.ViewComponent.SetFengDing(playerGameProxy.CurrentWheelCapCount);
			this.ViewComponent.SetGuoDi(playerGameProxy.GuoDiCount);
			this.ViewComponent.ShowCurrentWheelUi(playerGameProxy.CurrentWheelCount, playerGameProxy.CapCount);
		}
    }
}
