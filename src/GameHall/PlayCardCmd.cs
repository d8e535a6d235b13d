/*
 * Passes the play-card message in the notification body to the current game through the game
 * proxy. A non-string body throws InvalidCastException.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using PeldaVio.GameHall;
using Common;

namespace GameHall
{
    public class PlayCardCmd : SimpleCommand
    {
        public PlayCardCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            string msg = (string)notification.Body;
            GameProxy gproxy = (GameProxy)Facade.RetrieveProxy("GameProxy");
            gproxy.CurGame.PlayCard(msg);
        }
    }
}
