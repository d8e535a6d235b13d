using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	/// An ActionScript3 version of <code>MacroCommand</code>
	/// originally written for Java.
	/// <P>
	/// This version no longer extends <code>SimpleCommand</code>.
	/// The semantics of initializing the list of <code>Commands</code>
	/// to execute was not appropriate to the base class. Separated the
	/// behaviors into the base class <code>Command</code> and extending
	/// from it.</P>
	/// <P>
	/// MacroCommand uses the concreted <code>Command Pattern</code></P>
	public class MacroCommand : Notifier, ICommand
	{
		/// Constructor
		public MacroCommand()
		{
			// The list must exist before InitializeMacroCommand runs, because overrides call
			// AddSubCommand from inside this constructor.
			m_subCommands = new List<Type>();
			InitializeMacroCommand();
		}

		/// Execute this <code>MacroCommand</code>'s sub-<code>Command</code>s
		public virtual void Execute(INotification notification)
		{
			// Runs sub-commands first in, first out, each as a new instance made through its
			// parameterless constructor. Each entry is removed after it runs, so a second Execute
			// does nothing. A type that is not an ICommand is created and then skipped. If a
			// sub-command throws, its entry stays at the front.
			while(m_subCommands.Count > 0)
			{
				Type commandClassRef = m_subCommands[0];
				Object commandInstance = Activator.CreateInstance(commandClassRef);
				if (commandInstance is ICommand)
				{
					((ICommand)commandInstance).Execute(notification);
				}
				m_subCommands.RemoveAt(0);
			}
		}

		/// Initialize the <code>MacroCommand</code>.
		/// <P>
		/// In your subclass, override this method to
		/// initialize the <code>MacroCommand</code>'s
		/// <code>subCommand</code> list with 
		/// <code>ICommand</code> class references
		/// like this:</P>
        ///
		/// <listing>
		/// <code>
        /// // Initialize MyMacroCommand
        /// override protected InitializeMacroCommand()
        /// {
        ///     AddSubCommand( typeof(com.me.myapp.controller.FirstCommand) )
        ///     AddSubCommand( typeof(com.me.myapp.controller.SecondCommand) )
        ///     AddSubCommand( typeof(com.me.myapp.controller.ThirdCommand) )
        /// }
        /// </code>
        /// </listing>
		/// <P>
		/// Note that <code>subCommand</code>s may be any 
		/// <code>ICommand</code> implementor, <code>MacroCommand</code>s
		/// or <code>SimpleCommands</code> are both acceptible.
		protected virtual void InitializeMacroCommand()
		{
		}

		/// Add a <code>SubCommand</code>
		/// <P>
		/// The <code>SubCommands</code> will be called in First In/First Out (FIFO)
		/// order.</P>
		protected void AddSubCommand(Type commandType)
		{
			// Duplicates are kept, so a type added twice runs twice.
			m_subCommands.Add(commandType);
		}

		/// Local reference to the list of Type subCommmands that 
		/// make up this MacroCommand
		private readonly IList<Type> m_subCommands;

	} // MacroCommand
} // namespace PureMVC.Patterns
