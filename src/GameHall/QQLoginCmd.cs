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

        /// <summary>
        /// Does nothing when executed.
        /// </summary>
        public override void Execute(INotification notification)
        {
        }
    }
}
