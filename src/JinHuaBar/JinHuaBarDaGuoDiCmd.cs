/*
 * Command that gets GameProxy and passes the notification body, as a string, to DaGuoDi on its
 * current game.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using Common;

namespace JinHuaBar
{
    public class JinHuaBarDaGuoDiCmd : SimpleCommand
    {
        public JinHuaBarDaGuoDiCmd()
            : base()
        { }

        public override void Execute(INotification notification)
        {
            GameProxy proxy = Facade.RetrieveProxy("GameProxy") as GameProxy;
            proxy.CurGame.DaGuoDi(notification.Body.ToString());
        }
    }
}
