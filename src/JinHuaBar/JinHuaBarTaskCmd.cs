/*
 * Command that gets GameProxy and hands the notification body, as a string, to Task on its current
 * game.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using Common;

namespace JinHuaBar
{
    public class JinHuaBarTaskCmd : SimpleCommand
    {
        public JinHuaBarTaskCmd()
            : base()
        { }

        public override void Execute(INotification notification)
        {
            string str = notification.Body.ToString();
            GameProxy proxy = Facade.RetrieveProxy("GameProxy") as GameProxy;
            proxy.CurGame.Task(str);
        }
    }
}
