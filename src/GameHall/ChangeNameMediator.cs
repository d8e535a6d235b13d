/*
 * Owns the change-name view. Init builds it from the ChangeName asset and subscribes to its
 * events, and HandleNotification shows, hides or destroys it. DealCallBack turns the server's
 * comma-separated result into an alert and, on success, an updated saved account. Suggested names
 * come from ChangeNameProxy and are cycled with index, and the usual close paths end in DestoryUI,
 * which unlocks the mask, fires finish once and drops the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using PeldaVio.Comm;
using GameHall;

namespace GameHall
{
	public class ChangeNameMediator : MediatorBase
	{
		public new const string NAME = "ChangeNameMediator";
		public new const string LOAD = NAME + "load";
		public new const string SHOW = NAME + "show";
		public new const string CLOSE = NAME + "close";
		public new const string HIDE = NAME + "hide";
		public new const string DESTROY = NAME + "destroy";
		/// <summary>
		/// The body of this notification is cast straight to bool.
		/// </summary>
		public new const string UPDATEISSHOWBTNBACK = NAME + "updateisshowbtnback";
		public new const string DEALCALLBACK = NAME + "dealcallback";

		public event Action loadFinish;
		public event Action<bool> finish;

		public ChangeNameMediator() : base (NAME)
		{
		}

        public override void OnRegister()
        {

            base.OnRegister();
        }
     
        public override void Init()
        {
			ViewComponent = new ChangeNameView(AssetsManager.Instance.GetUIAsset(UILib.ChangeName));
			ViewComponent.loadFinish += LoadFinish;
			ViewComponent.exit += Exit;
			ViewComponent.clickBtnRandom += ClickBtnRandom;
            ViewComponent.finish += Finish;
			ViewComponent.Show();
            base.Init();
		}


		public override void OnRemove()
		{
			ViewComponent.loadFinish -= LoadFinish;
			ViewComponent.exit -= Exit;
            ViewComponent.finish -= Finish;
			base.OnRemove ();
		}

		protected override void LoadFinish()
		{
			if (loadFinish != null)
			{
				loadFinish();
			}
			base.LoadFinish();
		}

		public override IList<string> ListNotificationInterests ()
		{
			List<string> arr = new List<string> ();
			arr.Add (SHOW);
			arr.Add (LOAD);
			arr.Add (CLOSE);
			arr.Add (HIDE);
			arr.Add (DESTROY);
			arr.Add (DEALCALLBACK);
			arr.Add(UPDATEISSHOWBTNBACK);

			return arr;
		}
		/// <summary>
		/// Position of the next suggestion in ChangeNameProxy.lPlayerRandomName; reset on SHOW and
		/// in DestoryUI.
		/// </summary>
		int index = 0;

		public override void HandleNotification (INotification notification)
		{
			// While waiting, a SHOW with no view yet starts Init so loading begins, and every
			// notification, that SHOW included, is queued rather than handled.
			if (waiting)
			{
				if (notification.Name.Equals(SHOW) && ViewComponent == null)
				{
					Init();
				}
				Enqueue(notification);
			}
			else
			{
				switch (notification.Name)
				{
					case LOAD :
						Init();
						break;
					case SHOW:
                        // Restarts suggestions at the first name and fills one in as soon as the
                        // view is shown.
                        index = 0;
                        ViewComponent.Show();
                        if (ViewComponent != null)
                        {
                            ClickBtnRandom(null);
                        }
						break;
					case CLOSE:
                        
						break;

					case HIDE:
                        Exit(true);
						break;

                    case UPDATEISSHOWBTNBACK: //打开窗体之前判断btnBack的显示状态
                        ViewComponent.UpDateIsShowbtnBack((bool)notification.Body);
                        break;
                    case DESTROY:
                        DestoryUI();
						break;

                    case DEALCALLBACK:
                        DealCallBack(notification.Body as string);
                        break;
				}
			}
		}

        /// <summary>
        /// Expects "status,text": "0,reason" shows reason in a failure alert, and "1,NewName" shows
        /// success and saves NewName as the account name. Both branches read str[1], so the message
        /// needs a comma; other statuses are ignored.
        /// </summary>
        private void DealCallBack(string msg)
        {
            if (!string.IsNullOrEmpty(msg))
            {
                string[] str = msg.Split(',');
                if (str[0] == "0")
                {   //改名失败
                    SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), str[1], CallbackFail));
                }
                else if (str[0] == "1")
                {   //改名成功
                    SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("200100"), Callback));
                    PlayerProxy playerProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
                    Player player = playerProxy.MyInfo;
                    player.IsChangeName = false;

                    AccountProxy _accountProxy = GameFacade.Instance.RetrieveProxy("AccountProxy") as AccountProxy;
                    LoginData _lastLoginData = _accountProxy.LoginData;//获取登录缓存信息                 
                    // The entry under the previous username is removed before the account under
                    // the new name is saved, so the stored list does not keep both names.
                    _accountProxy.Accounts.Remove(_lastLoginData.username);

                    // The stored password is passed as the second argument, and the logged-in
                    // user's MD5 password as the third.
                    Account newaccount = new Account(str[1], _lastLoginData.userpsw, PeldaVio.GameHall.XDataMessage.m_GameClient.GetMyMd5UserPsw());
                    SendNotification("save player information", newaccount);

                    SendNotification("update role info");
                }
            }
        }

        private void Callback()
        {
            DestoryUI();
        }
        /// <summary>
        /// Unlike DestoryUI it does not raise finish, and it asks for the dialog to be opened
        /// again.
        /// </summary>
        private void CallbackFail()
        {
            UIMask.Instance.UnLock(NAME);
            ViewComponent.Destroy();
            ViewComponent = null;
            SendNotification("open change name");
        }

		public ChangeNameView ViewComponent
		{
			get
			{
				return (ChangeNameView)m_viewComponent;
			}
			set
			{
				m_viewComponent = value;
			}
		}
		
		private void Exit(bool success)
		{
            DestoryUI();
		}

        private void DestoryUI()
        {
            UIMask.Instance.UnLock(NAME);
            if (finish != null)
            {
                finish(true);
                // Cleared after one call, so each listener is told once.
                finish = null;
            }
            ViewComponent.Destroy();
            ViewComponent = null;
            index = 0;
        }

        private void Finish(string name)
        {
            
            SendNotification("change name", name);
        }

		/// <summary>
		/// Wraps round the list: with three names, successive calls show entries 0, 1, 2, then 0
		/// again; an empty list leaves the field unchanged.
		/// </summary>
		private void ClickBtnRandom(GameObject go)
        {
            ChangeNameProxy cproxy = Facade.RetrieveProxy(ChangeNameProxy.NAME) as ChangeNameProxy;
            if (cproxy.lPlayerRandomName.Count > 0)
            {
                if (index >=cproxy.lPlayerRandomName.Count)
                {
                    index = 0;
                }
                ViewComponent.ChangeRanName(cproxy.lPlayerRandomName[index]);
                index++;
            }
		}

        static Dictionary<string, int> pc;
	}
}
