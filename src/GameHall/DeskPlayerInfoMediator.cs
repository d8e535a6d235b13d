/*
 * Drives a DeskPlayerInfoView from PureMVC notifications prefixed with "DeskPlayerInfoMediator",
 * mapping each of eighteen registered names to one view call or to ShowTip. Init builds the view
 * from the UILib.PlayerInfo asset and relays two view events. Load completion goes through
 * LoadFinish to loadFinish and base.LoadFinish, and animation end goes through AnimationFinish to
 * aniFinish. Only waiting, not isLoading, diverts notifications to Enqueue, and a LOAD that
 * arrives without a view first calls Init. SHOW_TIP decodes a seat digit and a text id from its
 * string body and forwards a positioned bubble message to another mediator.
 */
using System;
using System.Collections.Generic;


namespace GameHall
{
	public class DeskPlayerInfoMediator:MediatorBase
	{
		public new const string NAME = "DeskPlayerInfoMediator";

		public const string LOAD  = NAME + "load";
		public const string SHOW  = NAME + "show"; //显示		
		public const string CLOSE = NAME + "close";//关闭		
		public const string HIDE  = NAME + "hide"; //隐藏
		public const string UPDATE_BANKERINFO = NAME + "update banker info"; //更新庄家信息
		public const string CAN_CLICK = NAME + "can click";
		public const string DESTROY = NAME + "destroy";
		public const string UPDATE_ROLEINFO = NAME + "update role info";
        public const string UPDATE_INDEX = NAME + "update index";

        public const string SHOW_TWO_PEOPLE = NAME + "show two people";    //只有两个人吃碰补杠按钮显示
        public const string STOP_UPDATE     = NAME + "stop update";
        public const string HIDE_INFO = NAME + "hide info";
        public const string HIDE_OTHER_INFO = NAME + "hide other info";
        public const string SHOW_TING = NAME + "show ting";
        public const string PLAY_EFFECT = NAME + "play effect";
        public const string SET_PLAY_EFFECT = NAME + "set play effect";
        public const string SHOW_TIP = NAME + "show tip";
        public const string SHOW_OTHER_CARD = NAME + "show other card";

		/// <summary>
		/// Hides the base event and is raised from LoadFinish; aniFinish below is raised from
		/// AnimationFinish.
		/// </summary>
		public new event Action loadFinish;
		public event Action aniFinish;

        private bool isPlayEffect = false;
		
		public DeskPlayerInfoMediator() : base(NAME){}
		
		public override void OnRegister()
		{
			
			base.OnRegister();
		}

		/// <summary>
		/// 初始化界面
		/// </summary>
		public override void Init()
		{
			ViewComponent = new DeskPlayerInfoView(AssetsManager.Instance.GetUIAsset(UILib.PlayerInfo));
			ViewComponent.loadFinish += LoadFinish;
			// The view's _anifinish is relayed so that outside code subscribes to aniFinish on the
			// mediator rather than to the view.
			ViewComponent._anifinish += AnimationFinish;
			ViewComponent.Show();
			
			base.Init();
		}
		
		public override void OnRemove()
		{
			// Detaches both view handlers; after DESTROY the view is null and there is nothing
			// left to detach.
			if (ViewComponent != null)
			{
				ViewComponent.loadFinish -= LoadFinish;
				ViewComponent._anifinish -= AnimationFinish;
			}
			base.OnRemove();
		}
		
		protected override void LoadFinish()
		{
			if(loadFinish != null)
			{
				loadFinish();
			}
			base.LoadFinish();
		}

		private void AnimationFinish()
		{
            // Resets the flag first, then notifies aniFinish listeners only if any are attached.
            isPlayEffect = false;
            if (aniFinish != null)
			{
				aniFinish();
			}
		}
		
		
		
		public override IList<string> ListNotificationInterests ()
		{
			List<string> arr = new List<string>();
			arr.Add( SHOW );
			arr.Add( LOAD );
			arr.Add( CLOSE );
			arr.Add( HIDE );
			arr.Add( UPDATE_BANKERINFO );
			arr.Add( CAN_CLICK );
			arr.Add( DESTROY );
			arr.Add( UPDATE_ROLEINFO );
            arr.Add(UPDATE_INDEX);	
            arr.Add(SHOW_TWO_PEOPLE);
            arr.Add(STOP_UPDATE);
            arr.Add(HIDE_INFO);	
            arr.Add(SHOW_TING);
            arr.Add(HIDE_OTHER_INFO);
            arr.Add(PLAY_EFFECT);
            arr.Add(SET_PLAY_EFFECT);
            arr.Add(SHOW_TIP);
            arr.Add(SHOW_OTHER_CARD);
			return arr;
		}
		
		public override void HandleNotification(PureMVC.Interfaces.INotification notification)
		{
			// Only waiting diverts here; the LOAD is enqueued after Init, and the null check stops
			// repeated LOADs from creating a second view.
			if (waiting)
            {
                if (notification.Name.Equals(LOAD) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }
			switch(notification.Name)
			{
				case LOAD:
					ViewComponent.Show( false );
					break;
				case SHOW:
					ViewComponent.ShowUI();
					break;
				case CLOSE:
						
					break;
				case HIDE:
					ViewComponent.Hide();
					break;
				case UPDATE_BANKERINFO:
					ViewComponent.UpdateBankerInfo();
				break;
				case CAN_CLICK:
                    // A null body means clicking is enabled; otherwise the body must be a boxed
                    // bool, or the unboxing cast throws.
                    bool state = true;
                    if(notification.Body != null)
                    {
                        state  = (bool)notification.Body;
                    }
					ViewComponent.CanClick(state);
					break;
				case DESTROY:
						Exit();
				break;
				case UPDATE_ROLEINFO:
					ViewComponent.UpdateRoleInfo();
					break;
				case UPDATE_INDEX:
					// Body must be a boxed int, which is converted to PlayerSite by value.
					PlayerSite index = (PlayerSite)((int)notification.Body);
					ViewComponent.UpdateIndex(index);
					break;
				case SHOW_TWO_PEOPLE:  //只有两个人吃碰补杠按钮显示
					ViewComponent.ShowTwoPeople();	
					break;
				case STOP_UPDATE:
					ViewComponent.StopUpdate();
					break;
				case HIDE_INFO:
					ViewComponent.HideInfo();
					break;
				case SHOW_TING:
					ViewComponent.CanTing();
					break;
				case HIDE_OTHER_INFO:
                    // The seat to hide arrives as a boxed int and is converted to PlayerSite by
                    // value.
                    int other = (int)notification.Body;
                    ViewComponent.HideInfo( (PlayerSite)other );
					break;
                case PLAY_EFFECT:
                    ViewComponent.PlayEffect();
                    break;
                case SET_PLAY_EFFECT:
                    ViewComponent.SetPlayerInfo();
                    break;
                case SHOW_TIP:
                    // Body must be a string in the digit-plus-id format that ShowTip parses.
                    string msg = (string)notification.Body; 
                    ShowTip(msg);
                    break;
                case SHOW_OTHER_CARD:
                    ViewComponent.ShowOtherCard();
                    break;
			}
		}
		
		
		public new DeskPlayerInfoView ViewComponent
		{
			get{ return (DeskPlayerInfoView)m_viewComponent; }
			set{ m_viewComponent = value; }
		}
		
		/// <summary>
		/// Hides before destroying; afterwards ViewComponent is null, so any later notification
		/// would fail on it.
		/// </summary>
		void Exit()
		{
			ViewComponent.Hide();
			ViewComponent.Destroy();
			ViewComponent = null;
		}

        private void ShowTip(string msg)
        {
            
            // The first character is a seat digit and the rest is a text id; for example "2abc"
            // gives index 2 and id "abc", since subtracting '0' turns the digit character into its
            // numeric value.
            int index = msg[0] - '0';
            string id = msg.Substring(1);
            // The displayed text is whatever InterestingProxy returns for that id; the as-cast
            // gives null if the proxy is missing or of another type.
            InterestingProxy ip = Facade.RetrieveProxy("InterestingProxy") as InterestingProxy;
            string str = ip.GetTextByLastID(id);
            // Seats 0 to 3 differ only in tip direction and arrow type: 0 is LeftBottom/Type1, 1
            // is RightBottom/Type3, 2 is LeftTop/Type1 and 3 is LeftBottom/Type3; any other digit
            // sends nothing.
            switch (index)
            {
                case 0:
                    // The notification name is a literal and must match the name the receiving
                    // mediator registers; the tip is anchored to the view's tip root for the same
                    // seat.
                    SendNotification("BubbleMediatorshowtip",
                        new BubbleMessage(index, TipDirection.LeftBottom, ViewComponent.GetTipRoot(index),
                        str, BubbleType.Type3, ArrowType.Type1, 2910));
                    break;
                case 1:
                    SendNotification("BubbleMediatorshowtip",
                        new BubbleMessage(index, TipDirection.RightBottom, ViewComponent.GetTipRoot(index),
                        str, BubbleType.Type3, ArrowType.Type3, 2910));
                    break;
                case 2:
                    SendNotification("BubbleMediatorshowtip",
                        new BubbleMessage(index, TipDirection.LeftTop, ViewComponent.GetTipRoot(index),
                        str, BubbleType.Type3, ArrowType.Type1, 2910));
                    break;
                case 3:
                    SendNotification("BubbleMediatorshowtip",
                        new BubbleMessage(index, TipDirection.LeftBottom, ViewComponent.GetTipRoot(index),
                        str, BubbleType.Type3, ArrowType.Type3, 2910));
                    break;
            }
        }
	}
}
