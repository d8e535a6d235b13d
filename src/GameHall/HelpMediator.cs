/*
 * Mediates the help screen under PureMVC. LOAD, or a SHOW that arrives while waiting with no view,
 * builds Help_View, wires its events and shows it; SHOW, HIDE and DESTROY then act on that view.
 * The view reports clicks by object name through Function, and a btnExit click sends DESTROY.
 * DESTROY releases the mask lock taken in LoadFinish, destroys the view and drops the reference,
 * so a later SHOW or HIDE needs another LOAD first.
 */
namespace GameHall
{
	using System;
	using System.Collections.Generic;
	using PureMVC.Patterns;
	using PureMVC.Interfaces;

	public class HelpMediator : MediatorBase 
	{
		public const string HELP = "HelpMediator";
		public const string LOAD = "HelpMediatorload";
		public const string SHOW =  "HelpMediatorshow";
		public const string CLOSE = "HelpMediatorclose";
		public const string DESTROY = "HelpMediatordestroy";

		/// <summary>
		/// HIDE has no HelpMediator prefix, so any mediator that lists "MediatorHide" receives the
		/// same notification.
		/// </summary>
		public const string HIDE = "MediatorHide";

		static Dictionary<string, int> ok;
		static Dictionary<string, int> ol;
		
		public HelpMediator () : base( HELP )
		{
		}
		
		public event Action loadFinish;
		
		public override void OnRegister()
		{
			base.OnRegister ();
		}
		
		/// <summary>
		/// The handlers are subscribed before Show, so a loadFinish raised during Show is still
		/// caught.
		/// </summary>
		public override void Init()
		{		
			ViewComponent = new Help_View (AssetsManager.Instance.GetUIAsset (UILib.Help));
			ViewComponent.loadFinish += this.LoadFinish;
			ViewComponent.function += this.Function;
			ViewComponent.Show ();
			
			base.Init ();
		}

		
		/// <summary>
		/// Removes the same two handlers Init added; ViewComponent must still be set when this
		/// runs.
		/// </summary>
		public override void OnRemove()
		{
			ViewComponent.loadFinish -= LoadFinish;
			ViewComponent.function -= Function;
			
			base.OnRemove ();
		}

		/// <summary>
		/// Forwards to this mediator's own loadFinish subscribers, then to the base class, and then
		/// locks the mask under NAME, the same key DESTROY passes to UnLock.
		/// </summary>
		protected override void LoadFinish()
		{
			if (loadFinish != null) 
			{
				loadFinish();
			}

			base.LoadFinish ();
			
			UIMask.Instance.Lock(NAME, 24);
		}
		
		public Help_View ViewComponent
		{
			get{
				return (Help_View)m_viewComponent; 
			}
			set{
				m_viewComponent = value;
			}
		}

		public override IList<string> ListNotificationInterests()
		{
			List<string> lst = new List<string> ();
			lst.Add (LOAD);
			lst.Add (SHOW);
			lst.Add (DESTROY);
			lst.Add (HIDE);
			
			return lst;
		}
		
		
		public override void HandleNotification (INotification notification)
		{
			// While waiting, notifications go to Enqueue instead of being handled. A SHOW with no
			// view runs Init first, so the view exists for the queued SHOW.
			if( waiting )
			{
				if( notification.Name.Equals(SHOW) && ViewComponent == null )
				{
					this.Init();
				}
				
				this.Enqueue(notification);
				return;
			}
			
			switch (notification.Name) {
			case LOAD:
			{
				Init();
			}
				break;
			case SHOW:
			{
				ViewComponent.ShowUI();
			}
				break;
			case DESTROY:
			{
				// The mask is unlocked before the view is destroyed, and the reference is set to
				// null afterwards.
				UIMask.Instance.UnLock(NAME);
				ViewComponent.Destroy();	
				ViewComponent = null;
			}
				break;
			case HIDE:
			{   ViewComponent.Hide();
				break;
			}
			default:
				break;
			}
		}

		/// <summary>
		/// Receives the clicked object's name from Help_View; only "btnExit" is acted on.
		/// </summary>
		private void Function(string name)
		{
			MsgProxy proxy = GameFacade.Instance.RetrieveProxy( "MsgProxy" ) as MsgProxy;

			switch (name) 
			{
			case "btnExit":
				{
					SendNotification(HelpMediator.DESTROY);
				}
				break;
			default:
				break;
			}
		}
	
	}
}
