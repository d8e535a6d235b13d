/*
 * A PureMVC command whose Execute does nothing with its notification.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class TaskHelpCmd : SimpleCommand
    {
        public TaskHelpCmd()
        {
        }

        public override void Execute(INotification notification)
        {
        }
    }
}
