namespace PureMVC.Interfaces
{
    /// <summary>
    /// The interface definition for a PureMVC Command.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="SimpleCommand"/> and <see cref="MacroCommand"/>
    /// are  the base <c>ICommand</c>implementations.
    /// </para>
    /// <para>
    /// See the PureMVC C# Overview document for notes on the use of
    /// the C# language port and instructions on applying patches.
    /// </para>
    /// </remarks>
    /// <seealso cref="Patterns.Command.SimpleCommand"/>
    /// <seealso cref="Patterns.Command.MacroCommand"/>
    public interface ICommand
    {
        /// <summary>
        /// Fulfill the use-case initiated by the given <c>INotification</c>.
        /// </summary>
        /// <remarks>
        /// In the Command Pattern, an application use-case typically
        /// begins with some user action, which results in an <c>INotification</c> 
        /// being broadcast, which is handled by business logic in the 
        /// <c>Execute</c> method of an <c>ICommand</c>.
        /// </remarks>
        /// <param name="notification">the <c>INotification</c> to handle.</param>
        void Execute(INotification notification);
    }
}
