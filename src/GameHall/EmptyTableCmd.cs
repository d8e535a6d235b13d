/*
 * With a current game loaded, resets table message state, then clears the game's table, then sends
 * "update championship state"; with no game the notification has no effect.
 */
using PureMVC.Patterns;
using UnityEngine;
using GameHall;

namespace GameHall
{
	public class EmptyTableCmd : SimpleCommand
	{
		public EmptyTableCmd ()
		{
		}
		
		public override void Execute (PureMVC.Interfaces.INotification notification)
		{			
			Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;	
			if(gameProxy.CurGame!=null)
			{
				PeldaVio.GameHall.TableMessageEvent.InitMessage();
				gameProxy.CurGame.CleatTable();
				SendNotification("update championship state");
			}

		}
		
	}
}
