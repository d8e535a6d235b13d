using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	/// An ActionScript3 version of Cairngorm's <code>SimpleCommand</code>, 
	/// using using the <code>IFacade</code> pattern.
	/// <P>
	/// Your subclass should override the <code>execute</code> 
	/// method where your business logic will handle the <code>INotification</code></P>
	public class SimpleCommand : Notifier, ICommand
	{
		/// Constructor
		public SimpleCommand()
		{
		}

		/// Fulfill the use-case initiated by the given <code>INotification</code>.
		/// <P>
		/// In the Command Pattern, an application use-case typically begins
		/// with some user action, which results in an <code>INotification</code> being broadcast, which
		/// is handled by business logic in the <code>Execute</code> method of an
		/// <code>ICommand</code>.</P>
		///
		/// <param name="notification">the inotification to handle.</param>
		public virtual void Execute(INotification notification)
		{
		}
	} // SimpleCommand
} // namespace PureMVC.Patterns
