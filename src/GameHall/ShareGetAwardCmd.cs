/*
 * Asks the AlertProxy to request the share award; the notification body is not read.
 */
using PureMVC.Patterns;
using GameHall;
using PeldaVio.Comm;

namespace GameHall
{
	public class ShareGetAwardCmd : SimpleCommand
	{
		public ShareGetAwardCmd ()
		{
		}
		
		public override void Execute (PureMVC.Interfaces.INotification notification)
		{			
			AlertProxy alertProxy = Facade.RetrieveProxy(AlertProxy.NAME) as AlertProxy;	
			alertProxy.RequestShareGetAward();
			
		}
		
	}

}
