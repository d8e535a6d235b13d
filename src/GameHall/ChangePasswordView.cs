/*
 * Drives the change-password panel by finding its child widgets by name in InitView, which must
 * run before any other member because it assigns every widget field. The exit, get-code and finish
 * buttons raise the exit, getCode and changePwd events, and an outside listener handles them.
 * ErrorEventPwd and ErrorEventCode each show or hide one error panel and return true on bad input.
 * FinishClick raises changePwd with the code and the password only when both checks pass.
 * RefreshTime turns the get-code button on or off from a remaining countdown value, and
 * ReShowSmsInfo writes a masked phone number into the info label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



namespace GameHall{
	public class ChangePasswordView:ViewBase{
		public event Action<bool> exit;
		public event Action<List<string>> changePwd;
		/// <summary>
		/// Raised by GetAccessCode with the pressed get-code button as its argument.
		/// </summary>
		public event GetCode getCode;
		
		Transform _panel;
		Transform _errorpwd;
		Transform _errorsend;
		
		UIInput _input;
		UIInput _inputCode;
		
		UILabel _title;
		UILabel pwdTips;
		UILabel sendTips;
		UILabel _info;

		GameObject _btnGetCode;
		GameObject _btnFinish;
		
		List<string> _pwd;

		
		/// <summary>
		/// Fetched once from the facade. ReShowSmsInfo uses it only for DealPhoneNum masking.
		/// </summary>
		ChangePasswordproxy cproxy;
		public ChangePasswordView(UIAsset asset):base(asset){
			cproxy = GameFacade.Instance.RetrieveProxy(ChangePasswordproxy.NAME) as ChangePasswordproxy;
		}
		protected override void InitView()
		{
			base.InitView();
			// _pwd holds [code, new password] in that order. ShowUI clears it; FinishClick clears
			// it before appending.
			_pwd = new List<string>(2);
			this._panel = _view.transform;
			
			_errorpwd = _panel.Find("error_pwd");
			
			_errorsend = _panel.Find("error_code");
			
			pwdTips = _panel.Find("Label_pwd").GetComponent<UILabel>();
			sendTips = _panel.Find("Label_code").GetComponent<UILabel>();
			
			
			// The exit button gets the press effect and runs ExitClick through the effect's
			// tween-finish callback. It is also registered with InputMng using the same handler,
			// so both routes raise the same exit event.
			EffectButtonEvent.Get(_panel.Find("btn_exit").gameObject).SetTarget(_panel.Find("btn_exit").gameObject);
			EffectButtonEvent.Get(_panel.Find("btn_exit").gameObject).SetPlayTweenFinishCallBackWithObj(ExitClick);
			EffectButtonEvent.Get(_panel.Find("btn_exit").gameObject).IsPressTruePlaySound = false;
			InputMng.instance.Add(_panel.Find("btn_exit").gameObject, this.ExitClick);
			
			this._btnGetCode			= _panel.Find("btnGetCode").gameObject;
			this._btnFinish				= _panel.Find("btn_finish").gameObject;
			
			// As with the exit button, the get-code and finish handlers are attached through the
			// tween-finish callback rather than a plain click handler.
			EffectButtonEvent.Get(this._btnGetCode).SetTarget(this._btnGetCode,this._btnGetCode);
			EffectButtonEvent.Get(this._btnGetCode).SetPlayTweenFinishCallBackWithObj(GetAccessCode);
			
			EffectButtonEvent.Get(this._btnFinish).SetTarget(this._btnFinish,this._btnFinish);
			EffectButtonEvent.Get(this._btnFinish).SetPlayTweenFinishCallBackWithObj(FinishClick);
			

			_input		= _panel.Find("input_pwd").GetComponent<UIInput>();
			// Together with the minimum length of 7 in ErrorEventPwd, this means an accepted
			// password has 7 to 12 characters.
			_input.characterLimit = 12;
			
			UILabel lable	= _input.transform.Find("Label").GetComponent<UILabel>();
			
			_inputCode	= _panel.Find("input_code").GetComponent<UIInput>();
			
			
			_info	= _panel.Find("info").GetComponent<UILabel>();
			_info.text = string.Empty;
			// Hides both error panels, so the panel opens with no error shown.
			UpdateModel();
			
			// When a field gains focus, both error panels are hidden. When it loses focus, only
			// the field just left is validated, so its error can appear on its own.
			UIEventListener.Get (_input.gameObject).onSelect += this.SelectInput;
			UIEventListener.Get (_inputCode.gameObject).onSelect += this.SelectInputCode;
			
			UIMask.Instance.Lock("GetPasswardMediator", 19);
		}

		public void UpdateInfo(string msg)
		{
			// Skips the update when _view is null, so callers such as RefreshTime and
			// ReShowSmsInfo do nothing before the view exists.
			if (_view != null)
			{
				_info.text = msg;
			}
		}
		public void ShowUI()
		{
			_pwd.Clear();
		}
		
		private void ExitClick(GameObject go)
		{
			if (exit != null)
			{
				exit (true);
			}			
		}
		
		private void SelectInput(GameObject go, bool state)
		{
			if (!state)
			{
				this.ErrorEventPwd();
			}
			else
			{
				
				_errorpwd.gameObject.SetActive(false);
				_errorsend.gameObject.SetActive(false);
			}
		}
		
		private void SelectInputCode(GameObject go, bool state)
		{
			if (!state)
			{
				this.ErrorEventCode();
			}
			else
			{
				_errorsend.gameObject.SetActive(false);
				_errorpwd.gameObject.SetActive(false);
			}
		}
		
		
		
		
		
		
		/// <summary>
		/// Returns true on error. For example, "abc12" has length 5, which is below 7, so the panel
		/// shows tip 200097. "abcdefgh" passes the length check and then goes to the punctuation
		/// check. Only input that passes both checks hides the panel.
		/// </summary>
		private bool ErrorEventPwd()
		{
			bool result = false;
			
			string tip = TextManager.Instance.GetByID("200097");
			// The null-or-empty check comes first, so Length is never read on a null value.
			if (string.IsNullOrEmpty(_input.value) || _input.value.Length < 7)
			{
				
				_errorpwd.gameObject.SetActive(true);
				_errorpwd.Find("message").GetComponent<UILabel>().text = tip;
				
				result = true;
			}
			else
			{
				if(Main.instance.IsPwdContainsPunctuation(_input.value))
				{
					
					_errorpwd.gameObject.SetActive(true);
					_errorpwd.Find("message").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130138");
					result = true;
				}
				else
				{
					_errorpwd.gameObject.SetActive(false);
					_errorpwd.Find("message").GetComponent<UILabel>().text = string.Empty;
					result = false;
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Returns true on error. An empty code shows tip 100048, a code of 1 to 3 characters shows
		/// tip 200096, and 4 or more characters clears the panel. For example, "123" returns true
		/// and "1234" returns false.
		/// </summary>
		private bool ErrorEventCode()
		{
			bool result = false;
			string tip = TextManager.Instance.GetByID("100048");
			if (string.IsNullOrEmpty(_inputCode.value))
			{
				_errorsend.gameObject.SetActive(true);
				_errorsend.Find("message").GetComponent<UILabel>().text = tip;
				result = true;
			}
			else
			{
				// The panel is cleared first and then turned back on if the code is too short, so
				// a too-short code always ends with the panel visible.
				_errorsend.gameObject.SetActive(false);
				_errorsend.Find("message").GetComponent<UILabel>().text = string.Empty;
				result = false;
				if(_inputCode.value.Length < 4)
				{
					tip = TextManager.Instance.GetByID("200096");
					_errorsend.gameObject.SetActive(true);
					_errorsend.Find("message").GetComponent<UILabel>().text = tip;
					result = true;
				}
			}
			return result;
		}
		
		private void UpdateModel()
		{
			_errorpwd.gameObject.SetActive(false);
			_errorsend.gameObject.SetActive(false);
		}
		
		private void FinishClick(GameObject go)
		{
			// Both checks are stored in variables before the combined test, so both run and both
			// error panels update on one click. A short-circuiting && would skip the password
			// check whenever the code failed.
			bool codeEroor = ErrorEventCode();
			bool pwdEroor = ErrorEventPwd();

			// If no listener is attached to changePwd, a valid submit sends nothing.
			if (!codeEroor && !pwdEroor && changePwd != null)
			{
				// Clears _pwd before appending, so each submit sends exactly the current code and
				// password.
				_pwd.Clear();
				_pwd.Add(_inputCode.value);
				_pwd.Add(_input.value);
				
				changePwd(_pwd);
			}
		}
		//获取验证码
		private void GetAccessCode(GameObject go)
		{
			if(go != null)
			{
				getCode(go);
			}
		}
		
		/// <summary>
		/// An rTime of 0 means the countdown is over: the button's collider is enabled, its sprite
		/// is swapped, its effect is turned on and its label is reset. Any other value locks the
		/// button. For example, rTime 45 disables the collider and fills the label from text 200038
		/// with "45".
		/// </summary>
		public void RefreshTime(uint rTime) {
			if (_view != null)
			{
				if (rTime == 0)
				{
					_btnGetCode.GetComponent<Collider>().enabled = true;
					//当前 用户可以按获取验证码按钮
					_btnGetCode.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "复制验证码1";
					EffectButtonEvent.Get(_btnGetCode.gameObject).ToggleHuXiEffect(true);
					_btnGetCode.transform.Find("Lable").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200037");
					// Clears the info text once the countdown reaches zero.
					UpdateInfo(string.Empty);
				}
				else
				{
					//当前 用户不可以按获取验证码按钮
					_btnGetCode.GetComponent<Collider>().enabled = false;
					_btnGetCode.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "复制验证码3";
					EffectButtonEvent.Get(_btnGetCode.gameObject).ToggleHuXiEffect(false);
					_btnGetCode.transform.Find("Lable").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200038",rTime.ToString());
				}
			}
		}

		/// <summary>
		/// Reads the player's phone from PlayerProxy. Only a non-empty phone is masked and shown,
		/// and UpdateInfo still skips the write if the view is gone.
		/// </summary>
		public void ReShowSmsInfo()
		{
			PlayerProxy playerProxy = GameFacade.Instance.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;
			
			if(!string.IsNullOrEmpty(playerProxy.MyInfo.Phone))
			{
				string dealNum = cproxy.DealPhoneNum(playerProxy.MyInfo.Phone);
				
				string info = TextManager.Instance.GetByID("200098",dealNum);
				
				UpdateInfo(info);
			}
		}

		public void SetBtnGetCodeLable(string msg)
		{
			_btnGetCode.transform.Find("Lable").GetComponent<UILabel>().text = msg;
		}

		/// <summary>
		/// Delegate type for the getCode event. It passes the button object that was pressed.
		/// </summary>
		public delegate void GetCode(GameObject go);
	}	
}
