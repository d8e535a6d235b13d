using UnityEngine;
using PureMVC.Interfaces;
using PeldaVio.GameHall;
using PeldaVio.Comm;
using PureMVC.Patterns;

namespace GameHall
{
    public class BuyGoldCmd : SimpleCommand
    {
        /// <summary>
        /// Does nothing here.
        /// </summary>
        public override void Execute(INotification notification)
        {

        }
    }
}
