/*
 * Once the start effect has finished, asks the current game held by the game proxy to deal cards.
 * The notification body is ignored.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using PeldaVio.GameHall;
using PeldaVio.Comm;
using Common;

namespace GameHall
{
    public class StartEffectFinishCmd : SimpleCommand
    {
        //Wash mahjong finish/distribute
        public StartEffectFinishCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            GameProxy gproxy = (GameProxy)Facade.RetrieveProxy("GameProxy");
            gproxy.CurGame.GiveCards(); 
        }
    }
}
