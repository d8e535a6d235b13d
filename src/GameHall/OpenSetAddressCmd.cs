/*
 * Shows the address settings view by sending "SetAddressMediatorshow"; nothing from the
 * notification is used.
 */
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

        public override void Execute(INotification notification)
        {
            SendNotification("SetAddressMediatorshow");
        }
    }
}
