/*
 * Passes the battery reading from the notification body, converted with ToString, to the current
 * game, and does nothing when the game proxy or the current game is missing.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.GameHall;
using Common;
using GameHall;
using PeldaVio.Comm;

namespace GameHall
{
    public class Getbatterycmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            GameProxy gameProxy = GameFacade.Instance.RetrieveProxy(GameProxy.NAME) as GameProxy;
            if (gameProxy != null && gameProxy.CurGame != null)
            {
                gameProxy.CurGame.UpdateAndroidBattery(notification.Body.ToString());
               
            }
        }
    }
}
