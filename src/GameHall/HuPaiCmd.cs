using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using PeldaVio.GameHall;
using PeldaVio.Comm;
using Common;

namespace GameHall
{
    public class HuPaiCmd : SimpleCommand
    {
        public HuPaiCmd()
        {
        }

        /// <summary>
        /// Game-specific result handling runs first, and only then is the local player marked as
        /// GameEnd.
        /// </summary>
        public override void Execute(INotification notification)
        {
            string msg = (string)notification.Body;
            GameProxy gproxy = (GameProxy)Facade.RetrieveProxy("GameProxy");
            gproxy.CurGame.CardShape(msg);

            PlayerProxy m = (PlayerProxy)Facade.RetrieveProxy("PlayerProxy");
            m.MyInfo.State = PlayerState.GameEnd;
        }
    }
}
