/*
 * Hands the string form of the body to the current game's Restitution, then marks the local player
 * as in game. ToString accepts any body type, but a null body throws.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using PeldaVio.GameHall;
using PeldaVio.Comm;
using Common;

namespace GameHall
{
    public class RestitutionCmd : SimpleCommand
    {
        public RestitutionCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            GameProxy gproxy = (GameProxy)Facade.RetrieveProxy("GameProxy");
            gproxy.CurGame.Restitution(notification.Body.ToString());

            PlayerProxy m = (PlayerProxy)Facade.RetrieveProxy("PlayerProxy");
            m.MyInfo.State = PlayerState.Game;
        }
    }
}
