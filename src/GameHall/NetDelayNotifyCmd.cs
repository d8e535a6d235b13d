/*
 * Passes the body, converted to a string, to NetWorkDelayNotify on the current game, but only when
 * a game is loaded and GameClient reports the connection as OK; otherwise the notification is
 * dropped.
 */
using PureMVC.Patterns;
using GameHall;
using PeldaVio.Comm;

namespace GameHall
{
	public class NetDelayNotifyCmd : SimpleCommand
	{
	 	
		public NetDelayNotifyCmd ()
		{
		}
		
		public override void Execute (PureMVC.Interfaces.INotification notification)
		{			
			Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;	
			if(gameProxy.CurGame!=null)
			{
				if(!GameClient.IsConnectionOk())
					return;
				gameProxy.CurGame.NetWorkDelayNotify( notification.Body.ToString() );
			}
			
		}
		
	}

}
