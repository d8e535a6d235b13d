// Project's own (missing from the first commit), written from its callers (the five games,
// DeskPlayerInfoMediator, GameFacade, jgamehall): the speech bubbles of a table. LOADNOTE, HIDE_TIP,
// SERVERREQUEST and DESTROY are suffixes that callers add to NAME (as GameFacade.LOAD_SUFFIX and
// DESTORY are); SHOWTIP is sent as it stands.
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace GameHall
{
	/// <summary>
	/// Drives the speech-bubble view of a table. Init builds a BubbleView, and notifications then
	/// show the view, show or hide the normal tip or the disconnection tip, or destroy the view.
	/// While the base class's waiting flag is set, notifications go to Enqueue instead of the view,
	/// and a LOAD that arrives when there is no view builds one first.
	/// </summary>
	public class BubbleMediator : MediatorBase
	{
		public new const string NAME = "BubbleMediator";
		public const string LOADNOTE = "load";
		public const string SERVERREQUEST = "serverrequest";
		public const string HIDE_TIP = "hidetip";
		public const string DESTROY = "destroy";
		/// <summary>
		/// The suffix constants are joined to NAME where they are used. NAME + DESTROY is
		/// "BubbleMediatordestroy", the string that DestoryGameAssetsCmd sends. SHOWTIP already
		/// holds the full name.
		/// </summary>
		public const string LOAD = NAME + LOADNOTE;
		public const string SHOW = NAME + "show";
		public const string SHOWTIP = NAME + "showtip";
		public const string SHOW_DISCONNECTION_TIP = NAME + "show disconnection tip";
		public const string HIDE_DISCONNECTION_TIP = NAME + "hide disconnection tip";

		public BubbleMediator()
			: base(NAME)
		{
		}

		public override void Init()
		{
			ViewComponent = new BubbleView(AssetsManager.Instance.GetUIAsset(UILib.JinHuaBarTipUi));
			ViewComponent.loadFinish += LoadFinish;
			ViewComponent.Show();
			base.Init();
		}

		public new BubbleView ViewComponent
		{
			get { return (BubbleView)m_viewComponent; }
			set { m_viewComponent = value; }
		}

		public override IList<string> ListNotificationInterests()
		{
			List<string> list = new List<string>();
			list.Add(LOAD);
			list.Add(SHOW);
			list.Add(NAME + SERVERREQUEST);
			list.Add(SHOWTIP);
			list.Add(NAME + HIDE_TIP);
			list.Add(SHOW_DISCONNECTION_TIP);
			list.Add(HIDE_DISCONNECTION_TIP);
			list.Add(NAME + DESTROY);
			return list;
		}

		public override void HandleNotification(INotification notification)
		{
			if (waiting)
			{
				// Only LOAD builds the view. Any other name that arrives while waiting with no
				// view is queued without one.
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
				case SHOW:
				case NAME + SERVERREQUEST:
					ViewComponent.Show();
					break;
				case SHOWTIP:
					// The body is cast with as, so a body of another type reaches ShowTip as null.
					ViewComponent.ShowTip(notification.Body as BubbleMessage);
					break;
				case NAME + HIDE_TIP:
					ViewComponent.HideTip();
					break;
				case SHOW_DISCONNECTION_TIP:
					ViewComponent.ShowDisconnectionTip(notification.Body as BubbleMessage);
					break;
				case HIDE_DISCONNECTION_TIP:
					ViewComponent.HideDisconnectionTip();
					break;
				case NAME + DESTROY:
					ViewComponent.loadFinish -= LoadFinish;
					ViewComponent.Destroy();
					// Clearing the reference lets a later LOAD build a fresh view through Init.
					ViewComponent = null;
					break;
			}
		}
	}
}
