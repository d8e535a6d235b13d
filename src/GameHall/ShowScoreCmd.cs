/*
 * Marks the local player as finished before passing the settlement string in the notification body
 * to the current game, so the state is already GameEnd while settlement runs.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using PeldaVio.Comm;
using PeldaVio.GameHall;
/// <summary>
/// 显示得分
/// </summary>
namespace GameHall
{
    public class ShowScoreCmd : SimpleCommand
    {
        public ShowScoreCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            string msg = (string)notification.Body;
            GameProxy gproxy = (GameProxy)Facade.RetrieveProxy("GameProxy");
            PlayerProxy m = (PlayerProxy)Facade.RetrieveProxy("PlayerProxy");
            m.MyInfo.State = PlayerState.GameEnd;
            gproxy.CurGame.Settlement(msg);
        }

    }
}
