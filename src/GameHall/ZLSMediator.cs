/*
 * Mediates between PureMVC notifications and a ZLSView. While the base class's waiting flag is
 * set, it queues every notification, and it builds the view on the first LOAD that arrives with no
 * view. Once waiting ends, it maps each notification to a view call. Button and effect callbacks
 * that Init subscribes to are turned into outgoing notifications for other mediators. IsActive
 * records whether the settlement flow is in use, and OnRemove drops the same six subscriptions
 * that Init adds.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using PeldaVio.Comm;
using Common;

using PureMVC.Interfaces;
using UnityEngine;
namespace GameHall
{
	//赚乐赛过金关
	public class ZLSMediator : MediatorBase
	{
		public event Action loadFinish;

		public new const string NAME = "ZLSMediator" ;
		/// <summary>
		/// Each notification name is NAME plus a suffix, so LOAD is the string "ZLSMediatorload";
		/// senders must use these exact strings.
		/// </summary>
		public const string LOAD = NAME + "load" ;
		public const string SHOW = NAME + "show" ;
		public const string CLOSE = NAME + "close" ;
		public const string HIDE = NAME + "hide" ;
		public const string PLAY_EFFECT = NAME + "play effect" ;
		public const string UPDATE_SCORE = NAME + "update score" ;
		public const string SHOW_RANK = NAME + "show rank" ;
		public const string DESTROY = NAME + "destroy" ;
		public const string SHOW_CONTINUE = NAME + "show continue" ;
		public const string HIDE_MATCH_INFO = NAME + "hide match info" ;
		public const string HIDE_AWARD = NAME + "hide award" ;

		public ZLSMediator() : base( NAME )
		{
		}

		public override void OnRegister()
		{
			base.OnRegister();
		}
		
		/// <summary>
		/// UI初始化
		/// </summary>
		public void Init()
		{	
			// Builds the view from the UI asset and hooks the view callbacks; Show(false) keeps it
			// hidden until a SHOW or settlement call activates it.
			ViewComponent = new ZLSView( AssetsManager.Instance.GetUIAsset(UILib.ZLS) );
			ViewComponent.loadFinish += LoadFinish;
			ViewComponent.share += ButtonShare;
			ViewComponent.next += ButtonNext;
			ViewComponent.exit += ButtonExit;
			ViewComponent.updateInfo += UpdateInfo;
			ViewComponent.effectFinish += EffectFinish;
			ViewComponent.Show(false);
			
			base.Init();
		}

		public override void OnRemove()
		{
			if ( null != ViewComponent )
			{
				// Removes exactly the handlers Init added, so a removed mediator is no longer
				// called back by the view.
				ViewComponent.loadFinish -= LoadFinish;
				ViewComponent.share -= ButtonShare;
				ViewComponent.next -= ButtonNext;
				ViewComponent.exit -= ButtonExit;
				ViewComponent.updateInfo -= UpdateInfo;
				ViewComponent.effectFinish -= EffectFinish;
			}

			base.OnRemove();
		}
		
		protected override void LoadFinish()
		{
			// Raises this mediator's own loadFinish event before the base handling runs.
			if ( null != loadFinish )
			{
				loadFinish();
			}
			
			base.LoadFinish();
		}
		
		//关心的消息
		override public IList<string> ListNotificationInterests()
		{
			IList<string> list = new List<string>() ;
			
			list.Add( SHOW );
			list.Add( LOAD );
			list.Add( CLOSE );
			list.Add( HIDE );
			list.Add( PLAY_EFFECT );
			list.Add( UPDATE_SCORE );
			list.Add( SHOW_RANK );
			list.Add( DESTROY );
			list.Add( SHOW_CONTINUE );
			list.Add( HIDE_MATCH_INFO );
			list.Add( HIDE_AWARD );

			return list ;
		}
		
		//关心消息的处理
		override public void HandleNotification( INotification notification )
		{
			if ( waiting )
			{
				
				// Only a LOAD arriving while no view exists builds one; the notification is still
				// queued, so LOAD is handled again once waiting ends.
				if( notification.Name.Equals( LOAD ) && ViewComponent == null ) 
				{
				 	Init();
				}
				
				Enqueue( notification ) ;
				return ;
			}
			
			switch ( notification.Name )
			{
			case LOAD:

				IsActive = false;
				ViewComponent.Show(false);

				break;
			case SHOW:

				// A null body counts as false.
				bool isShow = notification.Body != null ? (bool)notification.Body : false;
				ViewComponent.ShowUI(isShow);

				break;			
			case CLOSE:
				break;
			case HIDE:
				Exit();
				break;
			case PLAY_EFFECT:
				ViewComponent.ShowAwardValue();
				break;	
			case UPDATE_SCORE:
				break;
			case SHOW_RANK:
				// Body is unboxed straight to bool, so SHOW_RANK must carry a bool; a null body
				// throws.
				bool active = (bool)notification.Body;
				ViewComponent.ShowRank(active);
				break;
			case DESTROY:
				IsActive = false;
				ViewComponent.Destroy();
				// With the reference dropped, later handlers that call ViewComponent need Init to
				// run again first.
				ViewComponent = null;
				break;
			case SHOW_CONTINUE:
				bool lose = (bool)notification.Body;
				ViewComponent.Settlement(lose);

				// IsActive follows the flag: true while the settlement panel is left visible,
				// false when Settlement hid it.
				IsActive = lose;

				break;	
			case HIDE_MATCH_INFO:
				ViewComponent.HideMatchInfo();
				break;
			case HIDE_AWARD:
				ViewComponent.HideAward();
				break;
			default:
				break;
			}
		}
		
		//-------------------------------------------------------------
		//---------------------- 中介内部逻辑 --------------------------
		//-------------------------------------------------------------
		//逻辑试图
		public ZLSView ViewComponent
		{
			get { 
				// Casts the base field, so whatever is stored there must be a ZLSView or the
				// getter throws.
				return ( ZLSView ) m_viewComponent;
			}
			set { m_viewComponent = value; }
		}
		
		void Exit()
		{
			IsActive = false;
			ViewComponent.Hide();
		}

		public bool IsActive{
			get;
			set;
		}

		private void ButtonNext() 
		{ 
			IsActive = false;
			SendNotification("start match singup");
			// Settlement(false) refreshes the result labels but leaves the settlement panel
			// hidden.
			ViewComponent.Settlement(false);
		}

		private void ButtonExit()
		{
			IsActive = false;
			SendNotification("back lobby");
		}

		private void ButtonShare()
		{
			SendNotification("SettlementMediatorshare match");
			ViewComponent.Hide();
		}

		private void UpdateInfo()
		{
			SendNotification("GameMenuMediatorupdate info");
		}

		private void EffectFinish()
		{
			// Requests an info refresh first, then the award and pot effects.
			UpdateInfo();
			SendNotification("GameMenuMediatorplay award effect");
			SendNotification("GameMenuMediatorshow pot effect");
		}
	}
}
