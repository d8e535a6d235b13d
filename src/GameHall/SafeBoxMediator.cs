/*
 * A PureMVC mediator that owns the safe-box window: LOAD (or SHOW arriving while waiting) builds a
 * SafeBoxView and wires its button events to the private handlers below. Handlers either ask
 * SafeBoxProxy to send a server request or post one of this class's own notifications, which
 * HandleNotification turns into view calls. SHOW asks the proxy for the bank's main data, and the
 * proxy's reply picks the binding or select panel. DESTROY tears the view down and sets
 * ViewComponent to null, so a later view is built by calling Init again. Withdrawals run Take,
 * then the input-security panel, then SubmitSecurityCode. A password reset runs GetverCodeEvent,
 * RP_NextBtnEvent and SetNewBankPswEvent in that order.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;


namespace GameHall
{
	public class SafeBoxMediator: MediatorBase
	{
		public const string NAME = "SafeBoxMediator";

		public const string LOAD = "SafeBoxMediatorLoad";

		public const string SAFEBOX = "SafeBoxMediatorSafeBox";

		public const string BACKOFF = "SafeBoxMediatorBackOff";

		public const string SHOW = "SafeBoxMediatorShowUI";

		public const string DEPOSITEVENT = "SafeBoxMediatorDepositEvent";

		public const string TAKAEVEVT = "SafeBoxMediatorTakeEvent";

		public const string HIDE = "SafeBoxMediatorHide";

		public const string DOUDATAINIT = "SafeBoxMediatorDouDataInit";

		public const string PANGXIEDATAINIT = "SafeBoxMediatorPangXieDataInit";

		public const string SHOWBINDINGPANEL = "SafeBoxMediatorShowBindingPanel";

		public const string SHOWSELECTPANEL = "SafeBoxMediatorShowSelectPanel";

		public const string SHOWEXTRACTSTORAGEPANEL = "SafeBoxMediatorShowExtractStoragePanel";

		public const string SHOWRETRIEVEPANEL = "SafeBoxMediatorShowRetrievePanel";

		public const string SHOWSETSECURITYPANEL = "SafeBoxMediatorShowSetSecurityPanel";

		public const string SHOWSETNEWSECURITYPANEL = "SafeBoxMediatorShowSetNewSecurityPanel";

		public const string SHOWINPUTSECURITYPANELL = "SafeBoxMediatorShowInputSecurityPanel";

		public const string SHOWINPUTVERCODEPANEL = "SafeBoxMediatorShowInputVerCodePanel";

		public const string GETRETRIEVEINFO = "SafeBoxMediatorGetRetrieveInfo";

		public const string INITSUCCESSFUPANEL = "SafeBoxMediatorInitSuccessfulPanel";

		public const string SUMITSECURITYCODE = "SafeBoxMediatorSubmitSecurityCode";

		public const string FORGETCODE = "SafeBoxMediatorForGetCode";

		public const string SETSECURITYEVENT = "SafeBoxMediatorSetsecurityEvent";

		public const string DESTROY = "SafeBoxMediatorDestroy";

		public const string CLOSE = "SafeBoxMediatorCloseUI";

		public const string REFRESH = "SafeBoxMediatorRefresh";

		public const string ERRORRP_MSG = "SafeBoxMediatorErrorRP_Msg";

		public const string ERRORSS_MSG = "SafeBoxMediatorErrorSS_Msg";

		public const string ERRORSNS_MSG = "SafeBoxMediatorErrorSNS_Msg";

		public const string ERRORIS_MSG = "SafeBoxMediatorErrorIS_Msg";

		public const string INPUTSECURITY = "SafeBoxMediatorInputSecurity";

		/// <summary>
		/// Re-read from the facade before each use, so it only holds the most recent lookup.
		/// </summary>
		private SafeBoxProxy proxy;

		private PlayerProxy playerproxy;

		public SafeBoxMediator() : base(NAME)
		{
		}

		/// <summary>
		/// Raised from LoadFinish once the view reports that its asset has finished loading.
		/// </summary>
		public event Action loadFinish;


		public override void OnRegister()
		{
			base.OnRegister();
		}


		/// <summary>
		/// Typed access to the base view slot; it is null before Init and again after DESTROY.
		/// </summary>
		public SafeBoxView ViewComponent
		{
			get
			{
				return (SafeBoxView)m_viewComponent;
			}
			set
			{
				m_viewComponent = value;
			}
		}


		/// <summary>
		/// Each call creates a new view from the SafeBox UI asset, so subscriptions go onto that
		/// fresh instance and do not pile up on an old one.
		/// </summary>
		public override void Init()
		{
			ViewComponent = new SafeBoxView(AssetsManager.Instance.GetUIAsset(UILib.SafeBox));
			ViewComponent.close += new SafeBoxView.ClosePanel(ClosePanel);
			ViewComponent.take += new SafeBoxView.TakeBtnEvent(Take);
			ViewComponent.deposit += new SafeBoxView.DepositBtnEvent(Deposit);
			ViewComponent.loadFinish += new Action(LoadFinish);
			ViewComponent.Show();
			ViewComponent.s_dou += new SafeBoxView.S_DouBtnEvent(ShowDouPanel);
			ViewComponent.s_pangxie += new SafeBoxView.S_PangxieBtnEvent(ShowPangXiePanel);
			ViewComponent.submit_security += new SafeBoxView.SubmCodeBtnEvent(SubmitSecurityCode);
			ViewComponent.forgetcode += new SafeBoxView.ForgetBtnEvent(ForGetSecurityCode);
			ViewComponent.getverification += new SafeBoxView.GetverCodeBtnEvent(GetverCodeEvent);
			ViewComponent.setsecurity += new SafeBoxView.SetSecurityBtnEvent(SetsecurityEvent);
			ViewComponent.binding += new SafeBoxView.BindingBtnEvent(BindingEvent);
			ViewComponent.rpnext += new SafeBoxView.RP_NextBtnEvent(RP_NextBtnEvent);
			ViewComponent.determinebtn += new SafeBoxView.SetNewBankPswBtnEvent(SetNewBankPswEvent);
			// Runs after all view events are wired, so base setup sees a view that is fully
			// connected.
			base.Init();
		}


		/// <summary>
		/// Outside listeners are told before the base class handles the load completion.
		/// </summary>
		protected override void LoadFinish()
		{
			if(loadFinish != null)
			{
				loadFinish();
			}
			base.LoadFinish();
		}


		/// <summary>
		/// A name missing from this list never reaches HandleNotification, so a new case needs an
		/// entry here too. Names listed here without a case fall into the default branch and do
		/// nothing.
		/// </summary>
		public override IList<string> ListNotificationInterests()
		{
			IList<string> list = new List<string>();
			list.Add(LOAD);
			list.Add(DEPOSITEVENT);
			list.Add(TAKAEVEVT);
			list.Add(BACKOFF);
			list.Add(SHOW);
			list.Add(HIDE);
			list.Add(DESTROY);
			list.Add(CLOSE);
			list.Add(SAFEBOX);
			list.Add(DOUDATAINIT);
			list.Add(PANGXIEDATAINIT);
			list.Add(SHOWBINDINGPANEL);
			list.Add(SHOWSELECTPANEL);
			list.Add(SHOWEXTRACTSTORAGEPANEL);
			list.Add(SHOWRETRIEVEPANEL);
			list.Add(SHOWSETSECURITYPANEL);
			list.Add(SHOWSETNEWSECURITYPANEL);
			list.Add(SHOWINPUTSECURITYPANELL);
			list.Add(SHOWINPUTVERCODEPANEL);
			list.Add(GETRETRIEVEINFO);
			list.Add(INITSUCCESSFUPANEL);
			list.Add(ERRORRP_MSG);
			list.Add(ERRORSS_MSG);
			list.Add(ERRORSNS_MSG);
			list.Add(ERRORIS_MSG);
			list.Add(INPUTSECURITY);
			return list;
		}

		public override void HandleNotification(INotification notification)
		{
			// While waiting, notifications are queued instead of handled; SHOW with no view yet
			// also builds the view here so that it exists when the queued SHOW is replayed.
			if(waiting)
			{
				if(notification.Name.Equals(SHOW) && ViewComponent == null)
				{
					Init();
				}
				Enqueue(notification);
				return;
			}
			switch(notification.Name)
			{
			case LOAD:
				Init();
				break;
			// Requires an existing view. The proxy's reply to the main-data request decides which
			// panel follows: binding if no phone is bound, otherwise select.
			case SHOW:
				ViewComponent.ShowUI();
				proxy = GameFacade.Instance.RetrieveProxy("SafeBoxProxy") as SafeBoxProxy;
				proxy.Send_UBank_Main_Message();
				break;
			// The update event is detached before the view is destroyed. ViewComponent is then set
			// to null, which lets BindingResult and the waiting branch know that the view must be
			// rebuilt.
			case DESTROY:
				ViewComponent.DectroyUpdateEvent();
				ViewComponent.Destroy();
				ViewComponent = null;
				UIMask.Instance.UnLock(NAME);
				break;
			case CLOSE:
				ClosePanel();
				break;
			case SHOWBINDINGPANEL:
				ViewComponent.ShowBindingPanel();
				break;
			case SHOWSELECTPANEL:
				ViewComponent.ShowSelectPenl();
				break;
			case SHOWEXTRACTSTORAGEPANEL:
				ViewComponent.ShowExtractStoragePanel();
				break;
			case SHOWRETRIEVEPANEL:
				ViewComponent.ShowRetrievePanel();
				break;
			case SHOWSETNEWSECURITYPANEL:
				ViewComponent.ShowSetNewSecurityPanel();
				break;
			case SHOWINPUTSECURITYPANELL:
				ViewComponent.ShowInputSecurityPanel();
				break;
			case SHOWINPUTVERCODEPANEL:
				ViewComponent.ShowInputVerCodePanel();
				break;
			case SHOWSETSECURITYPANEL:
				ViewComponent.ShowSetSecurityPanel();
				break;
			case DOUDATAINIT:
				// The body is SafeBoxProxy._bankinfo, the comma-split fields of the bank main
				// reply.
				ViewComponent.DouDataInit((List<string>)notification.Body);
				break;
			case PANGXIEDATAINIT:
				ViewComponent.PangXieDataInit((List<string>)notification.Body);
				break;
			case GETRETRIEVEINFO:
				ViewComponent.GetRetrieveInfo((string)notification.Body);
				break;
			// Listed as an interest, but no view action is taken.
			case INITSUCCESSFUPANEL:
				break;
			case ERRORRP_MSG:
				ViewComponent.ErrorRP((string)notification.Body);
				break;
			case ERRORSNS_MSG:
				ViewComponent.ErrorSNS((string)notification.Body);
				break;
			case ERRORSS_MSG:
				ViewComponent.ErrorSS((string)notification.Body);
				break;
			case ERRORIS_MSG:
				ViewComponent.ErrorIS((string)notification.Body);
				break;
			case HIDE:
				ViewComponent.Hide();
				break;
			case INPUTSECURITY:
				ViewComponent.InputSecurityClear();
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// The backpack is asked to refresh before the safe box view is destroyed.
		/// </summary>
		private void ClosePanel()
		{
			SendNotification("BackPackMediatorDataRefresh");
			SendNotification(DESTROY);
		}

		/// <summary>
		/// Type 0 sends a money deposit and any other type sends a pxie deposit. The amount string
		/// is passed on unchanged, and the proxy keeps it for the success message.
		/// </summary>
		private void Deposit(int type,string vaule)
		{
			if(type == 0)
			{
				proxy = GameFacade.Instance.RetrieveProxy("SafeBoxProxy") as SafeBoxProxy;
				proxy.Send_UBank_Save_Money_Message(vaule);
			}
			else
			{
				proxy = GameFacade.Instance.RetrieveProxy("SafeBoxProxy") as SafeBoxProxy;
				proxy.Send_UBank_Save_Pxie_Message(vaule);
			}
		}

		/// <summary>
		/// Sends nothing to the server. It only opens the input-security panel, and the request
		/// goes out from SubmitSecurityCode. int.Parse throws on text that is not a number. "0" or
		/// "-5" returns quietly, while "50" opens the panel. The type argument is not read here.
		/// </summary>
		private void Take(int type,string vaule)
		{
			if(int.Parse(vaule) <= 0)
				return;
			SendNotification(SHOWINPUTSECURITYPANELL);
		}

		/// <summary>
		/// IsSetBoxPwd comes from field 5 of the bank reply, or from a successful password set.
		/// With a password, the cached bank fields fill the panel; without one, the user is sent to
		/// set a password first.
		/// </summary>
		private void ShowDouPanel()
		{
			playerproxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
			Player myInfo = playerproxy.MyInfo;
			if(myInfo.IsSetBoxPwd)
			{
				SendNotification(DOUDATAINIT,SafeBoxProxy._bankinfo);
			}
            else
			{
				SendNotification(SHOWSETSECURITYPANEL);
			}
		}

		/// <summary>
		/// Same rule as ShowDouPanel, but it fills the pangxie panel.
		/// </summary>
		private void ShowPangXiePanel()
		{
			playerproxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
			Player myInfo = playerproxy.MyInfo;
			if(myInfo.IsSetBoxPwd)
			{
				SendNotification(PANGXIEDATAINIT,SafeBoxProxy._bankinfo);
			}
            else
			{
				SendNotification(SHOWSETSECURITYPANEL);
			}
		}

		/// <summary>
		/// The choice between money and pxie comes from the view's static safeType and not from an
		/// argument: 0 sends a money withdrawal and anything else sends pxie. The amount is taken
		/// from SafeBoxProxy.extractvalue.
		/// </summary>
		private void SubmitSecurityCode(string codevaule)
		{
			if(SafeBoxView.safeType == 0)
			{
				proxy = GameFacade.Instance.RetrieveProxy("SafeBoxProxy") as SafeBoxProxy;
				proxy.Send_UBank_Get_Money_Message(codevaule);
			}
			else
			{
				proxy = GameFacade.Instance.RetrieveProxy("SafeBoxProxy") as SafeBoxProxy;
				proxy.Send_UBank_Get_Pxie_Message(codevaule);
			}
		}

		private void ForGetSecurityCode()
		{
			SendNotification(SHOWRETRIEVEPANEL);
		}

		/// <summary>
		/// Step 0 of the reset; the reply text is shown through GETRETRIEVEINFO.
		/// </summary>
		private void GetverCodeEvent()
		{
			proxy = GameFacade.Instance.RetrieveProxy("SafeBoxProxy") as SafeBoxProxy;
			proxy.Send_ReSetBankPsw_Message();
		}

		private void SetsecurityEvent(string code)
		{
			proxy = GameFacade.Instance.RetrieveProxy("SafeBoxProxy") as SafeBoxProxy;
			proxy.Send_USet_SetBankPsw_Message(code);
		}

		/// <summary>
		/// The safe box is destroyed before the binding screen opens. Removing the handler before
		/// adding it leaves exactly one subscription, however often this runs.
		/// </summary>
		private void BindingEvent()
		{
			SendNotification(DESTROY);
			SendNotification("BindingNumMediatorshow binding");
			BindingNumMediator binding = GameFacade.Instance.RetrieveMediator("BindingNumMediator") as BindingNumMediator;
			binding.finish-=new Action<bool>(BindingResult);
			binding.finish+=new Action<bool>(BindingResult);
		}

		/// <summary>
		/// Step 1 of the reset; the proxy stores this code for step 2.
		/// </summary>
		private void RP_NextBtnEvent(string code)
		{
			proxy = GameFacade.Instance.RetrieveProxy("SafeBoxProxy") as SafeBoxProxy;
			proxy.Send_ReSetBankPsw_Message(code);
		}

		/// <summary>
		/// Step 2 sends the code kept from RP_NextBtnEvent, so it must follow a step 1 request.
		/// </summary>
		private void SetNewBankPswEvent(string code)
		{
			proxy = GameFacade.Instance.RetrieveProxy("SafeBoxProxy") as SafeBoxProxy;
			proxy.Send_SetNewBankPsw_Message(code);
		}

		/// <summary>
		/// After BindingEvent the view is normally null, so SHOW is posted first and
		/// SHOWSELECTPANEL after it. A failed binding does nothing.
		/// </summary>
		private void BindingResult(bool success)
		{
			if(success)
			{
				if(ViewComponent == null)
				{
					SendNotification(SHOW);
				}
				SendNotification(SHOWSELECTPANEL);
			}
			else
			{
			}
		}
	}
}
