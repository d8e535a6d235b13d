/*
 * Queues an auto-fading message into AlertProxy.listTweenInfo when its notification arrives.
 * OutTime messages go ahead of normal ones: behind the last OutTime entry if there is one, or
 * otherwise in place of the normal message now shown. The mediator is told to show only when the
 * new entry becomes the head.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;


namespace GameHall
{
    public class AlertTweenCmd:SimpleCommand
    {
        /// <summary>
        /// Resolved when the command is constructed, so AlertProxy must already be registered.
        /// </summary>
        AlertProxy aproxy = (AlertProxy)GameFacade.Instance.RetrieveProxy(AlertProxy.NAME);
        public AlertTweenCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            AlertTweenInfo info = (AlertTweenInfo)notification.Body;
            if (info!=null)
            {
                // For example, [Nomal A, Nomal B] plus OutTime X reaches i = 0 without a match, so
                // A is hidden and X is shown first: [X, B]. [OutTime X, Nomal B] plus OutTime Y
                // inserts Y at 1, giving [X, Y, B], and no show is sent.
                if (info.Mtype==MsgType.OutTime && aproxy.listTweenInfo.Count>0)
                {
                    for (int i = aproxy.listTweenInfo.Count-1; i >=0 ; i--)
                    {
                        if (aproxy.listTweenInfo[i].Mtype==MsgType.OutTime)
                        {
                            aproxy.listTweenInfo.Insert(i + 1, info);
                            break;
                        }
                        else 
                        {
                            if (i==0)
                            {
                                aproxy.listTweenInfo.RemoveAt(0);
                                SendNotification("AlertMediatorhidecurautotweenaler");
                                aproxy.listTweenInfo.Insert(0, info);
                                SendNotification("AlertMediatorshowautotweenalert");
                                return;
                            }
                        }
                    }

                }
                else
                {
                    aproxy.listTweenInfo.Add(info);
                }
                if (aproxy.listTweenInfo.Count == 1) //添加完如是第一条提示那么直接去显示
                {
                    SendNotification("AlertMediatorshowautotweenalert");
                }
            }
        }
    }
}
