using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace GameHall
{
    public class OpenSetAddressCmd : SimpleCommand
    {
        public OpenSetAddressCmd()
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
