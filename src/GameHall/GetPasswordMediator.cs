/*
 * Mediates the password-recovery view. Init builds a GetPasswordView, subscribes to its events and
 * shows it, and OnRemove unsubscribes the same handlers. HandleNotification maps incoming
 * notification names to view calls. While waiting is set, notifications are queued instead. View
 * events become outgoing notifications whose string-list body starts with a step tag: "0" requests
 * a code, "1" confirms a code and "2" sets the new password. CheckCode stores the code in _code
 * and FinishPwd sends it later, so the confirm step must come before the finish step for the right
 * code to go out.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PeldaVio.Comm;
using PeldaVio.GameHall;


namespace GameHall{
	public class GetPasswordMediator:MediatorBase{
		public new const string 
		NAME = "GetPassworldMediator" 					;
		
		public const string 
		LOAD = NAME + "load"							,
		SHOW = NAME + "show"							,
		CLOSE = NAME + "close"							,
		HIDE = NAME + "hide"							,
		NEXT = NAME + "next"							,
		FINISH = NAME + "finish"						,
		DESTROY = NAME + "destroy"						,
		UPDATEPHONENUM = NAME + "updatephonenum"		,
		UPDATENAMENUM = NAME + "updatenamenum"			;
		
		public GetPasswordMediator():base(NAME){
			
		}
		
		public event Action loadFinish;
		
		private static Dictionary<string, int> oj;
		
		public override void OnRegister()
		{
			base.OnRegister();
		}
		
		public override void Init()
		{
			this.ViewComponent	= new GetPasswordView( AssetsManager.Instance.GetUIAsset(UILib.GetPassworld));
			
			this.ViewComponent.loadFinish += this.LoadFinish;
			this.ViewComponent.exit += this.Exit;
			this.ViewComponent.nameNext += GetPasswordByName;
			this.ViewComponent.phoneNext += GetPasswordByPhone;
			this.ViewComponent.finish	+= FinishPwd;
			this.ViewComponent.checkCode += CheckCode;
			this.ViewComponent.Show();
			
			base.Init();
		}
		
		public override void OnRemove()
		{
			this.ViewComponent.loadFinish -= this.LoadFinish;
			this.ViewComponent.exit -= this.Exit;
			this.ViewComponent.nameNext -=GetPasswordByName;
			this.ViewComponent.phoneNext -= GetPasswordByPhone;
			this.ViewComponent.finish	-= FinishPwd;
			this.ViewComponent.checkCode -= CheckCode;
			base.OnRemove();
		}
		
		protected override void LoadFinish()
		{
			if(this.loadFinish != null){
				loadFinish();
			}
			base.LoadFinish();
		}
		
		
		
		public override IList<string> ListNotificationInterests(){
			List<string> notifys = new List<string>();
			notifys.Add(SHOW);
			notifys.Add(LOAD);
			notifys.Add(CLOSE);
			notifys.Add(HIDE);
			notifys.Add(NEXT);
			notifys.Add(FINISH);
			notifys.Add(DESTROY);
			notifys.Add(UPDATEPHONENUM);
			notifys.Add(UPDATENAMENUM);
			return notifys;
		}
		
		public override void HandleNotification(INotification notification)
		{
			// A DESTROY that arrives after Exit has already cleared the view is dropped here, so
			// Exit never runs against a null view.
			if(this.ViewComponent == null && notification.Name.Equals(DESTROY)){
				return;
			}
			// While waiting is set, every notification is queued for later. A SHOW with no view
			// first runs Init, so the view exists by the time the queue is handled.
			if(waiting){
				if(notification.Name.Equals(SHOW) && ViewComponent == null){
					this.Init();
				}
				Enqueue(notification);
				return;
			}
			switch (notification.Name)
			{
				case LOAD:
					this.Init();
					break;
				case SHOW:
				{
					this.ViewComponent.Show();
					if(ViewComponent!=null)
					{
						this.ViewComponent.ShowMain(null);
					}
					break;
				}
				case CLOSE:
					break;
				case HIDE:
					break;
				
				case NEXT:
					Next();
					break;
					
				case FINISH:
					Finish();
					break;
					
				case DESTROY:
				{
					
					Exit(true);
					break;
				}
				
				case UPDATEPHONENUM:
				// The body is turned into a string with ToString, so a null body throws here.
				ViewComponent.UpdatePhoneNum((notification.Body).ToString());
				break;
				
				case UPDATENAMENUM:
				ViewComponent.SetID((notification.Body).ToString());
				break;
				
				default:
					break;
			}
		}
		
		public GetPasswordView ViewComponent{
			get{
				return (GetPasswordView)base.m_viewComponent;
			}
			set{
				base.m_viewComponent = value;
			}
		}
		
		/// <summary>
		/// The mask is unlocked and the update coroutine stopped before the view is destroyed. The
		/// reference is then set to null, so a later DESTROY returns at the guard in
		/// HandleNotification. The finish field is cleared after it fires, so its listeners run at
		/// most once.
		/// </summary>
		private void Exit(bool success)
		{
			UIMask.Instance.UnLock(NAME);
			this.ViewComponent.StopUpdateCoroutine();
			this.ViewComponent.Destroy();
			this.ViewComponent = null;
			if (this.finish != null)
			{
				this.finish(success);
				finish = null;
			}
		}
		
		public event Action<bool> finish;
		/// <summary>
		/// 改变密码
		/// </summary>
		/// <param name="pwd"></param>
		private void ChangePassword(List<string> pwd)
		{
			this.SendNotification("change password", pwd);
		}
		/// <summary>
		/// 忘记密码
		/// </summary>
		private void GetPasswordByName(string name)
		{
			// Sends ["0", "0", name]. GetPasswordByPhone sends the same shape with "1" as its
			// second item.
			List<string> temp = new List<string>();
			temp.Add("0");
			temp.Add("0");
			temp.Add(name);
			SendNotification("get password code",temp);
			
			
			
		}
		
		private void GetPasswordByPhone(string phone)
		{
			List<string> temp = new List<string>();
			temp.Add("0");
			temp.Add("1");
			temp.Add(phone);
			SendNotification("get password code",temp);
			
		}
		
		private void Next()
		{
			this.ViewComponent.ShowCode();
		}
		
		
		private void Finish()
		{
			this.ViewComponent.ShowFinish();
		}
		
		/// <summary>
		/// Set by CheckCode and read by FinishPwd. It stays empty until a code has been confirmed.
		/// </summary>
		string _code = string.Empty;

		private void FinishPwd(string pwd)
		{
			List<string> temp = new List<string>();
			temp.Add("2");
			PlayerProxy playerProxy = Facade.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;

			// Falls back to tempUserId when the stored UserID is "0" or the game client has no
			// user name. The list sent is ["2", user id, _code, pwd].
			if (playerProxy.MyInfo.UserID.Equals("0") || string.IsNullOrEmpty(XDataMessage.m_GameClient.GetMyUserName()))
			{
				temp.Add(playerProxy.tempUserId);

			}
			else
			{
				temp.Add(playerProxy.MyInfo.UserID);
			}

			temp.Add(_code);
			temp.Add(pwd);
			SendNotification("get password",temp);
		}
		
		private void CheckCode(string code)
		{
			_code = code;
			List<string> temp = new List<string>();
			temp.Add("1");
			PlayerProxy playerProxy = Facade.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;
			// Unlike FinishPwd, this always sends tempUserId, whatever MyInfo.UserID holds. The
			// list sent is ["1", tempUserId, code].
			temp.Add(playerProxy.tempUserId);
			temp.Add(code);
			SendNotification("confirm code",temp);
			
		}
		
	}	
}
