using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.GameHall;
using PeldaVio.Comm;
using Common;

namespace GameHall
{
    public class InitSceneCmd : SimpleCommand
    {
        public InitSceneCmd()
        {
        }

        private GameTable _curTalbe;
        /// <summary>
        /// Asks the current game to set up its player info; the _curTalbe field is never touched
        /// here.
        /// </summary>
        public override void Execute(INotification notification)
        {
            GameProxy gproxy = (GameProxy)Facade.RetrieveProxy("GameProxy");
            gproxy.CurGame.InitPlayerInfo();
        }
    }
}
