/*
 * Passes the update string in the notification body to the current game's UpdateCards through the
 * game proxy. A non-string body throws InvalidCastException on the cast.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using PeldaVio.GameHall;
using PeldaVio.Comm;

namespace GameHall
{
    // show card
    public class UpdateCardCmd : SimpleCommand
    {
        public UpdateCardCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            string msg = (string)notification.Body;

            GameProxy gproxy = (GameProxy)Facade.RetrieveProxy("GameProxy");
            gproxy.CurGame.UpdateCards(msg);
        }
    }
}
