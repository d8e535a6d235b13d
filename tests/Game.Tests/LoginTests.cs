using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameHall;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LoginTests : IClassFixture<Stands>
    {
        const string NameInput = "Main/login/Panel_win/input_name", PwdInput = "Main/login/Panel_win/input_pwd";
        const string LobbyName = "Main/lobby/bottomleft/Label_name", Account = "Main/account/anchor/logintype/";

        /// Registers on the account screen, then logs in by name and password and reaches the lobby.
        [Fact]
        public void RegisterThenLoginReachesTheLobby()
        {
            Session.Lobby();
            Assert.Equal(Session.Name, App.Label("Main/lobby/bottomleft/Label_name"));
        }

        /// With remember ticked the login keeps the name in PlayerPrefs and the login view fills in
        /// the stored MD5 key, not the password, which logs in; unticking forgets it.
        [Fact]
        public void RememberPasswordIsKeptInPlayerPrefs()
        {
            Session.LoginScreen();
            Remember(true);
            Session.LogIn(Session.Name, Session.Password);
            InLobby(Session.Name);
            Assert.Contains(Session.Name, Remembered());
            Session.LoginScreen();
            Assert.Equal(Session.Name, Input(NameInput));
            Assert.NotEqual(string.Empty, Input(PwdInput));
            Assert.DoesNotContain(Session.Password, Session.SavedPasswordKeys());
            App.Click("Main/login/Panel_win/btn_login");
            InLobby(Session.Name);
            Session.LoginScreen();
            Remember(false);
            Assert.DoesNotContain(Session.Name, Remembered());
            Session.LogIn(Session.Name, Session.Password);
            InLobby(Session.Name);
            Session.LoginScreen();
            Assert.Equal(string.Empty, Input(PwdInput));
        }

        /// An empty name is refused in the view; a wrong password gets the server's refusal in an
        /// alert whose button goes back to the login view.
        [Fact]
        public void EmptyNameAndWrongPasswordShowTheirMessages()
        {
            Session.LoginScreen();
            Session.LogIn(string.Empty, Session.Password);
            Assert.Equal("220060", App.Label(NameInput + "/message"));
            Session.LogIn(Session.Name, "x" + Session.Password);
            App.Assert(() => App.Find("Main/alert/type0/btn_center") != null, "the refusal shows");
            Assert.Equal("130046", App.Label("Main/alert/type0/btn_center/Sprite"));
            Assert.NotEqual(string.Empty, App.Label("Main/alert/type0/Label_msg"));
            App.Click("Main/alert/type0/btn_center");
            App.Assert(() => App.Find("Main/alert/type0") == null && App.Find(NameInput) != null, "the login view shows again");
        }

        /// The lobby's change-account button leads to the login view, where another account is
        /// registered and logged in.
        [Fact]
        public void SwitchAccountToANewOne()
        {
            Session.Lobby();
            Session.LoginScreen();
            string other = "s" + (DateTime.Now.Ticks % 100000000);
            Session.Register(other, "pass12345", string.Empty);
            Session.LogIn(other, "pass12345");
            InLobby(other);
            Session.LoginScreen();
        }

        /// The login view's return button shows the account screen; fast login there enters the
        /// lobby as this machine's guest.
        [Fact]
        public void FastLoginEntersAsTheGuest()
        {
            Session.LoginScreen();
            AccountScreen();
            App.Click(Account + "btn_FastLogin");
            InLobby(null);
            Assert.NotEqual(Session.Name, App.Label(LobbyName));
            Session.LoginScreen();
        }

        /// WeChat on the account screen: the sign-in stand-in hands out a code, the code is traded
        /// for a token and the user's name, and the game server takes the WeChat login under that name.
        [Fact]
        public void WeChatLoginThroughTheSignInService()
        {
            SignIn.Start();
            Session.LoginScreen();
            AccountScreen();
            App.Click(Account + "btn_wx");
            InLobby("WeChatPlayer");
            SignIn.WasAsked("/sns/userinfo");
            Session.LoginScreen();
        }

        /// QQ on the account screen: the sign-in stand-in hands out the token and the name, and the
        /// game server takes the QQ login under that name.
        [Fact]
        public void QQLoginThroughTheSignInService()
        {
            SignIn.Start();
            Session.LoginScreen();
            AccountScreen();
            App.Click(Account + "btn_qq");
            InLobby("QQPlayer");
            SignIn.WasAsked("/qq/authorize");
            Session.LoginScreen();
        }

        /// Logged in elsewhere, the client is told so and drops the connection; its button starts
        /// the program again at the login view, and logging in again reaches the lobby.
        [Fact]
        public void LoginAgainAfterTheConnectionDrops()
        {
            Session.Lobby();
            using (TcpClient other = new TcpClient("127.0.0.1", int.Parse(AssetsManager.Instance.SvrConfig[100100003].url)))
            {
                Frame.Write(other.GetStream(), Frame.Message("LoginHall", 0, Session.Name, Session.Password, "", "", "another device", 0, 0));
                App.Assert(() => App.Find("Main/alert/type0/btn_right") != null, "the client is told it was logged out");
                Session.Restart(() => App.Click("Main/alert/type0/btn_right"));
            }
            Assert.Null(App.Find("Main/lobby"));
            Session.Lobby();
            Assert.Equal(Session.Name, App.Label(LobbyName));
        }

        /// The console's restart sends "gameingbacklogin": the hall is left and the program starts
        /// again at the login view.
        [Fact]
        public void ConsoleRestartGoesBackToTheLoginView()
        {
            Session.Lobby();
            App.Assert(() =>
            {
                if (Common.Console.instance.enable) return true;
                EngineLoop.PressKey(KeyCode.Menu);
                return false;
            }, "the menu key opens the console");
            try
            {
                Session.Restart(() =>
                {
                    EngineLoop.SetNextTextField("restart");
                    EngineLoop.PressKey(KeyCode.Return);
                    Env.Frames(3);
                });
            }
            finally
            {
                App.Assert(() =>
                {
                    if (!Common.Console.instance.enable) return true;
                    EngineLoop.PressKey(KeyCode.Menu);
                    return false;
                }, "the menu key closes the console");
            }
            Assert.Null(App.Find("Main/lobby"));
        }

        /// Getting a password back from the login view: the code that the server sends to the
        /// account's phone is confirmed, a new password is set, and the remembered login that the
        /// view fills in with it reaches the lobby.
        [Fact]
        public void GetPasswordBackThenLogInWithIt()
        {
            const string Get = "Main/getpassworld/";
            string ticks = (DateTime.Now.Ticks % 100000000).ToString("00000000");
            string name = "g" + ticks, phone = "137" + ticks;
            Session.LoginScreen();
            Session.Register(name, "first12345", phone);
            Remember(true);
            Session.LogIn(name, "first12345");
            InLobby(name);
            Session.LoginScreen();
            App.Click("Main/login/Panel_win/btn_getpwd");
            App.Assert(() => App.Find(Get + "Panel_main/btn_user") != null, "the get-password view shows");
            App.Click(Get + "Panel_main/btn_user");
            App.Assert(() => App.Find(Get + "Panel_name/input_phone") != null, "the name is asked for");
            App.Type(Get + "Panel_name/input_phone", name);
            int sent = SmsLines().Length;
            App.Click(Get + "Panel_name/btn_next");
            App.Assert(() => App.Find(Get + "Panel_confirm/input_confirm") != null, "the code is asked for");
            string code = null;
            App.Assert(() => (code = SmsLines().Skip(sent).Where(l => l.StartsWith(phone + " ")).Select(l => l.Substring(phone.Length + 1)).LastOrDefault()) != null, "the code reaches the phone");
            App.Type(Get + "Panel_confirm/input_confirm", code);
            App.Click(Get + "Panel_confirm/btn_next");
            App.Assert(() => App.Find(Get + "Panel_finish/input_phone") != null, "a new password is asked for");
            App.Type(Get + "Panel_finish/input_phone", "second123");
            App.Click(Get + "Panel_finish/btn_finish");
            App.Assert(() => App.Find("Main/alert/base/btn_center") != null, "the new password is confirmed");
            App.Click("Main/alert/base/btn_center");
            App.Assert(() => App.Find("Main/getpassworld") == null && App.Find(NameInput) != null, "the login view shows");
            App.Click("Main/login/Panel_win/btn_login");
            InLobby(name);
            Session.LoginScreen();
        }

        /// The codes that the server stand-in sent by SMS, a line "phone code" each.
        static string[] SmsLines()
        {
            string file = Path.Combine(Path.GetTempPath(), "gameserver-sms-" + AssetsManager.Instance.SvrConfig[100100003].url + ".txt");
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        static void AccountScreen()
        {
            App.Click("Main/login/btn_return");
            App.Assert(() => App.Find(Account + "btn_FastLogin") != null, "the account screen shows");
        }

        /// Waits until the login and account screens are gone and the lobby names the user that
        /// the server logged in (when given, that name).
        static void InLobby(string name)
        {
            App.Assert(() => App.Find("Main/login") == null && App.Find("Main/account") == null && App.Find(LobbyName) != null
                && App.Label(LobbyName) == XDataMessage.m_GameClient.GetMyUserName() && (name == null || App.Label(LobbyName) == name), "the lobby shows");
        }

        static void Remember(bool on)
        {
            if (App.Find("Main/login/Panel_win/btn_rem").GetComponent<UIToggle>().value != on)
                App.Click("Main/login/Panel_win/btn_rem");
        }

        static string[] Remembered()
        {
            return WWW.UnEscapeURL(PlayerPrefs.GetString("loginname")).Split(',');
        }

        static string Input(string path)
        {
            return App.Find(path).GetComponent<UIInput>().value;
        }

        /// The sign-in stand-in, started once on a free loopback port; the shipped config's entry
        /// for it is pointed there.
        static class SignIn
        {
            static Process process;
            static int port;
            static readonly List<string> asked = new List<string>();

            /// Waits until the stand-in has printed a request for that path.
            public static void WasAsked(string path)
            {
                App.Assert(() => { lock (asked) return asked.Any(l => l.Contains(path)); }, "the sign-in service is asked for " + path);
            }

            public static void Start()
            {
                Server.Start();
                if (process == null)
                {
                    TcpListener l = new TcpListener(IPAddress.Loopback, 0);
                    l.Start();
                    port = ((IPEndPoint)l.LocalEndpoint).Port;
                    l.Stop();
                    string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SignIn.exe");
                    process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port) { UseShellExecute = false, RedirectStandardOutput = true });
                    Server.Own(process, () => process = null);
                    string line;
                    while ((line = process.StandardOutput.ReadLine()) != null && !line.Contains("sign-in service on")) { }
                    new System.Threading.Thread(() =>
                    {
                        while ((line = process.StandardOutput.ReadLine()) != null)
                            lock (asked) asked.Add(line);
                    }) { IsBackground = true }.Start();
                }
                AssetsManager.Instance.SvrConfig[100100030] = new AssetsManager.SvrConfigData { id = 100100030, url = "http://127.0.0.1:" + port };
            }
        }
    }
}
