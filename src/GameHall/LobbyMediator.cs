/*
 * Drives the lobby screen. Init builds a LobbyView from the lobby UI asset, subscribes to its
 * loadFinish and function events and shows it. HandleNotification queues notifications while the
 * base is waiting; otherwise it maps each subscribed notification to a call on the view or to
 * further notifications. Function translates button names raised by the view into notifications
 * for other mediators. Tip counts travel in a loop: SendPupMsgCount asks the support server,
 * OnPupMsgCount parses the reply and broadcasts GETPUPMSGCOUNT, and that notification comes back
 * here to refresh the view. DESTROY tears the view down and clears the reference, so a later SHOW
 * during waiting rebuilds it.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using System.Collections.Generic;
using PeldaVio;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using GameHall;

namespace GameHall
{
    public class LobbyMediator : MediatorBase
    {


        #region    --consts-  
        public new const string NAME = "LobbyMediator";
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public new const string CLOSE = NAME + "close";
		public new const string HIDE = NAME + "hide";
        public const string UPDATE_ROLE_INFO = NAME + "update role info";
		public const string SHOW_BACKGROUND = NAME + "show background";
        public const string TOPMENU_ACTIVE = NAME + "top menu active";
        public const string TOPMENU_ACTIVE1 = NAME + "top menu active1";
        public new const string DESTROY = NAME + "destroy";
        public const string GETPUPMSGCOUNT = NAME + "getpupmsgcount";
        public const string SENDPUPMSGCOUNT = NAME + "sendpupmsgcount";
        public const string UPDATELOBBYBTN = NAME + "updatelobbybtn";
        public const string UPDATEPHONEBILLMATCHBTN = NAME + "updatephonebillmatchbtn";
        public const string UPDATEPHONEBILLMATCH = NAME + "updatephonebillmatch";
        public const string SETBTNSTARTSHOW = NAME + "SetBtnStartShow";
        public const string SETBTNSTARTHIDE = NAME + "SetBtnStartHide";

        public const string SETTICKETTASKSHOW = NAME + "SetTicketTaskShow";
        public const string SETTICKETTASKHIDE = NAME + "SetTicketTaskHide";
        public const string SETMAJHONGHELPSHOW = NAME + "SetMajhongHeloShow";
        public const string SETMAJHONGHELPHIDE = NAME + "SetMajhongHeloHide";

        public const string SHOWCENTER = NAME + "ShowCenter";
        public const string SHOWMALLTIPS = NAME + "ShowMallTips";
        public const string SHOWAWARDTIPS = NAME + "ShowAwardTips";
        public const string ACTIVE = NAME + "Active";
        public const string CLOSESHAREPAGE = NAME + "CloseSharePage";
        public const string CLEARTIPS = NAME + "ClearTips";
        public const string SETTIPSTIMEHIDE = NAME + "SetTipsTimeHide";

		#endregion

		public LobbyMediator() : base(NAME)
		{
		}
		/// <summary>
		/// Raised from LoadFinish before the base LoadFinish runs, so outside listeners hear about
		/// completion first.
		/// </summary>
		public event System.Action loadFinish;
		
        public override void OnRegister()
        {
            base.OnRegister();
            
        }
		
		#region    --property-
        /// <summary>
        /// Typed access to the base m_viewComponent. The getter casts, so a stored object of
        /// another type throws.
        /// </summary>
        public LobbyView ViewComponent
        {
            set
            {

                base.m_viewComponent = value;
            }
            get
            {
                return (LobbyView)this.m_viewComponent;
            }
        }
        #endregion


        public override void Init()
        {
            ViewComponent = new LobbyView(AssetsManager.Instance.GetUIAsset(UILib.Lobby));
            ViewComponent.loadFinish += this.LoadFinish;
            ViewComponent.function += this.Function;
            ViewComponent.Show();
            base.Init();
        }

        /// <summary>
        /// Both view events are detached here, which expects ViewComponent to still be set at
        /// removal time.
        /// </summary>
        public override void OnRemove()
        {
            ViewComponent.loadFinish -= this.LoadFinish;
            ViewComponent.function -= this.Function;
            base.OnRemove();
        }
        protected override void LoadFinish()
        {

            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
        }
		#region    --PureMvc api-
        public override IList<string> ListNotificationInterests()
        {
			var list = new List<string>();

			list.Add(SHOW);
			list.Add(LOAD);
			list.Add(CLOSE);
			list.Add(HIDE);
            list.Add(UPDATE_ROLE_INFO);
            list.Add(SHOW_BACKGROUND);
            list.Add(TOPMENU_ACTIVE);
            list.Add(TOPMENU_ACTIVE1);
            list.Add(DESTROY);
            list.Add(SENDPUPMSGCOUNT);
            list.Add(GETPUPMSGCOUNT);
            list.Add(UPDATELOBBYBTN);
            list.Add(UPDATEPHONEBILLMATCHBTN);
            list.Add(UPDATEPHONEBILLMATCH);
            list.Add(SETBTNSTARTSHOW);
            list.Add(SETBTNSTARTHIDE);
            list.Add(SETTICKETTASKSHOW);
            list.Add(SETTICKETTASKHIDE);
            list.Add(SETMAJHONGHELPSHOW);
            list.Add(SETMAJHONGHELPHIDE);
            list.Add(ACTIVE);
            list.Add(SHOWMALLTIPS);
            list.Add(SHOWAWARDTIPS);
            list.Add(SHOWCENTER);
            list.Add(CLOSESHAREPAGE);
            list.Add(CLEARTIPS);
            list.Add(SETTIPSTIMEHIDE);
			return list;
        }

        public override void HandleNotification(INotification notification)
        {
            // During waiting only a SHOW with no view acts at once, by calling Init; every
            // notification, that SHOW included, is still passed to Enqueue.
            if (waiting)//等待中
            {
                if (notification.Name.Equals(SHOW) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }

            switch (notification.Name)
            {
                case LOAD:
				    Init();
                    break;
                case SHOW:
                    // The steps run in order: show the UI and top bar, notify the game-config and
                    // room listeners, release the "back lobby" loading screen and mask, then
                    // request role info and tip counts and hide the ticket task.
                    ViewComponent.ShowUI();
					ViewComponent.TopActive(true);
					SendNotification("gameconfig");
					SendNotification("RoomMediatorshow");
					UILoading.Instance.Hide("back lobby");
                    UIMask.Instance.UnLock("back lobby");

                    // This plain string differs from the prefixed UPDATE_ROLE_INFO constant, so it
                    // does not reach this mediator's own UPDATE_ROLE_INFO case.
                    SendNotification("update role info");

                    SendPupMsgCount();

                    // Sent through the facade to this mediator's own SETTICKETTASKHIDE case.
                    SendNotification(SETTICKETTASKHIDE);

                    break;
                case CLOSE:
                    break;
                case HIDE: ViewComponent.Hide(); break;
                case UPDATE_ROLE_INFO:
                    if (ViewComponent != null)
                    {

                        // The proxy is looked up by name; the as cast yields null if it is not a
                        // PlayerProxy.
                        PlayerProxy player = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
                        ViewComponent.UpdateRoleInfo(player.MyInfo);
                    }
                    break;

                case SHOW_BACKGROUND:
                    break;

                case TOPMENU_ACTIVE:
                    // The body must be a boxed bool, because unboxing null or any other type
                    // throws. The same holds for TOPMENU_ACTIVE1, UPDATELOBBYBTN, ACTIVE and
                    // SHOWMALLTIPS.
                    bool t = (bool)notification.Body;
                    ViewComponent.TopActive(t);
                    break;

                case TOPMENU_ACTIVE1:
                    bool f = (bool)notification.Body;
                    ViewComponent.TopMenuActive(f);
                    break;
                case DESTROY:
                    if (ViewComponent != null)
                    {
                        // The view's update hook is removed before Destroy. The reference is then
                        // cleared so that a later SHOW during waiting triggers Init.
                        ViewComponent.DectroyUpdateEvent();
                        ViewComponent.Destroy();
                        ViewComponent = null;
                    }
                    break;

                // The body is the five-entry list built by OnPupMsgCount or by CLEARTIPS.
                case GETPUPMSGCOUNT: ViewComponent.RefreshPupMsgCount((List<string>)notification.Body); break;

                case SENDPUPMSGCOUNT:
                    SendPupMsgCount();
                    break;
                case UPDATELOBBYBTN:
                    UpdateLobbyBtn((bool)notification.Body);
                    break;
                case UPDATEPHONEBILLMATCHBTN:
                    break;
                case UPDATEPHONEBILLMATCH:
                    if (ViewComponent!=null)
                    {
                        ViewComponent.UpdatePhoneBillMatch((Recharge_Match_Task)notification.Body);
                    }
                    break;
                case SETBTNSTARTHIDE:
                    ViewComponent.SetBtnStartHide();
                    break;
                case SETBTNSTARTSHOW:
                    ViewComponent.SetBtnStartShow();
                    break;
                case SETTICKETTASKSHOW:
                    ViewComponent.SetTicketTaskShow();
                    break;
                case SETTICKETTASKHIDE:
                    ViewComponent.SetTicketTaskHide();
                    break;
                case SETMAJHONGHELPSHOW:
                    ViewComponent.SetMajhongShow();
                    break;
                case SETMAJHONGHELPHIDE:
                    ViewComponent.SetMajhongHide();
                    break;
                case ACTIVE:
                    ViewComponent.Active((bool)notification.Body);
                    break;
                case SHOWCENTER:
                    ViewComponent.ShowCenterPanelEvent();
                    break;
                case SHOWMALLTIPS:
                    // The view method returns an enumerator, which is run as a coroutine on
                    // Main.instance.
                    Main.instance.StartCoroutine(ViewComponent.SetReceiveTips((bool)notification.Body));
                    break;
                case SHOWAWARDTIPS:
                    Main.instance.StartCoroutine(ViewComponent.SetAwradTips());
                    break;
                case CLOSESHAREPAGE:
                    // Closes the share page and also collapses the center panel.
                    ViewComponent.CloseSharePage(null);
                    ViewComponent.ShowCenterPanel(false);
                    break;

                case CLEARTIPS:
                    // Five "0" entries match the shape of the list OnPupMsgCount produces, so this
                    // resets every tip count through the same view method.
                    List<string> parameter = new List<string>(5);//签到任务系统商城任务好友系统0商城1有红点
                    for (int i = 0; i < 5; ++i)
                    {
                        parameter.Add("0");
                    }
                    ViewComponent.RefreshPupMsgCount(parameter);
                    break;
                case SETTIPSTIMEHIDE:
                    ViewComponent.SetTipsTimeHide();
                    break;

                default: break;
            }
        }

        #endregion
        #region  --   Funtion Buttom--
        private void SendPupMsgCount()
        {
            // The request carries a null payload; the reply arrives later through OnPupMsgCount.
            SupportConnect.SendToSupportServer(DataCommand.CD_CLIENT_TO_YY_TIPS_REQUEST, null, OnPupMsgCount);
        }

        public void OnPupMsgCount(char result, string msg)
        {
            // The reply must have result '1' and a comma after index 0. Only the first five
            // comma-separated fields are used, so "2,0,1,0,3" gives five entries, and a reply with
            // fewer than five fields makes the loop throw.
            if (result == '1' && msg.LastIndexOf(',') > 0)
            {
                string[] numstr = msg.Split(',');
                List<string> listNum = new List<string>(5);//签到任务系统商城任务好友系统
                for (int i = 0; i < 5; i++)
                {
                    listNum.Add(numstr[i]);
                }
                // Broadcast through GameFacade, so it reaches this mediator's GETPUPMSGCOUNT case
                // as well as any other listener.
                GameFacade.Instance.SendNotification(GETPUPMSGCOUNT, listNum);
            }
        }
	    

     
       /// <summary>
       /// Receives button names from the view's function event. Names with empty cases, such as
       /// "normal" and "receive_reward", and any unlisted name do nothing.
       /// </summary>
       void Function(string name)
       {
           switch (name)
           {
               case "btn_msg": SendNotification("open msg");
                   break;
               case "btn_flicking": 
                   SendNotification("open android scaner");   
                   break;
               case "btn_gift": 
                   SendNotification("open gift"); 
                   break;
              case "btn_gold":  SendNotification("opengetaward");
                  break;
               case "btn_change":
                   SendNotification("open setting");
                   ViewComponent.ShowCenterPanel(false);
                   break;
               case "btn_user":
                   // "btn_user" sends body "1" while "bg_photo" sends "0", so the receiver can
                   // tell which control opened the user info.
                   SendNotification("open user info", "1");
                   ViewComponent.ShowCenterPanel(false);
                   break;
               case "btn_sound":
                   SendNotification("open set voice");
                   ViewComponent.ShowCenterPanel(false);
                   break;
               case "btn_bug":
               case "qa_btn":
                   // The flag sent with "open bug" reflects whether the tip under btn_bug is
                   // currently active in the hierarchy; "qa_btn" shares this path.
                   if (ViewComponent._center.Find("Panel/menu/btn_bug/tip").gameObject.activeInHierarchy)
                   {
                       SendNotification("open bug", true);
                   }
                   else
                   {
                       SendNotification("open bug", false);
                   }
                   ViewComponent.ShowCenterPanel(false);
                   break;
               case "btn_add": SendNotification("add gold"); 
                   break;
               case "btn_thelp": SendNotification("task help"); 
                   break;
               case "btn_start": SendNotification("quick start waiting");
                   break;
               case "return_reward": SendNotification("userrecall");
                   break;
			   case "receive_reward":

				   break;
               case "share_award": SendNotification("show share get award");
                   break;
               case "btn_bag": SendNotification("open bag"); 
                   break;
               // The store is opened with body -1.
               case "btn_store": SendNotification("open store", -1);
                   break;
               case "btn_task": SendNotification("open task");
                   break;
               case "btn_ticket": SendNotification("open ticket");
                   break;
               case "btn_set": ViewComponent.ShowCenterPanel(true);
                   break;
               case "normal":
                   break;
               case "race":
                   break;
               case "level":
                   break;
               case "friend":
                   break;
               case "game":                
                   break;
               case "littlegame":
                   break;
               case "bg_photo":
                   SendNotification("open user info", "0");
                   break;
               case "relief":
                   SendNotification("AlertMediatorsend to server showjiujijinalert");
                   break;
               case "btn_help"://常见帮助
                   SendNotification("open help");
                   break;
               case "btn_mahjong":
                   SendNotification("open help");
                   break;
			    case "btn_invitation":
                   SendNotification("openphonebillmatch");
                   break;
			   case "close": ViewComponent.ShowCenterPanel(false); break;
               case "share_close": ViewComponent.CloseSharePage(null); break;
               case "share_btn": ViewComponent.ShowSharePage();
                   break;
               case "BK":
                   ViewComponent.ShowCenterPanel(false);
                   break;
               case "share_circle":
                   // The share data is built from text IDs, the URL of one server-config entry and
                   // the view's share icon; "share_friend" uses a different title ID with the same
                   // URL and icon.
                   SendNotification("opensharecodetocircle",
                   new ShareWxData(TextManager.Instance.GetByID("130089"), AssetsManager.Instance.SvrConfig[100100014u].url, TextManager.Instance.GetByID("130087")
                   , ViewComponent.GetShareIcon()));
                   break;
               case "share_friend":
                   SendNotification("opensharecodetofriend",
                   new ShareWxData(TextManager.Instance.GetByID("130086"), AssetsManager.Instance.SvrConfig[100100014u].url, TextManager.Instance.GetByID("130087")
                   , ViewComponent.GetShareIcon()));
                   break;

               case "btnFlush":
                   // Asks StoreProxy to refresh, then updates the flush button with false.
                   FlushBeanInStore();
                   ViewComponent.UpDateFlushBtnView(false);
                   break;

               default:
                   break;
           }
       }

		private void UpdateLobbyBtn(bool show)
		{
			// The null guard lets UPDATELOBBYBTN arrive after DESTROY without throwing.
			if (ViewComponent!=null)
			{
				ViewComponent.UpdateReliefBtn(show);
			}			
		}
        private void FlushBeanInStore()
        {
            // Looked up by name with as, so a missing or mistyped proxy leaves storeProxy null
            // before the call.
            StoreProxy storeProxy = GameFacade.Instance.RetrieveProxy("StoreProxy") as StoreProxy;
            storeProxy.flushPlayerDou();
        }
        
        #endregion
    }
}
