/*
 * Drives a login screen with a collapsible login panel, a registration form and a
 * registration-complete panel, all found by child path under the view root in InitView, which has
 * to run before any other member touches those fields. Remembered names are kept in PlayerPrefs as
 * an URL-escaped, comma-separated list under "loginname", and the last used name with its remember
 * flag under "input_user_name". ShowUI, Change, OnSelectUser and OnValueChange read these keys to
 * decide whether a stored password may be put into the field. Validators write into each input's
 * "alert" child and "message" label, and OnRegister reads those labels back before it raises
 * onRegist.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// Every input used here is expected to have an "alert" child and a "message" child with a
    /// UILabel. The validators and CancleInput look both up by those names, and Transform.Find
    /// returns null for a missing child, so the following member access would throw.
    /// </summary>
    public class LoginView : ViewBase
    {
        Transform _panel;
        Transform _win;
        Transform _phone;
        Transform _register;
        Transform _registerFinish;
        /// <summary>
        /// Cleared by Hide. InitView reads it to decide whether the newly built view is activated
        /// at once.
        /// </summary>
        bool _isShow;
		UIInput _loginName;
		UIInput _loginPwd;
		public Action getPwd;
		public Action back;
		public Action<bool> exit;
		/// <summary>
		/// Raised by LoginClick with the user name in its stored spelling, the password (or the
		/// full stored MD5PWD when the field holds a prefix of it), and the remember toggle state.
		/// </summary>
		public Action<string, string, bool> login;
		/// <summary>
		/// Keyed by user name. Change and namechange compare keys and UserName without regard to
		/// case, so a name typed in any case resolves to the stored spelling.
		/// </summary>
		private Dictionary<string, Account> _accounts;
		private UIPopupList _userlist;
		private bool isInit = false;
		/// <summary>
		/// Remember toggle. While it is off, Change empties the password field. Unchecking it
		/// removes the current name from the "loginname" list.
		/// </summary>
		private UIToggle _remember;
        /// <summary>
        /// Agreement toggle. OnRegister does nothing while it is off.
        /// </summary>
        private UIToggle _read;
        public Action onClickFastLogin;
        public Dictionary<string, Account> accounts
        {
            get { return _accounts; }
            set { _accounts = value; }
        }

        /// <summary>
        /// These are the registration inputs. _nick is the account-name field checked by
        /// CheckUserName, and _name is the field checked by OnRegisterNick. RegisterBody receives
        /// them in that order, followed by the password, id and phone values.
        /// </summary>
        private UIInput _nick;
        private UIInput _password;
        private UIInput _cpwd;
        private UIInput _name;
        private UIInput _id;
        private UIInput _phoneNum;

        public LoginView(UIAsset asset)
            : base(asset)
        {

        }

        /// <summary>
        /// Resolves every panel and control, wires the handlers and fills the localized labels. The
        /// login panel starts visible and the phone panel hidden. An empty account map is installed
        /// until ShowUI supplies the real one.
        /// </summary>
        protected override void InitView()
        {
            base.InitView();
            _panel = _view.transform;
            _win = _panel.Find("Panel_win");
            _phone = _panel.Find("Panel_phone");
            _register = _panel.Find("Panel_reg");
            _registerFinish = _panel.Find("PanelRegFinish");
            _remember = _win.Find("btn_rem").GetComponent<UIToggle>();

            _win.gameObject.SetActive(true);
            _phone.gameObject.SetActive(false);

            _loginName = _win.Find("input_name").GetComponent<UIInput>();
			_loginPwd = _win.Find("input_pwd").GetComponent<UIInput>();
			// Allows 17 characters although the login check caps passwords at 16.
			// OnPasswordValueChange keeps a 17th character only when it is a newline, which it
			// then strips and treats as a press of the login button.
			_loginPwd.characterLimit = 17;
			_userlist = _win.Find("list_user").GetComponent<UIPopupList>();
			_userlist.fontSize = 24;

            // Unchecking the remember toggle takes effect right away through OnUIToggleChange,
            // before any login attempt.
            UIEventListener.Get(_remember.gameObject).onActivate += OnUIToggleChange;

            InitRegister();

			UIEventListener.Get(_win.Find("btn_getpwd").gameObject).onClick += GetClick;
            UIEventListener.Get(_phone.Find("login/btn_getpwd").gameObject).onClick += GetClick;
            UIEventListener.Get(_panel.Find("btn_return").gameObject).onClick += ReturnClick;


            // Both login buttons, on the main panel and inside the phone panel's login group,
            // route to the same LoginClick through EffectButtonEvent callbacks.
            GameObject btn_login = _win.Find("btn_login").gameObject;
            EffectButtonEvent.Get(btn_login).SetTarget(btn_login, btn_login);
            EffectButtonEvent.Get(btn_login).SetPlayTweenFinishCallBackWithObj(LoginClick);

            GameObject btn_login2 = _phone.Find("login/btn_login").gameObject;
            EffectButtonEvent.Get(btn_login2).SetTarget(btn_login2, btn_login2);
            EffectButtonEvent.Get(btn_login2).SetPlayTweenFinishCallBackWithObj(LoginClick);

			// Tab in the name field moves the focus to the password field.
			_loginName.selectOnTab = _loginPwd.gameObject;

			UIEventListener.Get(_loginName.gameObject).onSelect += OnSelectName;
			UIEventListener.Get(_loginPwd.gameObject).onSelect += OnSelectPwd;
			// Editing the name can wipe the password through OnValueChange. Editing the password
			// goes through OnPasswordValueChange, which handles truncation and the newline
			// shortcut.
			EventDelegate.Add(_loginName.onChange, OnValueChange);
			EventDelegate.Add(_loginPwd.onChange, OnPasswordValueChange);
			// A choice from the popup list is handled when the list loses selection (state false);
			// see OnSelectUser.
			UIEventListener.Get(_userlist.gameObject).onSelect += OnSelectUser;

			if(_isShow)
			{
				_view.SetActive(true);
			}



			// Replaces any earlier map with an empty one. ShowUI has to be called with the saved
			// accounts before a name lookup can fill in a password.
			_accounts = new Dictionary<string, Account>();

            GameObject btn_show = _phone.Find("btn_Show").gameObject;
            EffectButtonEvent.Get(btn_show).SetTarget(btn_show, btn_show);
            EffectButtonEvent.Get(btn_show).SetPlayTweenFinishCallBackWithObj(ShowLogin);

            GameObject btn_quickstart = _phone.Find("btn_quickstart").gameObject;
            EffectButtonEvent.Get(btn_quickstart).SetTarget(btn_quickstart, btn_quickstart);
            EffectButtonEvent.Get(btn_quickstart).SetPlayTweenFinishCallBackWithObj(QuickStart);

            UILabel company = _panel.Find("Label_company").GetComponent<UILabel>();
            // The localized text has its "xxxxx" marker replaced with Entry.instance.VERSION_ID
            // before it is shown.
            string version = TextManager.Instance.GetByID("220053").Replace("xxxxx", Entry.instance.VERSION_ID);
            company.text = version;

            UILabel phoneNum = _panel.Find("Label_phonenum").GetComponent<UILabel>();
            phoneNum.text = TextManager.Instance.GetByID("220054");

            // The loading mask held under "elteno login" is released before the login view takes
            // its own mask at level 9.
            UIMask.Instance.UnLock("elteno login");
			UILoading.Instance.Hide("elteno login");
            UIMask.Instance.Lock("LoginMediator", 9);
        }

        /// <summary>
        /// Wires the registration and completion panels. The exit button is registered both as a
        /// click and with InputMng, so either route reaches ExitRegister.
        /// </summary>
        void InitRegister()
        {
            UIEventListener.Get(_win.Find("btn_reg").gameObject).onClick += ShowRegister;
            UIEventListener.Get(_register.Find("btn_exit").gameObject).onClick += ExitRegister;
            UIEventListener.Get(_register.Find("btn_protocol").gameObject).onClick += ShowProtocol;
            InputMng.instance.Add(_register.Find("btn_exit").gameObject, ExitRegister);

            _read = _register.Find("btn_read").GetComponent<UIToggle>();
            // The agreement toggle starts checked, so OnRegister is not blocked by it unless the
            // user clears it.
            _read.startsActive = true;
            // The completion panel stays hidden until ShowRegFinsh(true).
            _registerFinish.gameObject.SetActive(false);

            GameObject btn_gameStart = _registerFinish.Find("bg/btnStartGame").gameObject;
            EffectButtonEvent.Get(btn_gameStart).SetTarget(btn_gameStart, btn_gameStart);
            EffectButtonEvent.Get(btn_gameStart).SetPlayTweenFinishCallBackWithObj(StartGame);

            //注册界面多语言
            _register.Find("background/title").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130095");
            _register.Find("Label_zc").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130097");
            _register.Find("Label_zcdesc").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130098");
            _register.Find("Label_attention").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130105");
            _register.Find("Label_lj").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130113");
            _register.Find("Label_ljesc").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130114");
            _register.Find("Label_account").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130106");
            _register.Find("Label_pwd").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130107");
            _register.Find("Label_cpwd").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130108");
            _register.Find("Label_name").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130110");
            _register.Find("Label_id").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130111");
            _register.Find("Label_phone").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130112");
            _register.Find("Label_safe").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130109");
            _register.Find("btn_read/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130115");
            _register.Find("btn_register/Sprite").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130116");
            _register.Find("btn_protocol").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130117");
           
            //注册成功界面多语言
            _registerFinish.Find("bg/top/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130132");
            _registerFinish.Find("bg/down/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130133");
            _registerFinish.Find("bg/down/award1/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130134");
            _registerFinish.Find("bg/down/award2/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130135");
            _registerFinish.Find("bg/down/award3/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130136");
            _registerFinish.Find("bg/btnStartGame/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130137");
            _registerFinish.Find("title").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130140");
            
            //初始化输入控件
            _nick = _register.Find("input_account").GetComponent<UIInput>();
            UIEventListener.Get(_nick.gameObject).onSelect += OnRegisterName;

            _password = _register.Find("input_pwd").GetComponent<UIInput>();
            UIEventListener.Get(_password.gameObject).onSelect += OnRegisterPwd;
            EventDelegate.Add(_password.onChange, OnPasswordChange);

            _cpwd = _register.Find("input_cpwd").GetComponent<UIInput>();
            UIEventListener.Get(_cpwd.gameObject).onSelect += OnRegisterConfirm;

            _name = _register.Find("input_name").GetComponent<UIInput>();
            UIEventListener.Get(_name.gameObject).onSelect += OnRegisterNick;

            _id = _register.Find("input_id").GetComponent<UIInput>();
            UIEventListener.Get(_id.gameObject).onSelect += OnRegisterID;

            _phoneNum = _register.Find("input_phone").GetComponent<UIInput>();

            // Runs once at setup so the strength indicator matches the empty password field.
            // CheckPasswordSafe gives 0 for it, which shows only the low bar.
            OnPasswordChange();
            GameObject btn_register = _register.Find("btn_register").gameObject;
            EffectButtonEvent.Get(btn_register).SetTarget(btn_register, btn_register);
            EffectButtonEvent.Get(btn_register).SetPlayTweenFinishCallBackWithObj(OnRegister);  
        }

        /// <summary>
        /// Closes the registration form and releases the LoginMediator mask, the same as
        /// ExitRegister, but it can be called from outside the class.
        /// </summary>
        public void HideRegView()
        {
            _register.gameObject.SetActive(false);
            UIMask.Instance.UnLock("LoginMediator");

        }

        /// <summary>
        /// With true, raises the mask to level 13, above the level 12 the form uses, and stops the
        /// "LoginReg" input group. With false, it unlocks the mask and restarts that group. The
        /// panel's visibility follows the flag in both cases.
        /// </summary>
        public void ShowRegFinsh(bool flag)
        {
            if (flag)
            {
                UIMask.Instance.Lock("LoginMediator", 13);
                InputMng.instance.Stop("LoginReg");
            }
            else
            {
                UIMask.Instance.UnLock("LoginMediator");
                InputMng.instance.Start("LoginReg");
            }
          
            _registerFinish.gameObject.SetActive(flag);
        }

        /// <summary>
        /// Forwards the start-game press to onRegFinishToStartGame, which must be assigned before
        /// the button is used.
        /// </summary>
        void StartGame(GameObject go)
        {
            onRegFinishToStartGame();
        }

		/// <summary>
		/// Focus handler for the name field. Losing focus (state false) validates the field.
		/// Gaining focus hides the alert and clears the message.
		/// </summary>
		private void OnSelectName(GameObject go, bool state)
		{
			if(!state)
			{
				CheckeName();
			}
			else
			{
				go.transform.Find("alert").gameObject.SetActive(false);
                _loginName.transform.Find("message").GetComponent<UILabel>().text = string.Empty;
			}

		}

		private void OnSelectPwd(GameObject go, bool state)
		{
			if(!state)
			{
				CheckPwd();
			}
			else
			{
				go.transform.Find("alert").gameObject.SetActive(false);
                _loginPwd.transform.Find("message").GetComponent<UILabel>().text = string.Empty;
                // Moves the caret to the end of the existing password with no range selected, so
                // typing appends to the text.
                _loginPwd.selectionStart = _loginPwd.value.Length;
                _loginPwd.selectionEnd =_loginPwd.value.Length;
			}
		}

		/// <summary>
		/// Runs when the popup list loses selection and copies the chosen name into the name field.
		/// The password is filled only when the name is both a known account and present in the
		/// remembered "loginname" list; otherwise it is cleared.
		/// </summary>
		private void OnSelectUser(GameObject go, bool state)
		{
			if(!state)
			{
				_loginName.value = _userlist.value;
				_loginName.transform.Find("message").GetComponent<UILabel>().text = string.Empty;
				
				List<string> saveAccount = null;
				
				if(PlayerPrefs.HasKey("loginname"))
				{
					string name = WWW.UnEscapeURL(PlayerPrefs.GetString("loginname"));
					// Empty entries are dropped, so a stored "a,b," parses to just a and b.
					saveAccount = new List<string>(name.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries));
					// The remember toggle mirrors whether the chosen name is remembered. When no
					// list is stored, the toggle keeps its previous value.
					_remember.value = saveAccount.Contains(_loginName.value);
				}


				if(_accounts.ContainsKey(_loginName.value) && saveAccount != null && saveAccount.Contains(_loginName.value))
				{
					// An account with an empty PSW falls back to its MD5PWD. CheckPwd then runs
					// again so the alert matches the filled value.
					if(_accounts[_loginName.value].PSW == string.Empty)
					{
						_loginPwd.value = _accounts[_loginName.value].MD5PWD;
					}
					else
					{
                        _loginPwd.value = _accounts[_loginName.value].PSW;
					}
					CheckPwd();
				}
				else
				{
					_loginPwd.value = string.Empty;
					_loginPwd.transform.Find("message").GetComponent<UILabel>().text = string.Empty;
				}
			}
		}

        public GameObject View
        {
            get
            {
                return _view;
            }
        }

        /// <summary>
        /// Installs the account map, shows the view and rebuilds the popup list. The name is chosen
        /// in this order: the saved "input_user_name" entry, then the player's nick, then the last
        /// account enumerated. The remember state is then set, and Change fills or clears the
        /// password.
        /// </summary>
        public void ShowUI(Dictionary<string, Account> accounts)
		{
			_accounts = accounts;
			_view.SetActive(true);
			AccountProxy accountProxy = GameFacade.Instance.RetrieveProxy("AccountProxy") as AccountProxy;
			_userlist.ambigiousFont = GameFont.Instance.font;
			_userlist.items.Clear();
			string firstName = string.Empty;
			List<Account> values = new List<Account>(accounts.Values);

            PlayerProxy pp = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
			foreach(Account item in values)
			{	
				_userlist.items.Add(item.UserName);
				// Overwritten on every pass, so it ends up holding the last account in enumeration
				// order.
				firstName = item.UserName;
			}
	               
            string accountName = string.Empty;
            string accountState = string.Empty;
            if (PlayerPrefs.HasKey("input_user_name"))
            {
                // Stored as an escaped "name,state" pair, and a value without a comma counts as
                // state "false". Example: "bob,True" gives the name bob, and the remember toggle
                // goes on because "true" is found after ToLower.
                string[] nl=WWW.UnEscapeURL(PlayerPrefs.GetString("input_user_name")).Split(',');
                accountName = nl[0];
                if (nl.Length > 1)
                {
                    accountState=nl[1];
                }
                else
                {
                    accountState="false";
                }
            }
            if (string.IsNullOrEmpty(accountName))
            {
                if (!string.IsNullOrEmpty(pp.MyInfo.Nick))
                {
                    _loginName.value = pp.MyInfo.Nick;
                }
                else
                {
                    _loginName.value = firstName;
                }

            }
            else
            {
                _loginName.value = accountName;
            }

			// Keeps at most five entries by dropping from the front. Example with seven names: at
			// i = 5 the index resets to 0 and the first item is removed, leaving six. The loop
			// runs again from 1 and removes the next item at i = 5, leaving five. It then stops at
			// i = 5, so the last five names remain.
			for(int i = 0; i < _userlist.items.Count; i ++)
			{
				if(i > 4)
				{
					i = 0;
					_userlist.items.Remove(_userlist.items[i]);
				}
			}

            // Without a saved last name, the remember toggle follows the "loginname" list. With
            // one, it follows the saved state flag.
            if (string.IsNullOrEmpty(accountName))
            {
                if (PlayerPrefs.HasKey("loginname"))
                {
                    string name = WWW.UnEscapeURL(PlayerPrefs.GetString("loginname"));
                    List<string> saveAccount = new List<string>(name.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                    _remember.value = saveAccount.Contains(_loginName.value);
                }
            }
            else
            {
                _remember.value = accountState.ToLower().Contains("true");
            }

			// Change normalizes the name's case and decides whether a stored password is shown.
			Change(_loginName.value);
		}


		private bool isExistPopuplist(string username)
		{
			for(int i = 0; i < _userlist.items.Count; i++)
			{
				if(_userlist.items[i] == username)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Matches the name to a stored key without regard to case, then fills the password only if
		/// that name is in the popup list. Example: keys {"Bob"} with input "bob" sets the name to
		/// "Bob" and, if "Bob" is listed, fills in PSW or MD5PWD. The final remember check can
		/// still clear it.
		/// </summary>
		public void Change(string name)
		{
            foreach (string loginname in _accounts.Keys)
            {
                // If several keys differ only in case, the last one enumerated wins.
                if (loginname.ToLower() == name.ToLower())
                {
                    name = loginname;
                }
            }

            if (_accounts.ContainsKey(name))
			{

				if(isExistPopuplist(name))
				{
					if(string.IsNullOrEmpty(_accounts[name].PSW))
					{
						_loginPwd.value = _accounts[name].MD5PWD;
					}
					else
					{
						_loginPwd.value = _accounts[name].PSW;
					}
				}
				else
				{
					_loginPwd.value = string.Empty;
				}

				_loginName.value = name;

			}
			else
			{

				// For an unknown name with a saved last-name entry, the entry is deleted and
				// flushed, and only the password is cleared. Without such an entry, both the name
				// and the password are cleared.
				if(PlayerPrefs.HasKey("input_user_name"))
				{
					PlayerPrefs.DeleteKey("input_user_name");
					PlayerPrefs.Save();
					_loginPwd.value = string.Empty;
				}
				else
				{
					_loginPwd.value = string.Empty;
					_loginName.value = string.Empty;
				}
			}

			// A remember toggle that is off overrides every branch above: no password is left in
			// the field.
			if(!_remember.value)
			{
				_loginPwd.value = string.Empty;
			}
		}

        private void LoginClick(GameObject go)
        {
         	// Clearing the UIInput selection takes the focus off the current input before
         	// validation reads the field values.
         	UIInput.selection = null;
            LoginClick();
        }

        private void LoginClick()
        {
          
            // Because of short-circuiting, a blank name skips CheckPwd, so the password alert is
            // left as it was.
            if (CheckeName() && CheckPwd())
            {
                string name = _loginName.value;
                string pwd = _loginPwd.value;
                // The field can hold a cut-down copy of MD5PWD, because OnPasswordValueChange
                // keeps at most 16 characters. When the field is a prefix of the stored value, the
                // full value is sent instead. Example: a 32-character stored value shown as its
                // first 16 characters sends all 32. An empty field never reaches here because
                // CheckPwd rejects it.
                if (_accounts.ContainsKey(name) && _accounts[name].MD5PWD.StartsWith(pwd))
                {
                    pwd = _accounts[name].MD5PWD;
                }

                if (login != null) login(namechange(name), pwd, _remember.value);
            }
            // Selection goes back to the login button whether or not validation passed.
            UICamera.selectedObject = _win.Find("btn_login").gameObject;
        }

        /// <summary>
        /// Returns the stored UserName whose lowercase form equals the input's, with the last match
        /// winning. The input is returned unchanged when nothing matches.
        /// </summary>
        private string namechange(string name)
        {
            foreach(Account info in _accounts.Values)
            {
                if (name.ToLower() == info.UserName.ToLower())
                {
                    name = info.UserName;
                }
            }
                  
            return name;
        }

		private void GetClick(GameObject go)
		{
			if(getPwd != null) getPwd();
		}

		private void ReturnClick(GameObject go)
		{
			if(back != null) back();
		}

		

		/// <summary>
		/// Collapses the phone panel's login section before hiding, so the next showing starts
		/// collapsed.
		/// </summary>
		public override void Hide()
		{
			_isShow = false;
			SetLoginState(_isShow);
			base.Hide();
		}


		private void InitLogin()
		{
			_loginPwd.value = string.Empty;
		}

       

		/// <summary>
		/// Returns true for any non-empty name and hides the alert and message. An empty name shows
		/// both with a localized message.
		/// </summary>
		private bool CheckeName()
		{
			bool flag = false;
			GameObject go = _loginName.transform.Find("alert").gameObject;
			UILabel messgae = _loginName.transform.Find("message").GetComponent<UILabel>();

			if(string.IsNullOrEmpty(_loginName.value))
			{
				go.SetActive(true);
				messgae.text = TextManager.Instance.GetByID("220060");
                messgae.gameObject.SetActive(true);
			}
			else
			{
                messgae.gameObject.SetActive(false); 
				go.SetActive(false);
				messgae.text = string.Empty;
				flag = true;
			}

			return flag;
		}

		/// <summary>
		/// Login password rule: the password must be non-empty and 7 to 16 characters long.
		/// Example: "abc123" (6 characters) gets the length message, while "abc1234" passes.
		/// </summary>
		private bool CheckPwd()
		{
			bool flag = false;
			GameObject go = _loginPwd.transform.Find("alert").gameObject;
			UILabel messgae = _loginPwd.transform.Find("message").GetComponent<UILabel>();

			if(string.IsNullOrEmpty(_loginPwd.value))
			{
                messgae.gameObject.SetActive(true);
				go.SetActive(true);
				messgae.text = TextManager.Instance.GetByID("220061");
			}
			else if(_loginPwd.value.Length < 7 || _loginPwd.value.Length > 16)
			{
                messgae.gameObject.SetActive(true);
                go.SetActive(true);
				messgae.text = TextManager.Instance.GetByID("220062");
			}
			else
			{
                messgae.gameObject.SetActive(false);
				go.SetActive(false);
				messgae.text = string.Empty;
				flag = true;
			}

			return flag;
		}

		/// <summary>
		/// On each name edit, the password is cleared unless the name is in the remembered list,
		/// and it is always cleared when no list is stored. This keeps a remembered password from
		/// staying next to a different name.
		/// </summary>
		private void OnValueChange()
		{
			string str = _loginName.value;

			if(PlayerPrefs.HasKey("loginname"))
			{
				string name = WWW.UnEscapeURL(PlayerPrefs.GetString("loginname"));
				List<string> saveAccount = new List<string>(name.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries));
				if(!saveAccount.Contains(_loginName.value))
				{
					_loginPwd.value = string.Empty;
				}
			}
			else
			{
				_loginPwd.value = string.Empty;
			}

			// A newline in the name cuts the text off before it.
			if (str.Length > 0)
			{
				for (int i = 0; i < str.Length; i++)
				{
					char c = str[i];
					if (c == '\n') 
						_loginName.value = str.Substring(0, i);
				}
			}
		}
        public void HideBackAndExitBtn()
        {
            if (null != _view)
            {
                _panel.Find("btn_return").gameObject.SetActive(false);
            }
        }
        public void ShowLogin(GameObject go)
        {
            SetLoginState(true);
        }

        /// <summary>
        /// With true, shows the login group, hides the show button, and expands the background to
        /// height 528 at y -9. With false, it collapses the background to height 308 at y 17 and
        /// brings the show button back.
        /// </summary>
        private void SetLoginState(bool flag)
        {
            GameObject btn_show = _phone.Find("btn_Show").gameObject;
            btn_show.gameObject.SetActive(!flag);

            _phone.Find("login").gameObject.SetActive(flag);

            Transform bg = _phone.Find("background");
            bg.localPosition = new Vector3(bg.localPosition.x, flag ? -9 : 17, 0);
            UIWidget widget = bg.GetComponent<UIWidget>();
            widget.height = flag ? 528 : 308;
        }

        /// <summary>
        /// On uncheck, rewrites "loginname" without the current name, putting a comma after every
        /// name kept. Example: "a,b,c" minus "b" is stored as "a,c,", which readers split back with
        /// empty entries removed. Checking the box adds nothing here.
        /// </summary>
        private void OnUIToggleChange(GameObject go, bool state)
        {
            if (!state)
            {
                if (PlayerPrefs.HasKey("loginname"))
                {
                   string str = WWW.UnEscapeURL(PlayerPrefs.GetString("loginname"));
                   List<string> names= new List<string>(str.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries));
                   string currentName=_loginName.value;
                    if (names.Contains(currentName))
                    {
                      string removeName=string.Empty;
                      foreach(string item in names)
                      {
                        if(!item.Equals(currentName))
                        {
                            removeName=removeName+item+",";
                        }
                      }
                        PlayerPrefs.SetString("loginname",WWW.EscapeURL(removeName));
                        PlayerPrefs.Save();
                    }
                }
            }
        }



        /// <summary>
        /// The quick-start button hands off to onClickFastLogin, which has to be assigned before
        /// the button is pressed.
        /// </summary>
        private void QuickStart(GameObject go)
        {
            if (null != go)
            {
                onClickFastLogin();
            }
        }

        /// <summary>
        /// Strength score for passwords longer than six characters: counts how many of four classes
        /// appear, namely digits, ASCII lowercase, ASCII uppercase and anything else. Shorter
        /// passwords score 0. Example: "abc1234" scores 2, and "Abc123!" scores 4.
        /// </summary>
        private int CheckPasswordSafe(string pwd)
        {
            int sameCount = 0;
            if (pwd.Length > 6)
            {
                int[] code = new int[4];
                foreach (char c in pwd)
                {
                    if (c >= '0' && c <= '9')
                    {
                        code[0] = 1;
                    }
                    else if(c >= 'a' && c <= 'z')
                    {
                        code[1] = 1;
                    }
                    else if(c >= 'A' && c <= 'Z')
                    {
                        code[2] = 1;
                    }
                    else
                    {
                        code[3] = 1;
                    }
                }
                sameCount = code[0] + code[1] + code[2] + code[3];
            }
            return sameCount;
        }

        

        private void ShowProtocol(GameObject go)
        {
            // The protocol page's URL comes from the server config entry under this key.
            Application.OpenURL(AssetsManager.Instance.SvrConfig[100100021u].url);
        }

        /// <summary>
        /// Returns true when the pattern matches anywhere in msg. Callers anchor their patterns
        /// with ^ and $ and pass single characters.
        /// </summary>
        private bool CheckRegularMessage(string msg, string regularstr)
        {
            Match result = Regex.Match(msg, regularstr);
            return result.Success;
        }

        /// <summary>
        /// Returns null for a valid name, otherwise a localized error. The raw length has to be 2
        /// to 14. A weighted length then counts 1 for ASCII letters, digits and underscore and 2
        /// for characters in either listed range, and rejects any other character at once. Example:
        /// six range characters followed by three ASCII ones reach 15 and fail at the last
        /// character. Only a name that passes every check reaches onCheckName.
        /// </summary>
        public string CheckUserName(string str)
        {

            if (str.Length < 2 || str.Length > 14)
            {
                return TextManager.Instance.GetByID("130118");
            }
            int length=0;
            for (int i = 0; i < str.Length; i++)
            {
                string itemStr = str.Substring(i, 1);
                if (CheckRegularMessage(itemStr, @"^[0-9a-zA-Z_]+$"))
                {
                    length += 1;
                }
                else if (CheckRegularMessage(itemStr, @"^[一-龥]+$"))
                {
                    length += 2;
                }
                else if (CheckRegularMessage(itemStr, @"^[豈-鶴]+$"))
                {
                    length += 2;
                }
                else
                {
                    return TextManager.Instance.GetByID("130119");
                }

                if (length > 14)
                {
                    return TextManager.Instance.GetByID("130118");
                }
            }
            if (null != onCheckName)
            {
                onCheckName(str);
            }
            return null;

        }

        /// <summary>
        /// Shows account-name feedback for a state code. "0" shows the same message CheckUserName
        /// returns for a bad character, "1" shows another message, and "2" clears the feedback. Any
        /// other string leaves the field as it was.
        /// </summary>
        public void UpdateCheckUserNameMsg(string state)
        {
            GameObject go = _nick.transform.Find("alert").gameObject;
            UILabel messgae = _nick.transform.Find("message").GetComponent<UILabel>();
            switch (state)
            {
                case "0":
                    go.SetActive(true);
                    messgae.gameObject.SetActive(true);
                    messgae.text = TextManager.Instance.GetByID("130119");
                    break;
                case "1":
                    go.SetActive(true);
                    messgae.gameObject.SetActive(true);
                    messgae.text = TextManager.Instance.GetByID("130139");
                    break;
                case "2":
                    go.SetActive(false);
                    messgae.gameObject.SetActive(false);
                    messgae.text = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Registration password rule: an empty password, or a length outside 7 to 12, gets a
        /// message. A punctuation hit replaces any earlier message. An empty result means pass. The
        /// limit is tighter than the login check's 16.
        /// </summary>
        private string CheckPwd(string pwd)
        {
            string str = string.Empty;
            if (string.IsNullOrEmpty(pwd))
            {
                str = TextManager.Instance.GetByID("130121");                
            }
            else if(pwd.Length<7||pwd.Length>12)
            {
                str = TextManager.Instance.GetByID("130122");
            }

            if (Main.instance.IsPwdContainsPunctuation(pwd))
            {
                str = TextManager.Instance.GetByID("130138");
            }
            return str;
        }
        /// <summary>
        /// Trims the password field to 16 characters, or treats a newline as submit. Example:
        /// "abcdefg\n" becomes "abcdefg", and the login button is pressed.
        /// </summary>
        private void OnPasswordValueChange()
        {
            string str = _loginPwd.value;

            if (str.Length > 0)
            {
                // A 17-character value whose last character is a newline skips the cut and falls
                // through to the newline scan below.
                if (str.Length > 16 && str[16] != '\n')
                {
                    _loginPwd.value = str.Substring(0, 16);
                }
                else
                {
                    for (int i = 0; i < str.Length; i++)
                    {
                        char c = str[i];
                        if (c == '\n')
                        {
                            _loginPwd.value = str.Substring(0, i);
                            GameObject btn_login = _win.Find("btn_login").gameObject;
                            // Sends OnPress(true) to the login button, so a newline in the
                            // password submits the same way a press of that button does.
                            btn_login.SendMessage("OnPress", true);
                        }

                    }
                }             
            }
        }

        /// <summary>
        /// Maps the strength score to the indicator: 0 or 1 shows low, 2 shows middle, and 3 or 4
        /// shows high. Exactly one of the three children is active.
        /// </summary>
        private void OnPasswordChange()
        {
            Transform container = _register.Find("safelevel");
            GameObject low = container.Find("1").gameObject;
            GameObject middle = container.Find("2").gameObject;
            GameObject high = container.Find("3").gameObject;
            int check = CheckPasswordSafe(_password.value);
            low.gameObject.SetActive(check <= 1);
            middle.gameObject.SetActive(check == 2);
            high.gameObject.SetActive(check >= 3);

        }
        /// <summary>
        /// Leaving the field runs CheckUserName and shows its message. Entering the field clears
        /// any alert.
        /// </summary>
        private void OnRegisterName(GameObject go, bool state)
        {
            GameObject alert = _nick.transform.Find("alert").gameObject;
            UILabel label = _nick.transform.Find("message").GetComponent<UILabel>();
            if (!state)
            {
                string check = CheckUserName(_nick.value);
                if (!string.IsNullOrEmpty(check))
                {
                    label.text = check;
                    label.gameObject.SetActive(true);
                    alert.SetActive(true);

                }
                else
                {
                    label.text = string.Empty;
                    label.gameObject.SetActive(false);     
                    alert.SetActive(false);
                }
            }
            else
            {
                label.text = string.Empty;
                label.gameObject.SetActive(false);
                alert.SetActive(false);
            }

        }
        private void OnRegisterPwd(GameObject go, bool state)
        {
            GameObject alert = _password.transform.Find("alert").gameObject;
            UILabel label = _password.transform.Find("message").GetComponent<UILabel>();
            if (!state)
            {
                // CheckPwd returns an empty string on success, and any other text is shown as the
                // error.
                string result = CheckPwd(_password.value);
                if (string.Empty.Equals(result))
                {
                    label.text = string.Empty;
                    label.gameObject.SetActive(false);
                    alert.SetActive(false);
                }
                else
                {
                    label.text = result;
                    label.gameObject.SetActive(true);
                    alert.SetActive(true);
                }
            }
            else
            {
                label.text = string.Empty;
                label.gameObject.SetActive(false);
                alert.SetActive(false);
            }
        }

        private void OnRegisterConfirm(GameObject go, bool state)
        {
            GameObject alert = _cpwd.transform.Find("alert").gameObject;
            UILabel label = _cpwd.transform.Find("message").GetComponent<UILabel>();
            if (!state)
            {
                // The confirmation has to equal the password exactly. Two empty fields count as
                // matching here, and OnRegister's emptiness check catches that case.
                if (_password.value.Equals(_cpwd.value))
                {
                    label.text = string.Empty;
                    label.gameObject.SetActive(false);
                    alert.SetActive(false);
                }
                else
                {
                    label.text = TextManager.Instance.GetByID("130123");
                    label.gameObject.SetActive(true);
                    alert.SetActive(true);
                }
            }
            else
            {
                label.text = string.Empty;
                label.gameObject.SetActive(false);
                alert.SetActive(false);
            }
        }
        /// <summary>
        /// Requires a non-empty value of at least two characters.
        /// </summary>
        private void OnRegisterNick(GameObject go, bool state)
        {
            GameObject alert = _name.transform.Find("alert").gameObject;
            UILabel label = _name.transform.Find("message").GetComponent<UILabel>();
            if (!state)
            {
                if (string.Empty.Equals(_name.value))
                {
                    label.text = TextManager.Instance.GetByID("130126");
                    label.gameObject.SetActive(true);
                    alert.SetActive(true);
                }
                else if (_name.value.Length < 2)
                {
                    label.text = TextManager.Instance.GetByID("130127");
                    label.gameObject.SetActive(true);
                    alert.SetActive(true);
                }
                else
                {
                    label.text = string.Empty;
                    label.gameObject.SetActive(false);
                    alert.SetActive(false);
                }
            }
            else
            {
                label.text = string.Empty;
                label.gameObject.SetActive(false);
                alert.SetActive(false);
            }
        }
        /// <summary>
        /// An empty value, or one that fails TextManager.CheckCardStr, gets a message.
        /// </summary>
        private void OnRegisterID(GameObject go, bool state)
        {
            GameObject alert = _id.transform.Find("alert").gameObject;
            UILabel label = _id.transform.Find("message").GetComponent<UILabel>();
            if (!state)
            {
              

                string res = string.Empty;
                if (string.IsNullOrEmpty(_id.value))
                {
                    res = TextManager.Instance.GetByID("200076");
                }
                else if (!TextManager.Instance.CheckCardStr(_id.value))
                {
                    res = TextManager.Instance.GetByID("200075");
                }

                if (string.IsNullOrEmpty(res))
                {
                    label.text = string.Empty;
                    label.gameObject.SetActive(false);
                    alert.SetActive(false);
                }
                else
                {

                    label.text = res;
                    label.gameObject.SetActive(true);
                    alert.SetActive(true);
                }
            }
            else
            {
                label.text = string.Empty;
                label.gameObject.SetActive(false);
                alert.SetActive(false);
            }
        }

        /// <summary>
        /// Requires a non-empty phone number of at least 11 characters.
        /// </summary>
        private void OnRegisterPhone(GameObject go, bool state)
        {
            GameObject alert = _phoneNum.transform.Find("alert").gameObject;
            UILabel label = _phoneNum.transform.Find("message").GetComponent<UILabel>();
            if (!state)
            {
                string str = string.Empty;
                if (string.IsNullOrEmpty(_phoneNum.value))
                {
                    str = TextManager.Instance.GetByID("200032");
                }
                else if (_phoneNum.value.Length < 11)
                {
                    str = TextManager.Instance.GetByID("200033");
                }

                if (str.Equals(string.Empty))
                {
                    label.text = string.Empty;
                    label.gameObject.SetActive(false);
                    alert.SetActive(false);
                }
                else
                {
                    label.text = str;
                    label.gameObject.SetActive(true);
                    alert.SetActive(true);
                }
            }
            else
            {
                label.text = string.Empty;
                label.gameObject.SetActive(false);
                alert.SetActive(false);
            }
        }

       

        /// <summary>
        /// Re-runs the five validators as if each field had lost focus, so every message label is
        /// current. It then requires all five values to be non-empty and the agreement toggle to be
        /// on. Any non-empty message label stops it before onRegist.
        /// </summary>
        private void OnRegister(GameObject go)
        {

            OnRegisterName(_nick.gameObject, false);
            OnRegisterPwd(_password.gameObject, false);
            OnRegisterConfirm(_cpwd.gameObject, false);
            OnRegisterNick(_name.gameObject, false);
            OnRegisterID(_id.gameObject, false);

            // The phone field is not part of this check, so the body can carry an empty phone
            // number.
            if (!string.IsNullOrEmpty(_nick.value) &&
                !string.IsNullOrEmpty(_password.value) &&
                !string.IsNullOrEmpty(_cpwd.value) &&
                !string.IsNullOrEmpty(_name.value) &&
                !string.IsNullOrEmpty(_id.value)&&_read.value)
            {
                UILabel name = _nick.transform.Find("message").GetComponent<UILabel>();
                UILabel pwd = _password.transform.Find("message").GetComponent<UILabel>();
                UILabel cpwd = _cpwd.transform.Find("message").GetComponent<UILabel>();
                UILabel nick = _name.transform.Find("message").GetComponent<UILabel>();
                UILabel id = _id.transform.Find("message").GetComponent<UILabel>();
                UILabel phone = _phoneNum.transform.Find("message").GetComponent<UILabel>();

                if (!string.IsNullOrEmpty(name.text))
                {
                    return;
                }
                if (!string.IsNullOrEmpty(pwd.text))
                {
                    return;
                }
                if (!string.IsNullOrEmpty(cpwd.text))
                {
                    return;
                }
                if (!string.IsNullOrEmpty(nick.text))
                {
                    return;
                }
                if (!string.IsNullOrEmpty(id.text))
                {
                    return;
                }

                if (null != onRegist)
                {
                    onRegist(new RegisterBody(_nick.value, _password.value, _name.value, _id.value, _phoneNum.value));
                }
            }
        }


        /// <summary>
        /// Opens the form with every input emptied and every alert hidden. It resets the strength
        /// indicator to low and locks the mask at level 12.
        /// </summary>
        private void ShowRegister(GameObject go)
        {
            _register.gameObject.SetActive(true);
            CancleInput(_nick);
            CancleInput(_password);
            CancleInput(_cpwd);
            CancleInput(_name);
            CancleInput(_id);
            CancleInput(_phoneNum);

            OnPasswordChange();
            UIMask.Instance.Lock("LoginMediator", 12);
        }


        /// <summary>
        /// Empties the value, hides the alert and clears the message text. The message label's own
        /// active state is left as it was.
        /// </summary>
        public void CancleInput(UIInput inputText)
        {
            inputText.value = string.Empty;
            GameObject goTemp = inputText.transform.Find("alert").gameObject;
            UILabel lbTemp = inputText.transform.Find("message").GetComponent<UILabel>();
            goTemp.SetActive(false);
            lbTemp.text = string.Empty; 
        }


        private void ExitRegister(GameObject go)
        {
            _register.gameObject.SetActive(false);
            UIMask.Instance.UnLock("LoginMediator");
        }

        /// <summary>
        /// Pre-fills only the name; the password field is not touched.
        /// </summary>
        public void ShowRelogin(string name)
        {
            _loginName.value = name;
        }

        /// <summary>
        /// Raised by OnRegister once every field passes its check.
        /// </summary>
        public Action<RegisterBody> onRegist;
        /// <summary>
        /// Raised by CheckUserName only for names that pass the local length and character rules.
        /// </summary>
        public Action<string> onCheckName;
        public Action onRegFinishToStartGame;


        private static Dictionary<string, int> os;

    }
}
