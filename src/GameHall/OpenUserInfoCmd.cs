/*
 * Fetches the player's real info from the support server before opening the user-info view. The
 * body's string form is kept as fromname and passed on with "UserInfoMediatorshow". A '0' reply
 * shows the text as an alert. Any other reply is parsed into the PlayerProxy's MyInfo before the
 * view is shown.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;


namespace GameHall
{
    public class OpenUserInfoCmd : SimpleCommand
    {
        private string fromname;

        public OpenUserInfoCmd()
        {
        }

        public override void Execute(INotification notification)
        {      
            // A null body throws here, before any request is sent.
            this.fromname = notification.Body.ToString();
            SupportConnect.SendToSupportServer(DataCommand.RealInfo, null, new SupportConnCallBack(CallBack));
			UIMask.Instance.Lock("UserInfoMediatoropen", 30);
            UILoading.Instance.Show("UserInfoMediatoropen");
        }

        private void CallBack(char ch, string str)
        {
			UIMask.Instance.UnLock("UserInfoMediatoropen");
            UILoading.Instance.Hide("UserInfoMediatoropen");
            if (ch == '0')
            {
                this.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), str));
            }
            else
            {
                PlayerProxy proxy = (PlayerProxy)Facade.RetrieveProxy("PlayerProxy");
                Player myInfo = proxy.MyInfo;
				UIMask.Instance.UnLock("UserInfoMediatoropen");
                string[] strArray = str.Split(new char[] { ',' });
                // In the reply, fields 1 and 2 are flags, 4 is HailFrom, 5 is Phone and 7 is
                // IDCard, so at least eight fields are needed. A flag is true only when it reads
                // "1" after trimming, so " 1" counts as true and "2" as false.
                if (strArray[1].Trim().Equals("1"))
                {
                    myInfo.IsChangeName = true;
                }
                else
                {
                    myInfo.IsChangeName = false;
                }
                if (strArray[2].Trim().Equals("1"))
                {
                    myInfo.IsSetBoxPwd = true;
                }
                else
                {
                    myInfo.IsSetBoxPwd = false;
                }
                myInfo.HailFrom = strArray[4].Trim();
                myInfo.Phone = strArray[5].Trim();
                myInfo.IDCard = strArray[7].Trim();
                this.SendNotification("UserInfoMediatorshow", this.fromname);
            }
        }
    }
}
