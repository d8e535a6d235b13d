/*
 * Hands login off to Main.instance.QQAuth; no LoginData is filled and no mask is set here.
 */
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace GameHall
{
    public class QQLoginCmd : SimpleCommand
    {
        public QQLoginCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            Main.instance.QQAuth();
        }
    }
}
