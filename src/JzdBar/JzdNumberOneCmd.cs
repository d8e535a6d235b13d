/*
 * Reads the notification body as a string and passes it to ShowFirst on the current game held by
 * the "GameProxy" proxy.
 */
using PureMVC.Interfaces;
using Common;

namespace JzdBar
{
	public class JzdNumberOneCmd : PureMVC.Patterns.SimpleCommand
	{
		public JzdNumberOneCmd()
		{
		}
		
		public override void Execute(INotification notification)
		{
			string message = (string)notification.Body;
			var proxy = Facade.RetrieveProxy("GameProxy") as GameProxy;
			proxy.CurGame.ShowFirst(message);
		}
	}
}
