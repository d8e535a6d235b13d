/*
 * Mediator for the card-table screen. It builds a DdzDeskView in Init, forwards the view's
 * "function" event as a notification, and routes each notification it subscribes to into one view
 * call, casting the body to the type that call takes. While the inherited waiting flag is set,
 * incoming notifications are queued through Enqueue instead of handled. A LOAD that arrives while
 * waiting and with no view triggers Init first. DESTROY tears the view down and clears the
 * reference; OnRemove detaches the view's events if a view still exists.
 */
using UnityEngine;
using System.Collections;
using GameHall;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections.Generic;
using PeldaVio.Comm;


namespace DdzBar
{
	/** 
	* DdzDeskMediator 牌桌
	*/ 
	public class DdzDeskMediator : MediatorBase
	{
		/// <summary>
		/// Registers under NAME, the same key the notification names below are built from.
		/// </summary>
		public DdzDeskMediator():base(NAME)
		{
			
		}

		/**
		 * NAME 
		*/
		public new const string NAME = "DdzDeskMediator";
		/**
		 * LOAD 载入 
		*/
		public const string LOAD = NAME + "load";

		/**
		 * SHOW 显示 
		*/
		public const string SHOW = NAME + "show";
		/**
		 * HIDE 隐藏
		*/
		public const string HIDE = NAME + "hide";
		
		/** DESTROY 销毁*/
		public const string DESTROY = NAME + "destroy";

		/** 显示头像 */
		public const string SHOWPERSION = NAME + "show persion";

		/// <summary>
		/// Each name is NAME plus a suffix, so these strings stay distinct from other mediators'
		/// notifications that use the same suffix.
		/// </summary>
		public const string SHOWOTHERPERSONNAME = NAME + "show other person name";

		public const string SETPOKERNUMNER = NAME + "setpokernumner";

		public const string SHOWDIZHUICON = NAME + "showdizhuicon";

		public const string HIDEALLDIZHUICON = NAME + "hidealldizhuicon";

		public const string SHOWCHUAIORFANCHUAIICONS = NAME + "showchuaiorfanchuaiicons";

		public const string HIDEALLCHUAIORFANHCUAIICONS = NAME + "hideallchuaiorfanhcuaiicons";

		public const string PLAYHEROANMITION = NAME + "playherpanmition";

		public const string SHOWSHINEANMITION = NAME + "showshineanmition";

		public const string SHOWCHANGEEFFECT = NAME + "showchangeeffect";


		public const string SETHEROHEADNOANMATION = NAME + "setheroheadnoanmation";
		
		public const string SETNOMALHEAD = NAME + "setnomalhead";

		public const string PLAYLOOKANYBODY = NAME + "playlookanybody";

		public const string SHOWYAOTOUANMITION = NAME + "showyaotouanmition";

		public const string PLAYCHUAIANMITION = NAME + "playchuaianmition";


		public const string SHOWBAOJINGDENG = NAME + "showbaojingdeng";

		public const string SETBTNINSTERTINGACTIVE = NAME + "setbtninstertingactive";

		public const string UPDATEMYBEAN = NAME + "updatemybean";

		public const string UPDATEMYCRAB = NAME + "updatemycrab";

		public const string SHOWBGHUABIAN = NAME + "showbghuabian";

		public const string UPDATEZUODIAN = NAME + "updatezuodian";

		public const string UPDATEMYCHAMPINSHIOINFO = NAME + "updatemychampinshioinfo";

		public override void OnRegister()
		{
			base.OnRegister();
		}
		
		/// <summary>
		/// Unsubscribes the view events so a removed mediator is not called back. Nothing is
		/// unsubscribed if DESTROY has already set the view to null or Init never ran.
		/// </summary>
		public override void OnRemove()
		{
			if(ViewComponent!=null){
				ViewComponent.loadFinish -= LoadFinish;
				ViewComponent.function -= Function;
			}
			base.OnRemove();
		}

		/// <summary>
		/// Handlers are attached before Show, so a loadFinish or function event that Show raises at
		/// once still reaches this mediator. base.Init runs last, after the view exists.
		/// </summary>
		public override void Init()
		{
			ViewComponent = new DdzDeskView(AssetsManager.Instance.GetUIAsset(UILib.DdzDesk));
			ViewComponent.loadFinish += LoadFinish;
			ViewComponent.function += Function;
			ViewComponent.Show();
			base.Init();
		}

		/// <summary>
		/// Turns a view event into a plain string notification with no body. Whichever mediator
		/// listens for that name reacts to it.
		/// </summary>
		void Function()
		{
			SendNotification("InterestingMediatorPopPage");
		}
		
		/** ddz_lib 针对视图层的引用变量*/
		new public DdzDeskView ViewComponent
		{
			// Casts the shared base field on each read; it is null before Init and after DESTROY.
			get{
			return (DdzDeskView)m_viewComponent;
			}
			
			set{ m_viewComponent = value;}
		}

		/** 声明关注的事件列表 */
		public override IList<string> ListNotificationInterests()
		{
			// Only names added here reach HandleNotification, so a new case in the switch also
			// needs a matching entry in this list.
			List<string> list = new List<string>();
			list.Add(SHOW);
			list.Add(LOAD);
			list.Add(DESTROY);
			list.Add(HIDE);
			list.Add(SHOWPERSION);
			list.Add(SHOWOTHERPERSONNAME);
			list.Add(SETPOKERNUMNER);
			list.Add(SHOWDIZHUICON);
			list.Add(HIDEALLDIZHUICON);
			list.Add(SHOWCHUAIORFANCHUAIICONS);
			list.Add(HIDEALLCHUAIORFANHCUAIICONS);
			list.Add(PLAYHEROANMITION);
			list.Add(SHOWSHINEANMITION);
			list.Add(SHOWCHANGEEFFECT);
			list.Add(SETHEROHEADNOANMATION);
			list.Add(SETNOMALHEAD);
			list.Add(PLAYLOOKANYBODY);
			list.Add(SHOWYAOTOUANMITION);
			list.Add(PLAYCHUAIANMITION);
			list.Add(SHOWBAOJINGDENG);
			list.Add(SETBTNINSTERTINGACTIVE);
			list.Add(UPDATEMYBEAN);
			list.Add(UPDATEMYCRAB);
			list.Add(SHOWBGHUABIAN);
			list.Add(UPDATEZUODIAN);
			list.Add(UPDATEMYCHAMPINSHIOINFO);
			return list;
		}

		/** 处理消息事件 */
		public override void HandleNotification(INotification notification)
		{
			// Queues every notification while waiting, including the LOAD that just caused Init.
			// That LOAD then reaches the switch later and calls Show(false) on the new view.
			if(waiting){
				if(notification.Name.Equals(LOAD) && ViewComponent == null){
					Init();
				}

				Enqueue(notification);
				return;
			}

			// Each case casts Body to the type its view method takes. A body of another type
			// throws InvalidCastException. A null body sent to an int or bool case throws when it
			// is unboxed.
			switch (notification.Name)
			{
			// LOAD and SHOW both call Show and differ only in the flag, false for LOAD and true
			// for SHOW.
			case LOAD:
				ViewComponent.Show(false);
				break;
			case SHOW:
				ViewComponent.Show(true);
				break;
			case HIDE:
				ViewComponent.Hide();
				break;
			// Clearing the reference means OnRemove skips unsubscribing. A later LOAD received
			// while waiting builds a fresh view through Init.
			case DESTROY:
				if(ViewComponent!=null){
					ViewComponent.Destroy();
					ViewComponent = null;
				}
				break;
                case SHOWPERSION:
				ViewComponent.SetManActive((DeskInfo)notification.Body);
				break;
			case SHOWOTHERPERSONNAME:
				ViewComponent.SetUsername((DeskInfo)notification.Body);
				break;
			case SETPOKERNUMNER:
				ViewComponent.SetPokerNum((DeskInfo)notification.Body);
				break;
			case SHOWDIZHUICON:
				ViewComponent.SetDizhuIconActive((DeskInfo)notification.Body);
				break;
			case HIDEALLDIZHUICON:
				ViewComponent.SetAllDizhuIconHide();
				break;
			case SHOWCHUAIORFANCHUAIICONS:
				ViewComponent.SetChuaiIconActive((DeskInfo)notification.Body);
				break;
			case HIDEALLCHUAIORFANHCUAIICONS:
				ViewComponent.SetAllChuaiOrFanChuaiIconHide();
				break;
			case PLAYHEROANMITION:
				ViewComponent.PlayHeroAnmi((DeskInfo)notification.Body);
				break;
			case SHOWSHINEANMITION:
					ViewComponent.SetShineActive((DeskInfo)notification.Body);
				break;
				case SHOWCHANGEEFFECT:
				// The int body goes to the view unchanged. Its meaning belongs to ChangeEffect.
				ViewComponent.ChangeEffect((int)notification.Body);
				break;
			case SETHEROHEADNOANMATION:
					ViewComponent.SetHeroHeroNoAnmation((int)notification.Body);
				break;
			case SETNOMALHEAD:
				ViewComponent.SetNongminHead((int)notification.Body);
				break;
			case PLAYLOOKANYBODY:
				// These three animation cases take a HeroInfo rather than the DeskInfo used by the
				// seat cases above.
				ViewComponent.PlayLookAnimation((HeroInfo)notification.Body);
					break;

			case SHOWYAOTOUANMITION:
				ViewComponent.PlayHeroYaotou((HeroInfo)notification.Body);
				break;
			case PLAYCHUAIANMITION:
				ViewComponent.ChuaiDizhuAnmition((HeroInfo)notification.Body);
				break;

			case SHOWBAOJINGDENG:
				ViewComponent.ShowBaoJingDeng((DeskInfo)notification.Body);
				break;

			case SETBTNINSTERTINGACTIVE:
				ViewComponent.SetBtnInstertingActive((bool)notification.Body);
				break;

			// These update cases ignore Body, so the view must read its values from its own
			// sources.
			case UPDATEMYBEAN:
				ViewComponent.UpdateMyBean();
				break;
			case UPDATEMYCRAB:
				ViewComponent.UpdateMyCrab();
				break;
			case SHOWBGHUABIAN:
				ViewComponent.ShowDeskHuabian((int)notification.Body);
				break;
			case UPDATEZUODIAN:
				// The body must be a GameRoom, which is passed to the view as is.
				ViewComponent.UpdateZuodian((GameRoom)notification.Body);
				break;
			case UPDATEMYCHAMPINSHIOINFO:
				ViewComponent.UpdateMyChampinShipInfo();
				break;
			// A subscribed name with no case here is dropped without effect.
			default:
				break;
			}
		}
	}
}
