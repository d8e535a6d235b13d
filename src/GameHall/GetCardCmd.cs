/*
 * Forwards the card string in the notification body to the current game's GetCard through the game
 * proxy. A non-string body throws on the cast.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;

namespace GameHall
{
    public class GetCardCmd : SimpleCommand
    {
        public GetCardCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            string cardStr = (string)notification.Body;
            GameProxy gproxy = (GameProxy)Facade.RetrieveProxy("GameProxy");

            gproxy.CurGame.GetCard(cardStr);
        }
    }
}
