/*
 * Drives the hall's popup layer. InitView finds each dialog variant under the view root once,
 * hides it and binds its buttons to shared click handlers. The Show methods then fill labels,
 * choose which buttons appear and store the caller's callbacks in fields that those handlers run
 * after hiding the dialog. Most dialogs lock a named UIMask key with a depth and stop or restart
 * the "AlertMediator" InputMng group, and ExitUi undoes this by the clicked button's parent name.
 * The same view also runs a sliding notice queued in AlertProxy, a money-shortfall panel with a
 * countdown, vote option lists, reward chest effects, game and match settlement results and
 * several one-off panels, all relying on transforms cached in InitView.
 */
using UnityEngine;
using System.Collections;
using System;
using PeldaVio.Comm;
using System.Collections.Generic;

namespace GameHall
{
    /// <summary>
    /// A ViewBase whose panels are all children of one view root. Callers set the public Action and
    /// event fields before a panel can be clicked, and the private handlers below invoke them.
    /// </summary>
    public class AlertView : ViewBase
    {
		/// <summary>
		/// Widgets of one seat row in the game settlement panel; InitView builds one for each child
		/// "0" to "3" and keys it by that index in settlementUis.
		/// </summary>
		public class SettlementUi{
			public GameObject parent;
			public UILabel lbUserName;
			public UILabel lbWinMoney,lbLoseMoney,lbFen;
			public UITexture headIcon;
			public UISprite stateIcon;
			public UISprite winBg;
			public UISprite normalBg;
		}

		/// <summary>
		/// Root of the game settlement panel; ShowSettlementResult shows it and HideSettlementUI
		/// hides it with its seat rows.
		/// </summary>
		private Transform mahjongSettlement;
		private GameObject btn;
		/// <summary>
		/// Invoked by BtnFinish once the settlement button's press tween has finished.
		/// </summary>
		public System.Action BtnSubmit;
		private UILabel lbSettlementTime;
		private GameObject settlementMask;
		private ButtonEvent uiBtn;

		private Transform mahjongMatchSettlement;
		private GameObject btnBaomingCenter;
		private GameObject tipEncourage,reward,awardCup,awardCup1;
		private GameObject settlementMatchMask;
		private UISprite mingci;
		private UILabel mingciInfo;
		private UILabel awardMoney;
		/// <summary>
		/// Invoked by CloseMatchSettlementResult when the match result's centre button finishes its
		/// tween.
		/// </summary>
		public System.Action CloseMatchResult;

		/// <summary>
		/// Roots of the dialog variants. Each Show method activates its own root, and ExitUi
		/// deactivates whichever root is the parent of the clicked button.
		/// </summary>
		public Transform _panel, _type0, _type1, _notify, _type2, _Vote_Invite, _alertMiddle;
		/// <summary>
		/// Seat slots 0..3 built in InitView. ShowSettlementResult indexes it by slot, which
		/// differs from the player index when only two seats are used.
		/// </summary>
		private Dictionary<int, SettlementUi> settlementUis = new Dictionary<int, SettlementUi> ();

		private GameObject _btnCenterT0;
		private GameObject _btnLeftT0;
		private GameObject _btnRightT0;
		private GameObject _exit_ty0;
		private UILabel _labelMsg_ty0;
		private UILabel _btnoklable_ty0;
		private UILabel _labletitle_ty0;
		private UILabel btnleftlablety0;
		private UILabel btnrightlablety0;
		
		private GameObject _btnLeftT1;
		private GameObject _btnRightT1;
		private UILabel _labelMsg_ty1;
		private UILabel _labletitle_ty1;
		private UILabel _btnleftlablety1;
		private UILabel _btnrightlablety1;
		
		private GameObject _btnCenterT2;
		private GameObject _btnLeftT2;
		private GameObject _btnRightT2;
		private GameObject _exit_ty2;
		private UILabel _btnoklable_ty2;
		private UILabel _labletitle_ty2;
		private UILabel btnleftlablety2;
		private UILabel btnrightlablety2;
		private UITexture _pic_ty2;
		
		private GameObject _btnCopyCode;
		private GameObject _btnGoscore;
		private GameObject _ExitScore;

		private GameObject _exitVote_invide;
		private GameObject _ItemBtnVoteRadio;
		private GameObject _btnSubmitVote;
		/// <summary>
		/// Vote option objects kept between calls, so ShowVote_InviteMessage can relabel, add or
		/// destroy them to match a new option count. Submission hands this list to the event
		/// subscriber.
		/// </summary>
		private List<GameObject>litemVoteBtn = new List<GameObject>();
		/// <summary>
		/// First comma-separated field of the vote parameter, returned on submit; it stays empty
		/// until a vote with parameters has been shown.
		/// </summary>
		private string _sinvoteId = string.Empty;

		private GameObject _btnCenterNotify;
		private UILabel _btnNotifyLable;
		private UILabel _lableNotifyTitle;
		private UILabel _lableNotifyMsg;

		private GameObject _btnSpecialItemKnow;
		private UILabel _labelSpecialItemTitle;

		private Transform _alertBase;
		private UILabel _labelMsg_Base;
		private UILabel _btnoklable_Base;
		private UILabel _labletitle_Base;

		private UILabel btnleftlableBase;
		private UILabel btnrightlableBase;

		private GameObject _btnCenterBase;
		private GameObject _btnLeftBase;
		private GameObject _btnRightBase;
		private GameObject _exit_Base;

		private GameObject _btnLeftorder;
		private GameObject _btnRightorder;
		private GameObject _exit_order;

		private Transform _loginRoomFailAlert;
		private Transform _SpecialItemAlert;

		private GameObject _btnToCz;
		private GameObject _btnCloseLoginRoomFailAlert;
		private GameObject _loginRoomFailAlertDown;

		private Transform _mTweenalert;
		private Transform _moveAlert;

		public System.Action getAwardCallBack;
		public Action closeDescriptionCallBack;
		public Action carbAnimationCompleteCallBack;
		public Action closeOldUserBack;
		public Action<string> submitOldUserBack;
		public Action submitShareGetAward;
		public Action<GameObject> nobeanToSetMoble;

		/// <summary>
		/// Callbacks of the standard dialogs. Base, type0, type2, license, notify and special-item
		/// dialogs all write these three fields, so showing one of them replaces the callbacks
		/// stored by another.
		/// </summary>
		private System.Action cancerClick;
		private System.Action leftClick ;
		private System.Action rightClick ;

		/// <summary>
		/// Separate callbacks for the middle dialog, so it can be open beside a standard dialog
		/// without overwriting that dialog's callbacks.
		/// </summary>
		private System.Action cancerClickMiddle;
		private System.Action leftClickMiddle ;
		private System.Action rightClickMiddle ;

		public Action<GameObject> exitAlert;
		public Action<GameObject> exitLoginRoomFailAlert;
		/// <summary>
		/// Taken from AlertInfo.GetRefreshMsg by ShowMsgMiddle and polled every frame by
		/// RefreshAlertContent while that method is subscribed to Main.updateEvent.
		/// </summary>
		public GetTextDelegate getRefreshText;

		/// <summary>
		/// Root of the chest reward effect used by PlayGetCrabEffect, WaitEffect and
		/// HideGetCrabEffect.
		/// </summary>
		public GameObject _luckyBoxeffectParent;

		/// <summary>
		/// Right-button label of the middle dialog, looked up lazily on the first
		/// RefreshAlertContent call and reused after that.
		/// </summary>
		private UILabel rightBtnLabel;

		/// <summary>
		/// The events below are raised by their click handlers without a null check, so each needs
		/// a subscriber before its button can be pressed.
		/// </summary>
		public delegate void ToVote(GameObject go);
		public event ToVote toVote;

		public delegate void BtnMore(GameObject go);
		public event BtnMore btnMore;

		public delegate void BtnCzForSelt(GameObject go);
		public event BtnCzForSelt btnCzForSelt;

		public delegate void OnSubmitBtnInVoteAlert(List<GameObject> list,GameObject go,string id);
		public event OnSubmitBtnInVoteAlert onSubmitBtnInVoteAlert;
		
		public delegate void GetJiujijin(GameObject go);
		public event GetJiujijin getJIujijin;

		/// <summary>
		/// Caches AlertProxy in aproxy for WaitForSecond and HideCurAlertTween; several other
		/// methods fetch the proxy again into a local.
		/// </summary>
		public AlertView(UIAsset asset):base(asset)
		{
			aproxy =GameFacade.Instance.RetrieveProxy("AlertProxy") as AlertProxy;
		}
		
		/// <summary>
		/// Re-shows an already built view; before the view exists the call does nothing.
		/// </summary>
		public void ShowUI()
		{		
			if (_view != null)
			{
				_view.SetActive(true);
			}
		}
		
		/// <summary>
		/// Runs base.InitView first, because that is what provides _view. It then hides each dialog
		/// root, caches labels and buttons by fixed child paths and binds tween-finish handlers.
		/// Transform.Find returns null for a missing path, so a renamed prefab child shows up here
		/// as a NullReferenceException on .gameObject or GetComponent.
		/// </summary>
		protected override void InitView()
		{
			base.InitView(); 

			_panel = _view.transform;
			_type0 = _panel.Find ("type0");
			// Roots start hidden so that only the dialog a Show method activates is visible.
			_type0.gameObject.SetActive (false);

			_type1 = _panel.Find ("xieyi");
			_type1.gameObject.SetActive (false);

			_notify = _panel.Find ("Notify");
			_notify.gameObject.SetActive (false);
			
			_type2 = _panel.Find ("type2");
			_type2.gameObject.SetActive (false);
			
			_Vote_Invite = _panel.Find ("Vote_Invite");
			_Vote_Invite.gameObject.SetActive (false);
			
				
			_alertBase =_panel.Find("base");
			_alertBase.gameObject.SetActive(false);
			
			_btnCenterT0 = _panel.Find ("type0/btn_center").gameObject;
			_btnLeftT0 = _panel.Find ("type0/btn_left").gameObject;		
			_btnRightT0 = _panel.Find ("type0/btn_right").gameObject;	
			
			// Buttons of every variant go to the same three handlers; ExitUi tells the variants
			// apart by the parent's name, so each button must stay a direct child of its dialog
			// root.
			ButtonEvent ce0 = ButtonEvent.Get (_btnCenterT0);
			ce0.SetPlayTweenFinishCallBackWithObj(CenterConfirm);

			ButtonEvent le0 = ButtonEvent.Get (_btnLeftT0);
			le0.SetPlayTweenFinishCallBackWithObj(LeftConfirm);

			ButtonEvent re0 = ButtonEvent.Get (_btnRightT0);
			re0.SetPlayTweenFinishCallBackWithObj(RightConfirm);
			InputMng.instance.Add (_btnLeftT0, LeftConfirm);

			_exit_ty0 = _panel.Find ("type0/btn_exit").gameObject;	
			// The exit corner stays hidden until a Show call passes IsShowExitRt.
			_exit_ty0.gameObject.SetActive (false);
			EffectButtonEvent.Get (_exit_ty0).SetTarget (_exit_ty0);
			EffectButtonEvent.Get (_exit_ty0).SetPlayTweenFinishCallBackWithObj(Exit);

			_labelMsg_ty0 = _panel.Find ("type0/Label_msg").GetComponent<UILabel> ();
			_labletitle_ty0 = _panel.Find ("type0/Label_title").GetComponent<UILabel> ();
			
			_btnoklable_ty0 =  _btnCenterT0.transform.Find("Sprite").GetComponent<UILabel> ();
			btnleftlablety0 = _btnLeftT0.transform.Find("Sprite").GetComponent<UILabel> ();
			btnrightlablety0 = _btnRightT0.transform.Find("Sprite").GetComponent<UILabel> ();
			
			
			_btnLeftT1 = _panel.Find ("xieyi/btn_left").gameObject;		
			_btnRightT1 = _panel.Find ("xieyi/btn_right").gameObject;

			ButtonEvent le1 = ButtonEvent.Get (_btnLeftT1);
			le1.SetPlayTweenFinishCallBackWithObj(LeftConfirm);
			
			ButtonEvent re1 = ButtonEvent.Get (_btnRightT1);
			re1.SetPlayTweenFinishCallBackWithObj(RightConfirm);
			
			_labelMsg_ty1 = _panel.Find ("xieyi/scrolleview/Label_msg").GetComponent<UILabel> ();
			_labletitle_ty1 = _panel.Find ("xieyi/Label_title").GetComponent<UILabel> ();
			
			_btnleftlablety1 =  _btnLeftT1.transform.Find("Sprite").GetComponent<UILabel> ();
			_btnrightlablety1 =  _btnRightT1.transform.Find("Sprite").GetComponent<UILabel> ();

			_alertMiddle = _panel.Find ("middlealert");

			_btnCenterNotify = _panel.Find ("Notify/btn_center").gameObject;
			ButtonEvent cen = ButtonEvent.Get (_btnCenterNotify);
			cen.SetPlayTweenFinishCallBackWithObj(CenterConfirm);
			_btnNotifyLable = _btnCenterNotify.transform.Find ("Sprite").GetComponent<UILabel> ();

			_lableNotifyTitle = _panel.Find ("Notify/Label_title").GetComponent<UILabel> ();
			_lableNotifyMsg = _panel.Find ("Notify/scrolleview/Label_msg").GetComponent<UILabel> ();
			
			_btnCenterT2 = _panel.Find ("type2/btn_center").gameObject;
			_btnLeftT2 = _panel.Find ("type2/btn_left").gameObject;		
			_btnRightT2 = _panel.Find ("type2/btn_right").gameObject;	

			ButtonEvent ce2 = ButtonEvent.Get (_btnCenterT2);
			ButtonEvent le2 = ButtonEvent.Get (_btnLeftT2);
			ButtonEvent re2 = ButtonEvent.Get (_btnRightT2);
			ce2.SetPlayTweenFinishCallBackWithObj(CenterConfirm);
			le2.SetPlayTweenFinishCallBackWithObj(LeftConfirm);
			re2.SetPlayTweenFinishCallBackWithObj(RightConfirm);
			
			_exit_ty2 = _panel.Find ("type2/btn_exit").gameObject;	
			_exit_ty2.gameObject.SetActive (false);
			EffectButtonEvent.Get (_exit_ty2).SetTarget (_exit_ty2);
			EffectButtonEvent.Get (_exit_ty2).SetPlayTweenFinishCallBackWithObj(Exit);
			// exitAlert is read here, at InitView time, so InputMng receives whatever delegate the
			// field holds at that moment; a handler assigned later reaches this button only
			// through the Exit click path.
			InputMng.instance.Add (_exit_ty2, exitAlert);
			
			_pic_ty2 = _panel.Find ("type2/Label_msg").GetComponent<UITexture> ();
			_labletitle_ty2 = _panel.Find ("type2/Label_title").GetComponent<UILabel> ();
			
			_btnoklable_ty2 =  _btnCenterT2.transform.Find("Sprite").GetComponent<UILabel> ();
			btnleftlablety2 =  _btnLeftT2.transform.Find("Sprite").GetComponent<UILabel> ();
			btnrightlablety2 =  _btnRightT2.transform.Find("Sprite").GetComponent<UILabel> ();


			_exitVote_invide = _Vote_Invite.Find ("btn_exit").gameObject;
			EffectButtonEvent.Get (_exitVote_invide).SetTarget (_exitVote_invide);
			EffectButtonEvent.Get (_exitVote_invide).SetPlayTweenFinishCallBackWithObj(Exit);
			InputMng.instance.Add (_exitVote_invide, exitAlert);

			_ItemBtnVoteRadio = _Vote_Invite.Find ("ItemRadiotbn").gameObject;
			// Hidden template that CreateitemVote clones for each vote option.
			_ItemBtnVoteRadio.SetActive (false);

			_btnSubmitVote = _Vote_Invite.Find ("btnSubmit").gameObject;
			ButtonEvent re4 = ButtonEvent.Get (_btnSubmitVote);
			re4.SetPlayTweenFinishCallBackWithObj (OnSubmitToServer);

			mahjongSettlement = _view.transform.Find("MahjongSettlementUi");
			btn = mahjongSettlement.transform.Find("settlement/rightbottom/Button").gameObject;
			lbSettlementTime = mahjongSettlement.transform.Find ("settlement/rightbottom/Label").GetComponent<UILabel> ();
			settlementMask = mahjongSettlement.transform.Find ("settlement/mask").gameObject;
			uiBtn = ButtonEvent.Get (btn.gameObject);
			// The settlement button uses the callback without an object argument, unlike the
			// dialog buttons.
			uiBtn.SetPlayTweenFinishCallBack(BtnFinish);

			var settlementTrans = mahjongSettlement.transform.Find ("settlement");
			// The settlement panel has children named "0" to "3"; each child's widgets are
			// collected into one SettlementUi.
			for (var i = 0; i < 4; i++) {
				var s = new SettlementUi ();
				s.parent = settlementTrans.Find (i + "/SettlementInfo/detail").gameObject;
				s.lbUserName = settlementTrans.Find (i + "/SettlementInfo/detail/HeadPortrait/Label_name").GetComponent<UILabel> ();
				s.lbWinMoney = settlementTrans.Find (i + "/SettlementInfo/detail/Label_win").GetComponent<UILabel> ();
				s.lbLoseMoney = settlementTrans.Find (i + "/SettlementInfo/detail/Label_lose").GetComponent<UILabel> ();
				s.lbFen = settlementTrans.Find (i + "/SettlementInfo/detail/Label_fen").GetComponent<UILabel> ();
				s.headIcon = settlementTrans.Find (i + "/SettlementInfo/detail/HeadPortrait/icon").GetComponent<UITexture> ();
				s.stateIcon = settlementTrans.Find (i + "/SettlementInfo/detail/icon").GetComponent<UISprite> ();
				s.winBg = settlementTrans.Find (i + "/SettlementInfo/detail/Sprite_win").GetComponent<UISprite> ();
				s.normalBg = settlementTrans.Find (i + "/SettlementInfo/detail/Sprite_normal").GetComponent<UISprite> ();
				// Seat rows stay hidden until ShowSettlementResult fills them.
				s.parent.SetActive (false);
				settlementUis.Add (i, s);
			}
			titleObj = mahjongSettlement.transform.Find("settlement/Sprite_title").gameObject;
			lbroomInfo = mahjongSettlement.transform.Find ("settlement/Label_roomInfo").GetComponent<UILabel> ();

			/////////////比赛结算窗口/////////////
			mahjongMatchSettlement = _view.transform.Find ("MahjongMatchSettlementUi");
			btnBaomingCenter = mahjongMatchSettlement.Find ("Button_center").gameObject;
			settlementMatchMask = mahjongMatchSettlement.Find ("mask").gameObject;
			// The match result's centre button closes through CloseMatchSettlementResult, which
			// forwards to CloseMatchResult.
			ButtonEvent.Get(btnBaomingCenter).SetPlayTweenFinishCallBack(CloseMatchSettlementResult);
			tipEncourage= mahjongMatchSettlement.Find("content/tip_Encourage").gameObject;
			reward= mahjongMatchSettlement.Find("content/Reward").gameObject;
			awardCup= mahjongMatchSettlement.Find("content/Sprite_cup").gameObject;
			awardCup1 = mahjongMatchSettlement.Find ("content/Sprite_cup1").gameObject;
			mingci = mahjongMatchSettlement.Find("content/Ranking/count").GetComponent<UISprite>();
			mingciInfo = mahjongMatchSettlement.Find("content/tip_Ranking").GetComponent<UILabel>();
			// The ranking tip label is forced to white here, once, instead of being set on each
			// show.
			mingciInfo.color = Color.white;
			awardMoney = mahjongMatchSettlement.Find("content/Reward/money").GetComponent<UILabel>();

			_btnCenterBase = _panel.Find ("base/btn_center").gameObject;
			_btnLeftBase = _panel.Find ("base/btn_left").gameObject;		
			_btnRightBase = _panel.Find ("base/btn_right").gameObject;

			ButtonEvent cebase = ButtonEvent.Get (_btnCenterBase);
			ButtonEvent lebase = ButtonEvent.Get (_btnLeftBase);
			ButtonEvent rebase = ButtonEvent.Get (_btnRightBase);
			cebase.SetPlayTweenFinishCallBackWithObj(CenterConfirm);
			lebase.SetPlayTweenFinishCallBackWithObj(LeftConfirm);
			rebase.SetPlayTweenFinishCallBackWithObj(RightConfirm);

			_exit_Base = _panel.Find ("base/btn_exit").gameObject;
			_exit_Base.gameObject.SetActive (false);
			EffectButtonEvent.Get (_exit_Base).SetTarget (_exit_Base);
			EffectButtonEvent.Get (_exit_Base).SetPlayTweenFinishCallBackWithObj(Exit);
			InputMng.instance.Add (_exit_Base, exitAlert);

			_labelMsg_Base = _panel.Find ("base/Label_msg").GetComponent<UILabel> ();
			_labletitle_Base = _panel.Find ("base/Label_title").GetComponent<UILabel> ();
			
			_btnoklable_Base =  _btnCenterBase.transform.Find("Sprite").GetComponent<UILabel> ();
			btnleftlableBase  =  _btnLeftBase.transform.Find("Sprite").GetComponent<UILabel> ();
			btnrightlableBase =  _btnRightBase.transform.Find("Sprite").GetComponent<UILabel> ();

			// The login-room-fail panel's sub-panels are looked up on each ShowLoginRoomFailAlert
			// call; only the recharge button and close button are cached here.
			_loginRoomFailAlert = _panel.Find ("LoginRoomFail");
			_loginRoomFailAlertDown = _loginRoomFailAlert.Find("down").gameObject;
			_btnToCz = _loginRoomFailAlert.Find ("down/btn_right").gameObject;

			_btnCloseLoginRoomFailAlert = _loginRoomFailAlert.Find("btn_exit").gameObject;


			// The sliding notice box. Its tween child rests at local y 90 when out of view and y
			// -30 when shown, and every tween method below moves between those two values.
			_mTweenalert = _view.transform.Find ("TweenBox");
			_moveAlert = _mTweenalert.Find("anchor/tween");
			_mTweenalert.gameObject.SetActive (false);

			// Chest effect root, left in its prefab state until PlayGetCrabEffect activates it.
			_luckyBoxeffectParent = _view.transform.Find ("CrabEffect").gameObject;

			_SpecialItemAlert = _view.transform.Find ("Special item");
			_SpecialItemAlert.gameObject.SetActive (false);
			// Special-item title label; ShowSpecialItem writes the title before the icon has
			// loaded.
			_labelSpecialItemTitle = _SpecialItemAlert.Find ("Label_title").GetComponent<UILabel> ();

			_btnSpecialItemKnow = _SpecialItemAlert.Find ("btn_center").gameObject;
			ButtonEvent isk = ButtonEvent.Get (_btnSpecialItemKnow);
			isk.SetPlayTweenFinishCallBackWithObj(CenterConfirm);

		}

		/// <summary>
		///  UI 适配
		/// </summary>
		public void UptateAlertMode()
		{
			if (_view == null)
				return;
			if(UnityEngine.Screen.orientation == ScreenOrientation.LandscapeLeft ||
			   UnityEngine.Screen.orientation == ScreenOrientation.Landscape || 
				UnityEngine.Screen.orientation == ScreenOrientation.LandscapeRight){
				_view.GetComponent<UIRoot>().manualHeight=640;
			}else{
				_view.GetComponent<UIRoot>().manualHeight = 1136;
			}
			_view.GetComponent<UIRoot>().manualHeight=640;

		}
		
		/// <summary>
		/// Unlocks the mask key that the matching Show method locked, chosen by the clicked
		/// button's parent name: type0 for ShowBaseMsg, middlealert for ShowMsgMiddle, base for
		/// ShowMsg. Any other parent (type2, xieyi, Notify, Vote_Invite, Special item) falls back
		/// to the plain AlertMediator key. It then hides that parent and restarts the AlertMediator
		/// input group that several Show methods stop.
		/// </summary>
		private void ExitUi(GameObject go)
		{
			if (go.transform.parent.name == "type0") {
				UIMask.Instance.UnLock("AlertMediatorSHOW_MESSAGE");
			}else if(go.transform.parent.name == "middlealert"){
				UIMask.Instance.UnLock("AlertMediatorSHOW_MESSAGE_MIDDLE");		
			}else if(go.transform.parent.name == "base"){
				UIMask.Instance.UnLock("AlertMediatorSHOW_MESSAGE_PUBLIC");				
			}else{
				UIMask.Instance.UnLock("AlertMediator");
			}
			go.transform.parent.gameObject.SetActive(false);
			InputMng.instance.Start("AlertMediator");
		}
		
		/// <summary>
		/// ExitUi runs before the callback, so a callback that reopens the same dialog is not
		/// undone by this click's hide.
		/// </summary>
		private void CenterConfirm(GameObject go)
		{
			ExitUi (go);
			if (cancerClick != null) {
				cancerClick();		
			}	
		}	
		
		private void LeftConfirm(GameObject go)
		{
			ExitUi (go);
			if (leftClick != null) {
				leftClick();		
			}
		}
		
		private void RightConfirm(GameObject go)
		{
			ExitUi (go);
			if (rightClick != null) {
				rightClick();			
			}
		}

		private void CenterConfirmMiddleAlert(GameObject go)
		{
			
			ExitUi (go);
			if (cancerClickMiddle != null) {
				cancerClickMiddle();		
			}	
		}	
		
		private void LeftConfirmMiddleAlert(GameObject go)
		{
			ExitUi (go);
			if (leftClickMiddle != null) {
				leftClickMiddle();		
			}
		}
		
		/// <summary>
		/// Unsubscribes the per-frame refresh first, so the right button's label stops updating
		/// once the middle dialog has closed.
		/// </summary>
		private void RightConfirmMiddleAlert(GameObject go)
		{
			Main.updateEvent -= RefreshAlertContent;
			ExitUi (go);
			if (rightClickMiddle != null) {
				rightClickMiddle();			
			}
		}
		
		//end-------------AlertUI按钮的操作
		private void Exit(GameObject go)
		{
			// Shared by every exit-corner button. After ExitUi it calls exitAlert directly, so
			// that field must be set before any exit corner can be pressed.
			if(go != null){
				ExitUi (go);
				exitAlert(go);
			}
		}
		//显示中间Alert框
		public void ShowMsgMiddle(AlertInfo msg)
		{
			// The middle dialog locks its own key at depth 79 and looks up its widgets on every
			// call. It rebinds the three buttons to the Middle handlers, so its callbacks live in
			// separate fields from the standard dialogs.
			UIMask.Instance.UnLock("AlertMediator");
			UIMask.Instance.Lock("AlertMediatorSHOW_MESSAGE_MIDDLE", 79);
			_view.SetActive (true);
			_alertMiddle.gameObject.SetActive(true);
			
			string labeltext = msg.Message;
	
			_alertMiddle.transform.Find ("Label_msg").GetComponent<UILabel> ().text = labeltext;

			GameObject exitt = _alertMiddle.transform.Find ("btn_exit").gameObject;
			Transform btncentert = _alertMiddle.transform.Find ("btn_center");
			Transform btnleftt = _alertMiddle.transform.Find ("btn_left");
			Transform btnright = _alertMiddle.transform.Find ("btn_right");
		

			ButtonEvent ce = ButtonEvent.Get (btncentert.gameObject);
			ce.SetPlayTweenFinishCallBackWithObj(CenterConfirmMiddleAlert);
			
			ButtonEvent le = ButtonEvent.Get (btnleftt.gameObject);
			le.SetPlayTweenFinishCallBackWithObj(LeftConfirmMiddleAlert);
			
			ButtonEvent re = ButtonEvent.Get (btnright.gameObject);
			re.SetPlayTweenFinishCallBackWithObj(RightConfirmMiddleAlert);
			InputMng.instance.Add (btnleftt.gameObject, LeftConfirmMiddleAlert);
			// With a refresh source, the right button's label is rewritten every frame. Without
			// one, any subscription left from an earlier middle dialog is removed so it cannot
			// keep writing into this one.
			if(msg.GetRefreshMsg != null)
			{
				getRefreshText = msg.GetRefreshMsg;
				Main.updateEvent += RefreshAlertContent;
			}else
			{
				Main.updateEvent -= RefreshAlertContent;
				getRefreshText = null;
			}
			// Only an empty string gets the default label; a null name skips the default and the
			// label is set to null.
			if (msg.Btnokname == string.Empty) {
				btncentert.Find ("Sprite").GetComponent<UILabel> ().text = TextManager.Instance.GetByID("260005");
			} else {
				btncentert.Find ("Sprite").GetComponent<UILabel> ().text = msg.Btnokname;
			}
			if (msg.Btnnameleft == string.Empty) {
				// The left button's default is a fixed literal, not a TextManager lookup like the
				// centre and right defaults.
				btnleftt.Find ("Sprite").GetComponent<UILabel> ().text = "放弃";
				
			} else {
				btnleftt.Find ("Sprite").GetComponent<UILabel> ().text = msg.Btnnameleft;
			}
			if (msg.Btnnamelright == string.Empty) {
				btnright.Find ("Sprite").GetComponent<UILabel> ().text = TextManager.Instance.GetByID("260005");
			} else {
				btnright.Find ("Sprite").GetComponent<UILabel> ().text = msg.Btnnamelright;
			}
			_alertMiddle.transform.Find ("Label_title").GetComponent<UILabel> ().text = msg.Title;

			// The exit corner is rebound on every show when requested, and its InputMng entry
			// takes the current exitAlert delegate.
			if (msg.IsShowExitRt) {
				exitt.SetActive (true);
				EffectButtonEvent.Get (exitt).SetTarget (exitt);
				EffectButtonEvent.Get (exitt).SetPlayTweenFinishCallBackWithObj(Exit);
				InputMng.instance.Add (exitt, exitAlert);
			} else {
				exitt.gameObject.SetActive (false);
			}
			
			// Button choice across the next three blocks: CenterEvent alone shows only the centre
			// button. Left or Right events show those buttons and hide the centre even when
			// CenterEvent is also set, because the later branches deactivate it. With no events at
			// all, the last block shows the centre button with a null callback, so clicking it
			// only closes the dialog.
			if (msg.CenterEvent != null) {
				btncentert.gameObject.SetActive (true);
				setBtnCoror(btncentert.gameObject, msg.Btncolorcenter);
				cancerClickMiddle = null;
				cancerClickMiddle += msg.CenterEvent;
				// When there is no exit corner, the AlertMediator input group is stopped, leaving
				// the buttons as the only way out; ExitUi restarts the group on close.
				if(!msg.IsShowExitRt){
					InputMng.instance.Stop("AlertMediator");	
				}
			} else {
				btncentert.gameObject.SetActive (false);
			}
			if (msg.LeftEvent != null) {
				btncentert.gameObject.SetActive (false);
				btnleftt.gameObject.SetActive (true);
				setBtnCoror(btnleftt.gameObject, msg.Btncolorleft);
				leftClickMiddle = null;
				leftClickMiddle += msg.LeftEvent;
				InputMng.instance.Add (btnleftt.gameObject, LeftConfirmMiddleAlert);
			} else {
				btnleftt.gameObject.SetActive (false);
			}
			if (msg.RightEvent != null) {
				btncentert.gameObject.SetActive (false);
				btnright.gameObject.SetActive (true);
				setBtnCoror(btnright.gameObject, msg.Btncolorright);
				// The field is cleared before += so only this dialog's RightEvent runs, not one
				// left from an earlier show.
				rightClickMiddle = null;
				rightClickMiddle += msg.RightEvent;
			} else {
				btnright.gameObject.SetActive (false);
			}
			
			// With no events, assigning the null CenterEvent clears any centre callback left from
			// a previous middle dialog.
			if (msg.CenterEvent == null && msg.LeftEvent == null && msg.RightEvent == null) {
				btncentert.gameObject.SetActive (true);
				cancerClickMiddle = null;
				cancerClickMiddle += msg.CenterEvent;
				if(!msg.IsShowExitRt){
					InputMng.instance.Stop("AlertMediator");
				}
			}
		}
		
		//显示提示框public
		public void ShowMsg(AlertInfo msg)
		{
			// Standard dialog under the "base" root, locked as AlertMediatorSHOW_MESSAGE_PUBLIC at
			// depth 59. It uses labels cached in InitView, and its button rules match
			// ShowMsgMiddle but store into the shared standard callbacks.
			UIMask.Instance.UnLock("AlertMediator");
			UIMask.Instance.Lock("AlertMediatorSHOW_MESSAGE_PUBLIC", 59);
			_view.SetActive (true);
			_alertBase.gameObject.SetActive(true);
			
			string labeltext = msg.Message;
			
			_labelMsg_Base.text = labeltext;
			_labletitle_Base.text = msg.Title;
			
			if (msg.Btnokname == string.Empty) {
				_btnoklable_Base.text = TextManager.Instance.GetByID("260005");
			} else {
				_btnoklable_Base.text = msg.Btnokname;
				
			}
			if (msg.Btnnameleft == string.Empty) {
				btnleftlableBase.text ="放弃";
				
			} else {
				btnleftlableBase.text = msg.Btnnameleft;
			}
			if (msg.Btnnamelright == string.Empty) {
				btnrightlableBase.text = TextManager.Instance.GetByID("260005");
			} else {
				btnrightlableBase.text = msg.Btnnamelright;
			}
			
			if (msg.IsShowExitRt) {
				_exit_Base.gameObject.SetActive (true);
				EffectButtonEvent.Get (_exit_Base).SetTarget (_exit_Base);
				EffectButtonEvent.Get (_exit_Base).SetPlayTweenFinishCallBackWithObj(Exit);
				InputMng.instance.Add (_exit_Base, exitAlert);
			} else {
				_exit_Base.gameObject.SetActive (false);
			}
			
			if (msg.CenterEvent != null) {
				_btnCenterBase.gameObject.SetActive (true);
				setBtnCoror(_btnCenterBase, msg.Btncolorcenter);
				cancerClick = null;
				cancerClick += msg.CenterEvent;
				if(!msg.IsShowExitRt)InputMng.instance.Stop("AlertMediator");	
			} else {
				_btnCenterBase.gameObject.SetActive (false);
			}
			if (msg.LeftEvent != null) {
				_btnCenterBase.gameObject.SetActive (false);
				_btnLeftBase.gameObject.SetActive (true);
				setBtnCoror(_btnLeftBase, msg.Btncolorleft);
				leftClick = null;
				leftClick += msg.LeftEvent;
				// The left button is registered with InputMng under LeftConfirm, the same handler
				// its click uses.
				InputMng.instance.Add (_btnLeftBase, LeftConfirm);
			} else {
				_btnLeftBase.gameObject.SetActive (false);
			}
			if (msg.RightEvent != null) {
				_btnCenterBase.gameObject.SetActive (false);
				_btnRightBase.gameObject.SetActive (true);
				setBtnCoror(_btnRightBase, msg.Btncolorright);
				rightClick = null;
				rightClick += msg.RightEvent;
			} else {
				_btnRightBase.gameObject.SetActive (false);
			}
			
			// No events: the centre button only closes, with the stored callback reset to null.
			if (msg.CenterEvent == null && msg.LeftEvent == null && msg.RightEvent == null) {
				_btnCenterBase.gameObject.SetActive (true);
				cancerClick = null;
				cancerClick += msg.CenterEvent;
				if(!msg.IsShowExitRt)InputMng.instance.Stop("AlertMediator");
			}
		}

		public void ShowBaseMsg(AlertInfo msg)
		{
			UIMask.Instance.UnLock("AlertMediator");
			UIMask.Instance.Lock("AlertMediatorSHOW_MESSAGE", 199);
			_view.SetActive (true);
			_type0.gameObject.SetActive (true);
			
			string labeltext = msg.Message;
			
			_labelMsg_ty0.text = labeltext;
			if (msg.Btnokname == string.Empty) {
				_btnoklable_ty0.text = TextManager.Instance.GetByID("260005");
			} else {
				_btnoklable_ty0.text = msg.Btnokname;
				
			}
			if (msg.Btnnameleft == string.Empty) {
				btnleftlablety0.text ="放弃";
				
			} else {
				btnleftlablety0.text = msg.Btnnameleft;
			}
			if (msg.Btnnamelright == string.Empty) {
				btnrightlablety0.text = TextManager.Instance.GetByID("260005");
			} else {
				btnrightlablety0.text = msg.Btnnamelright;
			}
			_labletitle_ty0.text = msg.Title;

			if (msg.IsShowExitRt) {
				_exit_ty0.gameObject.SetActive (true);
				EffectButtonEvent.Get (_exit_ty0).SetTarget (_exit_ty0);
				EffectButtonEvent.Get (_exit_ty0).SetPlayTweenFinishCallBackWithObj(Exit);
				InputMng.instance.Add (_exit_ty0, exitAlert);
			} else {
				_exit_ty0.gameObject.SetActive (false);
			}
			
			if (msg.CenterEvent != null) {
				_btnCenterT0.gameObject.SetActive (true);
				setBtnCoror(_btnCenterT0, msg.Btncolorcenter);
				cancerClick = null;
				cancerClick += msg.CenterEvent;
				if(!msg.IsShowExitRt){
					InputMng.instance.Stop("AlertMediator");
				}
				
			} else {
				_btnCenterT0.gameObject.SetActive (false);
			}
			if (msg.LeftEvent != null) {
				_btnCenterT0.gameObject.SetActive (false);
				_btnLeftT0.SetActive (true);
				setBtnCoror(_btnLeftT0, msg.Btncolorleft);
				leftClick = null;
				leftClick += msg.LeftEvent;
				InputMng.instance.Add (_btnLeftT0, LeftConfirm);
			} else {
				_btnLeftT0.gameObject.SetActive (false);
			}
			if (msg.RightEvent != null) {
				_btnCenterT0.gameObject.SetActive (false);
				_btnRightT0.gameObject.SetActive (true);
				setBtnCoror(_btnRightT0, msg.Btncolorright);
				rightClick = null;
				rightClick += msg.RightEvent;
			} else {
				_btnRightT0.gameObject.SetActive (false);
			}
			
			if (msg.CenterEvent == null && msg.LeftEvent == null && msg.RightEvent == null) {
				_btnCenterT0.gameObject.SetActive (true);
				cancerClick = null;
				cancerClick += msg.CenterEvent;
				if(!msg.IsShowExitRt){
					InputMng.instance.Stop("AlertMediator");
				}
			}
		}
		
		private void RefreshAlertContent()
		{
			if (rightBtnLabel == null) {	
				var ger = _alertMiddle.transform.Find ("btn_right");
				rightBtnLabel = ger.Find("Sprite").GetComponent<UILabel>();
			}
			if(getRefreshText != null)
			{
				string content = getRefreshText();
				if (string.IsNullOrEmpty (content)) {
					rightClickMiddle = null;
					var gest = _alertMiddle.transform.Find ("btn_right");
					var gestt = gest.Find ("Sprite");
					RightConfirmMiddleAlert(gest.gameObject);
					Main.updateEvent -= RefreshAlertContent;
					return;
				}
				rightBtnLabel.text = content;
			}else
			{
				// A subscription without a refresh source removes itself on its first frame.
				Main.updateEvent -= RefreshAlertContent;
			}
		}
		
		//显示带图片的UI
		public void ShowMessageWithTexture(AlertInfo msg)
		{	
			// Picture dialog under type2, using the plain AlertMediator key at depth 209. It does
			// not stop AlertMediator input and does not show its exit corner here. The message
			// text goes to the lableinfo label.
			UIMask.Instance.UnLock("AlertMediator");
			UIMask.Instance.Lock("AlertMediator", 209);
			_view.SetActive (true);
			_type2.gameObject.SetActive (true);

			UITexture texute = _type2.Find ("Label_msg").GetComponent<UITexture> ();
			string labeltext = msg.Message;
			_labletitle_ty2.text = msg.Title;
			UILabel labelinfo = _type2.Find("lableinfo").GetComponent<UILabel>();

			labelinfo.text = labeltext;
			

			
			if (msg.Btnokname == string.Empty) {
				_btnoklable_ty2.text = TextManager.Instance.GetByID("260005");
			} else {
				_btnoklable_ty2.text = msg.Btnokname;
				
			}
			if (msg.Btnnameleft == string.Empty) {
				btnleftlablety2.text ="放弃";
				
			} else {
				btnleftlablety2.text = msg.Btnnameleft;
			}
			if (msg.Btnnamelright == string.Empty) {
				btnrightlablety2.text = TextManager.Instance.GetByID("260005");
			} else {
				btnrightlablety2.text = msg.Btnnamelright;
			}
			
			if (msg.CenterEvent != null) {
				_btnCenterT2.gameObject.SetActive (true);
				setBtnCoror(_btnCenterT2, msg.Btncolorcenter);
				cancerClick = null;
				cancerClick += msg.CenterEvent;
			} else {
				_btnCenterT2.gameObject.SetActive (false);
			}
			if (msg.LeftEvent != null) {
				_btnCenterT2.gameObject.SetActive (false);
				_btnLeftT2.gameObject.SetActive (true);
				setBtnCoror(_btnLeftT2, msg.Btncolorleft);
				leftClick = null;
				leftClick += msg.LeftEvent;
				InputMng.instance.Add (_btnLeftT2, LeftConfirm);
			} else {
				_btnLeftT2.gameObject.SetActive (false);
			}
			if (msg.RightEvent != null) {
				_btnCenterT2.gameObject.SetActive (false);
				_btnRightT2.gameObject.SetActive (true);
				setBtnCoror(_btnRightT2, msg.Btncolorright);
				rightClick = null;
				rightClick += msg.RightEvent;
			} else {
				_btnRightT2.gameObject.SetActive (false);
			}
			
			if (msg.CenterEvent == null && msg.LeftEvent == null && msg.RightEvent == null) {
				_btnCenterT2.gameObject.SetActive (true);
				// With no actions, the centre button of this picture dialog is shown and escape
				// input is bound to it.
				InputMng.instance.Add(_btnCenterT2,CenterConfirm);
			}
		}
		
		public void ShowLicenseAlert(AlertInfo msg)
		{
			UIMask.Instance.UnLock("AlertMediator");
			UIMask.Instance.Lock("AlertMediator", 59);
			InputMng.instance.Stop("AlertMediator");
			_view.SetActive (true);
			_type1.gameObject.SetActive (true);
			
			string labeltext = msg.Message;
			
			_labelMsg_ty1.text = labeltext;
			_labletitle_ty1.text = msg.Title;
			
			if (msg.Btnnameleft == string.Empty) {
				_btnleftlablety1.text = TextManager.Instance.GetByID("130018");			
			} else {
				_btnleftlablety1.text = msg.Btnnameleft;
			}
			if (msg.Btnnamelright == string.Empty) {
				_btnrightlablety1.text =TextManager.Instance.GetByID("130019");
			} else {
				_btnrightlablety1.text = msg.Btnnamelright;
			}
			
			// Only buttons with an event are activated here, and neither button is hidden by this
			// method.
			if (msg.LeftEvent != null) {
				_btnLeftT1.gameObject.SetActive (true);
				setBtnCoror(_btnLeftT1, msg.Btncolorleft);
				leftClick = null;
				leftClick += msg.LeftEvent;
				InputMng.instance.Add (_btnLeftT1, LeftConfirm);
			}
			if (msg.RightEvent != null) {
				_btnRightT1.gameObject.SetActive (true);
				setBtnCoror(_btnRightT1, msg.Btncolorright);
				rightClick = null;
				rightClick += msg.RightEvent;
			}
		}
		
		//公告窗口
		public void ShowNotifyAlert(AlertInfo msg){
			// The notice dialog hides the other dialog roots before showing and locks no mask. It
			// takes its button label straight from Btnokname with no default, and shows its centre
			// button only when CenterEvent is set.
			InputMng.instance.Stop("AlertMediator");
			_view.SetActive (true);
			_type0.gameObject.SetActive (false);
			_type1.gameObject.SetActive (false);
			_notify.gameObject.SetActive (true);
			_type2.gameObject.SetActive (false);
			_Vote_Invite.gameObject.SetActive (false);
			_alertBase.gameObject.SetActive(false);
			
			
			string labeltext = msg.Message;
			
			_lableNotifyMsg.text = labeltext;
			_lableNotifyTitle.text = msg.Title;

			_btnNotifyLable.text = msg.Btnokname;
			
		
			if (msg.CenterEvent != null) {
				_btnCenterNotify.gameObject.SetActive (true);
				setBtnCoror (_btnCenterNotify, msg.Btncolorcenter);
				cancerClick = null;
				cancerClick += msg.CenterEvent;
			} else {
				_btnCenterNotify.gameObject.SetActive (false);
			}
		}
		
		/// <summary>
		/// Fills the vote dialog from AlertEventInfo. Only Stitle is used when Sparam is null, "-"
		/// or empty; otherwise Sparam drives the body text and the option list.
		/// </summary>
		public void ShowVote_InviteMessage(AlertEventInfo ainfo)
		{

			// The exit button is registered with InputMng under Exit, the same handler its click
			// uses.
			InputMng.instance.Add (_exitVote_invide.gameObject, Exit);

			_exitVote_invide = _Vote_Invite.Find ("btn_exit").gameObject;
			EffectButtonEvent.Get (_exitVote_invide).SetTarget (_exitVote_invide);
			EffectButtonEvent.Get (_exitVote_invide).SetPlayTweenFinishCallBackWithObj(Exit);

			_view.SetActive (true);
			_type0.gameObject.SetActive (false);
			_type1.gameObject.SetActive (false);
			_type2.gameObject.SetActive (false);
			_Vote_Invite.gameObject.SetActive (true);
			_alertBase.gameObject.SetActive(false);
			
			_Vote_Invite.Find("Label_title").GetComponent<UILabel>().text = ainfo.Stitle; 
			// Sparam is comma-separated: field 0 is the vote id and field 2 holds the options
			// split by ':'. Fields 3 and 4 build the body text, with 4 parsed as the name id for
			// getVoteNameById, and the last field is the selection type. E.g. "7,x,A:B:C,T,2,1"
			// gives id "7", three options, body from "T" plus name 2, and type 1.
			if (ainfo.Sparam != null && !ainfo.Sparam.Equals ("-") && !ainfo.Sparam.Equals (string.Empty)) {
				var array = ainfo.Sparam.Split (',');
				_sinvoteId = array [0];
				int typeId = int.Parse(array [array.Length - 1]);
				_Vote_Invite.Find("body").GetComponent<UILabel>().text = TextManager.Instance.GetByID ("130051", array [3]+getVoteNameById(int.Parse(array [4])));
				var targetpars = _Vote_Invite.Find ("scorllview/ItemPar");
				string[] itemsz = array [2].Split (':');
				// Reconciles the pooled objects with the option count. Equal counts relabel
				// everything. More options create every object when the pool is empty, else
				// relabel the existing ones and clone the rest from the old count on. Fewer
				// options destroy the surplus and then relabel. E.g. 2 pooled and 5 options
				// relabels 0..1 and creates 2..4.
				if (litemVoteBtn.Count == itemsz.Length) {
					UpdateItemVote (typeId,targetpars,0,itemsz);
				} else if (litemVoteBtn.Count < itemsz.Length) {
					if (litemVoteBtn.Count == 0) {
						CreateitemVote (typeId,targetpars,0,itemsz);
					} else {
						UpdateItemVote (typeId,targetpars,0,itemsz);
						int maxc = litemVoteBtn.Count;
						CreateitemVote (typeId,targetpars,maxc,itemsz);
					}
				} else {
					int removecount = litemVoteBtn.Count - itemsz.Length;

					// The loop runs backwards, so RemoveAt shifts no item that is still to be
					// visited and the first removecount items are all removed.
					for (int i = litemVoteBtn.Count - 1; i >= 0; i--) {
						if(i < removecount){
							GameObject.Destroy(litemVoteBtn[i]);
							litemVoteBtn.RemoveAt(i);
						}	
					}
					UpdateItemVote (typeId,targetpars,0,itemsz);
				}
				// Makes NGUI lay out again: the grid repositions, the scroll view returns to its
				// start and the panel redraws. Toggling the parent off and on also runs OnDisable
				// and OnEnable on the option children.
				targetpars.GetComponent<UIGrid>().repositionNow = true;
				targetpars.transform.parent.GetComponent<UIScrollView>().ResetPosition();
				targetpars.transform.parent.GetComponent<UIPanel>().Refresh();
				targetpars.gameObject.SetActive(false);
				targetpars.gameObject.SetActive(true);
			}	
		}
		
		private void CreateitemVote(int seltType,Transform parents,int index,string[] itemtext)
		{
			for (int i = index; i < itemtext.Length; i++) {
				GameObject dg = GameObject.Instantiate(_ItemBtnVoteRadio) as GameObject;
				dg.SetActive(true);
				dg.transform.parent = parents;
				dg.transform.localPosition = Vector3.zero;
				dg.transform.localScale = Vector3.one;
				dg.name = i.ToString();
				UIToggle utog = dg.transform.Find("toglebtn").GetComponent<UIToggle>();
				UISprite usBg = utog.transform.Find("Background").GetComponent<UISprite>();
				UISprite usck = utog.transform.Find("Checkmark").GetComponent<UISprite>();
				if(i == 0){
					utog.startsActive = false;
					utog.startsActive = true;
					utog.value = true;
				}else{
					utog.startsActive = false;
					utog.value = false;
				}
				if (seltType == 0) {
					utog.group = 1;
					usBg.spriteName = "alter_45";
					usck.spriteName = "alter_46";
				}else{
					utog.group = 0;
					usBg.spriteName = "alter_43";
					usck.spriteName = "alter_44";
				}
				usBg.MakePixelPerfect();
				usck.MakePixelPerfect();
				dg.transform.Find("bodyinfo").GetComponent<UILabel>().text = itemtext[i];
				litemVoteBtn.Add(dg);
			}
		}

		private void UpdateItemVote(int seltType,Transform parents,int index,string[] itemtext)
		{
			for (int i=index; i < litemVoteBtn.Count; i++) {
				GameObject dg = litemVoteBtn[i];
				dg.SetActive(true);
				dg.transform.parent = parents;
				dg.transform.localPosition = Vector3.zero;
				dg.transform.localScale = Vector3.one;
				dg.name = i.ToString();
				UIToggle utog = dg.transform.Find("toglebtn").GetComponent<UIToggle>();
				UISprite usBg = utog.transform.Find("Background").GetComponent<UISprite>();
				UISprite usck = utog.transform.Find("Checkmark").GetComponent<UISprite>();
				if(i == 0){
					utog.startsActive = false;
					utog.startsActive= true;
					utog.value = true;
				}else{
					utog.startsActive = false;
					utog.value = false;
				}
				if (seltType == 0) {
					utog.group = 1;
					usBg.spriteName = "alter_45";
					usck.spriteName = "alter_46";
				}else{
					utog.group = 0;
					usBg.spriteName = "alter_43";
					usck.spriteName = "alter_44";
				}
				usBg.MakePixelPerfect();
				usck.MakePixelPerfect();
				dg.transform.Find("bodyinfo").GetComponent<UILabel>().text = itemtext[i];
			}
		}
		
		private void OnSubmitToServer(GameObject go){
			// Restarts AlertMediator input, then raises the submit event with the option objects,
			// the button and the stored vote id; the subscriber reads the choices from the
			// toggles.
			if(go != null){
				InputMng.instance.Start("AlertMediator");
				onSubmitBtnInVoteAlert(litemVoteBtn,go,_sinvoteId);
			}
		}


		public static void setBtnCoror(GameObject sprite, int color)
		{
			// Colour codes 0 to 3 each pick one background sprite and any other value gets the
			// same sprite as 0. The button must have a child named "bg".
			switch (color) {
			case 0:
				sprite.transform.Find("bg").GetComponent<UISprite>().spriteName = "公用-主要操作按钮-绿色-正常";
				break;
			case 1:
				sprite.transform.Find("bg").GetComponent<UISprite>().spriteName = "公用-主要操作按钮-蓝色-正常";
				break;
			case 2:
				sprite.transform.Find("bg").GetComponent<UISprite>().spriteName = "公用-主要操作按钮-红色-正常";
				break;
			case 3:
				sprite.transform.Find("bg").GetComponent<UISprite>().spriteName = "公用-主要操作按钮-灰色-正常";
				break;
			default:
				sprite.transform.Find("bg").GetComponent<UISprite>().spriteName = "公用-主要操作按钮-绿色-正常";
				break;
			}
		}
		
		
		///////////////////////////////no bean
		private void StartTime()
		{
			// Stores the start time and subscribes RefreshTime; the remaining time is computed
			// from this stamp each frame, not counted down frame by frame.
			_lastSendTime = Time.time;
			Main.updateEvent += RefreshTime;
			
		}
		
		/// 
		/// 倒计时显示
		/// 
		private void RefreshTime()
		{
			// Each frame: remaining = _lastSendTime + Waittime - now, truncated to int. E.g.
			// Waittime 60 with 12.4 s elapsed gives 47.6, shown as 47. The label shows the value
			// before the decrement, so the button is restored and the subscription removed once
			// under one second remains, when 0 is shown and the decrement reaches -1.
			GameObject go = _loginRoomFailAlert.Find("Protection/Bindingphone/btnGet").gameObject;
			ButtonEvent.Get(go).ToggleHuXiEffect(false);
			go.transform.Find("bg").GetComponent<UISprite>().spriteName="灰钮";
			UILabel btnData =_loginRoomFailAlert.Find("Protection/Bindingphone/btnGet/Label").GetComponent<UILabel>();
			btnData.gameObject.SetActive(true);
			btnData.spacingX=0;
			AlertProxy aproxy =GameFacade.Instance.RetrieveProxy("AlertProxy") as AlertProxy;
			var num = (_lastSendTime + aproxy.Waittime - Time.time);
			currentime = (int)num;
			string captchs =  TextManager.Instance.GetByID("110032");
			
			btnData.text = captchs + "(" + currentime + "秒)";
			currentime = currentime - 1;
			if (currentime < 0) {
				ButtonEvent.Get(go).ToggleHuXiEffect(true);
				btnData.text =  TextManager.Instance.GetByID("110032");
				btnData.spacingX=5;
				go.transform.Find("bg").GetComponent<UISprite>().spriteName="绿钮";
				go.GetComponent<Collider>().enabled = true;
				currentime = 0;
				Main.updateEvent -= RefreshTime;
			}
		}
		/// <summary>
		/// Resets every sub-panel to hidden, then builds one layout: a recharge offer, an activity
		/// picture when isActive, a relief or phone-binding choice for room_grade 0, or the nobean
		/// panel otherwise.
		/// </summary>
		public void ShowLoginRoomFailAlert(AlertEventInfo ainfo,GameRoom groom,PlayerProxy poxy,bool isActive)
		{
			UIMask.Instance.UnLock("AlertMediator");
			UIMask.Instance.Lock("AlertMediator", 59);
			AlertProxy aproxy =GameFacade.Instance.RetrieveProxy("AlertProxy") as AlertProxy;
			
			_view.gameObject.SetActive(true);
			_loginRoomFailAlert.gameObject.SetActive(true);
			
			GameObject downactive =_loginRoomFailAlert.Find("active").gameObject;
			downactive.SetActive(false);
			GameObject downno = _loginRoomFailAlert.Find("Protection").gameObject;
			downno.SetActive(false);
			GameObject downnop = _loginRoomFailAlert.Find("noProtection").gameObject;
			downnop.SetActive(false);
			GameObject downobinding = _loginRoomFailAlert.Find("noProtectionNobinding").gameObject;
			downobinding.SetActive(false);
			GameObject defaultDown = _loginRoomFailAlert.Find("down").gameObject;
			defaultDown.SetActive(false);
			GameObject iosdown = _loginRoomFailAlert.Find("iosdown").gameObject;
			iosdown.SetActive(false);
			GameObject nobean = _loginRoomFailAlert.Find("nobean").gameObject;
			nobean.SetActive(false);
			UILabel face = _loginRoomFailAlert.Find("Label_title").GetComponent<UILabel>();
			GameObject  btnGet= downno.transform.Find("Bindingphone/btnGet").gameObject;
			GameObject  btnTobinding= downno.transform.Find("UnBindingphone/btnTobinding").gameObject;
			GameObject btnTobindingNobean= downobinding.transform.Find("btnToBindding").gameObject;
			GameObject czect= defaultDown.transform.Find("active").gameObject;
			GameObject czecnoct= defaultDown.transform.Find("noactive").gameObject;
			czecnoct.SetActive(false);
			czect.SetActive(false);
			UILabel lableRuchanginfo = _loginRoomFailAlert.Find("nobean/lableRuchanginfo").GetComponent<UILabel>();
			
			// With recharge items, the recommended index for -1 selects one item, whose pay and
			// money values fill three labels through TarnsFormNum. iOS recharge shows iosdown in
			// place of the default down panel. Without items the default panel shows its noactive
			// part.
			if(RechargeItemList.rechargeItemList != null&&RechargeItemList.rechargeItemList.Count>0)
			{
				List<RechargeItem> items = new List<RechargeItem>();
				foreach (var item in RechargeItemList.rechargeItemList) {
					items.Add(item);
				}
				int curmonry = -1;
				int curSeltpos = RechargeItemList.GetCurRecommendIndex(curmonry);
			
				RechargeItem curSeltitem = items[curSeltpos];
				czect.SetActive(true);
				string czinfo = TextManager.Instance.GetByID("110042",curSeltitem.pay_value.ToString(),TarnsFormNum(curSeltitem.get_money + curSeltitem.send_money),curSeltitem.pay_value.ToString(),TarnsFormNum(curSeltitem.get_money));
				czect.transform.Find("tips").GetComponent<UILabel>().text  =czinfo;
				czect.transform.Find("cztips").GetComponent<UILabel>().text  = TextManager.Instance.GetByID("110033",curSeltitem.pay_value.ToString());
				czect.transform.Find("zsLabel").GetComponent<UILabel>().text  = TextManager.Instance.GetByID("110005",TarnsFormNum(curSeltitem.send_money));
				if(RechargeItemList.Is_IOS_Cz)
				{

					iosdown.SetActive(true);
					defaultDown.SetActive(false);
					iosdown.transform.Find("active/cztips").GetComponent<UILabel>().text  = TextManager.Instance.GetByID("110077",curSeltitem.pay_value.ToString(),curSeltitem.get_money.ToString());
				}else
				{
					iosdown.SetActive(false);
					defaultDown.SetActive(true);
				}
				
			}else
			{
				defaultDown.SetActive(true);
				czecnoct.SetActive(true);
				czect.SetActive(false);
			}

			// Handlers are bound on every call; the default and iOS recharge buttons both go to
			// OnClickToCz.
			ButtonEvent.Get(_btnToCz).SetPlayTweenFinishCallBackWithObj(OnClickToCz);
			ButtonEvent.Get(iosdown.transform.Find ("btn_right").gameObject).SetPlayTweenFinishCallBackWithObj (OnClickToCz);
			ButtonEvent.Get (btnGet).SetPlayTweenFinishCallBackWithObj (OnClickGetJiujiJin);
			
			ButtonEvent ce0 = ButtonEvent.Get(btnTobinding);
			ce0.ToggleHuXiEffect(true);
			ce0.SetPlayTweenFinishCallBackWithObj(OnclickToBinding);
			EffectButtonEvent.Get(_btnCloseLoginRoomFailAlert).SetTarget (_btnCloseLoginRoomFailAlert);
			EffectButtonEvent.Get(_btnCloseLoginRoomFailAlert).SetPlayTweenFinishCallBackWithObj(ExitLoginFailAlert);
			EffectButtonEvent.Get(_btnCloseLoginRoomFailAlert).IsPressTruePlaySound = false;
			EffectButtonEvent.Get(btnTobindingNobean).SetTarget (btnTobindingNobean,btnTobindingNobean);
			EffectButtonEvent.Get(btnTobindingNobean).ToggleHuXiEffect(true);
			EffectButtonEvent.Get(btnTobindingNobean).SetPlayTweenFinishCallBackWithObj(OnclickToBinding);
			InputMng.instance.Add(_btnCloseLoginRoomFailAlert, exitLoginRoomFailAlert);
			
		
			// Both the default and AlertMediator input groups are restarted whatever layout
			// follows.
			InputMng.instance.Start();	
			InputMng.instance.Start("AlertMediator");	
			
			// Activity path: the panel stays hidden behind its own mask and loading bar while the
			// picture downloads. Sparam is "name_version", e.g. "pic_3" loads pic.png with version
			// 3. LoadCzActivePicFinish then reveals or drops the panel.
			if(isActive == true){
				UIMask.Instance.UnLock("AlertMediator");
				
				UIMask.Instance.Lock("ShowLoginRoomFailAlert", 50);
				UILoading.Instance.Show("ShowLoginRoomFailAlert");
				UILoading.Instance.ShowLoadWebTextureProgress();
				downactive.SetActive(false);
				_loginRoomFailAlert.gameObject.SetActive(false);
				
				GameObject bg = _loginRoomFailAlert.transform.Find("active/icon").gameObject;

				if(ainfo != null && !string.IsNullOrEmpty(ainfo.Sparam))
				{
					string[] option = ainfo.Sparam.Split('_');
					LoadWebTexture.Instance.LoadTexture2D(bg, Entry.getIconPath + "/hall_img/cz/" + option[0] + ".png", int.Parse(option[1]), LoadCzActivePicFinish);
				}
				face.text = TextManager.Instance.GetByID("110038");
				return;
			}
			
			face.text = TextManager.Instance.GetByID("110036");
			// A null room or a non-zero room_grade goes to the nobean panel.
			if (groom != null && groom.room_grade == 0)
			{
				// Relief is offered only when the proxy allows it and the amount is positive. A
				// non-zero Waittime disables the get button and starts the countdown that
				// re-enables it.
				if (aproxy.IsCanGetJiuJiJin(groom) && aproxy.Almsmoney > 0)
				{
					downno.SetActive(true);
					
					downno.transform.Find("UnBindingphone").gameObject.SetActive(false);
					downno.transform.Find("Bindingphone").gameObject.SetActive(true);
					
					downno.transform.Find("Bindingphone/getcount").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110065");
					
					UISprite btnGetT = btnGet.GetComponent<UISprite>();
					
					UILabel captch = downno.transform.Find("Bindingphone/btnGet/Label").GetComponent<UILabel>();
					captch.text = TextManager.Instance.GetByID("110032");
					string awardinfoQy = TextManager.Instance.GetByID("110031");
					
					downno.transform.Find("tips").GetComponent<UILabel>().text = awardinfoQy;
					if (aproxy.Waittime == 0)
					{
						btnGet.GetComponent<Collider>().enabled = true;
					}
					else
					{
						btnGet.GetComponent<Collider>().enabled = false;
						StartTime();
					}
					face.text = TextManager.Instance.GetByID("110030");
					// Without a bound phone, the relief row moves up to y 21 and the binding row
					// shows beneath it; with one, the relief row sits alone at y -10.
					if (!poxy.MyInfo.IsBindingPhone)
					{
						downno.transform.Find("Bindingphone").transform.localPosition = new Vector3(0, 21, 0);
						
						downno.transform.Find("UnBindingphone").gameObject.SetActive(true);
						downno.transform.Find("UnBindingphone/getcount").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110070") + " " + TextManager.Instance.GetByID("110071");
						downno.transform.Find("UnBindingphone/btnTobinding/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110068");
					}
					else
					{
						downno.transform.Find("Bindingphone").transform.localPosition = new Vector3(0, -10, 0);
					}
				}
				else if (!poxy.MyInfo.IsBindingPhone)
				{
					face.text = TextManager.Instance.GetByID("110030");
					downnop.SetActive(false);
					downobinding.SetActive(true);
					downobinding.transform.Find("btnToBindding/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110068");
					downobinding.transform.Find("count").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110070");
					downobinding.transform.Find("tipslable").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110071");
				}
				else
				{
					face.text = TextManager.Instance.GetByID("110036");

					downnop.SetActive(true);
					downobinding.SetActive(false);
				}
			}else
			{
				nobean.SetActive(true);

				// Stext replaces the nobean text unless it is "-" or empty.
				if(ainfo != null && !ainfo.Stext.Equals("-") && !ainfo.Stext.Equals(string.Empty))
				{
					lableRuchanginfo.text = ainfo.Stext;
				}
			}
		}
		
		private void OnclickToBinding(GameObject go){
			if(go != null){
				nobeanToSetMoble(go);
			}
		}
		
		private void LoadCzActivePicFinish(int result)
		{
			// Result 1 swaps the loading mask for the AlertMediator mask at depth 59 and shows the
			// panel with its active part. Any other result removes both masks and leaves the panel
			// hidden.
			if(result == 1)
			{
				UIMask.Instance.UnLock("ShowLoginRoomFailAlert");
				UILoading.Instance.Hide("ShowLoginRoomFailAlert");
				
				UIMask.Instance.Lock("AlertMediator", 59);
				_loginRoomFailAlert.gameObject.SetActive(true);
				_loginRoomFailAlert.Find("active").gameObject.SetActive(true);
			}else
			{
				UIMask.Instance.UnLock("ShowLoginRoomFailAlert");
				UILoading.Instance.Hide("ShowLoginRoomFailAlert");
				UIMask.Instance.UnLock("AlertMediator");
			}
		}

		private void OnClickGetJiujiJin(GameObject go){
			// Raises getJIujijin for the relief button; the event must have a subscriber.
			if(go != null){
				getJIujijin(go);
			}
		}
		
		/*
		 * 
		 * 转换单位
		 * 
		 * **/ 
		string TarnsFormNum(double var){
			// Digit count of the number's string form picks the unit: under 5 digits it is shown
			// as is (9999), 5 to 8 digits divide by 10000 with unit 260003 (123456 -> 12.3456 +
			// unit), 9 or more digits divide by 100000000 with unit 260004.
			int length = var.ToString().Length;
			// Length counts every character of var.ToString(), so a minus sign or decimal point
			// counts too: -1234 has length 5 and takes the 10000 unit, and 1234.5 becomes 0.12345
			// plus text 260003.
			string g = string.Empty;
			if(length < 5)
			{
				g = var.ToString();
			}else if(length >= 5 && length < 9){
				g = var/10000 + TextManager.Instance.GetByID("260003");
			}else{
				// The larger unit divides by 100000000, so 123456789 yields 1.23456789 followed
				// by text 260004.
				g = var/100000000 + TextManager.Instance.GetByID("260004");
			}
			return g;
			
			
		}


		/**
		 *
		 *  充值
		 * **/
		private void OnClickToCz(GameObject go){
			// Raises btnCzForSelt for both recharge buttons; it needs a subscriber before either
			// can be pressed.
			if(go != null){
				btnCzForSelt(go);
			}

		}
		
		private void ExitLoginFailAlert(GameObject go){

			// Forwards the close to exitLoginRoomFailAlert; this handler does not hide the panel
			// or unlock its mask.
			if(go != null){
				exitLoginRoomFailAlert(go);
			}
		}
		
		
		private string getVoteNameById(int id)
		{
			// Ids 0 to 3 map to four text IDs; any other id keeps the 260001 text, the same result
			// as id 0.
			string sm = TextManager.Instance.GetByID("260001");
			switch (id) {
			case 0:
				sm = TextManager.Instance.GetByID("260001");
				break;
			case 1:
				sm = TextManager.Instance.GetByID("260009");
				break;
			case 2:
				sm = TextManager.Instance.GetByID("260010");
				break;
			case 3:
				sm = TextManager.Instance.GetByID("260011");
				break;
			default:
				break;
			}
			
			return sm;
		}
		
		/// <summary>
		/// Time at which the relief countdown started; RefreshTime measures Waittime from here.
		/// </summary>
		private float _lastSendTime;
		/// <summary>
		/// Whole seconds left, rewritten from the clock each frame rather than kept as a running
		/// count.
		/// </summary>
		private int currentime;
		
		private AlertProxy aproxy;

		
		/// <summary>
		/// 新版窗口相关
		/// </summary>
		private int fen;
		private int second;

		/// <summary>
		/// How long the notice stays down: WaitDut plus 0.5 s for the slide-in.
		/// </summary>
		private float curDut;
		private float startTime;
		/// <summary>
		/// True once the slide-out tween has started, so WaitForSecond begins it only once.
		/// </summary>
		private bool isback;

		public void ShowAutoTweenAlert()
		{
			// Shows the head of AlertProxy.listTweenInfo, which must not be empty. It snaps the
			// box to y 90 and slides it to -30 over 0.5 s. Removing WaitForSecond before adding it
			// keeps repeated calls from subscribing it twice.
			AlertProxy aproxy =GameFacade.Instance.RetrieveProxy("AlertProxy") as AlertProxy;

			AlertTweenInfo tinfo = aproxy.listTweenInfo[0];

			_view.gameObject.SetActive(true);
			_mTweenalert.gameObject.SetActive(true);

			_moveAlert.localPosition = new Vector3(0, 90, 0);
			_mTweenalert.Find ("anchor/tween/Sprite/text").GetComponent<UILabel> ().text = tinfo.Msg;
			// Mtype picks the background sprite; any other type keeps the previous sprite.
			if(tinfo.Mtype == 0){
				_mTweenalert.Find ("anchor/tween/Sprite").GetComponent<UISprite> ().spriteName = "正在更新游戏，请不要退出";
			}else if(tinfo.Mtype == MsgType.BroadCast){
				_mTweenalert.Find ("anchor/tween/Sprite").GetComponent<UISprite> ().spriteName = "系统提示";
			}
			TweenPosition.Begin(_moveAlert.gameObject, 0.5f, new Vector3(0, -30, 0));
			curDut = tinfo.WaitDut + 0.5f;
			startTime = Time.time;
			isback = false;
			aproxy.isStopTweenAlert =false;
			Main.updateEvent -= WaitForSecond;
			Main.updateEvent += WaitForSecond;
		}

		private void WaitForSecond()
		{

			// Timeline for WaitDut 3: curDut is 3.5, so the slide-out starts 3.5 s after the show.
			// At 4.0 s the box hides and the head message is dequeued. Setting isStopTweenAlert
			// ends it on the next frame instead.
			if((curDut + startTime) < Time.time && isback == false)
			{
				TweenPosition.Begin(_moveAlert.gameObject, 0.5f, new Vector3(0, 90, 0));
				isback = true;
			}
			if(aproxy.isStopTweenAlert || (Time.time > curDut + startTime + 0.5f))
			{
				Main.updateEvent -= WaitForSecond;
				aproxy.isStopTweenAlert = false;
				_mTweenalert.gameObject.SetActive(false);
				aproxy.DeleltOneMsgFromQueueAlert();
			}
		}
		
		public void HideCurAlertTween()
		{
			// Sets the proxy flag so WaitForSecond stops and dequeues the message on its next
			// frame; the box is hidden and reset at once.
			aproxy.isStopTweenAlert = true;

			_moveAlert.localPosition = new Vector3(0, 90, 0);
			_mTweenalert.gameObject.SetActive(false);
		}
		
		public void HideAutoTweenAlertImmediate()
		{
			// Clears the whole queue and snaps the box back to the hidden position.
			AlertProxy aproxy =GameFacade.Instance.RetrieveProxy("AlertProxy") as AlertProxy;
			aproxy.listTweenInfo.Clear();
			_mTweenalert.gameObject.SetActive(false);
			_moveAlert.localPosition = new Vector3(0, 90, 0);
		}
		
		public void ShowManualTweenAlert(AlertTweenInfo tinfo)
		{
			_view.gameObject.SetActive(true);
			_moveAlert.Find("Sprite/text").GetComponent<UILabel>().text = tinfo.Msg;
			
			// Tweens only from a rest position: opening needs y exactly 90 and closing needs
			// exactly -30. A call made while a slide is in progress only updates the text.
			if(tinfo.Isopen == true)
			{
				if(_moveAlert.transform.localPosition.y == 90)
				{
					_mTweenalert.gameObject.SetActive(true);
					_moveAlert.transform.localPosition = new Vector3(0, 90, 0);
					TweenPosition.Begin(_moveAlert.gameObject, 0.5f, new Vector3(0, -30, 0));
				}
			}else
			{
				if(_moveAlert.transform.localPosition.y == -30)
				{
					_mTweenalert.gameObject.SetActive(true);
					_moveAlert.transform.localPosition = new Vector3(0, -30, 0);
					TweenPosition.Begin(_moveAlert.gameObject, 0.5f, new Vector3(0, 90, 0));
					// The box is deactivated after the 0.5 s slide-out, so the slide stays
					// visible.
					Main.instance.StartCoroutine(WaitForHide(0.5f));
				}
			}
		}
		
		IEnumerator WaitForHide(float dut)
		{
			yield return new WaitForSeconds(dut);
			_mTweenalert.gameObject.SetActive(false);
		}
		
		
		public void PlayGetCrabEffect(Award award){
			// WaitEffect reaches the callback only after yielding at least one frame, so assigning
			// carbAnimationCompleteCallBack after StartCoroutine still takes effect.
			InputMng.instance.Stop("PlayGetCrabEffect");
			UpdateRward (award);
			Main.instance.StartCoroutine(WaitEffect(award));
			Main.instance.StartCoroutine(PlayLuckBoxSound());
			carbAnimationCompleteCallBack = null;
			carbAnimationCompleteCallBack = award.getAwardCallBack;
		
		}

		private IEnumerator PlayLuckBoxSound()
		{
			// Two sounds start about 0.01 s apart; each id string is parsed to uint.
			string bannerid = "049000100";
			AudioClipManager.Instance.PlaySoundStart(uint.Parse(bannerid), false);
			yield return new WaitForSeconds(0.01f);
			string crabid = "049000101";
			AudioClipManager.Instance.PlaySoundStart(uint.Parse(crabid), false);
		}

		private IEnumerator WaitEffect(Award award)
		{
			_luckyBoxeffectParent.SetActive (true);
			_luckyBoxeffectParent.transform.Find ("chest/chest_ui_1").gameObject.SetActive (true);
			if (award.IsShowCorlor) {
				// IsShowCorlor chooses a backing alpha of 200 against a near-transparent 1.
				_luckyBoxeffectParent.transform.Find ("mask/BG").GetComponent<UISprite> ().color = new Color32 (255, 255, 255, 200);
			} else {
				_luckyBoxeffectParent.transform.Find ("mask/BG").GetComponent<UISprite> ().color = new Color32 (255, 255, 255, 1);
			}
			
			Transform carb = _luckyBoxeffectParent.transform.Find ("chest/chest_ui_1/Reward_partical/PX");
			carb.gameObject.SetActive (false);
			Transform coin = _luckyBoxeffectParent.transform.Find ("chest/chest_ui_1/Reward_partical/coin");
			coin.gameObject.SetActive (false);
			Transform bisaiquan = _luckyBoxeffectParent.transform.Find ("chest/chest_ui_1/Reward_partical/bsq");
			bisaiquan.gameObject.SetActive (false);
			// AwardType 1 shows the PX particles, 0 the coin and 2 the bsq particles; any other
			// type shows none.
			switch (award.AwardType) {
			case 1:
				carb.gameObject.SetActive (true);		
				break;
			case 0:
				coin.gameObject.SetActive (true);
				break;
			case 2:
				bisaiquan.gameObject.SetActive (true);
				break;
			default:

				break;
			}
			// Waits one frame so the Animator state is current before its length is read. If the
			// lookup throws, length stays 0 and the wait ends at once.
			yield return 0;
			float length = 0f;
			try{
				length = _luckyBoxeffectParent.transform.Find ("chest/chest_ui_1").GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length;
			}catch(Exception){

			}
			yield return new WaitForSeconds(length);
			// Restarts the input group stopped in PlayGetCrabEffect, then runs the award callback
			// once and clears it so it cannot run twice.
			InputMng.instance.Start("PlayGetCrabEffect");
			try{
				if (carbAnimationCompleteCallBack != null) {
					carbAnimationCompleteCallBack ();
					this.carbAnimationCompleteCallBack = null;
				}
				
				_luckyBoxeffectParent.SetActive (false);
				_luckyBoxeffectParent.transform.Find ("chest/chest_ui").gameObject.SetActive(false);
			}catch{
				
			}
		}

		private void UpdateRward(Award award){
			string selmo = string.Empty;
			Transform pxg = _luckyBoxeffectParent.transform.Find ("chest/chest_ui_1/Reward/pangxie");
			pxg.gameObject.SetActive (false);
			Transform co = _luckyBoxeffectParent.transform.Find ("chest/chest_ui_1/Reward/coin");
			co.gameObject.SetActive (false);
			Transform bsq = _luckyBoxeffectParent.transform.Find ("chest/chest_ui_1/Reward/bisaiquan");
			bsq.gameObject.SetActive (false);
			Transform count = _luckyBoxeffectParent.transform.Find ("chest/chest_ui_1/Reward/count");
			switch (award.AwardType) {
			case 1:
				pxg.gameObject.SetActive(true);
				break;
			case 0:
				co.gameObject.SetActive(true);
				break;
			case 2:
				bsq.gameObject.SetActive(true);
				break;
			default:
				break;
			}
			// Counts of 1000 and up use the "0,000" format, e.g. 12345 gives x12,345. Smaller
			// counts print plain, e.g. 7 gives x7, because that format would pad them with zeros.
			if (award.Count >= 1000) {
				selmo = "x" + award.Count.ToString ("0,000");
			} else {
				selmo = "x" + award.Count;
			}
			try{
				count.GetComponent<UILabel> ().text = selmo;
			}catch{
				
			}
		}
		
		public void HideGetCrabEffect()
		{
			_luckyBoxeffectParent.SetActive (false);
			_luckyBoxeffectParent.transform.Find ("chest/chest_ui_1").gameObject.SetActive (false);
		}
		
		public void ExitAllAlert(){
			// Hides every direct child of the view root, settlement panels and notice box
			// included. It then unlocks the four AlertMediator keys and restarts input; keys
			// locked under other names stay locked.
			foreach (Transform alert in _view.transform) {
				alert.gameObject.SetActive(false);

			}
			UnLockAllAlertMask();
			
		}
		
		void UnLockAllAlertMask()
		{
			UIMask.Instance.UnLock("AlertMediator");
			UIMask.Instance.UnLock("AlertMediatorSHOW_MESSAGE");
			UIMask.Instance.UnLock("AlertMediatorSHOW_MESSAGE_MIDDLE");
			UIMask.Instance.UnLock("AlertMediatorSHOW_MESSAGE_PUBLIC");
			InputMng.instance.Start("AlertMediator");
		}

		public void ExitAlertType0(){
			// Does nothing before the view is built; otherwise it hides type0 and releases only
			// its mask key.
			if(_view == null){
				return;
			}
			_type0.gameObject.SetActive(false);
			UIMask.Instance.UnLock("AlertMediatorSHOW_MESSAGE");
		}
		
		public void ShowSpecialItem(AlertInfo msg, string iconid, string version)
		{
		
			// The panel appears only after the icon download. The title and centre callback are
			// set now, and LoadPicFinish shows the panel. version must parse as an int.
			UIMask.Instance.UnLock("AlertMediator");
			GameObject icon =_SpecialItemAlert.Find ("active/icon").gameObject;
			UIMask.Instance.Lock("AlertShowSpecialItem", 50);
			UILoading.Instance.Show("AlertShowSpecialItem");
			UILoading.Instance.ShowLoadWebTextureProgress();
			LoadWebTexture.Instance.LoadTexture2D(icon, Entry.getIconPath + "/hall_img/popgoods/" + iconid + ".png", int.Parse(version), LoadPicFinish);
			_labelSpecialItemTitle.text = msg.Title;
			if (msg.CenterEvent != null) {
				_btnSpecialItemKnow.gameObject.SetActive (true);
				setBtnCoror(_btnSpecialItemKnow.gameObject, msg.Btncolorcenter);
				cancerClick = null;
				cancerClick += msg.CenterEvent;
			}
		}

		
		private void LoadPicFinish(int sucess){
			// Result 1 shows the panel and swaps the loading mask for the AlertMediator mask at
			// depth 59; any other result removes both masks and leaves the panel hidden.
			if(sucess == 1)
			{
				_SpecialItemAlert.gameObject.SetActive(true);
				UIMask.Instance.UnLock("AlertShowSpecialItem");
				UILoading.Instance.Hide("AlertShowSpecialItem");
				UIMask.Instance.Lock("AlertMediator", 59);
			}else
			{
				UIMask.Instance.UnLock("AlertShowSpecialItem");
				UILoading.Instance.Hide("AlertShowSpecialItem");
				UIMask.Instance.UnLock("AlertMediator");
			}
		}
		
		//游戏结算UI
		public Action CancleSettlementLock;

		private void BtnFinish(){
			// Raises BtnSubmit, then restarts the "stopinputmng" input group when no game scene is
			// loaded.
			if (BtnSubmit != null) {
				BtnSubmit();		
			}		
			if(Main.instance.scene == null){
				InputMng.instance.Start("stopinputmng");
			}					
		}

		GameObject titleObj;
		private UILabel lbroomInfo;
		/// <summary>
		/// Hides the button, title, room info, the panel and all four seat rows, so the next result
		/// starts from empty slots.
		/// </summary>
		public void HideSettlementUI(){
			btn.SetActive(false);			
			titleObj.SetActive(false);
			lbroomInfo.gameObject.SetActive(false);
			mahjongSettlement.gameObject.SetActive(false);		
			foreach (var v in settlementUis.Values) {
				v.parent.SetActive(false);			
			}
		}
		
		public void HideSettlementWindow(){
			// Order: the lock-cancel callback, then GameClient.SetCanStartNextPart, then hiding
			// the UI.
			if(CancleSettlementLock!=null)CancleSettlementLock();
			PeldaVio.GameHall.GameClient.SetCanStartNextPart ();
			HideSettlementUI();
		}
		
		/// <summary>
		/// 显示结算信息
		/// </summary>
		public void ShowSettlementResult (PreGameResult preGameResult)
		{
			if (preGameResult == null) {
				return;
			}
			// Also used by DelayHideSettlementWindow's auto-close; a null result leaves the panel
			// untouched.
			settlementMask.SetActive (true);

			mahjongSettlement.gameObject.SetActive (true);
			btn.SetActive (true);

			lbSettlementTime.gameObject.SetActive (false);
			titleObj.SetActive (true);
			lbroomInfo.gameObject.SetActive (true);
			

			lbroomInfo.text = preGameResult.game_name + " - " + preGameResult.room_name;
			
			
			// site_count drives the loop, so user_name, head_img and win_money must each have at
			// least that many entries. Slots only go up to 3.
			int playerCount = preGameResult.site_count;
			int child = 0;
			bool isSelfWin = false;
			for (int i = 0; i < playerCount; i++) {
				// With 2 seats child steps by 2, so the players land in slots 0 and 2; with 3 or 4
				// seats the results fill the slots in order.
				SettlementUi p = settlementUis[child];
				p.parent.SetActive (true);
				p.lbUserName.text = preGameResult.user_name[i];
				p.headIcon.mainTexture = GetHeadIcon(preGameResult.head_img[i]);
				int winmo = preGameResult.win_money[i];
				if(winmo > 0)
				{
					p.lbLoseMoney.gameObject.SetActive(false);
					p.lbWinMoney.gameObject.SetActive(true);
					p.lbWinMoney.text = "+" + winmo;
					// A positive amount in slot 0 sets isSelfWin, which the auto-close check below
					// reads.
					if(child == 0){
						isSelfWin = true;
					}
				}else{
					p.lbWinMoney.gameObject.SetActive(false);
					p.lbLoseMoney.gameObject.SetActive(true);
					// Zero or negative amounts go to the lose label as plain numbers, e.g. 0 shows
					// "0".
					p.lbLoseMoney.text = winmo.ToString();
				}
	
				if (playerCount != 2) {
					child++;
				} else {
					child += 2;
				}
			}
			// In a game scene, when CanInitToBankTable is false, the banker position is 0 and slot
			// 0 won, the button is hidden and a countdown closes the window.
			if (Main.instance.scene != null )
			{	
				MahjongGameProxy mjgproxy = GameFacade.Instance.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;

				if(!GameClient.CanInitToBankTable() && (int)mjgproxy.BankerPositiion == 0)
				{
					if(isSelfWin == true){
						btn.SetActive (false);
						lbSettlementTime.text = "5";
						lbSettlementTime.gameObject.SetActive (true);
						Main.instance.StartCoroutine (DelayHideSettlementWindow ());
					}

				}
			}
			
		}
		
		
		/// <summary>
		/// 延迟隐藏结算界面
		/// </summary>
		IEnumerator DelayHideSettlementWindow ()
		{
			// Shows 5 down to 0 with a one-second wait after each, so the window closes about six
			// seconds after the countdown starts.
			int seconds = 5;
			while (seconds >= 0) {
				lbSettlementTime.text = seconds.ToString();
				yield return new WaitForSeconds (1);
				seconds--;			
			}
			HideSettlementWindow ();


		}
		/// <summary>
		/// 查找头像
		/// </summary>
		/// <returns>The head icon.</returns>
		/// <param name="id">Identifier.</param>
		public Texture GetHeadIcon(int id)
		{
			// An 8-digit id gets a leading zero to make nine characters, e.g. 12345678 becomes
			// "012345678". An id with no matching icon falls back to the fixed id.
			string s = id.ToString();
			if(s.Length == 8)
			{
				s = "0"+s;
			}
			
			Texture icon = HeadPortraitView.FindHeadIconToID(s);
			if(icon == null)
			{
				icon = HeadPortraitView.FindHeadIconToID("011000111");
			}
			return icon;
		}
		
		
		/// <summary>
		/// 显示比赛结算UI
		/// </summary>
		public void ShowMatchSettlementResult (PreMatchResult preMatchResult)
		{
			// Ranking 1 shows awardCup, any other ranking shows awardCup1; the reward shows and
			// the encouragement tip hides in both cases. The rank badge sprite is named by the
			// ranking number, so the atlas needs sprites named "1", "2" and so on.
			if (preMatchResult == null) {
				return;
			}

			mahjongMatchSettlement.gameObject.SetActive (true);
			settlementMatchMask.SetActive (true);

			if(preMatchResult.LastRanking == 1){
				reward.SetActive(true);
				tipEncourage.SetActive(false);
				awardCup.SetActive(true);
				awardCup1.SetActive(false);
			}else{
				tipEncourage.SetActive(false);
				reward.SetActive(true);
				awardCup.SetActive(false);
				awardCup1.SetActive(true);
			}
			btnBaomingCenter.SetActive(true);
			//徽标 
			mingci.spriteName = preMatchResult.LastRanking.ToString();
			mingci.MakePixelPerfect();

			awardMoney.text=string.Empty;
			// Positive winnings get a "+" prefix; zero and negatives print as they are.
			if(preMatchResult.win_money > 0){
				awardMoney.text = "+"+preMatchResult.win_money.ToString();
			}
			else{
				awardMoney.text = preMatchResult.win_money.ToString();
			}
			mingciInfo.text=preMatchResult.LastRanking==1?TextManager.Instance.GetByID("2301115"):TextManager.Instance.GetByID("2301116");
		}
		
		/// <summary>
		/// 隐藏比赛结算UI
		/// </summary>
		public void HideMatchSettlementResult ()
		{
			mahjongMatchSettlement.gameObject.SetActive (false);
		}
		
		private void CloseMatchSettlementResult (){
			// Forwards to CloseMatchResult without hiding the panel, then restarts the
			// "stopinputmng" input group when no scene is loaded.
			if(CloseMatchResult!=null)CloseMatchResult();
			if (Main.instance.scene == null) {
				InputMng.instance.Start("stopinputmng");
			}
		}





		// 新手卡包



		public void OpenNovicePacks()
		{
			// HideNovicePacks clears all three sub-panels first, so only LuckBox is visible.
			Transform t = _view.transform.Find ("NovicePacks");
			Transform luckbox = t.Find ("LuckBox");
			t.gameObject.SetActive (true);
			HideNovicePacks ();
			luckbox.gameObject.SetActive (true);

			GameObject mButton = luckbox.Find ("panel-top/Button").gameObject;
			EffectButtonEvent.SetButtonCallBack (mButton, true, ClickOpenLuckBox, true);
		}

		private void ClickOpenLuckBox(GameObject g)
		{
			Transform t = _view.transform.Find ("NovicePacks");
			Transform luckbox = t.Find ("LuckBox");
			t.gameObject.SetActive (false);
			luckbox.gameObject.SetActive (false);

			if (getAwardCallBack != null) {
				getAwardCallBack ();
			}
		}

		/// <summary>
		/// Opens the lucky box.
		/// </summary>
		/// <param name="carbCount">Carb count.</param>
		public void OpenLuckBox(int carbCount)
		{
			// Shows the Award sub-panel with the count; its button is looked up but not bound
			// here.
			Transform t = _view.transform.Find ("NovicePacks");
			Transform luckbox = t.Find ("LuckBox");
			t.gameObject.SetActive (true);
			HideNovicePacks ();
			Transform award = t.Find ("Award");
			award.gameObject.SetActive (true);

			UILabel carbLabel = award.Find ("panel-top/Label-carbcount").GetComponent<UILabel> ();
			carbLabel.text = carbCount.ToString ();

			GameObject mButton = award.Find ("panel-top/Button").gameObject;
		}

		public void DownDescriptionPic(string iconid, string version)
		{
			UILoading.Instance.Show("AlertShowSpecialItem");
			GameObject icon = _view.transform.Find ("NovicePacks/Description/panel-bg/bg-red").gameObject;
			LoadWebTexture.Instance.LoadTexture2D (icon, Entry.getIconPath + "/hall_img/newaward/" + iconid + ".png", 
			                                       int.Parse(version), OpenDescription);
		}


		public void OpenDescription (int sucess)
		{
			// Result 1 shows the Description sub-panel and binds its close button. Any other
			// result restarts input and runs closeDescriptionCallBack, as if the description had
			// been closed.
			if (sucess == 1) {
				UILoading.Instance.Hide("AlertShowSpecialItem");
				Transform t = _view.transform.Find ("NovicePacks");
				t.gameObject.SetActive (true);
				HideNovicePacks ();
				Transform award = t.Find ("Award");
				award.gameObject.SetActive (false);
				Transform description = t.Find ("Description");
				description.gameObject.SetActive (true);
				
				GameObject mButton = description.Find ("panel-top/Button").gameObject;
				EffectButtonEvent.SetButtonCallBack (mButton, false, CloseDescription, false);
			} else {
				UILoading.Instance.Hide("AlertShowSpecialItem");
				InputMng.instance.Start("AlertMediator");
				if (closeDescriptionCallBack != null) {
					closeDescriptionCallBack ();		
				}
			}
		}

		private void CloseDescription(GameObject g)
		{
			// Closes the packs, runs closeDescriptionCallBack and restarts the "show novice packs
			// carbs" input group.
			Transform t = _view.transform.Find ("NovicePacks");
			Transform luckbox = t.Find ("LuckBox");
			t.gameObject.SetActive (false);
			HideNovicePacks ();
			if (closeDescriptionCallBack != null) {
				closeDescriptionCallBack();		
			}
			InputMng.instance.Start("show novice packs carbs");
		}

		private void HideNovicePacks()
		{
			Transform t = _view.transform.Find ("NovicePacks");
			Transform luckbox = t.Find ("LuckBox");
			luckbox.gameObject.SetActive (false);
			Transform award = t.Find ("Award");
			award.gameObject.SetActive (false);
			Transform description = t.Find ("Description");
			description.gameObject.SetActive (false);
		}





		public void ShowOldUserBack(string msg)
		{
			// msg is "type,count", and an empty msg only restarts input. Type 0 shows bg_carb,
			// type 1 shows bg_gold and other types leave both as they were. Convert.ToInt32 throws
			// on non-numeric fields.
			if (msg == string.Empty) {
				InputMng.instance.Start("AlertMediator");
				return;
			}
			string[] s = msg.Split (',');
			int InviteType = System.Convert.ToInt32 (s [0]);
			int count = System.Convert.ToInt32 (s [1]);
			GameObject OldUserBack = _view.transform.Find ("OldUserBack").gameObject;
			GameObject closebtn = OldUserBack.transform.Find ("Button_close").gameObject;
			GameObject submitbtn = OldUserBack.transform.Find ("Button_submit").gameObject;
			GameObject carb = OldUserBack.transform.Find ("bg_carb").gameObject;
			GameObject gold = OldUserBack.transform.Find ("bg_gold").gameObject;
			EffectButtonEvent.SetButtonCallBack (closebtn, false, CloseOldUserBack, false);
			EffectButtonEvent.SetButtonCallBack (submitbtn, true, SubmitOldUserBack, true);
			UIInput input = OldUserBack.transform.Find ("Input").GetComponent<UIInput> ();
			// The input is cleared on each show so a previous entry is not submitted again.
			input.value = string.Empty;
			InputMng.instance.Add (closebtn, CloseOldUserBack);

			if (InviteType == 0) {
				carb.SetActive (true);
				gold.SetActive (false);
			} else if (InviteType == 1) {
				carb.SetActive (false);
				gold.SetActive (true);
			}
			OldUserBack.SetActive (true);

		}


		private void CloseOldUserBack(GameObject g)
		{
			GameObject OldUserBack = _view.transform.Find ("OldUserBack").gameObject;
			OldUserBack.SetActive (false);
			if (closeOldUserBack != null) {
				closeOldUserBack();		
			}
		}

		public void HideOldUserBack()
		{
			GameObject OldUserBack = _view.transform.Find ("OldUserBack").gameObject;
			OldUserBack.SetActive (false);
		}

		private void SubmitOldUserBack(GameObject g)
		{
			GameObject OldUserBack = _view.transform.Find ("OldUserBack").gameObject;
			UIInput input = OldUserBack.transform.Find ("Input").GetComponent<UIInput> ();
			// A blank entry or one equal to the literal prompt text clears the field and sends a
			// public alert notification instead of submitting.
			if (input.value.Trim () == string.Empty || input.value.Trim()=="输入邀请人的账号") {
				CancleInput ();
				GameFacade.Instance.SendNotification("AlertMediatorshow_message_public",new AlertInfo(TextManager.Instance.GetByID("260008"),TextManager.Instance.GetByID("130102")));
				return;
			}
			if (submitOldUserBack != null) {
				submitOldUserBack (input.value);
			}
		}

		public void CancleInput()
		{
			GameObject OldUserBack = _view.transform.Find ("OldUserBack").gameObject;
			UIInput input = OldUserBack.transform.Find ("Input").GetComponent<UIInput> ();
			input.value = string.Empty;
		}

		/// <summary>
		/// award_type 0 and 1 each set an icon and label; other types leave them unchanged.
		/// </summary>
		public void ShowShareGetAward(){
			Transform shareAward = _view.transform.Find ("ShareGetAward");
			shareAward.gameObject.SetActive (true);
			GameObject closebtn = shareAward.Find ("BtnClose").gameObject;
			EffectButtonEvent.SetButtonCallBack (closebtn, false, CloseShareGetAward, false); 
			InputMng.instance.Add (closebtn, CloseShareGetAward);
			GameObject sharebtn = shareAward.Find ("BtnShare").gameObject;
			EffectButtonEvent.SetButtonCallBack (sharebtn, true, ShareGetAward, true);
			UILabel money = shareAward.Find ("award/lb_monty").GetComponent<UILabel> ();
			UISprite icon = shareAward.Find ("award/icon").GetComponent<UISprite> ();
			switch (ShareGift.award_type) {
			case 0:
				icon.spriteName = "快乐豆";
				icon.MakePixelPerfect ();
				money.text = ShareGift.award_value + " 快乐豆";
				break;
			case 1:
				icon.spriteName = "螃蟹";
				icon.MakePixelPerfect ();
				money.text = ShareGift.award_value + " 螃蟹";
				break;
			}
			UISprite sprite = sharebtn.GetComponent<UISprite> ();
			UISprite sprite1 = sharebtn.transform.Find ("Sprite").GetComponent<UISprite>();
			// WeChat installed and supported with an award available gives an active share button.
			// Installed but with no award greys it and swaps to Label1. Not installed greys it but
			// keeps Label.
			if (Main.instance.IsInstallWechat () && Main.instance.IsSuportSendToWechat ()) {
				if (ShareGift.has_award) {
					EffectButtonEvent.Get (sharebtn).ToggleHuXiEffect (true);
					sharebtn.GetComponent<BoxCollider> ().enabled = true;
					sprite.spriteName = "分享到朋友圈";
					sprite1.spriteName="朋友圈";
					sprite1.gameObject.SetActive(true);
					sharebtn.transform.Find("Label").gameObject.SetActive(true);
					sharebtn.transform.Find("Label1").gameObject.SetActive(false);
				} else {
					EffectButtonEvent.Get (sharebtn).ToggleHuXiEffect (false);
					sharebtn.GetComponent<BoxCollider> ().enabled = false;
					sprite.spriteName = "分享到朋友圈灰";
					sprite1.gameObject.SetActive(false);
					sharebtn.transform.Find("Label").gameObject.SetActive(false);
					sharebtn.transform.Find("Label1").gameObject.SetActive(true);
				}
			} else {
				EffectButtonEvent.Get (sharebtn).ToggleHuXiEffect (false);
				sharebtn.GetComponent<BoxCollider> ().enabled = false;
				sprite.spriteName = "分享到朋友圈灰";
				sprite1.spriteName="朋友圈灰";
				sprite1.gameObject.SetActive(true);
				sharebtn.transform.Find("Label").gameObject.SetActive(true);
				sharebtn.transform.Find("Label1").gameObject.SetActive(false);
			}
		}

		private void ShareGetAward(GameObject g)
		{
			// Forwards the share click to submitShareGetAward; the panel stays open.
			if (submitShareGetAward != null) {
				submitShareGetAward ();		
			}
		}

		public void CloseShareGetAward(GameObject g)
		{
			// Hides the panel and releases the "AlertMediatorshow share get award" mask key.
			Transform ShareGetAward = _view.transform.Find ("ShareGetAward");
			ShareGetAward.gameObject.SetActive (false);
			UIMask.Instance.UnLock("AlertMediatorshow share get award");
		}

	}
}
