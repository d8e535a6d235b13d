/*
 * Resets the Showhand table for the next hand. It sends the continue-game notification to the game
 * UI, menu and desk mediators, then clears the player game state and the stored card shapes in
 * their proxies.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;

namespace Showhand
{
    /// <summary>
    /// 继续游戏
    /// </summary>
	public class ShowhandGameContinue : SimpleCommand
	{
        public ShowhandGameContinue()
        {
        }

        public override void Execute(INotification notification)
        {
            try
            {
                if (notification.Body != null)
                {
                    // When present, Body is converted to a bool, where true means the local player
                    // is continuing. Only in that case is the desk told to clear the other players
                    // before the UI resets.
                    bool isMySelf = System.Convert.ToBoolean(notification.Body);
                    if (isMySelf)
                    {
                        SendNotification(ShowhandDeskMediator.CLEAROTHERPERSON);
                    }
                }
                SendNotification(ShowhandGameUiMediator.CONTINUEGAMEINITUI);
                SendNotification(ShowhandGameMenuMediator.CONTINUEGAMEINITUI);
                SendNotification(ShowhandDeskMediator.CONTINUEGAMEINITUI);

                ShowhandPlayerGameStateProxy stateProxy = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
                stateProxy.CancleState();

                ShowhandSettlementOfAccountsProxy showhandSettlementOfAccountsProxy = Facade.RetrieveProxy(ShowhandSettlementOfAccountsProxy.NAME) as ShowhandSettlementOfAccountsProxy;
                showhandSettlementOfAccountsProxy.ClearCardShape();
            }
            catch (System.Exception)
            {
            }
        }
	}
}
