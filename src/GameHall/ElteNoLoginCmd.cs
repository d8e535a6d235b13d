/*
 * Starts a hall login from a name and password given as a string pair. It fills the AccountProxy's
 * LoginData with login_type 0 behind the "elteno login" mask.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using GameClient = PeldaVio.GameHall.GameClient;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

namespace GameHall
{
    public class ElteNoLoginCmd : SimpleCommand
    {
        public ElteNoLoginCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            UIMask.Instance.Lock("elteno login",99);
            UILoading.Instance.Show("elteno login");
            KeyValuePair<string, string> body = (KeyValuePair<string, string>) notification.Body;
            AccountProxy proxy = GameFacade.Instance.RetrieveProxy("AccountProxy") as AccountProxy;
            LoginData loginData = proxy.LoginData;
            // If the name is remembered and Value passes CheckUserPswIsMd5, the stored MD5PWD is
            // sent instead of Value. An unknown name, a null Accounts map or a failed check sends
            // Value as typed.
            if ((proxy.Accounts != null) && proxy.Accounts.ContainsKey(body.Key))
            {
                Account account = proxy.Accounts[body.Key];
                if ((account != null) && GameClient.CheckUserPswIsMd5(body.Value))
                {
                    loginData.userpsw = account.MD5PWD;
                }
                else
                {
                    loginData.userpsw = body.Value;
                }
            }
            else
            {
                loginData.userpsw = body.Value;
            }
            loginData.username = body.Key;
            loginData.login_type = 0;
            // SaveOldData runs after the name and password are set and before the login starts.
            proxy.SaveOldData();
            XDataMessage.StartLoginGameHall(loginData);
            Main.instance.isServerOn = true;
        }
    }
}
