/*
 * Requests the prize history for the current game from the support server and holds an input lock
 * and loading indicator under "opengetaward" until the reply arrives. On '1', the award proxy's
 * list is filled from AwardList and the award view is shown. On '0', the server message appears as
 * an alert. Other results only release the lock and indicator.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using System.Collections.Generic;
using PeldaVio.GameHall;
using PeldaVio.Comm;
using GameHall;

namespace GameHall
{
    public class OpenAwardCmd : SimpleCommand
    {
        public OpenAwardCmd()
        {
            
        }
        public override void Execute(INotification notification)
        {
            List<string> messageList = new List<string>(5);
            messageList.Add(GlobalVar.GAME_ID);
            SupportConnect.SendToSupportServer(DataCommand.B57_GetPrizeHistory, messageList, On_GetAwardList);
            UIMask.Instance.Lock("opengetaward",30);
            UILoading.Instance.Show("opengetaward");
        }

        private void On_GetAwardList(char result, string msg)
        {
            UIMask.Instance.UnLock("opengetaward");
            UILoading.Instance.Hide("opengetaward");
            if (result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
            else if (result == '1')
            {
                AwardProxy awardProxy = (AwardProxy)Facade.RetrieveProxy("AwardProxy");
                // Argument 0 is passed to AwardList.GetAwardList; the reply message itself is not
                // parsed here.
                awardProxy.awardList = AwardList.GetAwardList(0);
                SendNotification("AwardMediatorshow");
            }
        }
    }
}
