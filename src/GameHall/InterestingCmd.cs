/*
 * Passes the notification body, converted to a string, to InterestingPlay on the current game;
 * when no game is loaded, the body is not read and nothing happens.
 */
using PureMVC.Patterns;
using GameHall;
using PeldaVio.Comm;

namespace GameHall
{
	public class InterestingCmd : SimpleCommand
	{
	 	
		public InterestingCmd ()
		{
		}
		
		public override void Execute (PureMVC.Interfaces.INotification notification)
		{			
			Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;	
			if(gameProxy.CurGame!=null)
			{
				gameProxy.CurGame.InterestingPlay( notification.Body.ToString() );
			}
			
		}
		
	}

}
