/*
 * Requests an award from AlertProxy with the notification body converted to an int; a null body
 * returns before the proxy is even looked up.
 */
using System;
using PureMVC.Patterns;
using GameHall;
using PeldaVio.Comm;

namespace GameHall
{
	public class ShareRequestGetAwardCmd : SimpleCommand
	{
		public ShareRequestGetAwardCmd ()
		{
		}
		
		public override void Execute (PureMVC.Interfaces.INotification notification)
		{
			if(notification.Body==null)
				return;
			AlertProxy alertProxy = Facade.RetrieveProxy(AlertProxy.NAME) as AlertProxy;	
			alertProxy.RequestAward(Convert.ToInt32(notification.Body));
		}
		
	}

}
