/*
 * Seats the player and puts the client into the waiting state. It sends the sit-down action,
 * resets the mahjong proxy's current info and finish flag, marks the game proxy as waiting and
 * shows the waiting menu.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.GameHall;
using Common;

namespace GameHall
{
    public class WaitPeopleCmd : SimpleCommand
    {
        public WaitPeopleCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            XDataMessage.click_site_down();
            GameProxy proxy = (GameProxy)Facade.RetrieveProxy("GameProxy");

            MahjongGameProxy Mproxy = (MahjongGameProxy)Facade.RetrieveProxy("MahjongGameProxy");
            Mproxy.CurInfo.Reset();
            Mproxy.IsGameFinish = false;

            proxy.IsWaiting = true;
            SendNotification("GameMenuMediatorshow waiting",true);
            // Game types 3 and 2 get an exit-match button; every other type gets back-to-lobby.
            if (proxy.GameType == 3 || proxy.GameType == 2)
            {
                SendNotification("GameMenuMediatorshow exit match");
            }
            else
            {
                SendNotification("GameMenuMediatorshow back lobby");
            }
            proxy.waitingState = true;
        }
    }
}
