/*
 * Runs a password-recovery screen built from five child panels under one view: a main chooser, a
 * name step, a phone step, a code-confirmation step and a new-password step, switched on and off
 * by the Show* methods and the Click* handlers. InitView fills every panel, input and error field
 * by child name and binds each button, so the other methods depend on it having run. Each step
 * checks its input locally and then raises an event (nameNext, phoneNext, checkCode, finish, exit)
 * to its subscribers. This class never moves to the confirm or finish panel itself; that only
 * happens through the public ShowCode and ShowFinish. The last name or phone submitted is kept so
 * that a code can be requested again.
 */
namespace GameHall
{
	using System;
	using UnityEngine;

	public class GetPasswordView : ViewBase 
	{
		/// <summary>
		/// _panel and the five panel fields are public, but InitView overwrites them with the
		/// children named Panel_main, Panel_name, Panel_phone, Panel_finish and Panel_confirm, so
		/// any value set from outside before InitView is lost.
		/// </summary>
		public Transform _panel = null;
		public Transform _error = null;
		public Transform _pMain = null;
		public Transform _pName = null;
		public Transform _pFinish = null;
		public Transform _pPhone = null;
		public Transform _pConfirm = null;

		/// <summary>
		/// Each input pairs with the error marker below it. Both are found under the same panel, as
		/// the children named input_phone (input_confirm on the confirm panel) and error, so the
		/// name and finish panels reuse the input_phone child name.
		/// </summary>
		UIInput _inputPhone = null;
		UIInput _inputName = null;
		UIInput _inputFinish = null;
		UIInput _inputCode = null;

		Transform _errorPhone = null;
		Transform _errorName = null;
		Transform _errorPwd = null;
		Transform _errorCode = null;

		/// <summary>
		/// ShowMain, ExitClick and FinishClick clear this flag; nothing in this class sets it to
		/// true.
		/// </summary>
		public bool _wait = false;

		/// <summary>
		/// These hold the last name or phone passed on, so REGetCode can raise the same event
		/// again. ClickPhone clears the name and ClickName clears the phone, so after a path is
		/// chosen only that path's value is sent again.
		/// </summary>
		string _sPhone = string.Empty;
		string _sName = string.Empty;
		/// <summary>
		/// Set through SetID and put into the message that ShowFinish displays.
		/// </summary>
		string getid = string.Empty;
		public GetPasswordView(UIAsset asset)
			:base(asset)
		{ }

		/// <summary>
		/// exit is always raised with true. nameNext, phoneNext, checkCode and finish get the raw
		/// input text only after the matching Error* check passes, and nothing is raised when no
		/// handler is subscribed.
		/// </summary>
		public event Action<bool> exit;
		public event Action<string> nameNext;

		public event Action<string> phoneNext;
		
		public event Action<string> finish;

		public event Action<string> checkCode;

		protected override void InitView()
		{
			base.InitView();
			_panel = _view.transform;
			_pMain = _panel.Find ("Panel_main");

			_pPhone = _panel.Find ("Panel_phone");
			_pPhone.gameObject.SetActive(false);
			// The phone input hides its error as soon as its text changes (OnPhoneValueChange) and
			// validates again when it loses focus (SelectPhone).
			_inputPhone = _pPhone.Find ("input_phone").GetComponent<UIInput> ();
			_errorPhone = _pPhone.Find ("error");
			UIEventListener.Get (_inputPhone.gameObject).onSelect += SelectPhone;
			EventDelegate.Add(_inputPhone.onChange, new EventDelegate.Callback(OnPhoneValueChange));



			_pName = _panel.Find ("Panel_name");
			_pName.gameObject.SetActive(false);
			_pName.transform.Find("Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("220010");
			_pPhone.transform.Find("Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("220015");
			_pMain.transform.Find("btn_phone/Sprite").GetComponent<UILabel>().text = TextManager.Instance.GetByID("220007");
			_pMain.transform.Find("btn_user/Sprite").GetComponent<UILabel>().text = TextManager.Instance.GetByID("220008");
			_inputName = _pName.Find ("input_phone").GetComponent<UIInput> ();
			_errorName = _pName.Find ("error");
			UIEventListener.Get (_inputName.gameObject).onSelect += SelectName;

			_pFinish = _panel.Find ("Panel_finish");
			_pFinish.gameObject.SetActive (false);
			_inputFinish = _pFinish.Find ("input_phone").GetComponent<UIInput> ();
			// Twelve characters is the upper limit, and ErrorPwd rejects anything under seven, so
			// a password that passes has 7 to 12 characters.
			_inputFinish.characterLimit =12;
			_errorPwd = _pFinish.Find ("error");
			UIEventListener.Get (_inputFinish.gameObject).onSelect += SelectPwd;



			// Each button goes through EffectButtonEvent, so its callback runs when the press
			// tween finishes, and back and exit buttons turn off the press sound. On every panel
			// the exit button is also registered with InputMng to call ExitClick.
			EffectButtonEvent.Get( _pMain.Find ("btn_back").gameObject).SetTarget( _pMain.Find ("btn_back").gameObject);
			EffectButtonEvent.Get( _pMain.Find ("btn_back").gameObject).IsPressTruePlaySound = false;
			EffectButtonEvent.Get( _pMain.Find ("btn_back").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.ExitClick)); 

			EffectButtonEvent.Get ( _pMain.Find ("btn_exit").gameObject).SetTarget( _pMain.Find ("btn_exit").gameObject );
			EffectButtonEvent.Get ( _pMain.Find ("btn_exit").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.ExitClick) ); 
			EffectButtonEvent.Get( _pMain.Find ("btn_exit").gameObject).IsPressTruePlaySound = false;
            InputMng.instance.Add(_pMain.Find("btn_exit").gameObject, this.ExitClick);

			EffectButtonEvent.Get( _pMain.Find ("btn_phone").gameObject).SetTarget( _pMain.Find ("btn_phone").gameObject,_pMain.Find ("btn_phone").gameObject);
			EffectButtonEvent.Get( _pMain.Find ("btn_phone").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.ClickPhone) );

			EffectButtonEvent.Get( _pMain.Find ("btn_user").gameObject).SetTarget( _pMain.Find ("btn_user").gameObject,_pMain.Find ("btn_user").gameObject );
			EffectButtonEvent.Get( _pMain.Find ("btn_user").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.ClickName) );

			// At this point the back buttons on the name, phone, finish and confirm panels all
			// return to the main panel; NameNext and PhoneNext later bind the confirm panel's back
			// button to their own step.
			EffectButtonEvent.Get( _pName.Find ("btn_back").gameObject).SetTarget( _pName.Find ("btn_back").gameObject );
			EffectButtonEvent.Get( _pName.Find ("btn_back").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.ShowMain)  );
			EffectButtonEvent.Get( _pName.Find ("btn_back").gameObject).IsPressTruePlaySound = false;

			EffectButtonEvent.Get ( _pName.Find ("btn_exit").gameObject).SetTarget( _pName.Find ("btn_exit").gameObject );
			EffectButtonEvent.Get ( _pName.Find ("btn_exit").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.ExitClick) ); 
			EffectButtonEvent.Get( _pName.Find ("btn_exit").gameObject).IsPressTruePlaySound = false;
            InputMng.instance.Add(_pName.Find("btn_exit").gameObject, this.ExitClick);

			EffectButtonEvent.Get( _pName.Find ("btn_next").gameObject).SetTarget( _pName.Find ("btn_next").gameObject,_pName.Find ("btn_next").gameObject);
			EffectButtonEvent.Get( _pName.Find ("btn_next").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.NameNext) );

			EffectButtonEvent.Get( _pPhone.Find ("btn_back").gameObject).SetTarget( _pPhone.Find ("btn_back").gameObject );
			EffectButtonEvent.Get( _pPhone.Find ("btn_back").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.ShowMain) ); 
			EffectButtonEvent.Get( _pPhone.Find ("btn_back").gameObject).IsPressTruePlaySound = false;

			EffectButtonEvent.Get ( _pPhone.Find ("btn_exit").gameObject).SetTarget( _pPhone.Find ("btn_exit").gameObject );
			EffectButtonEvent.Get ( _pPhone.Find ("btn_exit").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.ExitClick) ); 
			EffectButtonEvent.Get( _pPhone.Find ("btn_exit").gameObject).IsPressTruePlaySound = false;
            InputMng.instance.Add(_pPhone.Find("btn_exit").gameObject, this.ExitClick);

			EffectButtonEvent.Get( _pPhone.Find ("btn_next").gameObject).SetTarget( _pPhone.Find ("btn_next").gameObject,_pPhone.Find ("btn_next").gameObject);
			EffectButtonEvent.Get( _pPhone.Find ("btn_next").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.PhoneNext) );

			EffectButtonEvent.Get( _pFinish.Find ("btn_finish").gameObject).SetTarget( _pFinish.Find ("btn_finish").gameObject,_pFinish.Find ("btn_finish").gameObject );
			EffectButtonEvent.Get( _pFinish.Find ("btn_finish").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.FinishClick)  );


			EffectButtonEvent.Get ( _pFinish.Find ("btn_exit").gameObject).SetTarget( _pFinish.Find ("btn_exit").gameObject );
			EffectButtonEvent.Get ( _pFinish.Find ("btn_exit").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.ExitClick) ); 
			EffectButtonEvent.Get( _pFinish.Find ("btn_exit").gameObject).IsPressTruePlaySound = false;
            InputMng.instance.Add(_pFinish.Find("btn_exit").gameObject, this.ExitClick);

			EffectButtonEvent.Get( _pFinish.Find ("btn_back").gameObject).SetTarget( _pFinish.Find ("btn_back").gameObject );
			EffectButtonEvent.Get( _pFinish.Find ("btn_back").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.ShowMain) ); 
			EffectButtonEvent.Get( _pFinish.Find ("btn_back").gameObject).IsPressTruePlaySound = false;


			_errorName.gameObject.SetActive (false);
			_errorPhone.gameObject.SetActive (false);
			_errorPwd.gameObject.SetActive (false);

			// The confirm panel is not switched off here; ShowMain, which ShowUI calls, hides it.
			_pConfirm = _panel.Find ("Panel_confirm");
			_inputCode = _pConfirm.Find ("input_confirm").GetComponent<UIInput> ();
			_errorCode = _pConfirm.Find ("error");
			_errorCode.gameObject.SetActive (false);
			EffectButtonEvent.Get( _pConfirm.Find ("btn_back").gameObject).SetTarget( _pConfirm.Find ("btn_back").gameObject);
			EffectButtonEvent.Get( _pConfirm.Find ("btn_back").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.ShowMain)   );
			EffectButtonEvent.Get( _pConfirm.Find ("btn_back").gameObject).IsPressTruePlaySound = false;

			EffectButtonEvent.Get ( _pConfirm.Find ("btn_exit").gameObject).SetTarget( _pConfirm.Find ("btn_exit").gameObject );
			EffectButtonEvent.Get ( _pConfirm.Find ("btn_exit").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.ExitClick) ); 
			EffectButtonEvent.Get( _pConfirm.Find ("btn_exit").gameObject).IsPressTruePlaySound = false;
            InputMng.instance.Add(_pConfirm.Find("btn_exit").gameObject, this.ExitClick);


			EffectButtonEvent.Get( _pConfirm.Find ("btn_next").gameObject).SetTarget( _pConfirm.Find ("btn_next").gameObject,_pConfirm.Find ("btn_next").gameObject);
			EffectButtonEvent.Get( _pConfirm.Find ("btn_next").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.CheckCode) );

			// btn_next sends the typed code through CheckCode, while btn_confirm calls REGetCode
			// to ask for a code again with the stored name or phone.
			EffectButtonEvent.Get( _pConfirm.Find ("btn_confirm").gameObject).SetTarget( _pConfirm.Find ("btn_confirm").gameObject,_pConfirm.Find ("btn_confirm").gameObject);
			EffectButtonEvent.Get( _pConfirm.Find ("btn_confirm").gameObject).SetPlayTweenFinishCallBackWithObj( new  ButtonEvent.VoidDelegatePressFinish( this.REGetCode)  );

			UIEventListener.Get (_inputCode.gameObject).onSelect += SelectCode;


			// This runs after all lookups are done and gives this view to GetpwdScript, which
			// ShowCode and StopUpdateCoroutine later reach through _view.
			InitGetPwdScript();

			// The same key string must be used wherever this lock is released.
			UIMask.Instance.Lock("GetPassworldMediator", 19);
		}

		/// <summary>
		/// Adds GetpwdScript only when the view lacks one, so a repeated call reuses the same
		/// component, and it passes this view to that component every time.
		/// </summary>
		void InitGetPwdScript()
		{
			if(_view.GetComponent<GetpwdScript>() == null)
			{
				_view.AddComponent<GetpwdScript>();
			}
			
			_view.GetComponent<GetpwdScript>().SetParam(this);
		}

		/// <summary>
		/// Relies on InitGetPwdScript having added the component; otherwise GetComponent returns
		/// null.
		/// </summary>
		public void StopUpdateCoroutine()
		{
			_view.GetComponent<GetpwdScript>().StopWaitForMinute();
		}

		/// <summary>
		/// Resets the screen to the chooser and hides the four step panels. The go argument is
		/// ignored, so this method can also serve as a button callback.
		/// </summary>
		public void ShowMain(GameObject go)
		{
			_wait = false;
			_pMain.gameObject.SetActive (true);
			_pFinish.gameObject.SetActive (false);
			_pName.gameObject.SetActive(false);
			_pPhone.gameObject.SetActive (false);
			_pConfirm.gameObject.SetActive (false);
		}

		/// <summary>
		/// Opens the phone step with an empty input and a hidden error, and drops any stored name
		/// so that REGetCode only sends the phone again.
		/// </summary>
		void ClickPhone(GameObject go)
		{
            InputMng.instance.Add(_pPhone.Find("btn_back").gameObject, this.ShowMain);
			_pMain.gameObject.SetActive(false);
			_pPhone.gameObject.SetActive(true);
			_sName = string.Empty;
			_inputPhone.value = string.Empty;
            _errorPhone.gameObject.SetActive(false);
		}

		/// <summary>
		/// Mirrors ClickPhone for the name step: the input is emptied, its error is hidden and the
		/// stored phone is dropped.
		/// </summary>
		void ClickName(GameObject go)
		{
            InputMng.instance.Add(_pName.Find("btn_back").gameObject, this.ShowMain);
			_pMain.gameObject.SetActive(false);
			_pName.gameObject.SetActive(true);
			_sPhone = string.Empty;
			_inputName.value = string.Empty;
            _errorName.gameObject.SetActive(false);
		}
		

		/// <summary>
		/// ShowMain runs before the view is switched on, so the screen always opens on the chooser,
		/// whatever step was active when it was last left.
		/// </summary>
		public void ShowUI()
		{
			ShowMain(_panel.gameObject);
			_view.SetActive (true);
		}


		void ExitClick(GameObject go)
		{
			_wait = false;
			if (exit != null) 
			{
				exit(true);
			}
		}
		
		/// <summary>
		/// NGUI reports focus through onSelect, and false means the input lost focus. The field is
		/// checked at that moment, so the error shows without waiting for Next; the other Select*
		/// handlers work the same way.
		/// </summary>
		void SelectPhone(GameObject go, bool state)
		{
            if ( ! state )
			{
				ErrorPhone();
			}
		}

		void SelectName(GameObject go, bool state)
		{
			if (!state) 
			{
				ErrorName();
			}
		}
		
		void SelectPwd(GameObject go, bool state)
		{
            if ( ! state )
			{
				ErrorPwd();
			}
		}

		void SelectCode(GameObject go, bool state)
		{
			if (!state) 
			{
				ErrorCode();
			}
		}
		
		/// <summary>
		/// Returns true and shows the error label when the password is rejected, and hides the
		/// label otherwise. Empty and too short share one message: "abc123" (6 characters) fails on
		/// length, while "abc1234" goes on to the punctuation check in Main, which has its own
		/// message.
		/// </summary>
		bool ErrorPwd()
		{
			bool b = false;
			if (string.IsNullOrEmpty (_inputFinish.value)) 
			{
				b = true;
				string str = TextManager.Instance.GetByID("220037");
				_errorPwd.gameObject.SetActive(true);
				_errorPwd.Find("Label").GetComponent<UILabel>().text = str;
			} 
			else if(_inputFinish.value.Length < 7)
			{
				string str = TextManager.Instance.GetByID("220037");
				_errorPwd.gameObject.SetActive(true);
				_errorPwd.Find("Label").GetComponent<UILabel>().text = str;
				b = true;

			}
            else if(Main.instance.IsPwdContainsPunctuation(_inputFinish.value))
            {
                _errorPwd.gameObject.SetActive(true);
                _errorPwd.Find("Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130138");
                b = true;
            }
			else
			{
				_errorPwd.gameObject.SetActive(false);
				_errorPwd.Find("Label").GetComponent<UILabel>().text = string.Empty;
				b = false;
			}
			return b;
		}

		/// <summary>
		/// A name passes as long as it is not empty; its length and content are not checked here.
		/// </summary>
		bool ErrorName()
		{
			bool b = false;
			if (string.IsNullOrEmpty (_inputName.value)) 
			{
				b = true;
				string str = TextManager.Instance.GetByID("220050");
				_errorName.gameObject.SetActive(true);
				_errorName.Find("Label").GetComponent<UILabel>().text = str;
			} 
			else
			{
				b = false;
				string str = string.Empty;
				_errorName.gameObject.SetActive(false);
				_errorName.Find("Label").GetComponent<UILabel>().text = str;
			}
			return b;
		}

		/// <summary>
		/// A phone needs at least 11 characters. There is no upper limit or digit check here, so a
		/// 10-character entry fails while any 11-character entry passes.
		/// </summary>
		bool ErrorPhone()
		{
			bool b = false;
			if (string.IsNullOrEmpty (_inputPhone.value)) 
			{
				b = true;
				string str = TextManager.Instance.GetByID("220051");
				_errorPhone.gameObject.SetActive(true);
				_errorPhone.Find("Label").GetComponent<UILabel>().text = str;
			} else if (_inputPhone.value.Length < 11) 
			{
				_errorPhone.gameObject.SetActive(true);
				_errorPhone.Find("Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("220052");
				b = true;
			}
			else
			{
				_errorPhone.gameObject.SetActive(false);
				_errorPhone.Find("Label").GetComponent<UILabel>().text = string.Empty;
				b = false;
			}
			return b;
		}

		/// <summary>
		/// Nothing happens unless the name is valid and a handler is subscribed. The name is stored
		/// before nameNext is raised, so REGetCode can resend it.
		/// </summary>
		void NameNext(GameObject go)
		{
			if (!ErrorName ()) 
			{
				if( nameNext != null )
				{
					_sName = _inputName.value;
					nameNext(_inputName.value);

					// Binds the confirm panel's back button, and its InputMng entry, to ShowName,
					// so leaving the code step returns to the name step that requested the code.
					EffectButtonEvent.Get( _pConfirm.Find ("btn_back").gameObject).SetTarget( _pConfirm.Find ("btn_back").gameObject);
					EffectButtonEvent.Get( _pConfirm.Find ("btn_back").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.ShowName)   );
					EffectButtonEvent.Get( _pConfirm.Find ("btn_back").gameObject).IsPressTruePlaySound = false;
                    InputMng.instance.Add(_pConfirm.Find("btn_back").gameObject, this.ShowName);
				}
			}
		}

		/// <summary>
		/// Same as NameNext for the phone path: the phone is stored, phoneNext is raised, and the
		/// confirm panel's back button is bound to ShowPhone.
		/// </summary>
		void PhoneNext(GameObject go)
		{
			if (!ErrorPhone ()) 
			{
				if( phoneNext != null )
				{
					_sPhone = _inputPhone.value;
					phoneNext(_inputPhone.value);
				
					EffectButtonEvent.Get( _pConfirm.Find ("btn_back").gameObject).SetTarget( _pConfirm.Find ("btn_back").gameObject);
					EffectButtonEvent.Get( _pConfirm.Find ("btn_back").gameObject).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.ShowPhone)   );
					EffectButtonEvent.Get( _pConfirm.Find ("btn_back").gameObject).IsPressTruePlaySound = false;
                    InputMng.instance.Add(_pConfirm.Find("btn_back").gameObject, this.ShowPhone);

				}
			}
		}
		
		void UpdateModel()
		{
		}

		void FinishClick(GameObject go)
		{
			// _wait is cleared before validation, so it is cleared even when the password is
			// rejected.
			_wait = false;
			if (!ErrorPwd ()) 
			{
				if( finish != null )
				{
					finish(_inputFinish.value);
				}
			}
		}

		/// <summary>
		/// Switches to the confirm panel with an empty code field and starts GetpwdScript's wait
		/// with an argument of 1; StopUpdateCoroutine is the matching stop call.
		/// </summary>
		public void ShowCode()
		{
			_pMain.gameObject.SetActive (false);
			_pFinish.gameObject.SetActive (false);
			_pName.gameObject.SetActive (false);
			_pPhone.gameObject.SetActive (false);
			_pConfirm.gameObject.SetActive (true);
			_inputCode.value = string.Empty;
			UILabel label = _pConfirm.Find ("Label_msg").GetComponent<UILabel> ();
			_view.GetComponent<GetpwdScript>().StartWaitForMinute(1);
		}

		/// <summary>
		/// Fills the confirm panel's message with the number masked by DealPhoneNum.
		/// </summary>
		public void UpdatePhoneNum(string num)
		{
			UILabel label = _pConfirm.Find ("Label_msg").GetComponent<UILabel> ();
			string str = DealPhoneNum (num);
			label.text = TextManager.Instance.GetByID("220021",str);
		}

		public void SetID(string name)
		{
			getid = name;
		}
		/// <summary>
		/// Replaces positions 3 through 8 (counting from zero) with '*', keeping the first three
		/// characters and everything from position 9 onward: "12345678901" becomes "123******01".
		/// Null, empty or "-" give an empty string, and a string of three characters or fewer comes
		/// back unchanged.
		/// </summary>
		public string DealPhoneNum(string msg)
		{
			if (string.IsNullOrEmpty (msg)||msg=="-") {
				return  string.Empty;
			}
			string str = string.Empty;
			for (int i= 0; i <msg.Length; i++) {
				char c= msg[i];
				if(i>2 && i<9)
				{
					c = '*';
				}
				str+=c;
			}
			return str;
		}

		/// <summary>
		/// Returns from the confirm panel to the phone step and clears the stored phone, so
		/// REGetCode skips the phone until PhoneNext runs again.
		/// </summary>
		public void ShowPhone(GameObject go)
		{
			_pMain.gameObject.SetActive (false);
			_pFinish.gameObject.SetActive (false);
			_pName.gameObject.SetActive (false);
			_pPhone.gameObject.SetActive (true);
			_pConfirm.gameObject.SetActive (false);
			_sPhone = string.Empty;
		}

		/// <summary>
		/// Same as ShowPhone for the name path; the stored name is cleared.
		/// </summary>
		public void ShowName(GameObject go)
		{
			_pMain.gameObject.SetActive (false);
			_pFinish.gameObject.SetActive (false);
			_pName.gameObject.SetActive (true);
			_pPhone.gameObject.SetActive (false);
			_pConfirm.gameObject.SetActive (false);
			_sName = string.Empty;
		}

		/// <summary>
		/// Empties both the password field and its placeholder, builds the message with getid
		/// filled in, then shows only the finish panel with its error hidden.
		/// </summary>
		public void ShowFinish()
		{
			_inputFinish.defaultText = string.Empty;
			_inputFinish.value = string.Empty;
			PlayerProxy proxy = GameFacade.Instance.RetrieveProxy( "PlayerProxy" ) as PlayerProxy;
			UILabel uiLabel = _pFinish.Find ("Label_msg").GetComponent<UILabel> ();
			string str = TextManager.Instance.GetByID("220027",this.getid);
			// This measured length decides whether AddWrap puts a line break into the message.
			int nLen=TextManager.Instance.GetStringLength(str);
			//如果传进来的data字符小于22位，做下判断，不然IndexOutOfRangeException
			if (nLen>44 && str.Length > 22) {
				uiLabel.text=AddWrap(str);
			}
			else {
				uiLabel.text = str;
			}
			_pMain.gameObject.SetActive (false);
			_pFinish.gameObject.SetActive (true);
			_pFinish.Find ("error").gameObject.SetActive (false);
			_pName.gameObject.SetActive (false);
			_pPhone.gameObject.SetActive (false);
			_pConfirm.gameObject.SetActive (false);
		}
		/// <summary>
		/// Puts one line break before the first character that takes the running width past 44,
		/// counting 1 for a character that is a single UTF-8 byte and 2 otherwise. For example, 50
		/// ASCII characters split into 44 and 6, and 30 CJK characters split into 22 and 8, because
		/// the 23rd brings the width to 46. If the width never passes 44, the string is returned
		/// unchanged.
		/// </summary>
		private string AddWrap(string str)
		{
			int nLen=0;
			string strResult=str;
			for (int i=0;i<str.Length;i++)
			{
				byte[] ba=System.Text.Encoding.UTF8.GetBytes(str.Substring(i, 1));//按utf-8编码切割字符串
				if (ba.Length == 1)
					nLen ++;//一个英文字符
				else
					nLen += 2;//一个中文(日文或其它字符)
				
				if (nLen>44) {
					//把抛出的数据分配到的2行，计算
					string strOne=str.Substring(0, i);//取前半段
					// The second Substring's length is str.Length - i, so it takes exactly the
					// rest of the string from the character that went over.
					strResult=strOne+"\n"+str.Substring( i, str.Length-strOne.Length);//取后半段
					return strResult;
				}
			}
			return strResult;
		}

		/// <summary>
		/// Returns true when the code is rejected. An empty code and one shorter than four
		/// characters get different messages; four or more characters pass.
		/// </summary>
		bool ErrorCode()
		{
			bool b = false;
			string str = TextManager.Instance.GetByID("220022");
			if (string.IsNullOrEmpty (_inputCode.value)) 
			{
				b = true;
				
				_errorCode.gameObject.SetActive(true);
				_errorCode.Find("Label").GetComponent<UILabel>().text = str;
			} else if (_inputCode.value.Length < 4 ) 
			{
				b = true;
				str = TextManager.Instance.GetByID("220025");
				_errorCode.gameObject.SetActive(true);
				_errorCode.Find("Label").GetComponent<UILabel>().text = str;
			}
			else
			{
				_errorCode.gameObject.SetActive(false);
				_errorCode.Find("Label").GetComponent<UILabel>().text = string.Empty;
			}
			return b;
		}

		/// <summary>
		/// Raises checkCode only when ErrorCode passes and a handler is subscribed.
		/// </summary>
		void CheckCode(GameObject go)
		{
			if (!ErrorCode ()) 
			{
				if( checkCode != null )
				{
					checkCode(_inputCode.value);
				}
			}
		}

		/// <summary>
		/// Raises nameNext and then phoneNext again with the stored values, skipping any that are
		/// empty. Normally only one is set, because each Click* handler clears the other path's
		/// value.
		/// </summary>
		void REGetCode(GameObject go)
		{
			if( !string.IsNullOrEmpty(_sName) && nameNext != null )
			{
				nameNext(_sName);
			}
			if( !string.IsNullOrEmpty(_sPhone) && phoneNext != null )
			{
				phoneNext(_sPhone);
			}
		}

		/// <summary>
		/// Hides the phone error while the user types; ErrorPhone runs again on focus loss or on
		/// Next.
		/// </summary>
		void OnPhoneValueChange()
		{
			_errorPhone.gameObject.SetActive (false);
			_errorPhone.Find ("Label").GetComponent<UILabel> ().text = string.Empty;
		}

        /// <summary>
        /// Cuts the name input down to 14 width units, counting as AddWrap does. It acts only when
        /// the regex-replaced text is longer than 14 and the raw text is longer than 7 characters.
        /// In the loop, eight CJK characters reach 16 at the eighth, so the first seven (14 units)
        /// are kept.
        /// </summary>
        void OnValueChange()
        {
            string str = _inputName.value;
            string verifstr = string.Empty;
            verifstr =System.Text.RegularExpressions. Regex.Replace(str, @"[^-x00-xff ~!@#$%&*()_+|\={};:'""/?.,<>]", "aa");

            //字节数
            string newStr = string.Empty;
            //要求最多14个字节
            if (verifstr.Length > 14 && str.Length > 7)
            {
                int length = 0;
                for (int i = 0; i < str.Length; i++)
                {
                    byte[] ba = System.Text.Encoding.UTF8.GetBytes(str.Substring(i, 1));//按照UTF-8编码切割字符串
                    if (ba.Length == 1)
                        length++;//一个英文字符
                    else
                        length += 2;//一个中文(日文或其它字符)

                    //当总共的字节超过14，即表示已经越界了，只取14及之前的字符
                    if (length > 14)
                    {
                        _inputName.value =  str.Substring(0, i);
                        break;
                    }
                }
            }
        }
	}
}
