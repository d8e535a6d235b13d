/*
 * Prepares the login screen without logging in. It writes the login server address from
 * GameSdkConfig and the device ID, system and mobile type from Entry into the AccountProxy's
 * LoginData, and sets login_type 0. It then starts input, fills the loading bar and shows the
 * login view.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class LoginCmd : SimpleCommand
    {
        private LoadingMediator loadingMediator;

        public LoginCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            // The mediator is fetched and stored on each run. Its ViewComponent may be null, in
            // which case the progress step is skipped.
            this.loadingMediator = GameFacade.Instance.RetrieveMediator("LoadingMediator") as LoadingMediator;
            AccountProxy proxy = GameFacade.Instance.RetrieveProxy("AccountProxy") as AccountProxy;
            LoginData loginData = proxy.LoginData;
            loginData.server_ip = GameSdkConfig.LoginSvr_Ip;
            loginData.server_port = GameSdkConfig.LoginSvr_Port;
            loginData.machinecode = Entry.DeviceID;
            loginData.os_type = Entry.SystemType;
            loginData.device_type = (int)Entry.MobileType;
            string str = null;
            string str2 = null;
            string str3 = null;
            int num = 0;
            proxy.GetPlayerInfo(ref str, ref str2, ref str3, ref num);
            loginData.login_type = 0;

            InputMng.instance.Start();

                if (loadingMediator.ViewComponent != null)
                {
                    loadingMediator.ViewComponent.SetProgressValue(1f);
                }
                SendNotification("LoginMediatorshow");
        }
    }
}
