/*
 * Command run when a game continues. It can first clear other players from the desk, then tells
 * the UI, menu and desk mediators to reset for the next game. Finally it clears the player game
 * state and the card shapes kept in two proxies.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

namespace JinHuaBar
{
    /// <summary>
    /// 游戏继续
    /// </summary>
    public class JinHuaBarGameContinue : SimpleCommand
    {
        public JinHuaBarGameContinue()
            : base()
        { }

        public override void Execute(INotification notification)
        {
            // Any exception is caught here, so the steps after a failing one do not run.
            try
            {
                // A body that converts to true asks the desk to clear other players first; a null
                // body skips this step.
                if (notification.Body != null)
                {
                    bool isChangeDesk = System.Convert.ToBoolean(notification.Body);
                    if (isChangeDesk)
                    {
                        SendNotification("JinHuaBarDeskMediatorclearotherperson");
                    }
                }
                SendNotification("JinHuaBarGameUiMediatorcontinuegameinitui");
                SendNotification("JinHuaBarGameMenuMediatorcontinuegameinitui");
                SendNotification("JinHuaBarDeskMediatorcontinuegameinitui");
                JinHuaBarPlayerGameStateProxy proxy = Facade.RetrieveProxy("JinHuaBarPlayerGameStateProxy") as JinHuaBarPlayerGameStateProxy;
                proxy.CancleState();
                JinHuaBarSettlementOfAccountsProxy proxy1 = Facade.RetrieveProxy("JinHuaBarSettlementOfAccountsProxy") as JinHuaBarSettlementOfAccountsProxy;
                proxy1.ClearCardShape();
            }
            catch
            {

            }
        }
    }
}
