/*
 * Drives the login screen by building a LoginView from the login UI asset, wiring the view's
 * events to handlers here, and reacting to named notifications sent through the facade. A login
 * from the form or from a LOGINGAME notification stores the name and password, shows the loading
 * screen, and waits for its initFinish event. Only then does it tear the login view down and send
 * the credentials on. Registration and name checks are passed to LoginProxy, whose replies come
 * back as HIDEREGVIEW, SHOWREGFINISH or UPDATEUSERNAMEERRORMSG. While the inherited waiting flag
 * is set, notifications are queued rather than handled.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using PeldaVio.GameHall;

namespace GameHall
{
    public class LoginMediator : MediatorBase
    {
        /// <summary>
        /// Every notification name below starts with "LoginMediator". All of them except
        /// SAVE_PASSWORD are returned by ListNotificationInterests.
        /// </summary>
        public new const string NAME = "LoginMediator";
        public const string LOAD = "LoginMediatorload";
        public const string SHOW = "LoginMediatorshow";
        public const string HIDE = "LoginMediatorhide";
        public const string SHOW_MESSAGE = "LoginMediatorshow message";
        public const string DESTROY = "LoginMediatordestroy";
        public const string LOGINMSG = "LoginMediatorlogin msg";

        public const string SETUIMASK = "LoginMediatorset uimask";
        //同LoginView
        public const string SAVE_PASSWORD = "LoginMediatorsave password";

        public const string SHOW_PHONE_LOGIN = "LoginMediatorshow phone login";
        public const string LOGINGAME = "LoginMediatorlogingame";
        public const string SHOWREGFINISH = "LoginMediatorshowregfinish";
        public const string UPDATEUSERNAMEERRORMSG = "LoginMediatorupdateusernameerrormsg";
        public const string HIDEREGVIEW = "LoginMediatorhideregview";
 

        /// <summary>
        /// loadFinish is raised by the LoadFinish override. finish is raised with true by
        /// GoToLoginAndExit and then cleared, so a subscription fires at most once.
        /// </summary>
        public event Action loadFinish;
        public event Action<bool> finish;
    
        /// <summary>
        /// Holds the keepPwd flag from the latest OnLogin call. It is written into PlayerPrefs and
        /// exposed through KeyPassword.
        /// </summary>
        private bool _keepPwd = false;
        /// <summary>
        /// Set after LoadingMediator.SHOW is sent. Login and CallBackFastlogin read it when the
        /// loading view reports initFinish.
        /// </summary>
        private LoadingMediator _loading;
        /// <summary>
        /// Name and password captured by OnLogin and sent later by Login.
        /// </summary>
        KeyValuePair<string, string> login;


        public LoginMediator()
            : base(NAME)
        {

        }

        public override void OnRegister()
        {
            base.OnRegister();
        }


        public override void Init()
        {
            // A new view is built when there is none, or when its View is gone, for example after
            // GoToLoginAndExit has nulled ViewComponent.
            if (ViewComponent == null || (ViewComponent != null && ViewComponent.View == null))
            {
                ViewComponent = new LoginView(AssetsManager.Instance.GetUIAsset(UILib.Login));
                ViewComponent.exit += new Action<bool>(ExitApp);
                ViewComponent.onClickFastLogin += new Action(OnClickFastLogin);
                ViewComponent.getPwd += new Action(GetClick);
                ViewComponent.back += new Action(BackClick);
                ViewComponent.login += new Action<string, string, bool>(OnLogin);
                ViewComponent.onRegist += new Action<RegisterBody>(OnRegist);
                ViewComponent.loadFinish += new Action(LoadFinish);
                ViewComponent.onRegFinishToStartGame += OnRegFinishToStartGame;
            }
            ViewComponent.onCheckName += new Action<string>(OnCheckName);
            ViewComponent.Show();
            base.Init();
        }

        protected override void LoadFinish()
        {
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
        }

        /// <summary>
        /// Removing a newly created delegate over the same instance method matches the delegate
        /// that Init added, so these lines detach the handlers.
        /// </summary>
        public override void OnRemove()
        {
            ViewComponent.exit -= new Action<bool>(ExitApp);
            ViewComponent.onClickFastLogin -= new Action(OnClickFastLogin);
            ViewComponent.getPwd -= new Action(GetClick);
            ViewComponent.back -= new Action(BackClick);
            ViewComponent.login -= new Action<string, string, bool>(OnLogin);
            ViewComponent.onRegist -= new Action<RegisterBody>(OnRegist);
            ViewComponent.onCheckName -= new Action<string>(OnCheckName);
            ViewComponent.onRegFinishToStartGame -= OnRegFinishToStartGame;
            base.OnRemove();
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> lst = new List<string>();
            lst.Add(LOAD);
            lst.Add(SHOW);
            lst.Add(HIDE);
            lst.Add(SHOW_MESSAGE);
            lst.Add(DESTROY);
            lst.Add(LOGINMSG);
            lst.Add(SETUIMASK);
            lst.Add(SHOW_PHONE_LOGIN);
            lst.Add(UPDATEUSERNAMEERRORMSG);
            lst.Add(LOGINGAME);
            lst.Add(SHOWREGFINISH);
            lst.Add(HIDEREGVIEW);
            return lst;
        }

        public override void HandleNotification(INotification notification)
        {
            // While waiting, each notification is queued. A SHOW arriving with no view builds the
            // view first, so the queued SHOW has something to show.
            if (waiting)
            {
                if (notification.Name.Equals(SHOW) && ViewComponent == null)
                    Init();

                Enqueue(notification);
                return;
            }

            switch (notification.Name)
            {
                case LOAD:
                    Init();
                    break;
                case SHOW:
                    // Passes the stored accounts to the view, then LoadFinishSucess clears hall
                    // state and closes the loading screen.
                    AccountProxy account = Facade.RetrieveProxy(AccountProxy.NAME) as AccountProxy;
                    ViewComponent.ShowUI(account.Accounts);
                    LoadFinishSucess();
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;
                case SHOW_MESSAGE:
                    string msg = (string)notification.Body;
                    ShowMessage(msg);
                    break;
                case DESTROY:
                    ExitApp(true);
                    break;
                case LOGINMSG:
                    break;
                case SETUIMASK:
                    if (ViewComponent != null)
                    {
                        // The mask is locked under this mediator's NAME, and GoToLoginAndExit
                        // unlocks that same key.
                        UIMask.Instance.Lock(NAME, 9);
                    }
                    break;
                case SHOW_PHONE_LOGIN:
                    ViewComponent.ShowLogin(null);
                    break;
                case UPDATEUSERNAMEERRORMSG:
                    if (ViewComponent != null)
                    {
                        ViewComponent.UpdateCheckUserNameMsg(notification.Body.ToString());
                    }
                    break;
                case LOGINGAME:
                    // The body is read as a list holding the name and then the password. It goes
                    // through OnLogin(List) with keepPwd false.
                    List<string> list = notification.Body as List<string>;
                    OnLogin(list);
                    break;
                case SHOWREGFINISH:
                    if (ViewComponent != null)
                    {
                        ViewComponent.ShowRegFinsh((bool)notification.Body);
                    }
                    break;
                case HIDEREGVIEW:
                    if (ViewComponent != null)
                    {
                        ViewComponent.HideRegView();
                    }
                    break;
                default:
                    break;
            }
        }

        private void ShowMessage(string msg)
        {
            // Tears the login view down before the alert; OkClick sends SHOW, which rebuilds the
            // view and calls ShowUI once it has loaded.
            ExitApp(true);
            SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(TextManager.Instance.GetByID("260008"), msg, OkClick));
        }

     
        private void OkClick()
        {
            AccountProxy account = Facade.RetrieveProxy(AccountProxy.NAME) as AccountProxy;
            if (ViewComponent == null)
            {
                SendNotification(SHOW);
                return;
            }
            ViewComponent.ShowUI(account.Accounts);
        }

        /// <summary>
        /// Setting this to null is how GoToLoginAndExit marks the view as gone. Init and the null
        /// checks in HandleNotification depend on that.
        /// </summary>
        public LoginView ViewComponent
        {
            get
            {
                return (LoginView)m_viewComponent;
            }
            set
            {
                m_viewComponent = value;
            }
        }

        private void Loading(bool flag)
        {
        }

        /// <summary>
        /// Nothing is sent to the server here. The method only prepares the credentials and waits
        /// for the loading screen.
        /// </summary>
        private void OnLogin(string name, string pwd, bool keepPwd)
        {
            _keepPwd = keepPwd;
            //大小写无关，确定名字的大小写与服务器接受数据一致
            foreach (string acc in ViewComponent.accounts.Keys)
            {
                // The typed name is replaced by the saved key. For example, typing "Player1" with
                // a saved account "player1" sends "player1". If several keys match, the last one
                // iterated wins.
                if (acc.ToLower() == name.ToLower())
                {
                    name = acc;
                }
            }

            // Stores the escaped name and the flag joined by a comma. For example, "alice" with
            // keepPwd true gives "alice,True". Escaping keeps a comma inside a name from being
            // taken for the separator.
            string str = WWW.EscapeURL(name) + "," + _keepPwd.ToString();
            PlayerPrefs.SetString("input_user_name", str);
            PlayerPrefs.Save();

            login = new KeyValuePair<string, string>(name, pwd);

            // Login is attached to the loading view's initFinish, so the credentials go out only
            // after that view has finished initialising.
            GameFacade.Instance.SendNotification(LoadingMediator.SHOW);
            _loading = GameFacade.Instance.RetrieveMediator(LoadingMediator.NAME) as LoadingMediator;
            _loading.ViewComponent.initFinish += new LoadingView.VoidDelegate(Login);
        }

        /*
         * 游戏业务逻辑是choosegame发的，下面是存储数据
         * */
        public void OnLogin(List<string> ac)
        {
            // Expects at least two entries, with the name first and the password second. keepPwd
            // is false, so the saved preference records False.
            OnLogin(ac[0], ac[1], false);
        }

        /// <summary>
        /// Runs on the loading view's initFinish. It clears the loading text and sets progress to 1
        /// when the room is not active. It then destroys the login view and sends the pair stored
        /// by OnLogin.
        /// </summary>
        private void Login()
        {
            _loading.ViewComponent.NothingStr();

            RoomMediator room = GameFacade.Instance.RetrieveMediator(RoomMediator.NAME) as RoomMediator;
            if (!room.isActive)
            {
                _loading.ViewComponent.SetProgressValue(1);
            }

            ExitApp(true);

            // 登录校验
            SendNotification("elteno login", login);
        }

        /// <summary>
        /// Can be called more than once: the view is destroyed only while it exists, and finish is
        /// cleared after its first call.
        /// </summary>
        private void GoToLoginAndExit()
        {
            UIMask.Instance.UnLock(NAME);

            if (finish != null)
            {
                finish(true);
                finish = null;
            }

            if (ViewComponent != null)
            {
                ViewComponent.Destroy();
                ViewComponent = null;
                InputMng.instance.Start("LoginReg");
            }
        }


        /// <summary>
        /// BackClick, DESTROY, ShowMessage, Login and CallBackFastlogin all end up in
        /// GoToLoginAndExit through this method.
        /// </summary>
        private void ExitApp(bool success)
        {
            GoToLoginAndExit();
        }


        private void BackClick()
        {
            ExitApp(true);
            // The login view is torn down first, then the account screen is asked to show.
            SendNotification(AccountMediator.SHOW);
        }

        private void GetClick()
        {
            SendNotification("open get password");
        }

        /// <summary>
        /// Logs out of the hall, clears pending client messages and the queued alerts, closes open
        /// alerts, destroys the loading screen, and only then sets InitComplete.
        /// </summary>
        private void LoadFinishSucess()
        {
            PeldaVio.GameHall.XDataMessage.LogoutHall();
            ClientMessageEvent.ClearMessage();
            AlertProxy temAlertProxy = GameFacade.Instance.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
            temAlertProxy.ClearQuenevent();
            //清空提示框
            SendNotification(AlertMediator.EXITALLALERT);

            SendNotification(LoadingMediator.DESTROY);
            ClientMessageEvent.InitComplete = true;
        }

        /// <summary>
        /// Follows the same wait-for-loading pattern as OnLogin, but it carries no credentials.
        /// CallBackFastlogin sends "fast_login" instead.
        /// </summary>
        private void OnClickFastLogin()
        {
            GameFacade.Instance.SendNotification(LoadingMediator.SHOW);
            _loading = GameFacade.Instance.RetrieveMediator(LoadingMediator.NAME) as LoadingMediator;
            _loading.ViewComponent.initFinish += CallBackFastlogin;
        }

        private void CallBackFastlogin()
        {
            _loading.ViewComponent.NothingStr();

            RoomMediator room = GameFacade.Instance.RetrieveMediator(RoomMediator.NAME) as RoomMediator;
            if (!room.isActive)
            {
                _loading.ViewComponent.SetProgressValue(1);
            }

            ExitApp(true);
            SendNotification("fast_login");
        }

        public bool KeyPassword
        {
            get
            {
                return _keepPwd;
            }
        }

        /// <summary>
        /// The outcome does not return here. LoginProxy answers with notifications that
        /// HandleNotification handles.
        /// </summary>
        public void OnRegist(RegisterBody body)
        {
            LoginProxy lp = (LoginProxy)GameFacade.Instance.RetrieveProxy(LoginProxy.NAME);
            lp.Regist(body);
        }

        //检查用户名
        private void OnCheckName(string uname)
        {
            LoginProxy lp = (LoginProxy)GameFacade.Instance.RetrieveProxy(LoginProxy.NAME);
            lp.CheckUserNameFromServer(uname);
        }
        //判断是否进入游戏
        private void OnRegFinishToStartGame()
        {
            // Logs in with the two entries that OnRegCallBack stored after a successful
            // registration. OnLogin(List) reads them by index.
            LoginProxy lp = (LoginProxy)GameFacade.Instance.RetrieveProxy(LoginProxy.NAME);
            OnLogin(lp.regFinishMsg);
        }
    }
}
