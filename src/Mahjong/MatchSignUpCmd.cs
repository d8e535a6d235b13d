/*
 * Shows the match sign-up wheel only when no settlement is playing and the round-based view is
 * inactive. Otherwise nothing is sent, and the sign-up is not queued by this command.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using GameHall;

namespace Mahjong
{
	public class MatchSignUpCmd : SimpleCommand
	{
		public MatchSignUpCmd()
		{
		}

		public override void Execute(INotification notification)
		{
			MahjongGameProxy curProxy = (MahjongGameProxy)Facade.RetrieveProxy("MahjongGameProxy");
            ZLSMediator zlsmediator = (ZLSMediator)Facade.RetrieveMediator("ZLSMediator");
            if (curProxy.SettlementPlaying)
			{
			}
            else if (zlsmediator.IsActive == true)
            { 
                //回合制麻将弹出UI，等结束后再弹出比赛报名
            }
            else
			{
				
				// Wheel data is initialized before the wheel view is shown, and the waiting menu
				// is then switched off with body false.
				SendNotification("InitWheelData");
				SendNotification("WheelToSignUpMediatorShowUI");
                SendNotification("GameMenuMediatorshow waiting", false);
            }
		}


	}
}
