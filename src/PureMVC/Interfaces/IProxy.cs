namespace PureMVC.Interfaces
{
    /// <summary>
    /// The interface definition for a PureMVC Proxy.
    /// </summary>
    /// <remarks>
    /// <para>
    /// In PureMVC, <c>IProxy</c> implementors assume these responsibilities:
    /// </para>
    /// <list type="bullet">
    /// <item>Implement a common method which returns the name of the Proxy.</item>
    /// <item>Provide methods for setting/getting the data object.</item>
    /// <item>Perform actions and vend Notification Names (for Proxy responses) 
    /// and other Data.</item>
    /// <item>Encapsulate access to a part of the application's data 
    /// model at both the syntactic and semantic level.</item>
    /// <item>Provide methods for other parts of application to manipulate 
    /// their data model, which vary based on application needs.</item>
    /// <item>Generate <c>INotifications</c> as they change the model, allowing
    /// any <c>IMediator</c> to respond if concerned about such changes.</item> 
    /// <item>Leave interpretation of their data to Commands and <c>IMediator</c> 
    /// instances, each of which are supposed to know where the Proxy stands 
    /// in relation to the rest of the application.</item>
    /// </list>
    /// <para>
    /// See the PureMVC C# Overview document for notes on the use of
    /// the C# language port and instructions on applying patches.
    /// </para>
    /// </remarks>
    /// <seealso cref="Patterns.Proxy.Proxy"/>
    public interface IProxy
    {
        /// <summary>
        /// Get the Proxy name.
        /// </summary>
        /// <value>The Proxy instance name.</value>
        string ProxyName { get; }

        /// <summary>
        /// Get or set the data object.
        /// </summary>
        /// <value>The data object.</value>
        object Data { get; set; }

        /// <summary>
        /// Called by the <c>IModel</c> when the <c>IProxy</c> is registered.
        /// </summary>
        /// <remarks>
        /// In the PureMVC Framework, some Proxies don't do anything else that require
        /// standard registration behaviors, hence this method gives you the opportunity
        /// to do some things at that time.
        /// </remarks>
        void OnRegister();

        /// <summary>
        /// Called by the <c>IModel</c> when the <c>IProxy</c> is removed.
        /// </summary>
        /// <remarks>
        /// In the PureMVC Framework, some Proxies don't do anything else that require
        /// standard un-registration behaviors, hence this method gives you the opportunity
        /// to do some things at that time.
        /// </remarks>
        void OnRemove();
    }
}
