using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using GameHall;
using PeldaVio.Comm;

namespace Game.Tests
{
    /// A player's account on the server stand-in, registered and logged in through the login view.
    static class Session
    {
        public static readonly string Name = "t" + (DateTime.Now.Ticks % 100000000);
        public const string Password = "abc12345";
        static bool registered;
        static string[] ports;

        /// Forgets the account and the ports of a stopped server stand-in.
        public static void Reset()
        {
            registered = false;
            ports = null;
            others.Clear();
        }

        public static void Register()
        {
            Server.Start();
            Repoint();
            if (registered) return;
            Register(Name, Password, string.Empty);
            registered = true;
        }

        /// Fills the account screen's registration form and waits until the account is made.
        public static void Register(string name, string password, string phone)
        {
            App.Click("Main/login/Panel_win/btn_reg");
            App.Type("Main/login/Panel_reg/input_account", name);
            App.Type("Main/login/Panel_reg/input_pwd", password);
            App.Type("Main/login/Panel_reg/input_cpwd", password);
            App.Type("Main/login/Panel_reg/input_name", "Tester");
            App.Type("Main/login/Panel_reg/input_id", "11010519491231002X");
            App.Type("Main/login/Panel_reg/input_phone", phone);
            App.Click("Main/login/Panel_reg/btn_register");
            App.Assert(() => App.Find("Main/login/Panel_reg") == null, "the account is registered");
        }

        /// Logs in (unless already in the lobby) and waits for the lobby.
        public static void Lobby()
        {
            Register();
            if (App.Find("Main/lobby") != null && App.Find("Main/login") == null) return;
            LoginScreen();
            LogIn(Name, Password);
            App.Assert(() => App.Find("Main/login") == null && App.Find("Main/lobby/bottomleft/Label_name") != null, "the lobby shows");
        }

        /// What the preferences keep of each saved account's password: its password and MD5 keys.
        public static IEnumerable<string> SavedPasswordKeys()
        {
            return Enumerable.Range(1, UnityEngine.PlayerPrefs.GetInt("playerscount")).SelectMany(i => new[] {
                UnityEngine.PlayerPrefs.GetString(Constant.PrefsCfg_Key[1] + i), UnityEngine.PlayerPrefs.GetString(Constant.PrefsCfg_Key[3] + i) });
        }

        public static void LogIn(string name, string password)
        {
            App.Type("Main/login/Panel_win/input_name", name);
            App.Type("Main/login/Panel_win/input_pwd", password);
            App.Click("Main/login/Panel_win/btn_login");
        }

        /// The login view; from the lobby through its change-account button, from elsewhere (a table,
        /// an alert) through "gameingbacklogin", the console's restart.
        public static void LoginScreen()
        {
            Register();
            if (App.Find("Main/login/Panel_win/btn_login") != null) return;
            if (App.Find("Main/lobby/topright/btn_set") == null)
            {
                Restart(() => GameFacade.Instance.SendNotification("gameingbacklogin"));
                return;
            }
            App.Click("Main/lobby/topright/btn_set");
            App.Assert(() => App.Find("Main/lobby/center/Panel/menu/btn_change") != null, "the lobby's menu shows");
            App.Click("Main/lobby/center/Panel/menu/btn_change");
            App.Assert(() => App.Find("Main/login/Panel_win/btn_login") != null, "the login view shows");
        }

        static readonly HashSet<string> others = new HashSet<string>();

        /// Runs act logged in as another account (registered with that phone the first time), then
        /// logs in as the session's account again.
        public static void As(string name, string phone, Action act)
        {
            LoginScreen();
            if (others.Add(name)) Register(name, Password, phone);
            LogIn(name, Password);
            App.Assert(() => App.Find("Main/login") == null && App.Find("Main/lobby/bottomleft/Label_name") != null, "the lobby shows");
            try
            {
                act();
            }
            finally
            {
                LoginScreen();
                Lobby();
            }
        }

        /// The connection drops at a table mid-hand: the client connects again by itself and comes back
        /// to the same table through its recovery.
        public static void Drop()
        {
            int table = GameClient.GetCurGameTable().tableId;
            Close();
            App.Assert(() => UILoading.Instance.Have("recoverygame"), "the client connects again and recovers the table");
            App.Assert(() => !UILoading.Instance.HaveLoading && GameClient.GetCurGameTable().tableId == table, "the same table is back");
        }

        /// Closes the client's connection, as a drop does; the client connects again at its next frames.
        public static void Close()
        {
            FieldInfo link = typeof(GameClient).GetField("tcp", BindingFlags.NonPublic | BindingFlags.Instance);
            ((TcpClient)link.GetValue(PeldaVio.GameHall.XDataMessage.m_GameClient)).Close();
        }

        /// "openrelogin" starts the program again, which reads the shipped config anew: the client is
        /// pointed at the test server again, as Server.Start points it.
        static void Repoint()
        {
            Dictionary<uint, AssetsManager.SvrConfigData> config = AssetsManager.Instance.SvrConfig;
            if (ports == null) ports = new[] { config[100100003].url, config[100100005].url, config[100100006].url, config[100100007].url };
            if (config[100100003].url == ports[0]) return;
            config[100100003].url = ports[0];
            config[100100005].url = ports[1];
            config[100100006].url = ports[2];
            config[100100007].url = ports[3];
            Entry.instance.ConfigInit();
            GameFacade.Instance.SendNotification("login");
            App.Assert(() => App.Find("Main/login/Panel_win/btn_login") != null, "the login view shows");
        }

        /// Runs what starts the program again ("openrelogin" reads the shipped config anew), waits
        /// for the login view, then points the client at the test servers again as Server.Start does.
        public static void Restart(Action act)
        {
            Dictionary<uint, AssetsManager.SvrConfigData> config = AssetsManager.Instance.SvrConfig;
            Dictionary<uint, AssetsManager.SvrConfigData> kept = new Dictionary<uint, AssetsManager.SvrConfigData>(config);
            act();
            App.Assert(() => config[100100003] != kept[100100003] && App.Find("Main/login/Panel_win/btn_login") != null, "the program starts again");
            foreach (KeyValuePair<uint, AssetsManager.SvrConfigData> k in kept)
                config[k.Key] = k.Value;
            Entry.instance.ConfigInit();
            GameFacade.Instance.SendNotification("login");
            App.Assert(() => App.Find("Main/login/Panel_win/btn_login") != null, "the login view shows");
        }
    }
}
