using System;
using GameHall;

namespace Game.Tests
{
    /// A player's account on the server stand-in, registered and logged in through the login view.
    static class Session
    {
        public static readonly string Name = "t" + (DateTime.Now.Ticks % 100000000);
        public const string Password = "abc12345";
        static bool registered;

        public static void Register()
        {
            Server.Start();
            if (registered) return;
            App.Click("Main/login/Panel_win/btn_reg");
            App.Type("Main/login/Panel_reg/input_account", Name);
            App.Type("Main/login/Panel_reg/input_pwd", Password);
            App.Type("Main/login/Panel_reg/input_cpwd", Password);
            App.Type("Main/login/Panel_reg/input_name", "Tester");
            App.Type("Main/login/Panel_reg/input_id", "11010519491231002X");
            App.Click("Main/login/Panel_reg/btn_register");
            App.Assert(() => App.Find("Main/login/Panel_win/btn_login") != null, "the account is registered");
            registered = true;
        }

        /// Logs in (unless already in the lobby) and waits for the lobby.
        public static void Lobby()
        {
            Register();
            if (App.Find("Main/lobby") != null) return;
            App.Type("Main/login/Panel_win/input_name", Name);
            App.Type("Main/login/Panel_win/input_pwd", Password);
            App.Click("Main/login/Panel_win/btn_login");
            App.Assert(() => App.Find("Main/lobby/bottomleft/Label_name") != null, "the lobby shows");
        }
    }
}
