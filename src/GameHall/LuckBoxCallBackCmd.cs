/*
 * Calls LuckBoxCallBack on the current game held by GameProxy; the notification body is not read,
 * and with no game loaded nothing happens.
 */
using PureMVC.Patterns;
using UnityEngine;
using GameHall;

namespace GameHall
{
	public class LuckBoxCallBackCmd : SimpleCommand
	{
		public LuckBoxCallBackCmd ()
		{
		}
		
		public override void Execute (PureMVC.Interfaces.INotification notification)
		{			
			Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;	
			if(gameProxy.CurGame!=null)
			{
				gameProxy.CurGame.LuckBoxCallBack();
					
			}

		}
		
	}

}
