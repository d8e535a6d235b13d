/*
 * Starts a hall login with login_type 1. It fills the AccountProxy's LoginData with the login
 * server address from GameSdkConfig and the device ID, system and mobile type from Entry. Unlike
 * ElteNoLoginCmd, it sets no username or password here.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class FastLoginCmd : SimpleCommand
    {
        public FastLoginCmd()
        {
        }

        public override void Execute(INotification notification)
        {

            // The lock uses the same "elteno login" key as ElteNoLoginCmd, so QuickStartCmd's
            // unlock clears either one.
            UIMask.Instance.Lock("elteno login", 99);
            UILoading.Instance.Show("elteno login");

            AccountProxy proxy = GameFacade.Instance.RetrieveProxy("AccountProxy") as AccountProxy;
            LoginData loginData = proxy.LoginData;
            loginData.server_ip = GameSdkConfig.LoginSvr_Ip;
            loginData.server_port = GameSdkConfig.LoginSvr_Port;
            loginData.machinecode = Entry.DeviceID;
            loginData.os_type = Entry.SystemType;
            loginData.device_type = (int)Entry.MobileType;
            // Both ElteNoLoginCmd and LoginCmd set 0 instead.
            loginData.login_type = 1;
            this.Login(loginData);
        }

        private void Login(LoginData logindata)
        {
            // isServerOn is set only after the login has been started.
            XDataMessage.StartLoginGameHall(logindata);
            Main.instance.isServerOn = true;
        }
    }
}
