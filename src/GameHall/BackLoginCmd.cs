/*
 * Takes the player from the hall back to the re-login screen. It hides the UI camera, unloads
 * lobby audio, empties the alert queue and closes every alert, logs out of the hall, and only then
 * sends "openrelogin".
 */
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class BackLoginCmd : SimpleCommand
    {
        public BackLoginCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            GameCamera.Instance.UICamera.SetActive(false);
            Common.GameProxy proxy = Facade.RetrieveProxy("GameProxy") as Common.GameProxy;
            // A null CurGame means no game is open, so leaving the room and resetting the client
            // and table message handlers are skipped.
            if (proxy.CurGame != null)
            {
                TableMessageEvent.InitSceneComplete = false;
                XDataMessage.m_GameClient.LogoutGameRoom();
                ClientMessageEvent.InitMessage();
                TableMessageEvent.InitMessage();
            }
            AudioClipManager.Instance.UnloadLobby(true);
            AlertProxy proxy2 = Facade.RetrieveProxy("AlertProxy") as AlertProxy;
            proxy2.ClearQuenevent();
            this.SendNotification("AlertMediatorexitallalert");
            XDataMessage.LogoutHall();
            this.SendNotification("openrelogin");
        }
    }
}
