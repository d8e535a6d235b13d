/*
 * Forwards elapsed play time in seconds to the current game, and does nothing when the game proxy
 * or its current game is missing. The body must be a boxed float: a boxed int throws
 * InvalidCastException, and null throws on unboxing.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;

namespace GameHall
{
    public class UpdatePlayTimeCmd : SimpleCommand
    {
        public UpdatePlayTimeCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            float seconds = (float)notification.Body;
            GameProxy gameProxy = GameFacade.Instance.RetrieveProxy("GameProxy") as GameProxy;
            if (gameProxy!=null && gameProxy.CurGame != null)
            {
                gameProxy.CurGame.UpdatePlayTime(seconds);
            }

        }
    }
}
