using System;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	/// An ActionScript3 version of Cairngorm's <c>Proxy</c>, using the <c>IFacade</c> pattern.
	public class Proxy : Notifier, IProxy
	{
		/// Constructor
		public Proxy()
			: this(NAME, null)
		{}

		/// Constructor
		/// <param name="proxyName">name of the Proxy instance</param>
		public Proxy(string proxyName)
			: this(proxyName, null)
		{}

		/// Constructor
		/// <param name="proxyName">name by which to retrieve the Data Proxy from the Model</param>
		/// <param name="data">initial data to be put into the Data Proxy</param>
		public Proxy(string proxyName, Object data)
		{
			// A null name falls back to the static NAME, "Proxy", so proxies built without a name
			// all share that name.
			m_proxyName = proxyName ?? NAME;
			// Null data leaves m_data at its default of null.
			if (data != null)
			{
				m_data = data;
			}
		}

		/// <summary>
		/// Called by the Model when the Proxy is registered
		/// </summary>
		/// <remarks>This method is opportunity to override and perform actions.
		/// such as registering proxy to receive notifications or call local services to 
		/// get configuration data or pre-load data.</remarks>
		public virtual void OnRegister()
		{}

		/// <summary>
		/// Called by the Model when the Proxy is removed
		/// </summary>
		/// <remarks>This method is opportunity to override and unhook anything 
		/// initialized onRegister or to save data to persistent storage or local cache</remarks>
		public virtual void OnRemove()
		{}

		/// <summary>
		/// The name of the Proxy instance
		/// </summary>
		public virtual string ProxyName
		{
			get{return m_proxyName;}
		}

		/// <summary>
		/// Get or set the Data object (model) of the Proxy instance
		/// </summary>
		/// <remarks>This will likely be a strongly typed object such as an ArrayList</remarks>
		public virtual Object Data
		{    
			get { return m_data;}
			// Replacing the data sends no notification.
			set { m_data = value;}
		}
		/// The singleton name for Proxy class
		public new static string NAME = "Proxy";

		/// The name of this proxy instance
		protected string m_proxyName;
		/// The Data object (model) of the proxy instance
		protected Object m_data;
	} // End proxy
} // End namespace
