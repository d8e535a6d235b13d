/*
 * Casts the notification body to a string. A non-string body throws InvalidCastException, while a
 * null body passes the cast.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.GameHall;
using PeldaVio.Comm;

namespace GameHall
{
    public class HelpTingMsgCmd : SimpleCommand
    {
        public HelpTingMsgCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            string msg = (string)notification.Body;
        }
    }
}
