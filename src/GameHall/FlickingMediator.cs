// Project's own (missing from the first commit), written from its callers GameFacade, TaskMediator,
// FlickingProxy and HideAllUiCmd and from FlickingView: opens the prize-code view, shows the page
// that FlickingProxy.supermarket calls for, and hands the view's buttons to MallProxy.
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace GameHall
{
	/// <summary>
	/// Runs the prize-code view. Init builds a FlickingView and wires its back, close, submit and
	/// verification events. SHOW remembers the mediator that opened the view, and INITUI picks one
	/// of three pages from FlickingProxy.supermarket. Submit and GetVerification hand their work to
	/// MallProxy. Back and Exit destroy the view, and Back then reopens the caller.
	/// </summary>
	public class FlickingMediator : MediatorBase
	{
		public new const string NAME = "FlickingMediator";
		public const string LOAD = NAME + "load";
		public const string SHOW = NAME + "show";
		public const string HIDE = NAME + "hide";
		public const string DESTROY = NAME + "destroy";
		public const string INITUI = NAME + "initui";

		/// <summary>
		/// Name of the mediator that opened this view (the SHOW body); its SHOW is sent on back.
		/// </summary>
		private string _from;

		public FlickingMediator()
			: base(NAME)
		{
		}

		public override void Init()
		{
			ViewComponent = new FlickingView(AssetsManager.Instance.GetUIAsset(UILib.Flicking));
			ViewComponent.loadFinish += LoadFinish;
			ViewComponent.back += Back;
			ViewComponent.close += Exit;
			ViewComponent.subimt += Submit;
			ViewComponent.getverification += GetVerification;
			ViewComponent.Show();
			base.Init();
		}

		public new FlickingView ViewComponent
		{
			get { return (FlickingView)m_viewComponent; }
			set { m_viewComponent = value; }
		}

		public override IList<string> ListNotificationInterests()
		{
			List<string> list = new List<string>();
			list.Add(LOAD);
			list.Add(SHOW);
			list.Add(HIDE);
			list.Add(DESTROY);
			list.Add(INITUI);
			list.Add(MallMediator.SHOWSCANNINGSUCCESSFULPANEL);
			return list;
		}

		public override void HandleNotification(INotification notification)
		{
			// The scan-success notice is handled before the waiting check, so it is never queued
			// and is dropped while waiting.
			if (notification.Name.Equals(MallMediator.SHOWSCANNINGSUCCESSFULPANEL))
			{
				if (!waiting)
				{
					ViewComponent.RefreshSuccess();
				}
				return;
			}
			if (waiting)
			{
				// Either LOAD or SHOW builds the view while waiting; the notification is then
				// queued like any other.
				if ((notification.Name.Equals(LOAD) || notification.Name.Equals(SHOW)) && ViewComponent == null)
				{
					Init();
				}
				Enqueue(notification);
				return;
			}
			switch (notification.Name)
			{
				case SHOW:
					// A non-string body leaves _from null, so Back later reopens nothing.
					_from = notification.Body as string;
					ViewComponent.ShowUI();
					break;
				case HIDE:
					ViewComponent.Hide();
					break;
				case DESTROY:
					Exit();
					break;
				case INITUI:
					ShowPage();
					break;
			}
		}

		private void ShowPage()
		{
			Supermarket market = FlickingProxy.supermarket;
			// int.Parse and float.Parse throw on non-numeric fields. With inventory "5" and timer
			// "60", a held value of "8.5" below a prize value of "10" picks the task page, while a
			// held value of "10" picks the exchange page. An inventory or timer of 0 ends the
			// activity.
			if (int.Parse(market.PrizeInventory) <= 0 || int.Parse(market.SalesTimer) <= 0)
			{
				ViewComponent.InitUIEndActivity();
			}
			else if (float.Parse(market.HaveValue) < float.Parse(market.PrizeValue))
			{
				ViewComponent.InitUIPickTask();
			}
			else
			{
				ViewComponent.InitUIExChange();
			}
		}

		private void Submit(string supermarketID, string prizeID, string num)
		{
			MallProxy proxy = Facade.RetrieveProxy(MallProxy.NAME) as MallProxy;
			proxy.Send_Goods_Scan_Exchange(supermarketID, prizeID, num);
		}

		private void GetVerification()
		{
			MallProxy proxy = Facade.RetrieveProxy(MallProxy.NAME) as MallProxy;
			proxy.ResendVerificationCode();
			// The countdown starts as soon as the request is sent, not when a reply comes.
			ViewComponent.GetverCodecountdown();
		}

		private void Back()
		{
			// _from is copied first because Exit clears it. With "TaskMediator" stored, Back sends
			// "TaskMediatorshow".
			string from = _from;
			Exit();
			if (!string.IsNullOrEmpty(from))
			{
				SendNotification(from + "show");
			}
		}

		private void Exit()
		{
			_from = null;
			// Exit returns early when there is no view, so a second DESTROY or close does nothing.
			if (ViewComponent == null)
			{
				return;
			}
			ViewComponent.DectroyUpdateEvent();
			ViewComponent.Destroy();
			ViewComponent = null;
		}
	}
}
