/*
 * Sends AlertMediatorexitalert and then passes the body, converted with Convert.ToInt32, to the
 * current game's ReConnectCallBack; both are skipped when no game is loaded.
 */
using System;
using PureMVC.Patterns;
using GameHall;
using PeldaVio.Comm;

namespace GameHall
{
	public class ReconnectBackCmd : SimpleCommand
	{
		public ReconnectBackCmd ()
		{
		}
		
		public override void Execute (PureMVC.Interfaces.INotification notification)
		{			
			Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;	
			if(gameProxy.CurGame!=null)
			{
				SendNotification("AlertMediatorexitalert");
				// Convert.ToInt32 turns a null body into 0 and throws on a string that is not a
				// number.
				gameProxy.CurGame.ReConnectCallBack( Convert.ToInt32(notification.Body) );
			}
			
		}
		
	}

}
