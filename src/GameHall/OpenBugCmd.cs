/*
 * Passes the notification's bool body to QAProxy.Send_FeedBack_Reco_Message; a body that is not a
 * bool makes the cast throw.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenBugCmd : SimpleCommand
    {
        public OpenBugCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            QAProxy proxy = (QAProxy) GameFacade.Instance.RetrieveProxy(QAProxy.NAME);
            proxy.Send_FeedBack_Reco_Message((bool) notification.Body);
        }
    }
}
