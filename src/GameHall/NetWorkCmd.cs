/*
 * Hands the notification body, converted to a string, to NetWork on the current game held by
 * GameProxy; nothing happens while no game is loaded.
 */
using PureMVC.Patterns;
using UnityEngine;
using PeldaVio.Comm;
using GameHall;


namespace GameHall
{
	public class NetWorkCmd : SimpleCommand
	{
		public NetWorkCmd ()
		{
		}
		
		public override void Execute (PureMVC.Interfaces.INotification notification)
		{			
			Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;	
			if(gameProxy.CurGame!=null)
			{
				//推送网络信息过来
				gameProxy.CurGame.NetWork( notification.Body.ToString() );
			}

		}
		
	}

}
