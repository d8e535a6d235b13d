/*
 * Fetches a random nickname from the support server, sending the single parameter "0", before the
 * change-name view opens. A '0' reply shows the text as an alert. Any other reply is first stored
 * through ChangeNameProxy.SavePlayerRandomName, and only then is the view sent its show
 * notification.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

namespace GameHall
{
    public class OpenChangeNameCmd : SimpleCommand
    {
        public OpenChangeNameCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            List<string> supportMsgParamList = new List<string> { "0" };
            SupportConnect.SendToSupportServer(DataCommand.RandomNick, supportMsgParamList, new SupportConnCallBack(this.OnGetUserNameCallback));
            UIMask.Instance.Lock("open change name", 30);
            UILoading.Instance.Show("open change name");
        }

        private void OnGetUserNameCallback(char result, string msg)
        {
            UIMask.Instance.UnLock("open change name");
            UILoading.Instance.Hide("open change name");
            if (result == '0')
            {
                this.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
            else
            {
                ChangeNameProxy proxy = (ChangeNameProxy) Facade.RetrieveProxy("ChangeNameProxy");
                proxy.SavePlayerRandomName(msg);
                this.SendNotification("ChangeNameMediatorshow");
            }
        }
    }
}
