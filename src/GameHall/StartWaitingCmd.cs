/*
 * Forwards the start-waiting request to the room view as its quick-start notification, ignoring
 * the body.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class StartWaitingCmd : SimpleCommand
    {
        public StartWaitingCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            SendNotification("RoomMediatorquick start");
        }
    }
}
