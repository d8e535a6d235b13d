/*
 * Drives the hall's alert dialogs as a PureMVC mediator: it subscribes to the notification names
 * declared below and routes each one in HandleNotification, either to the AlertView it builds in
 * Init or, while that view is still loading, to a prebuilt fallback dialog held on Main.instance.
 * State shared across calls is held in UIMask lock keys, InputMng pause keys (mostly NAME), the
 * AlertProxy event queue that ShowLobbyMessageByType and ToScore read with Peek, and the
 * dealFinish delegate. Almost every path that closes a dialog ends in Callback, which fires
 * dealFinish and restarts input. Other mediators' finish events are also wired to Callback, so
 * finishing a screen they open reports back the same way. Init must have run before any branch
 * that uses ViewComponent without a null check.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using PureMVC.Patterns;
using PureMVC.Interfaces;
using PeldaVio.GameHall;
using PeldaVio.Comm;


namespace GameHall
{
	/// <summary>
	/// Registered with the facade under NAME. Its view events and facade notifications both come
	/// back into this one instance.
	/// </summary>
	public class AlertMediator : MediatorBase
	{
		/// <summary>
		/// Hides the base NAME. Most notification names below are NAME plus a suffix, for example
		/// SHOW is "AlertMediatorshow", so only this mediator's handlers match them.
		/// </summary>
		public new const string NAME = "AlertMediator";

		/// <summary>
		/// Each constant is a notification name. Only the names added in ListNotificationInterests
		/// ever reach HandleNotification.
		/// </summary>
		public const string LOAD = NAME + "load";
		public const string SHOW = NAME + "show";
		public const string CLOSE = NAME + "close";
		public const string DESTROY = NAME + "destroy";
		public const string DEALLOBBYMESSAGE = NAME + "deallobbymessage";
		public const string SHOW_MESSAGE = NAME + "show message";
		public const string SHOW_MESSAGE_MIDDLE = NAME + "show_message_middle";
		public const string SHOW_MESSAGE_PUBLIC = NAME + "show_message_public";
		public const string OPERATEFINISH = NAME + "operate finish";
		public const string DEALFINISHCALLBACK = NAME + "dealfinishcallback";
		public const string SHOWJIUJIJINALERT = NAME + "showjiujijinalert";
		public const string SENDTOSERVERSHOWJIUJIJINALERT = NAME + "send to server showjiujijinalert";
		public const string SHOWAUTOTWEENALERT = NAME + "showautotweenalert";
		public const string SHOWMANUALTWEENALERT = NAME + "showmanualtweenalert";
		public const string HIDEAUTOTWEENALERT = NAME + "hideautotweenalert";
		public const string HIDECURAUTOTWEENALER = NAME + "hidecurautotweenaler";
		public const string PLAYGETCRABEFFECT = NAME + "playgetcrabeffect";
		public const string HIDEGETCRABEFFECT = NAME + "hidegetcrabeffect";
		public const string EXITALERT = NAME + "exitalert";
		public const string EXITALLALERT = NAME + "exitallalert";
		/// <summary>
		/// These three lack the NAME prefix. They are also used as UIMask lock keys, so the lock
		/// taken for a settlement result is released by the same raw string in BtnSubmit,
		/// CloseMatchResult and ClosePreGameResult.
		/// </summary>
		public const string SHOWSETTLEMENTRESULT = "showsettlementresult";
		public const string SHOWMATCHSETTLEMENTRESULT = "showmatchsettlementresult";
		public const string CLOSEPREGAMERESULT = "closepregameresult";


		/// <summary>
		/// SHOWOLDUSERBACK is not subscribed. It serves only as a UIMask lock key, set in the
		/// UserRecallActiveEnd case and released by the SHOWOLDUSERBACKAWARD case or
		/// CloseOldUserBack. SHOWNOVICEPACKSCARBS also doubles as an InputMng pause key.
		/// </summary>
		public const string SHOWNOVICEPACKSCARBS = "show novice packs carbs";
		public const string SHOWOLDUSERBACK = "show old user back";
		public const string SHOWOLDUSERBACKAWARD = "show old user back award";
		public const string CANCLEOLDUSERBACKINPUT = "cancle old user back input";
		public const string SHOWSHAREGETAWARD = NAME + "show share get award";
		public const string SHOWSHAREAWARD = NAME + "show share award";

        public const string GETJIUJIJIN = NAME + "getjiujijin";
		public const string CONNECTFAIL = NAME + "connectfail";
		public const string LOGINHALL_FAIL = NAME + "loginhall_fail";
		public const string HALL_ROOM_LOGOUT = NAME+"HALL_ROOM_LOGOUT";
		public const string LOGINROOM_FAIL = NAME + "loginroom_fail";
		public const string NEWVERSION_NOTIFY = NAME + "newversion_notify";
		public const string NEWVERSION_UPDATE = NAME + "newversion_update";

		/// <summary>
		/// Raised from LoadFinish before the base class runs its own load handling.
		/// </summary>
		public event Action loadFinish;
		/// <summary>
		/// Invoked with the flag on every Callback. It is not cleared after firing, so it runs
		/// again on each later Callback until someone reassigns it.
		/// </summary>
		public DealFinishCallBack dealFinish;
		/// <summary>
		/// These three hold the current handlers of the fallback dialog's center, left and right
		/// buttons. InitPreAlertView sets each one to null before adding, so only the latest
		/// AlertInfo's handler runs.
		/// </summary>
		private Action cancerClick;
		private Action leftClick;
		private Action rightClick;
        /// <summary>
        /// Handed to InputMng for the fallback dialog's exit button in InitPreAlertView.
        /// </summary>
        public Action<GameObject> exitAlert;
		private string _licenseText = string.Empty;
		/// <summary>
		/// Filled from fields 2 and 3 of the SHOWNOVICEPACKSCARBS body. PlayCarbAnimationComplete
		/// consumes them and resets both to empty.
		/// </summary>
		string novicePacksPicName = string.Empty;
		string novicePacksVersion = string.Empty;
		/// <summary>
		/// Set by SubmitOldUserBack and read later by SubmitOldUserBackConfirm once the player
		/// confirms.
		/// </summary>
		string oldUser_userName = string.Empty;

		static Dictionary<string, int> nq;


		/// <summary>
		/// 回调
		/// </summary>
		/// <param name="flag"> 是否确定</param>
		public delegate void DealFinishCallBack (bool flag);

		/// <summary>
		/// Passes NAME so the facade can find this mediator by that key.
		/// </summary>
		public AlertMediator ()
			: base (NAME)
		{
		}


		/// <summary>
		/// Builds the AlertView, wires every view event to a handler here, shows it, then lets the
		/// base class finish. HandleNotification calls this for SHOW or LOAD while ViewComponent is
		/// still null.
		/// </summary>
		public override void Init()
		{
			UIAsset asset = AssetsManager.Instance.GetUIAsset(UILib.Alert);
			// When AssetsManager has no entry for UILib.Alert, a UIAsset is built by hand with a
			// path under Entry.getpath, so the view can still load.
			if (asset == null)
				asset = new UIAsset(50000003, "alert", Entry.getpath + "/ui/alert", -1);

			ViewComponent = new AlertView(asset);

			ViewComponent.loadFinish += LoadFinish;
			// Removing before adding keeps ExitAlert from being attached twice to exitAlert if
			// Init runs again.
			ViewComponent.exitAlert -= ExitAlert;
			ViewComponent.exitAlert += ExitAlert;
			ViewComponent.btnMore += BtnMore;
			ViewComponent.btnCzForSelt += BtnCzForSelt;
			ViewComponent.exitLoginRoomFailAlert += ExitLoginRoomFailAlert;
			ViewComponent.onSubmitBtnInVoteAlert += OnSubmitBtnInVoteAlert;
			ViewComponent.getJIujijin += GetJiuJiJin;

			ViewComponent.BtnSubmit += BtnSubmit;
			ViewComponent.CloseMatchResult += CloseMatchResult;
			ViewComponent.CancleSettlementLock += CancleSettlementLock;

			ViewComponent.getAwardCallBack += GetAwardCallBack;
			ViewComponent.closeDescriptionCallBack += CloseAwardDescription;

			ViewComponent.closeOldUserBack += CloseOldUserBack;
			ViewComponent.submitOldUserBack += SubmitOldUserBack;
			ViewComponent.nobeanToSetMoble += NobeanToSetMoble;
			ViewComponent.submitShareGetAward += ShareToFrientCircle;
			// The view is shown before base.Init, so the base class sees a view that has already
			// started showing.
			ViewComponent.Show();
			base.Init ();
		}

		/// <summary>
		/// Detaches the handlers attached in Init so the view no longer calls into a removed
		/// mediator. Removing a delegate that is not attached has no effect in C#.
		/// </summary>
		public override void OnRemove()
		{
			ViewComponent.loadFinish -= LoadFinish;
			ViewComponent.exitAlert -= ExitAlert;
			ViewComponent.btnMore -= BtnMore;
			ViewComponent.btnCzForSelt -= BtnCzForSelt;
			ViewComponent.exitLoginRoomFailAlert -= ExitLoginRoomFailAlert;
			ViewComponent.onSubmitBtnInVoteAlert -= OnSubmitBtnInVoteAlert;
			ViewComponent.getJIujijin -= GetJiuJiJin;

			ViewComponent.loadFinish -= LoadFinish;
			ViewComponent.BtnSubmit -= BtnSubmit;
			ViewComponent.CloseMatchResult -= CloseMatchResult;
			ViewComponent.CancleSettlementLock -= CancleSettlementLock;

			ViewComponent.getAwardCallBack -= GetAwardCallBack;
			ViewComponent.closeDescriptionCallBack -= CloseAwardDescription;

			ViewComponent.closeOldUserBack -= CloseOldUserBack;
			ViewComponent.submitOldUserBack -= SubmitOldUserBack;
			ViewComponent.nobeanToSetMoble -= NobeanToSetMoble;
			ViewComponent.submitShareGetAward -= ShareToFrientCircle;

            base.OnRemove();
		}



        /// <summary>
        /// Handles the close button of the AlertView's dialogs. It hides the button's parent panel
        /// and releases the mask lock chosen by that panel's name. For example, a button under
        /// "middlealert" releases "AlertMediatorSHOW_MESSAGE_MIDDLE". These keys are NAME plus
        /// literal upper-case text, so they differ from the values of the SHOW_MESSAGE constants
        /// ("AlertMediatorshow message"); whatever takes those locks must use the same literal
        /// form.
        /// </summary>
        private void ExitAlert(GameObject go)  
        {
            go.transform.parent.gameObject.SetActive(false);
             
            if (go.transform.parent.name == "type0")
            {
                UIMask.Instance.UnLock(AlertMediator.NAME + "SHOW_MESSAGE");
            }
            else if(go.transform.parent.name == "middlealert")
            {
                UIMask.Instance.UnLock(AlertMediator.NAME + "SHOW_MESSAGE_MIDDLE");
            }
            else if (go.transform.parent.name == "base")
            {
                UIMask.Instance.UnLock(AlertMediator.NAME + "SHOW_MESSAGE_PUBLIC");
            }
            else
            {
                UIMask.Instance.UnLock(NAME);
            }
            // CloseAlert also releases the NAME lock, restarts input and calls Callback(true), so
            // every branch above ends with the plain NAME lock released.
            CloseAlert();
        }

        /// <summary>
        /// Adapts ToScore to the GameObject-taking signature used by button callbacks.
        /// </summary>
        private void ToGoToScore(GameObject go)
        {
            ToScore();
        }


        /// <summary>
        /// The public loadFinish subscribers run first, then the base class's load-complete
        /// handling.
        /// </summary>
        protected override void LoadFinish()
        {
            if (loadFinish != null)
                loadFinish();
            base.LoadFinish();
        }

		/// <summary>
		/// A cast over the base field m_viewComponent. A null field gives null, which the guarded
		/// cases below check for; a field holding another type would throw InvalidCastException.
		/// </summary>
		public AlertView ViewComponent
		{
			get
			{
				return (AlertView)m_viewComponent;
			}
			set
			{
				m_viewComponent = value;
			}
		}

		/// <summary>
		/// Builds a new list on each call. A name declared above but left out here, such as
		/// SHOWOLDUSERBACK, is never delivered to HandleNotification.
		/// </summary>
		public override IList<string> ListNotificationInterests ()
		{
			IList<string> notificationList = new List<string> ();
			notificationList.Add (SHOW);
			notificationList.Add (LOAD);
			notificationList.Add (CLOSE);
			notificationList.Add (DESTROY);
			notificationList.Add (SHOW_MESSAGE);
			notificationList.Add (DEALLOBBYMESSAGE);
			notificationList.Add (SHOW_MESSAGE_PUBLIC);
			notificationList.Add (OPERATEFINISH);
			notificationList.Add (DEALFINISHCALLBACK);
            notificationList.Add(SHOWJIUJIJINALERT);
			notificationList.Add (SENDTOSERVERSHOWJIUJIJINALERT);
			notificationList.Add (SHOWAUTOTWEENALERT);
            notificationList.Add(HIDEAUTOTWEENALERT);
            notificationList.Add(SHOWMANUALTWEENALERT);
			notificationList.Add (PLAYGETCRABEFFECT);
			notificationList.Add (HIDEGETCRABEFFECT);
			notificationList.Add (EXITALERT);
			notificationList.Add (EXITALLALERT);
			notificationList.Add (SHOWSETTLEMENTRESULT);
			notificationList.Add (SHOWMATCHSETTLEMENTRESULT);
			notificationList.Add (CLOSEPREGAMERESULT);
            notificationList.Add(HIDECURAUTOTWEENALER);
			notificationList.Add (SHOWNOVICEPACKSCARBS);
			notificationList.Add (SHOWOLDUSERBACKAWARD);
			notificationList.Add (CANCLEOLDUSERBACKINPUT);
			notificationList.Add (GETJIUJIJIN);
			notificationList.Add (SHOWSHAREGETAWARD);
			notificationList.Add (SHOWSHAREAWARD);
			notificationList.Add (SHOW_MESSAGE_MIDDLE);
			notificationList.Add (CONNECTFAIL);
			notificationList.Add (HALL_ROOM_LOGOUT);
			notificationList.Add (LOGINHALL_FAIL);
			notificationList.Add (LOGINROOM_FAIL);
			notificationList.Add (NEWVERSION_NOTIFY);
			notificationList.Add (NEWVERSION_UPDATE);
			return notificationList;
		}

		/// <summary>
		/// Two-phase dispatch. While the base class reports waiting or isLoading, notifications are
		/// deferred; otherwise they go through the switch. Cases that call ViewComponent without a
		/// null check rely on Init having completed.
		/// </summary>
		public override void HandleNotification (PureMVC.Interfaces.INotification notification)
		{
			if (waiting || isLoading)
			{
				// The first SHOW or LOAD that arrives before a view exists starts building it.
				// That notification is still queued below.
				if ((notification.Name.Equals(SHOW) || notification.Name.Equals(LOAD)) && ViewComponent == null)
				{
					Init();
				}

				// Every deferred name except SHOW_MESSAGE goes into the base class queue via
				// Enqueue. SHOW_MESSAGE cannot wait, so it is drawn at once on the fallback dialog
				// instead of the loading AlertView.
				if(!notification.Name.Equals(SHOW_MESSAGE))
				{
                	Enqueue(notification);
				}
				else
				{
					InitPreAlertView (notification);
				}

				return;
			}

			// Runs only for notifications handled now. One that is deferred above does not stop
			// the timeout check when it arrives.
			Main.instance.StopTimeOutCheck(); //点击其他的菜单都取消超时检查
            switch (notification.Name)
            {
                case LOAD:
                    ViewComponent.Show();
                    break;
                case SHOW:
                    ViewComponent.Show();
					
                    break;
                // Releases the generic NAME lock along with hiding the view, so a caller that
                // locked under NAME is unblocked.
                case CLOSE:
                    ViewComponent.Hide();
                    UIMask.Instance.UnLock(NAME);
                    break;
                // Subscribed, but no action is taken for it.
                case DESTROY:
                    break;

                case SHOW_MESSAGE:
				 
					// The as cast passes null on when the body is not an AlertInfo. What happens
					// next is up to ShowBaseMsg.
					AlertInfo a1 =notification.Body as AlertInfo;
					ViewComponent.ShowBaseMsg(a1);

                    break;

				// Shows whatever event sits at the head of AlertProxy's queue. See
				// ShowLobbyMessageByType.
				case DEALLOBBYMESSAGE:
					ShowLobbyMessageByType();
					break;

				case SHOW_MESSAGE_PUBLIC:
					if(ViewComponent != null)
					{
						ViewComponent.ShowMsg(notification.Body as AlertInfo);
					}
                    break;
				case SHOW_MESSAGE_MIDDLE:
					if(ViewComponent != null)
					{
						ViewComponent.ShowMsgMiddle(notification.Body as AlertInfo);
					}
					break;
				
                // Lets other code finish the current alert flow without a click: dealFinish runs
                // with true and input restarts.
                case DEALFINISHCALLBACK:
                    Callback(true);
                    break;
                case SHOWJIUJIJINALERT:
                    ShowJiuJiJinAlert();
                    break;
				case SENDTOSERVERSHOWJIUJIJINALERT:
					SendToServerForJiuJiJinAlert();
					break;
				case SHOWAUTOTWEENALERT:
					if (ViewComponent != null)
					{
						ViewComponent.ShowAutoTweenAlert();
					}
					break;
                case HIDEAUTOTWEENALERT:
                    if (ViewComponent != null)
                    {
                        ViewComponent.HideAutoTweenAlertImmediate();
                    }
                    break;
				case SHOWMANUALTWEENALERT:
					if (ViewComponent != null)
					{
						// Direct cast: a body of another type throws InvalidCastException here,
						// unlike the as casts used for AlertInfo.
						ViewComponent.ShowManualTweenAlert((AlertTweenInfo) notification.Body);
					}
					break;
				case PLAYGETCRABEFFECT:
					ViewComponent.PlayGetCrabEffect((Award) notification.Body);
					break;
				case HIDEGETCRABEFFECT:
					ViewComponent.HideGetCrabEffect ();
					break;
                case EXITALERT:
                    if (ViewComponent != null)
                    {
                        ViewComponent.ExitAlertType0();
                    }
                    break;
				case EXITALLALERT:
					if (ViewComponent != null)
					{
						ViewComponent.ExitAllAlert ();
					}
					break;
				// Order matters. The running in-game settlement is stopped first, then the
				// settlement button is disabled with false, and only then is the new result shown.
				// Background sound is stopped only while a game scene exists.
				case SHOWSETTLEMENTRESULT:
					StopMahjongCurrentSettlement();
                    SendNotification("SettlementMediatorbutton active", false);
					ViewComponent.ShowSettlementResult(notification.Body as PeldaVio.Comm.PreGameResult);

                    if (Main.instance.scene != null)
                    {
                        MahjongSoundPlay.Instance.StopBackgroundSound();
                    }

					break;
				// The same as the settlement case, except that no button notification is sent
				// before showing the match result.
				case SHOWMATCHSETTLEMENTRESULT:
					StopMahjongCurrentSettlement();
					ViewComponent.ShowMatchSettlementResult(notification.Body as PeldaVio.Comm.PreMatchResult);

                    if(Main.instance.scene != null)
                    {
                        MahjongSoundPlay.Instance.StopBackgroundSound();
                    }

					break;
                case CLOSEPREGAMERESULT:
                    ClosePreGameResult();
                    break;
                case HIDECURAUTOTWEENALER:
					if (ViewComponent != null)
					{
						ViewComponent.HideCurAlertTween ();
					}
					break;
				case SHOWNOVICEPACKSCARBS:
					// The body is a comma string. Field 0 is an integer amount, fields 2 and 3 are
					// stored, and field 1 is not read. For example, "500,0,pic,3" plays a 500 crab
					// award and stores "pic" and "3". The effect starts before fields 2 and 3 are
					// read; PlayCarbAnimationComplete uses them when the animation ends.
					string[] strAry = notification.Body.ToString ().Split (',');
                    ViewComponent.PlayGetCrabEffect(new Award(Convert.ToInt32(strAry[0]), AwardKinds.crab, PlayCarbAnimationComplete,true));

					novicePacksPicName = strAry [2];
					novicePacksVersion = strAry [3];
					break;
				case SHOWOLDUSERBACKAWARD:
					// Field 0 equal to "1" selects coin and any other value selects crab; field 1
					// is the amount. "1,200" plays 200 coins and "0,200" plays 200 crabs. The
					// old-user panel is then hidden and its SHOWOLDUSERBACK lock is released.
					string[] strOldUserAry = notification.Body.ToString ().Split (',');
					AwardKinds type = AwardKinds.crab;
					if(strOldUserAry[0] == "1")
					{
						type = AwardKinds.coin;
					}
					ViewComponent.PlayGetCrabEffect(new Award(Convert.ToInt32(strOldUserAry[1]), type, PlayAnimationCompleteOldUserBack,true));
					ViewComponent.HideOldUserBack ();
					UIMask.Instance.UnLock(AlertMediator.SHOWOLDUSERBACK);
					break;
				case CANCLEOLDUSERBACKINPUT:
					ViewComponent.CancleInput ();
					break;
				case GETJIUJIJIN:
					ShowJiuJiJinAlert();
					break;
				case SHOWSHAREGETAWARD:
					// The lock key is the notification name itself.
					UIMask.Instance.Lock (AlertMediator.SHOWSHAREGETAWARD, 19);
					ViewComponent.ShowShareGetAward ();
					break;
				case SHOWSHAREAWARD:
					// Field 0 maps "0" to coin and "1" to crab; any other value keeps the initial
					// coin. Field 1 is the amount: "1,30" plays 30 crabs. An amount of 0 only
					// closes the share panel, and no effect or completion callback runs.
					string[] strShareAwardAry = notification.Body.ToString ().Split (',');
					AwardKinds t1 = AwardKinds.coin;
					if(strShareAwardAry[0] == "0")
					{
						t1 = AwardKinds.coin;
					}
					else if(strShareAwardAry[0] == "1")
					{
						t1 = AwardKinds.crab;
					}
					ViewComponent.CloseShareGetAward (null);
					int temp_v = Convert.ToInt32 (strShareAwardAry [1]);
					if (temp_v != 0) {
						ViewComponent.PlayGetCrabEffect (new Award (temp_v, t1, PlayAnimationCompleteShareToFrientCircle,true));
					}
					break;
				case CONNECTFAIL:
					// These six cases cast the body straight to AlertEventInfo. Each helper reads
					// its Stitle and Stext, and most also read Sparam.
					ConnectFail((AlertEventInfo)notification.Body);
					break;
				case HALL_ROOM_LOGOUT:
					HallRoomLogout((AlertEventInfo)notification.Body);
					break;
				case LOGINHALL_FAIL:
					LoginHallFail((AlertEventInfo)notification.Body);
					break;
				case LOGINROOM_FAIL:
					LoginRoomFailBytype((AlertEventInfo)notification.Body);
					break;
				case NEWVERSION_NOTIFY:
					NewversionNotify((AlertEventInfo)notification.Body);
					break;
				case NEWVERSION_UPDATE:
					NewVersionUpdate((AlertEventInfo)notification.Body);
					break;

                default: break;
            }
		}

		/// <summary>
		/// Saves Sparam as the update URL on AlertProxy and pauses input under NAME. It then shows
		/// a dialog whose only button is UpdateNewVersion, so this alert offers no way to dismiss
		/// it.
		/// </summary>
		private void NewVersionUpdate(AlertEventInfo ainfo)
		{
			MessageBoxType type = (MessageBoxType)ainfo.Idtype;
			int grade = ainfo.Igrade;
			string title = ainfo.Stitle;
			string text = ainfo.Stext;
			string picid = ainfo.Icon_id;
			string newversionurl = ainfo.Sparam;
			AlertProxy qProxy = GameFacade.Instance.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
			qProxy.NewVersionUrl = ainfo.Sparam;

			InputMng.instance.Stop (NAME);
			// "-" or empty text means there is no body text, so the texture variant is shown with
			// an empty message. Otherwise the text goes into a base message.
			if(text.Equals("-") || text.Equals(string.Empty))
			{
				ViewComponent.ShowMessageWithTexture(new AlertInfo(title, string.Empty, TextManager.Instance.GetByID("130009"), UpdateNewVersion, false));
			}
			else
			{
				ViewComponent.ShowBaseMsg(new AlertInfo(title, text, TextManager.Instance.GetByID("130009"), UpdateNewVersion, false));
			}
		}

		/// <summary>
		/// Like NewVersionUpdate, but with a red close button (CloseNewVersionUptdateAlert) next to
		/// the green update button. This method does not call InputMng.Stop.
		/// </summary>
		private void NewversionNotify(AlertEventInfo ainfo)
		{
			MessageBoxType type = (MessageBoxType)ainfo.Idtype;
			int grade = ainfo.Igrade;
			string title = ainfo.Stitle;
			string text = ainfo.Stext;
			string picid = ainfo.Icon_id;
			string newversionurl = ainfo.Sparam;

			AlertProxy qProxy = GameFacade.Instance.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
			qProxy.NewVersionUrl = ainfo.Sparam;

			if(text.Equals("-") || text.Equals(string.Empty))
			{
				ViewComponent.ShowMessageWithTexture(new AlertInfo(title, string.Empty, TextManager.Instance.GetByID("130038"), TextManager.Instance.GetByID("130009"), CloseNewVersionUptdateAlert, UpdateNewVersion, BtnColor.red, BtnColor.green, false));
			}
			else
			{
				ViewComponent.ShowBaseMsg(new AlertInfo(title, text, TextManager.Instance.GetByID("130038"), TextManager.Instance.GetByID("130009"), CloseNewVersionUptdateAlert, UpdateNewVersion, BtnColor.red, BtnColor.green, false));
			}

		}

		/// <summary>
		/// A plain login-room failure uses isactive false. Only the Member_Activity_Czhuan path
		/// passes true, through ShowCzActive.
		/// </summary>
		private void LoginRoomFailBytype(AlertEventInfo ainfo)
		{
			DealLoginRoomFailBytype(ainfo,false);
		}

        /// <summary>
        /// Closes the AlertView's type0 dialog, runs CloseAlert (releasing NAME, restarting input,
        /// Callback(true)), then hides the fallback dialog, which releases NAME once more.
        /// </summary>
        private void ExitAlertType0()
        {
            ViewComponent.ExitAlertType0();
            CloseAlert();
            CloseDeaufltAlert();
			AlertProxy qProxy = GameFacade.Instance.RetrieveProxy(AlertProxy.NAME) as AlertProxy;

			if (qProxy.qeventInfo != null && qProxy.qeventInfo.Count > 0)
			{
			}
        }

        /// <summary>
        /// Prepares the fallback dialog's NGUI UIRoot before it is shown: fixed-size scaling with a
        /// manual height of 640, shrinkPortraitUI on and adjustByDPI on. It does nothing when Main
        /// has no fallback dialog.
        /// </summary>
        private void UptateDeaufltAlertMode()
        {
            if (Main.instance.deaufltAlert == null)
                return;
      
            Main.instance.deaufltAlert.GetComponent<UIRoot>().manualHeight = 640;
            Main.instance.deaufltAlert.GetComponent<UIRoot>().scalingStyle = UIRoot.Scaling.FixedSize;
            Main.instance.deaufltAlert.GetComponent<UIRoot>().shrinkPortraitUI = true;
            Main.instance.deaufltAlert.GetComponent<UIRoot>().adjustByDPI = true;
        }

        /// <summary>
        /// Hides the fallback dialog if it exists and always releases the NAME lock that
        /// InitPreAlertView took.
        /// </summary>
        private void CloseDeaufltAlert()
        {
            if (Main.instance.deaufltAlert != null)
                Main.instance.deaufltAlert.SetActive(false);

			UIMask.Instance.UnLock(NAME);
        }

        /// <summary>
        /// Runs the stored center handler and then closes the fallback dialog. When cancerClick is
        /// null neither happens and the dialog stays up. LeftConfirm and RightConfirm follow the
        /// same rule for their own handlers.
        /// </summary>
        private void CenterConfirm(GameObject go) 
        {
            if (cancerClick != null)
            {
                cancerClick();
                CloseDeaufltAlert();
            }

        }

        private void LeftConfirm(GameObject go)
        {
            if (leftClick != null)
            {
                leftClick();
                CloseDeaufltAlert();
            }

        }

        private void RightConfirm(GameObject go)
        {
            if (rightClick != null)
            {
                rightClick();
                CloseDeaufltAlert();
            }

        }


        /// <summary>
        /// Closes the fallback dialog only on the press-down event (ispress true). The release
        /// event, and a null GameObject, are ignored.
        /// </summary>
        private void Exit(GameObject go, bool ispress)
        {
            if (go != null && ispress)
            {
                CloseDeaufltAlert();
            }
        }

        /// <summary>
        /// Draws a SHOW_MESSAGE on Main.instance.deaufltAlert while the AlertView is still loading.
        /// It reparents that object under Main's GameObject, resets its position and scale, and
        /// looks up child objects by the names btn_center, btn_left, btn_right, btn_exit, Label_msg
        /// and Label_title. If any of them is not found, the .gameObject or GetComponent access
        /// throws. The mask lock under NAME is released by CloseDeaufltAlert.
        /// </summary>
        private void InitPreAlertView(INotification notification)
        {
            UptateDeaufltAlertMode();

            UIMask.Instance.Lock(AlertMediator.NAME, 199);
			AlertInfo ainfo = notification.Body as AlertInfo;

            GameObject parentobj = Main.instance.gameObject;

            GameObject alertobj = Main.instance.deaufltAlert;

            // Resetting the local position and scale after reparenting puts the dialog at the
            // parent's origin at unit scale, whatever its earlier transform was.
            alertobj.transform.parent = parentobj.transform;
            alertobj.transform.localPosition = Vector3.zero;
            alertobj.transform.localScale = Vector3.one;

            Transform trans = alertobj.transform;

            alertobj.SetActive(true);
            GameObject btncancerobj = trans.Find("btn_center").gameObject;
            GameObject btnleftobj = trans.Find("btn_left").gameObject;
            GameObject btnrightobj = trans.Find("btn_right").gameObject;
            ButtonEvent cancerbtn = ButtonEvent.Get(btncancerobj);
            
            // These tween-finish callbacks route the buttons to CenterConfirm, LeftConfirm and
            // RightConfirm, which read the handler fields set further down in this method.
            cancerbtn.SetPlayTweenFinishCallBackWithObj(CenterConfirm);

            ButtonEvent leftbtn = ButtonEvent.Get(btnleftobj);
            leftbtn.SetPlayTweenFinishCallBackWithObj(LeftConfirm);

            ButtonEvent rightbtn = ButtonEvent.Get(btnrightobj);
            rightbtn.SetPlayTweenFinishCallBackWithObj(RightConfirm);

            // The left button is registered with InputMng before its visibility is decided, so
            // this happens even when LeftEvent is null.
            InputMng.instance.Add(btnleftobj, LeftConfirm);
            GameObject btnexit = trans.Find("btn_exit").gameObject;
            btnexit.gameObject.SetActive(false);
            // Clearing onPress before adding Exit keeps handlers from piling up, since the same
            // fallback object is reused by every call.
            UIEventListener.Get(btnexit).onPress = null;
            UIEventListener.Get(btnexit).onPress += Exit;
            InputMng.instance.Add(btnexit, exitAlert);

            UILabel labelmsg = trans.Find("Label_msg").GetComponent<UILabel>();
            UILabel labeltitle = trans.Find("Label_title").GetComponent<UILabel>();
            UILabel labelokname = btncancerobj.transform.Find("Sprite").GetComponent<UILabel>();
            UILabel labelleftname = btnleftobj.transform.Find("Sprite").GetComponent<UILabel>();
            UILabel labelrightname = btnrightobj.transform.Find("Sprite").GetComponent<UILabel>();
            string message = ainfo.Message;
            labelmsg.text = message;
            labelokname.text = ainfo.Btnokname;
            labelleftname.text = ainfo.Btnnameleft;
            labelrightname.text = ainfo.Btnnamelright;
            labeltitle.text = ainfo.Title;

            // The exit button is shown only when IsShowExitRt is set; it is hidden again
            // otherwise, undoing any earlier call.
            if (ainfo.IsShowExitRt)
            {
                btnexit.gameObject.SetActive(true);
                UIEventListener.Get(btnexit).onPress = null;
                UIEventListener.Get(btnexit).onPress += Exit;
                InputMng.instance.Add(btnexit, exitAlert);
            }
            else
            {
                btnexit.gameObject.SetActive(false);
            }

            // The center button takes InputMng input only when there is no exit button, so exit
            // takes that input whenever it is shown.
            if (ainfo.CenterEvent != null)
            {
                btncancerobj.gameObject.SetActive(true);
                AlertView.setBtnCoror(btncancerobj, ainfo.Btncolorcenter);
                cancerClick = null;
                cancerClick += ainfo.CenterEvent;
                if (!ainfo.IsShowExitRt)
                    InputMng.instance.Add(btncancerobj, CenterConfirm);
            }
            else
            {
                btncancerobj.gameObject.SetActive(false);
            }


            // A left or right handler hides the center button. The center button therefore stays
            // visible only when CenterEvent is the only handler supplied.
            if (ainfo.LeftEvent != null)
            {
                btncancerobj.gameObject.SetActive(false);
                btnleftobj.SetActive(true);
                AlertView.setBtnCoror(btnleftobj, ainfo.Btncolorleft);
                leftClick = null;
                leftClick += ainfo.LeftEvent;
                InputMng.instance.Add(btnleftobj, LeftConfirm);
            }
            else
            {
                btnleftobj.gameObject.SetActive(false);
            }


            // The right button is never registered with InputMng, unlike the center and left
            // buttons.
            if (ainfo.RightEvent != null)
            {
                btncancerobj.gameObject.SetActive(false);
                btnrightobj.gameObject.SetActive(true);
                AlertView.setBtnCoror(btnrightobj, ainfo.Btncolorright);
                rightClick = null;
                rightClick += ainfo.RightEvent;
            }
            else
            {
                btnrightobj.gameObject.SetActive(false);
            }

            // When the AlertInfo has no handler at all, the center button is still shown, so the
            // dialog is never left without a visible button.
            if (ainfo.CenterEvent == null && ainfo.LeftEvent == null && ainfo.RightEvent == null)
            {
                btncancerobj.gameObject.SetActive(true);
                cancerClick = null;
                cancerClick += ainfo.CenterEvent;
                if (!ainfo.IsShowExitRt)
                    InputMng.instance.Add(btncancerobj, CenterConfirm);
            }
        }

		/// <summary>
		/// Peeks at the head of AlertProxy.qeventInfo without removing it and takes the NAME lock
		/// before choosing by MessageBoxType. Types with no dialog release the lock at once and
		/// call Callback(true). Types that show a dialog leave the lock held until that dialog's
		/// button handler (CloseAlert, IKnow and so on) releases it. ToScore also peeks at this
		/// same head entry.
		/// </summary>
		public void ShowLobbyMessageByType()
		{
			AlertProxy qProxy = GameFacade.Instance.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
			
			AlertEventInfo ainfo = qProxy.qeventInfo.Peek ();
			
			PeldaVio.Comm.MessageBoxType type = (PeldaVio.Comm.MessageBoxType)ainfo.Idtype;
			int grade = ainfo.Igrade;
			string title = ainfo.Stitle;
			string text = ainfo.Stext;
			string picid = ainfo.Icon_id;
			string url = ainfo.Sparam; ;
			
			
			UIMask.Instance.Lock(AlertMediator.NAME, 59);
			switch (type)
			{
			case PeldaVio.Comm.MessageBoxType.Normal:
				ViewComponent.ShowMsg(new AlertInfo(title,text,TextManager.Instance.GetByID("260005"),CloseAlert,true));
				break;
			case PeldaVio.Comm.MessageBoxType.InterFaceOpen:
				UIMask.Instance.UnLock(NAME);
				Callback(true);
				break;
			case PeldaVio.Comm.MessageBoxType.RoomSwitch:
				UIMask.Instance.UnLock(NAME);
				Callback(true);
				break;
			case PeldaVio.Comm.MessageBoxType.SystemErr:
                // SystemErr offers only an exit-application button, so the lock is never released
                // on this path.
                ViewComponent.ShowBaseMsg(new AlertInfo(title,text, TextManager.Instance.GetByID("130006"), ExitGameCallback, false));
				break;
			case PeldaVio.Comm.MessageBoxType.ActiveTime:
				UIMask.Instance.UnLock(NAME);
				Callback(true);
				break;
			case PeldaVio.Comm.MessageBoxType.ClientVersion:
				UIMask.Instance.UnLock(NAME);
				Callback(true);
				break;
			case PeldaVio.Comm.MessageBoxType.ExchangeState:
				UIMask.Instance.UnLock(NAME);
				Callback(true);
				break;
			case PeldaVio.Comm.MessageBoxType.MachinesTogetherLimit:
			case PeldaVio.Comm.MessageBoxType.CardMachinesTogetherLimit:
				UIMask.Instance.UnLock(NAME);
				Callback(true);
				break;
			case PeldaVio.Comm.MessageBoxType.MyTableHaveMachine:
				UIMask.Instance.UnLock(NAME);
				Callback(true);
				break;
			case PeldaVio.Comm.MessageBoxType.AfterTask:
			case PeldaVio.Comm.MessageBoxType.DurationRebate:
				UIMask.Instance.UnLock(NAME);
				Callback(true);
				break;
			case PeldaVio.Comm.MessageBoxType.License:
				// A Stext of "-", after trimming, keeps the text resource as the license body; any
				// other text replaces it. " - " shows the resource text and "abc" shows "abc".
				// Declining exits the application, and Agree goes to AlertProxy.AgreeLicence,
				// which neither releases the lock nor calls Callback here.
				_licenseText = TextManager.Instance.GetByID("130017");
				if(!text.Trim().Equals("-"))
				{
					_licenseText = text;
				}
                ViewComponent.ShowLicenseAlert(new AlertInfo(title, _licenseText, TextManager.Instance.GetByID("130018"), TextManager.Instance.GetByID("130019"), ExitGameCallback, Agree, BtnColor.red, BtnColor.green, false));
				break;
			case PeldaVio.Comm.MessageBoxType.Member_Activity:
				UIMask.Instance.UnLock(NAME);
				Callback(true);
				break;
			case PeldaVio.Comm.MessageBoxType.Special_Item:

				// Sparam is split on '_' and the first two parts are shown: "12_3" gives "12" and
				// "3". Sparam needs at least one '_' or sparamList[1] throws. Input paused here is
				// restarted by IKnow.
				if (ainfo != null && !string.IsNullOrEmpty(ainfo.Sparam))
				{
					string[] sparamList = ainfo.Sparam.Split('_');
					InputMng.instance.Stop (NAME);
					ViewComponent.ShowSpecialItem (new AlertInfo(TextManager.Instance.GetByID("130090"),string.Empty, TextManager.Instance.GetByID("260007"), IKnow, false), sparamList[0], sparamList[1]);
				} 
				else 
				{
					UIMask.Instance.UnLock(NAME);
					Callback(true);
				}

				break;
			case PeldaVio.Comm.MessageBoxType.OPENURL:
				UIMask.Instance.UnLock(NAME);
				Callback(true);
				break;
			case PeldaVio.Comm.MessageBoxType.Member_Activity_Czhuan:
				ShowCzActive(true,ainfo);
				break;
			case PeldaVio.Comm.MessageBoxType.NeedRechange:
				UIMask.Instance.UnLock(NAME);
				Callback(true);
				break;
			case PeldaVio.Comm.MessageBoxType.ToModifyUserName:
				// The body text is resource 130021 formatted with the player's current user name.
				string t1 = TextManager.Instance.GetByID("130021", PeldaVio.GameHall.XDataMessage.m_GameClient.GetMyUserName());
                ViewComponent.ShowMsg(new AlertInfo(title, t1, TextManager.Instance.GetByID("130022"), TextManager.Instance.GetByID("130023"), CloseAlert, ToModifyuserName, BtnColor.red, BtnColor.green, false));
				break;
			case PeldaVio.Comm.MessageBoxType.ToModifyCardId:
				string makeup = TextManager.Instance.GetByID("130025");
                ViewComponent.ShowMsg(new AlertInfo(TextManager.Instance.GetByID("130024"), makeup, TextManager.Instance.GetByID("130026"), TextManager.Instance.GetByID("130027"), CloseAlert, ToModifyIdCard, BtnColor.red, BtnColor.green, false));
				break;
			case PeldaVio.Comm.MessageBoxType.Commission_State:
				UIMask.Instance.UnLock(NAME);
				Callback(true);
				break;
			case PeldaVio.Comm.MessageBoxType.NobenEnoughBinding:
				string content_binding = TextManager.Instance.GetByID("130079");
                ViewComponent.ShowMsg(new AlertInfo(title, content_binding, TextManager.Instance.GetByID("130022"), TextManager.Instance.GetByID("130033"), CloseAlert, ToSetMobile, BtnColor.red, BtnColor.green, false));
				break;
			case MessageBoxType.ChangeMatchCandyExchange:
				ViewComponent.ShowNotifyAlert(new AlertInfo(TextManager.Instance.GetByID("130081"), TextManager.Instance.GetByID("130082"), TextManager.Instance.GetByID("260007"), CloseAlert, false));
				break;
			case MessageBoxType.Vote_Invite:
				// The view builds the vote list itself. OnSubmitBtnInVoteAlert handles the submit
				// and closes it.
				ViewComponent.ShowVote_InviteMessage(ainfo);
				break;
			case MessageBoxType.NameAuthentication:
				UIMask.Instance.UnLock(NAME);
				Callback(true);
				break;
			case MessageBoxType.ChangeName:
				UIMask.Instance.UnLock(NAME);
				Callback(true);
				break;
			case MessageBoxType.HeadImgChangeTime:
				// ToSetHeadImage only wires HeadPortraitMediator.finish to Callback, so Callback
				// fires when that screen finishes, not here.
				ToSetHeadImage();
				UIMask.Instance.UnLock(NAME);
				break;
			case MessageBoxType.SignInActiveEnd:
				// Exchanges the lock taken above for a new NAME lock at depth 19 and pauses input
				// under SHOWNOVICEPACKSCARBS rather than NAME, before opening the novice pack
				// view.
				UIMask.Instance.UnLock(NAME);
				UIMask.Instance.Lock(NAME, 19);
				InputMng.instance.Stop (SHOWNOVICEPACKSCARBS);
				ViewComponent.OpenNovicePacks ();
				break;
			case MessageBoxType.UserRecallActiveEnd:
				// Moves the lock from NAME to SHOWOLDUSERBACK. The old-user panel gets the Sparam
				// value as url, and its lock is released by CloseOldUserBack or the
				// SHOWOLDUSERBACKAWARD case.
				UIMask.Instance.UnLock(NAME);
				UIMask.Instance.Lock(AlertMediator.SHOWOLDUSERBACK ,19);
				ViewComponent.ShowOldUserBack (url);
				break;
			case MessageBoxType.ShowLuckyCard:
				// Sets the mask alpha to 255 and hands Stext to the lucky card mediator. No
				// Callback is made here.
				UIMask.Instance.UnLock(NAME);
				UIMask.Instance.SetMaskAlpha(255);
				SendNotification("LuckyCardMediatorshow", text);
				break;
			default:
				UIMask.Instance.UnLock(NAME);
				Callback(true);
				break;
			}
			
		}

		/// <summary>
		/// Button handler for the Special_Item dialog: closes every alert, releases NAME, reports
		/// through Callback(true) and restarts the input paused when the dialog opened.
		/// </summary>
		private void IKnow()
		{
			ViewComponent.ExitAllAlert ();
			UIMask.Instance.UnLock(NAME);
			Callback(true);
			InputMng.instance.Start (NAME);
		}

		/// <summary>
		/// Dismisses the optional update prompt: restarts input, releases NAME and starts audio
		/// clip loading. It does not call Callback, so dealFinish is not fired on this path.
		/// </summary>
		private void CloseNewVersionUptdateAlert()
		{
			InputMng.instance.Start (NAME);
			UIMask.Instance.UnLock(NAME);
			AssetsManager.Instance.StartLoadingAudioClip();
		}

		/// <summary>
		/// Keeps Sparam as AlertProxy.ConnectFailType only when it carries a value other than "-".
		/// It then pauses input and offers ReLogin and ReConnectServer, both of which restart
		/// input.
		/// </summary>
		private void ConnectFail(AlertEventInfo ainfo)
		{
			AlertProxy qProxy = GameFacade.Instance.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
			if(!String.IsNullOrEmpty(ainfo.Sparam) && ainfo.Sparam != "-")
			{
				qProxy.ConnectFailType = ainfo.Sparam;
			}
			InputMng.instance.Stop (NAME);
            ViewComponent.ShowBaseMsg(new AlertInfo(ainfo.Stitle, ainfo.Stext, TextManager.Instance.GetByID("130104"),TextManager.Instance.GetByID("130003"), ReLogin, ReConnectServer, BtnColor.red, BtnColor.green, false));
		}
		/// <summary>
		/// Logs out of the hall before showing the message. The single button then goes through
		/// ReloginByAccount.
		/// </summary>
		private void LoginHallFail(AlertEventInfo ainfo)
		{
			InputMng.instance.Stop (NAME);
			LogOutHall();
            ViewComponent.ShowBaseMsg(new AlertInfo(ainfo.Stitle, ainfo.Stext, TextManager.Instance.GetByID("130046"), ReloginByAccount, false));
		}
		/// <summary>
		/// If a room is current but no game scene exists yet, the prompt is deferred by a coroutine
		/// started on Main.instance, since this mediator cannot run coroutines itself. Otherwise it
		/// logs out and shows the find-password or log-in-again choice at once.
		/// </summary>
		private void HallRoomLogout(AlertEventInfo ainfo)
		{
			InputMng.instance.Stop (NAME);
			GameRoom curRoom = PeldaVio.Comm.GameClient.GetCurGameRoom();
			if(curRoom!=null && Main.instance.scene == null)
			{
				Main.instance.StartCoroutine(WaitPopAlert(ainfo.Stitle,ainfo.Stext));
			}
			else
			{
				LogOutHall();
				ViewComponent.ShowBaseMsg(new AlertInfo(ainfo.Stitle, ainfo.Stext, TextManager.Instance.GetByID("130055"), TextManager.Instance.GetByID("130056"), FindPassword, ToLoginagain, BtnColor.red, BtnColor.green, false));
			}
		}
		
        /// <summary>
        /// Restarts input, clears GameProxy.IsWaiting and TableMessageEvent.InitSceneComplete, then
        /// asks AlertProxy to log into the hall again.
        /// </summary>
        private void ReConnectServer()
		{
			InputMng.instance.Start (NAME);
			Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;
			gameProxy.IsWaiting = false;
			TableMessageEvent.InitSceneComplete = false;
			AlertProxy qProxy = GameFacade.Instance.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
			qProxy.ReLoginHall();
		}

        private void ExitGameCallback()
        {
            SendNotification("exit application");
        }
        private void Agree()
        {
            AlertProxy qProxy = GameFacade.Instance.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
            qProxy.AgreeLicence();
        }
        /// <summary>
        /// The common close path: restart input under NAME, release the NAME lock, then report
        /// through Callback(true), which restarts input a second time.
        /// </summary>
        private void CloseAlert()
        {
			InputMng.instance.Start (NAME);
			UIMask.Instance.UnLock(NAME);
			Callback(true);
        }

        /// <summary>
        /// Opens the rename screen with its back button hidden. Removing before adding keeps
        /// Callback attached to ChangeNameMediator.finish only once across repeated opens.
        /// </summary>
        private void ToModifyuserName()
        {
            SendNotification("open change name");
            SendNotification("ChangeNameMediatorupdateisshowbtnback", false);
            ChangeNameMediator cMediator = GameFacade.Instance.RetrieveMediator(ChangeNameMediator.NAME) as ChangeNameMediator;
            cMediator.finish -= Callback;
            cMediator.finish += Callback;
        }

        /// <summary>
        /// Restarts input that NewVersionUpdate paused, then hands off to AlertProxy.UpDateGame.
        /// </summary>
        private void UpdateNewVersion()
        {
			InputMng.instance.Start (NAME);
            AlertProxy qProxy = GameFacade.Instance.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
            qProxy.UpDateGame();

        }
        
		/// <summary>
		/// Tears down to the login screen in order: close other UIs, clear the alert queue, close
		/// all alerts, return to the lobby if a game scene is open, then show login. LoginFinish is
		/// attached to the login mediator's load event before LoginMediatorshow is sent, so it sees
		/// the load that this show triggers.
		/// </summary>
		private void FindPassword()
		{
			InputMng.instance.Start (NAME);
			SendNotification("close all ui except lobby");
			AlertProxy qProxy = GameFacade.Instance.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
            qProxy.ClearQuenevent();
            SendNotification(AlertMediator.EXITALLALERT);
			if(Main.instance.scene != null)
			{
				
				SendNotification("back lobby");
			}
            LoginMediator loginMediator = Facade.RetrieveMediator(LoginMediator.NAME) as LoginMediator;
            loginMediator.loadFinishWithName -= LoginFinish;
            loginMediator.loadFinishWithName += LoginFinish;

			SendNotification("LoginMediatorshow");
			SendNotification("LobbyMediatorCloseSharePage");

		}

        /// <summary>
        /// Detaches itself first, so it runs once per FindPassword. It then switches the login
        /// screen to phone login and opens the password screen with its finish wired to Callback.
        /// </summary>
        private void LoginFinish(string name)
        {
            LoginMediator loginMediator = Facade.RetrieveMediator(LoginMediator.NAME) as LoginMediator;
            loginMediator.loadFinishWithName -= LoginFinish;

            SendNotification("LoginMediatorshow phone login");
            // The mediator is looked up by the literal key "GetPassworldMediator", which must
            // match the name it was registered under.
            GetPasswordMediator pMediator = Facade.RetrieveMediator("GetPassworldMediator") as GetPasswordMediator;
            pMediator.finish -= Callback;
            pMediator.finish += Callback;
            SendNotification("open get password");
            
        }
		
		/// <summary>
		/// Clears client messages and the alert queue, closes all alerts and destroys game
		/// resources. IsWaiting is cleared before the re-login screen opens.
		/// </summary>
		private void ToLoginagain()
		{
			InputMng.instance.Start (NAME);
			ClientMessageEvent.ClearMessage();
			AlertProxy qProxy = GameFacade.Instance.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
            qProxy.ClearQuenevent();
            SendNotification(AlertMediator.EXITALLALERT);
            Common.GameProxy gProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;
            SendNotification("destorygamereresource");
			gProxy.IsWaiting = false;
			InputMng.instance.Start (NAME);
            SendNotification("openrelogin");
		}
		
		private void ToModifyIdCard()
		{
            SendNotification("open id verification");
            // The literal key "IDVersificationMediator" must match the registered name.
            IDVerificationMediator idVerMediator = Facade.RetrieveMediator("IDVersificationMediator") as IDVerificationMediator;
            idVerMediator.dealfinish -= Callback;
			idVerMediator.dealfinish += Callback;
		}

		/// <summary>
		/// Opens phone binding. Remove-then-add keeps one Callback attached to
		/// BindingNumMediator.finish.
		/// </summary>
		private void ToSetMobile ()
		{
			SendNotification(BindingNumMediator.SHOW_BINDING);
			BindingNumMediator bMediator = GameFacade.Instance.RetrieveMediator (BindingNumMediator.NAME) as BindingNumMediator;
			bMediator.finish -= Callback;
			bMediator.finish += Callback;
		}
		
		/// <summary>
		/// Comes from the view's own no-beans button: closes every alert first, then opens the
		/// binding screen by notification name.
		/// </summary>
		private void NobeanToSetMoble(GameObject go)
		{
			SendNotification(EXITALLALERT);
			SendNotification("BindingNumMediatorshow binding");
		}

		/// <summary>
		/// Uses the Sparam of the event at the head of AlertProxy's queue. The queue is peeked, not
		/// popped.
		/// </summary>
		private void ToScore()
        {
	 
            AlertProxy qProxy = GameFacade.Instance.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
            AlertEventInfo ainfo = qProxy.qeventInfo.Peek ();
            qProxy.GoToscore(ainfo.Sparam);
        }

		

        /// <summary>
        /// The one place dealFinish is fired. It always restarts input under NAME afterwards, even
        /// when no dealFinish is set.
        /// </summary>
        public void Callback(bool flag)
        {
            if (dealFinish != null)
                dealFinish(flag);
            InputMng.instance.Start(NAME);
        }
        /// <summary>
        /// Opens the mall's order screen and wires MallMediator.finish to Callback, with
        /// remove-then-add keeping it attached once.
        /// </summary>
        public void ToCheckOrder()
        {
            SendNotification("MallMediatorGenRateorders");
            MallMediator mmMeidator = Facade.RetrieveMediator(MallMediator.NAME) as MallMediator;
            mmMeidator.finish -= Callback;
            mmMeidator.finish += Callback;
        }

		/// <summary>
		/// Resolves which login-room-fail dialog to show from Sparam. "10000" shows it with no
		/// room. Another value other than "-" is parsed as a room index; int.Parse throws on
		/// non-digits. An index with no room shows a generic error, and a room with pending alms
		/// money collects it instead of alerting. A null Sparam or "-" falls back to
		/// ShowJiuJiJinAlert.
		/// </summary>
		private void LoginRoomFaliAlert(AlertEventInfo ainfo,bool isactive)
		{
			Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;
			gameProxy.IsWaiting = false;
			PlayerProxy player = Facade.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;
			StoreProxy storeProxy = Facade.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
            if (Main.instance.scene != null)
            {
                SendNotification("back lobby");
            }
			// Checked before the general branch, so "10000" is never parsed as a room index.
			if (ainfo.Sparam == "10000")
			{
				ViewComponent.ShowLoginRoomFailAlert(ainfo, null, player,isactive);
			}
			else if (ainfo != null && ainfo.Sparam != null && ainfo.Sparam != "-")
			{
				
				//根据房间id获得room,防止邮件中的房间被下架的情况.
				int roomindex = int.Parse(ainfo.Sparam);
				PeldaVio.Comm.GameRoom curroom = PeldaVio.Comm.GameRoomList.GetRoomByIndex(roomindex);
				
				if (curroom == null)
				{
					ViewComponent.ShowBaseMsg(new AlertInfo(TextManager.Instance.GetByID("260008"),"未知错误,请联系客服4000000000",TextManager.Instance.GetByID("260005"),CloseAlert,true));
				}
				//判断是否有救济金未领取
				else if (MyTableInfo.GetAlmsMoneyState (PeldaVio.Comm.GlobalVar.GAME_ID, curroom.room_id)){
					//领取退币补偿
					MyTableInfo.StartGetAlmsMoney (true);
				} 
				else
				{
					ViewComponent.ShowLoginRoomFailAlert(ainfo, curroom, player,isactive);
				}

			}
			else
			{
				ShowJiuJiJinAlert();
			}
		}

        /// <summary>
        /// Returns to the lobby if a game scene is open, clears IsWaiting, then shows the
        /// login-room-fail dialog with no event info and a new GameRoom whose room_grade is 0.
        /// </summary>
        private void ShowJiuJiJinAlert()
        {
            if (Main.instance.scene != null)
            {
                SendNotification("back lobby");
            }
            Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;
            gameProxy.IsWaiting = false;
            PlayerProxy player = Facade.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;
            StoreProxy storeProxy = Facade.RetrieveProxy(StoreProxy.NAME) as StoreProxy;

            GameRoom curroom = new GameRoom();
            curroom.room_grade = 0;

            ViewComponent.ShowLoginRoomFailAlert(null, curroom, player, false);
        }

		/// <summary>
		/// Used only for Member_Activity_Czhuan. It passes no room or player, only the event info
		/// and the isactive flag.
		/// </summary>
		private void ShowCzActive(bool isactive, AlertEventInfo ainfo)
		{
			ViewComponent.ShowLoginRoomFailAlert(ainfo,null, null, isactive);
		}

        /// <summary>
        /// Closes the dialog through ExitAlert, which already calls Callback, then opens the store
        /// with -1. StoreMediator.finish is wired to Callback so the store's finish reports as
        /// well.
        /// </summary>
        private void BtnMore(GameObject go)
        {
            ExitAlert(go);
            SendNotification("open store", -1);
            StoreMediator sMediator = Facade.RetrieveMediator(StoreMediator.NAME) as StoreMediator;
            sMediator.finish -= Callback;
            sMediator.finish += Callback;
        }

        /// <summary>
        /// Unlike BtnMore it hides the button's grandparent, releases only the NAME lock and does
        /// not call Callback before opening the store.
        /// </summary>
        private void BtnCzForSelt(GameObject go)
        {
            UIMask.Instance.UnLock(AlertMediator.NAME);
            go.transform.parent.transform.parent.gameObject.SetActive(false);
            SendNotification("open store", -1);
            StoreMediator sMediator = Facade.RetrieveMediator(StoreMediator.NAME) as StoreMediator;
            sMediator.finish -= Callback;
            sMediator.finish += Callback;
        }

        
        /// <summary>
        /// Releases the mask lock with the same panel-name mapping as ExitAlert and hides both the
        /// parent panel and the object three levels up. It then asks AlertProxy to claim the
        /// GetJiuJiJin award and refreshes role info. CloseAlert is not called, so input and
        /// dealFinish are left as they were.
        /// </summary>
        private void GetJiuJiJin(GameObject go)
        {
            go.transform.parent.gameObject.SetActive(false);
			
			if (go.transform.parent.name == "type0")
            {
                UIMask.Instance.UnLock(AlertMediator.NAME + "SHOW_MESSAGE");
            }
            else if (go.transform.parent.name == "middlealert")
            {
                UIMask.Instance.UnLock(AlertMediator.NAME + "SHOW_MESSAGE_MIDDLE");
            }
            else if (go.transform.parent.name == "base")
            {
                UIMask.Instance.UnLock(AlertMediator.NAME + "SHOW_MESSAGE_PUBLIC");
            }
            else
            {
                UIMask.Instance.UnLock(NAME);
            }
            go.transform.parent.transform.parent.parent.gameObject.SetActive(false);
            AlertProxy qProxy = Facade.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
            qProxy.GetJiuJiJin();
            SendNotification("update role info");
        }

        /// <summary>
        /// After the normal close, leaves a running game scene and tells the table message handler
        /// to go back to the hall.
        /// </summary>
        private void ExitLoginRoomFailAlert(GameObject go)
        {
            ExitAlert(go);
			if (Main.instance.scene != null)
			{
				SendNotification("back lobby");
				XDataMessage.tblMessageEvent.BackToHall();
			}
        }
		private void OnSubmitBtnInVoteAlert(List<GameObject> list, GameObject go,string id)
		{
			// The dialog's own id is always first, followed by the names of entries that are
			// active and whose "toglebtn" toggle is on. For id "7" with entries "a" (on, active)
			// and "b" (off), the list sent is ["7", "a"].
			List<string> alertIdList = new List<string>();

			alertIdList.Add(id);

			if (list != null && list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					GameObject obj = list[i];
					UIToggle toggle = obj.transform.Find("toglebtn").GetComponent<UIToggle>();
					if (toggle.value && obj.activeSelf)
					{
						alertIdList.Add(obj.name);
					}
				}
			}
			AlertProxy qProxy = Facade.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
			qProxy.GoToVote_Invite(alertIdList);
			CloseVoteAlert(go);
		}

		/// <summary>
		/// Hides the vote panel, and also its "mask" child when the panel is type0. It releases
		/// both the "enter lobby" and NAME locks, and pauses input under NAME instead of restarting
		/// it.
		/// </summary>
		private void CloseVoteAlert(GameObject go)
		{
			go.transform.parent.gameObject.SetActive(false);
			if (go.transform.parent.gameObject.name.Equals("type0"))
			{
				go.transform.parent.Find("mask").gameObject.SetActive(false);
			}
            UIMask.Instance.UnLock("enter lobby");
            UIMask.Instance.UnLock(NAME);
            InputMng.instance.Stop (NAME);
		}

		/// <summary>
		/// Loads head portrait data and wires that mediator's finish to Callback, once, via
		/// remove-then-add.
		/// </summary>
		private void ToSetHeadImage()
		{
			HeadPortraitMediator headPortraitMediator = Facade.RetrieveMediator (HeadPortraitMediator.NAME) as HeadPortraitMediator;
			HeadPortraitProxy headPortraitProxy = Facade.RetrieveProxy (HeadPortraitProxy.NAME) as HeadPortraitProxy;
			headPortraitProxy.InitData ();
			headPortraitMediator.finish -= Callback;
			headPortraitMediator.finish += Callback;
		}

		/// <summary>
		/// Restarts input and opens the re-login screen without logging out or clearing the queue
		/// first.
		/// </summary>
		void ReLogin ()
		{
			InputMng.instance.Start (NAME);
			SendNotification("openrelogin");
		}

		void LogOutHall ()
		{
			XDataMessage.LogoutHall ();
		}

		/// <summary>
		/// Does the full logout only when the login screen is not already active: hall logout,
		/// cleared messages and queue, closed alerts. Either way it ends by showing the login
		/// screen.
		/// </summary>
		void ReloginByAccount ()
		{
			InputMng.instance.Start (NAME);
			if (Main.instance.scene != null)
			{
				SendNotification("back lobby");
			}
			LoginMediator loginMediator = Facade.RetrieveMediator(LoginMediator.NAME) as LoginMediator;
			if (!loginMediator.isActive)
			{
				XDataMessage.LogoutHall ();
				ClientMessageEvent.ClearMessage ();
				AlertProxy qProxy = GameFacade.Instance.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
				qProxy.ClearQuenevent();
				SendNotification(AlertMediator.EXITALLALERT);
			}
			SendNotification("LoginMediatorshow");
		}
		/// <summary>
		/// up点击玖玖金公务器
		/// </summary>
		private void SendToServerForJiuJiJinAlert()
		{
			// The request goes to AlertProxy; any dialog that follows arrives as a later
			// notification.
			AlertProxy qProxy = GameFacade.Instance.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
			qProxy.GetJiujiJinAlert();
		}

		/// <summary>
		/// Chooses by Icon_id. "0" shows a simple message closed by CloseAlert. "1" logs out and
		/// offers find password or log in again. "2" goes to the room-fail dialog. Any other value
		/// shows nothing, yet IsWaiting has already been cleared.
		/// </summary>
		private void DealLoginRoomFailBytype(AlertEventInfo ainfo,bool isactive)
		{

			Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;
			gameProxy.IsWaiting = false;
			if (ainfo.Icon_id == "0")
			{
				ViewComponent.ShowMsg (new AlertInfo (TextManager.Instance.GetByID ("110036"), ainfo.Stext, TextManager.Instance.GetByID ("260005"), CloseAlert, true)); 
			} 
			else if (ainfo.Icon_id == "1")
			{
				LogOutHall();
                ViewComponent.ShowBaseMsg(new AlertInfo(TextManager.Instance.GetByID("110036"), ainfo.Stext, TextManager.Instance.GetByID("130055"), TextManager.Instance.GetByID("130056"), FindPassword, ToLoginagain, BtnColor.red, BtnColor.green, false));
			}
			else if (ainfo.Icon_id == "2")
			{
				LoginRoomFaliAlert(ainfo,isactive);
			}
		}

		/// <summary>
		/// Polls every 0.1 s, logging each pass, until Main.instance.scene is non-null. It then
		/// logs out of the hall and shows the logout choice.
		/// </summary>
		private IEnumerator WaitPopAlert(string title, string text)
		{
			while(Main.instance.scene == null)
			{
				yield return new WaitForSeconds(0.1f);
				Debug.Log("WaitPopAlert ：异地登陆，资源加载 。。。。");
			}
			LogOutHall();
			ViewComponent.ShowBaseMsg (new AlertInfo (title, text, TextManager.Instance.GetByID("130055"), TextManager.Instance.GetByID("130046"), FindPassword, ToLoginagain, BtnColor.red, BtnColor.green, false));
		}

		#region 牌局结算结果

		/// <summary>
		/// Closes the single-game settlement: releases the SHOWSETTLEMENTRESULT lock, hides the UI,
		/// lets the next part start, clears EmptyTableMessage and hides the settlement mediator.
		/// </summary>
		public void BtnSubmit ()
		{
            UIMask.Instance.UnLock(SHOWSETTLEMENTRESULT);
            ViewComponent.HideSettlementUI();
			PeldaVio.GameHall.GameClient.SetCanStartNextPart ();
			MahjongGameProxy mahjongGameProxy  = Facade.RetrieveProxy(MahjongGameProxy.NAME) as MahjongGameProxy;
			mahjongGameProxy.EmptyTableMessage = false;
            SendNotification("SettlementMediatorhide");
		}
		
        /// <summary>
        /// Releases only the settlement lock and leaves the result UI as it is.
        /// </summary>
        private void CancleSettlementLock()
        {
            UIMask.Instance.UnLock(SHOWSETTLEMENTRESULT);
        }

		/// <summary>
		/// The match version of BtnSubmit. It also sends click_site_down while a game scene is
		/// open, and does not notify the settlement mediator.
		/// </summary>
		public void CloseMatchResult ()
		{
            UIMask.Instance.UnLock(SHOWMATCHSETTLEMENTRESULT);
			ViewComponent.HideMatchSettlementResult ();
			PeldaVio.GameHall.GameClient.SetCanStartNextPart ();
			MahjongGameProxy mahjongGameProxy = Facade.RetrieveProxy(MahjongGameProxy.NAME) as MahjongGameProxy;
			mahjongGameProxy.EmptyTableMessage = false;
			if(Main.instance.scene != null)
				XDataMessage.click_site_down();
		}

        /// <summary>
        /// Closes both result kinds and releases both locks, whichever one is showing.
        /// </summary>
        public void ClosePreGameResult()
        {
            UIMask.Instance.UnLock(SHOWSETTLEMENTRESULT);
            ViewComponent.HideSettlementUI();

            UIMask.Instance.UnLock(SHOWMATCHSETTLEMENTRESULT);
            ViewComponent.HideMatchSettlementResult();
        }

		/// <summary>
		/// Acts only while a game scene exists. It stops CoroutineManager, clears
		/// SettlementPlaying, resets CurInfo and hides the settlement mediator, so a new result can
		/// replace one in progress. If the part has ended, match rooms reset card data and other
		/// rooms are sent "emptytable".
		/// </summary>
		void StopMahjongCurrentSettlement()
		{
			//如果在游戏状态
			if (Main.instance.scene!=null)
			{
                CoroutineManager.Instance.Stop();
				
				MahjongGameProxy mahjongGameProxy = Facade.RetrieveProxy(MahjongGameProxy.NAME) as MahjongGameProxy;
				mahjongGameProxy.SettlementPlaying = false;
				mahjongGameProxy.CurInfo.Reset();
				SendNotification("SettlementMediatorhide");

				if(PeldaVio.Comm.GameClient.IsPartEnd())
				{
					if (PeldaVio.Comm.GameClient.GetCurGameRoom() != null && PeldaVio.Comm.GameClient.GetCurGameRoom().IsMatchRoom())
					{
						PlayerProxy playerProxy = Facade.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;
						playerProxy.ResetCardData();
					}
					else
					{
						SendNotification("emptytable");
					}
				}
			}
		}

		#endregion
		/// <summary>
		/// Triggered by the view's award button. The claim itself is left to AlertProxy.
		/// </summary>
		private void GetAwardCallBack()
		{
			AlertProxy qProxy = Facade.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
			qProxy.GetNovicePacks ();
		}
		/// <summary>
		/// Called when the novice award animation ends. If both stored names are set, the
		/// description image is fetched and both fields are cleared, so a later completion without
		/// a new notification goes to CloseAwardDescription. Closing that description later reaches
		/// CloseAwardDescription through the view's closeDescriptionCallBack.
		/// </summary>
		private void PlayCarbAnimationComplete()
		{
			if(novicePacksVersion != string.Empty && novicePacksPicName != string.Empty)
			{
				ViewComponent.DownDescriptionPic (novicePacksPicName, novicePacksVersion);
				novicePacksVersion = string.Empty;
				novicePacksPicName = string.Empty;
			}
			else
			{
				CloseAwardDescription ();
			}
		}

		/// <summary>
		/// Releases NAME and reports through Callback(true). It is also the view's handler for
		/// closing the description.
		/// </summary>
		private void CloseAwardDescription()
		{
			UIMask.Instance.UnLock(NAME);
			Callback(true);
		}

		/// <summary>
		/// Remembers the name, then sends SHOW_MESSAGE_PUBLIC through the facade, so this
		/// mediator's own HandleNotification shows the confirmation, and defers it while loading.
		/// </summary>
		private void SubmitOldUserBack(string username)
		{
			oldUser_userName = username;

			string message = TextManager.Instance.GetByID ("130103",username);
			GameFacade.Instance.SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(TextManager.Instance.GetByID("260008"), message, "取消","确定", SubmitOldUserBackCancle,SubmitOldUserBackConfirm, BtnColor.red, BtnColor.green, true));
		}
		/// <summary>
		/// Sends the remembered name. The award result is expected back as a SHOWOLDUSERBACKAWARD
		/// notification.
		/// </summary>
		private void SubmitOldUserBackConfirm()
		{
			UserRecallProxy urProxy = Facade.RetrieveProxy(UserRecallProxy.NAME) as UserRecallProxy;
			urProxy.RequestGetAwardOldUserBack (oldUser_userName);
		}
		/// <summary>
		/// Takes no action; oldUser_userName keeps its value until the next submit overwrites it.
		/// </summary>
		private void SubmitOldUserBackCancle()
		{
		}
		/// <summary>
		/// Completion of the old-user award effect: refreshes role info and reports through
		/// Callback(true).
		/// </summary>
		private void PlayAnimationCompleteOldUserBack()
		{
			Debug.Log ("PlayAnimationCompleteOldUserBack:");
			SendNotification("update role info");
			Callback(true);
		}
		/// <summary>
		/// Releases both locks that can be held while the old-user panel is up, NAME and
		/// SHOWOLDUSERBACK, then reports.
		/// </summary>
		private void CloseOldUserBack()
		{
			UIMask.Instance.UnLock(NAME);
			UIMask.Instance.UnLock(AlertMediator.SHOWOLDUSERBACK);
			Callback(true);
		}

		/// <summary>
		/// Builds the share payload from resource text 160036, the WxQrcode entry of
		/// AssetsManager.SvrConfig as click URL, and an empty image URL. The image is a texture
		/// loaded by name from Resources and encoded as JPG. Resources.Load returns null when no
		/// such asset exists, and EncodeToJPG needs a readable texture. The share objective is set
		/// on ShareProxy before the open notification is sent.
		/// </summary>
		private void ShareToFrientCircle()
		{
			string sharestr = TextManager.Instance.GetByID ("160036");
			string imageUrl = string.Empty;
			string shareTitle = PeldaVio.GameHall.XDataMessage.m_GameClient.GetMyUserId ();
			string clickUrl = AssetsManager.Instance.SvrConfig [(uint)SvrKind.WxQrcode].url;
			Texture2D tex = UnityEngine.Resources.Load<Texture2D> ("melvovex");
			ShareProxy qProxy = GameFacade.Instance.RetrieveProxy (ShareProxy.NAME) as ShareProxy;
			qProxy.SetShareParam (Shareobjective.EveryDayShare, 1);
			GameFacade.Instance.SendNotification ("opensharecodetocircle", new ShareWxData (sharestr, clickUrl, imageUrl,tex.EncodeToJPG()));
		}
		/// <summary>
		/// Unlike the old-user completion it only refreshes role info. No Callback is made, so
		/// dealFinish is not fired.
		/// </summary>
		private void PlayAnimationCompleteShareToFrientCircle()
		{
			Debug.Log ("PlayAnimationCompleteOldUserBack:");
			SendNotification("update role info");
		}
	}
}
