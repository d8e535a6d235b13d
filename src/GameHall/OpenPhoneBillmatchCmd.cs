/*
 * A PureMVC command whose Execute takes no action and ignores its notification.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenPhoneBillmatchCmd : SimpleCommand
    {
        public OpenPhoneBillmatchCmd()
        {
        }

        public override void Execute(INotification notification)
        {
        }
    }
}
