/*
 * Sends the interesting-view load notification, then the one that fetches its configuration, in
 * that order.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenFunnyCmd : SimpleCommand
    {
        public OpenFunnyCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            SendNotification("InterestingMediatorload");
            SendNotification("InterestingMediatorGetconfig");
        }
    }
}
