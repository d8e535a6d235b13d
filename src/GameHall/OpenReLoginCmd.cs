/*
 * Resets the client for a fresh login. It closes all views except the lobby, then destroys the
 * room, lobby and login views and the game resources. It also clears queued client messages and
 * pending alerts and stops the background music. Startup is called last, so the facade restarts
 * only after the old state has been cleared.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using Common;

namespace GameHall
{
    public class OpenReLoginCmd : SimpleCommand
    {
        public OpenReLoginCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            SendNotification("close all ui except lobby");
            SendNotification("RoomMediatorDestroy");
            SendNotification("LobbyMediatordestroy");
            SendNotification("LoginMediatordestroy");
            SendNotification("destorygamereresource");

            ClientMessageEvent.ClearMessage();


            AlertProxy alert = (AlertProxy)GameFacade.Instance.RetrieveProxy("AlertProxy");            
            alert.ClearQuenevent();
            SendNotification("AlertMediatorexitallalert");
            AudioClipManager.Instance.StopBKSound();

            GameFacade.Instance.Startup();

        }
    }
}
