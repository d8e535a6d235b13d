/*
 * Asks the registered TaskProxy for the task list through GetTaskList; this command sends no
 * notification itself.
 */
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenTaskCmd : SimpleCommand
    {
        public OpenTaskCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            TaskProxy proxy = GameFacade.Instance.RetrieveProxy("TaskProxy") as TaskProxy;
            proxy.GetTaskList();
        }
    }
}
