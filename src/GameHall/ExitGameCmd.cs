/*
 * Exits the application through XDataMessage whenever it runs. The notification body is ignored.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.GameHall;

namespace GameHall
{
    public class ExitGameCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            XDataMessage.ExitApp();
        }
    }
}
