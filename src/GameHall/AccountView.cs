/*
 * Builds and drives the login screen. InitView reads the panel under _view, writes the version
 * label, finds the four login buttons and hooks each button's tween-finish callback to a private
 * click handler. It then grays out the WeChat and QQ buttons when they are unavailable and starts
 * InputMng. Each click handler forwards to a public hook: the showElteno and showQQ actions, or
 * the onClickWx and onClickFastLogin events. ShowUI only reactivates the view once it exists.
 */
namespace GameHall{


	using System;
	using UnityEngine;

	public class AccountView : ViewBase
	{
		public delegate void OnClickWx(GameObject go);
		public delegate void OnClickFastLogin (GameObject go);

		/// <summary>
		/// Raised with the WeChat button object after that button's press animation finishes.
		/// </summary>
		public event OnClickWx onClickWx;
		public event OnClickFastLogin onClickFastLogin;
		
		private Transform _panel;					// 面板根节点
		/// <summary>
		/// Run with no arguments when the btn_melvovex animation finishes; while it is null that
		/// click does nothing.
		/// </summary>
		public Action showElteno;					// 打牌吧回调
		public Action showQQ;						// QQ回调


		private GameObject btnMelvovex; 		// 打牌吧按钮


		private GameObject btnQq;				// Qq
		private GameObject btnWx;				// 微信
		private GameObject btnFastLogin;		//快速登录

		/** 构造方法 */
		public AccountView(UIAsset asset) : base(asset)
		{
		}

		/** 显示登录界面 */
		public void ShowUI(LoginType type)
		{
			//登录界面设置到前面
			if(_view != null) _view.SetActive(true);
		}
		

		/// <summary>
		/// 初始化面板
		/// </summary>
		protected override void InitView()
		{
			// Base setup runs first, before _view is read on the next line.
			base.InitView();

			
			_panel = _view.transform;

			// Fills the version label from Entry.instance.VERSION_ID.
			_panel.Find("anchor/logintype/version").GetComponent<UILabel>().text = Entry.instance.VERSION_ID;



			//===================  事件声明 ===================
			
			btnWx = _panel.Find("anchor/logintype/btn_wx").gameObject;	

			btnQq = _panel.Find ("anchor/logintype/btn_qq").gameObject;			
			
			btnMelvovex = _panel.Find("anchor/logintype/btn_melvovex").gameObject;	

			btnFastLogin = _panel.Find("anchor/logintype/btn_FastLogin").gameObject;


			// Each button has a child named like itself, and SetTarget is given the button and
			// that child; the click handler runs when the tween finishes, not at the moment of the
			// press.
			EffectButtonEvent.Get ( btnMelvovex ).SetTarget( btnMelvovex, btnMelvovex.transform.Find("btn_melvovex").gameObject);
			EffectButtonEvent.Get( btnMelvovex ).SetPlayTweenFinishCallBackWithObj ( ClickElteNo );

			EffectButtonEvent.Get(btnWx).SetTarget(btnWx,btnWx.transform.Find("btn_wx").gameObject);
			EffectButtonEvent.Get(btnWx).SetPlayTweenFinishCallBackWithObj(ClickWx);

			EffectButtonEvent.Get(btnQq).SetTarget(btnQq,btnQq.transform.Find("btn_qq").gameObject);
			EffectButtonEvent.Get(btnQq).SetPlayTweenFinishCallBackWithObj(ClickQQ);

			EffectButtonEvent.Get(btnFastLogin).SetTarget(btnFastLogin,btnFastLogin.transform.Find("btn_FastLogin").gameObject);
			EffectButtonEvent.Get(btnFastLogin).SetPlayTweenFinishCallBackWithObj(ClickFastLogin);




			// Runs after the callbacks are attached, so disabling a button's Collider stops clicks
			// that would reach them.
			IsOPenLoginType ();
			InputMng.instance.Start();



		}

		//是否支持当前平台登录 支持显示 不支持灰化
		public void IsOPenLoginType()
		{

			// Either a hidden "flag" child or a failed platform check is enough to gray the
			// button. The else branch restores the normal sprites, collider and effect, so calling
			// this again after the state changes brings the button back.
			if (!btnWx.transform.Find("flag").gameObject.activeSelf || !Main.instance.IsInstallWechat ()) {
				
				btnWx.transform.Find("btn_wx").GetComponent<UISprite>().spriteName = "按钮小灰" ;

				btnWx.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "微信灰";

				btnWx.GetComponent<Collider>().enabled = false;

				btnWx.GetComponent<EffectButtonEvent>().ToggleHuXiEffect(false);
			}else{
				btnWx.transform.Find("btn_wx").GetComponent<UISprite>().spriteName = "QQ微信登录" ;
				
				btnWx.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "微信";
				
				btnWx.GetComponent<Collider>().enabled = true;
				
				btnWx.GetComponent<EffectButtonEvent>().ToggleHuXiEffect(true);
			}
			
			
			
			// Same rule for QQ, using IsSuportQQlogin as the platform check.
			if (!btnQq.transform.Find("flag").gameObject.activeSelf || !Main.instance.IsSuportQQlogin ()) {
				
				btnQq.transform.Find("btn_qq").GetComponent<UISprite>().spriteName = "按钮小灰";
				
				btnQq.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "QQ灰"; 
				
				btnQq.GetComponent<Collider>().enabled = false;
				btnQq.GetComponent<EffectButtonEvent>().ToggleHuXiEffect(false);
			}else{
				btnQq.transform.Find("btn_qq").GetComponent<UISprite>().spriteName = "QQ微信登录";
				
				btnQq.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "QQ";
				
				btnQq.GetComponent<Collider>().enabled =true;
				btnQq.GetComponent<EffectButtonEvent>().ToggleHuXiEffect(true);
			}

			// Called once, after both buttons have been set.
			ButtonEvent.ResetEffect ();
		}


		/// <summary>
		/// 打牌吧点击回调
		/// </summary>
		void ClickElteNo(GameObject go)
		{
			if(showElteno != null) showElteno();
		}

		/// <summary>
		/// 腾讯QQ点击回调
		/// </summary>
		void ClickQQ(GameObject go)
		{
			
			if(showQQ!= null) showQQ();
		}


		/// <summary>
		/// 微信点击
		/// </summary>
		void ClickWx(GameObject go)
		{
			// A null object is not forwarded.
			if(go != null)
				onClickWx(go);
		}

		/// <summary>
		/// 点击快速登录
		/// </summary>
		private void ClickFastLogin(GameObject go){
			if(go != null){
				onClickFastLogin(go);
			}
		}


	}


}
