/*
 * Routes a notification's string body to the current game's DealCommandsY through GameProxy; a
 * non-string body makes the cast throw, and a missing proxy or CurGame throws
 * NullReferenceException.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using GameHall;
using Common;
using PeldaVio.Comm;



namespace DdzBar
{
    public class DealYCommands : SimpleCommand
    {
        public DealYCommands() : base()
        {

        }

        public override void Execute(INotification notification)
        {
            var str = (string)notification.Body;
            GameProxy proxy = Facade.RetrieveProxy("GameProxy") as GameProxy;
            proxy.CurGame.DealCommandsY(str);
        }
    }
}
