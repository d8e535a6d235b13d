/*
 * Forwards the request to ExitGameTable on the current game held by GameProxy; when no game is
 * loaded the notification is ignored.
 */
using PureMVC.Patterns;
using UnityEngine;
using GameHall;

namespace GameHall
{
	public class ExitGameTableCmd : SimpleCommand
	{
		public ExitGameTableCmd ()
		{
		}
		
		public override void Execute (PureMVC.Interfaces.INotification notification)
		{			
			Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;	
			if(gameProxy.CurGame!=null)
			{
				gameProxy.CurGame.ExitGameTable();
			}

		}
		
	}
}
