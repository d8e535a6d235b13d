/*
 * Saves an Account body's UserName, PSW and MD5PWD through AccountProxy.SavePlayerInfo. A body
 * that is not an Account becomes null, and reading its properties then throws.
 */
using PeldaVio.Comm;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class SavePlayerInfoCmd : SimpleCommand
    {
        public SavePlayerInfoCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            Account account = notification.Body as Account;
            AccountProxy proxy = Facade.RetrieveProxy("AccountProxy") as AccountProxy;
            proxy.SavePlayerInfo(account.UserName, account.PSW, account.MD5PWD);
        }
    }
}
