/*
 * Passes the notification body, converted to a string, to InterestingTranslate on the current game
 * held by GameProxy; when no game is loaded, the body is not read and nothing happens.
 */
using PureMVC.Patterns;
using GameHall;
using PeldaVio.Comm;

namespace GameHall
{
	public class InterestingTranslateCmd : SimpleCommand
	{
	 	
		public InterestingTranslateCmd ()
		{
		}
		
		public override void Execute (PureMVC.Interfaces.INotification notification)
		{			
			Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;	
			if(gameProxy.CurGame!=null)
			{
				gameProxy.CurGame.InterestingTranslate( notification.Body.ToString() );
			}
			
		}
		
	}

}
