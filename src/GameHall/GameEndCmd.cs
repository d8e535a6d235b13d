/*
 * Passes the end-of-game data from the notification body to the current game held by the game
 * proxy. The body must be a List<string>; any other type throws InvalidCastException.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.GameHall;
using Common;

namespace GameHall
{
    public class GameEndCmd : SimpleCommand
    {
        public GameEndCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            List<string> ZjhData = (List<string>)notification.Body;
            GameProxy gproxy = (GameProxy)Facade.RetrieveProxy("GameProxy");

            gproxy.CurGame.GameEnd(ZjhData);
        }

    }
}
