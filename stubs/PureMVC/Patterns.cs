// PureMVC replacement (not the original framework): Facade, Mediator and Notification beside src/PureMVC.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	public class Notification : INotification
	{
		public Notification(string name, object body = null, string type = null)
		{
			Name = name;
			Body = body;
			Type = type;
		}

		public string Name { get; private set; }
		public object Body { get; set; }
		public string Type { get; set; }

		/// <summary>
		/// Gives one line without the body, unlike PureMVC's ToString, which also lists the body.
		/// </summary>
		public override string ToString()
		{
			return "Notification " + Name + " (" + Type + ")";
		}
	}

	public class Mediator : Notifier, IMediator
	{
		public const string NAME = "Mediator";

		public Mediator() : this(NAME, null) { }

		public Mediator(string mediatorName) : this(mediatorName, null) { }

		public Mediator(string mediatorName, object viewComponent)
		{
			m_mediatorName = mediatorName ?? NAME;
			m_viewComponent = viewComponent;
		}

		public virtual string MediatorName { get { return m_mediatorName; } }

		public virtual object ViewComponent
		{
			get { return m_viewComponent; }
			set { m_viewComponent = value; }
		}

		public virtual IList<string> ListNotificationInterests()
		{
			return new List<string>();
		}

		public virtual void HandleNotification(INotification notification) { }

		public virtual void OnRegister() { }

		public virtual void OnRemove() { }

		protected string m_mediatorName;
		protected object m_viewComponent;
	}

	/// The single facade: keeps the proxies, the command types and the mediators, and sends each
	/// notification to the command registered under its name and to every mediator that lists it.
	public class Facade : IFacade
	{
		protected static volatile IFacade m_instance;
		protected static readonly object m_staticSyncRoot = new object();

		readonly Dictionary<string, IProxy> proxies = new Dictionary<string, IProxy>();
		readonly Dictionary<string, Type> commands = new Dictionary<string, Type>();
		readonly Dictionary<string, IMediator> mediators = new Dictionary<string, IMediator>();
		readonly Dictionary<string, List<IMediator>> observers = new Dictionary<string, List<IMediator>>();

		protected Facade()
		{
			if (m_instance == null) m_instance = this;
			InitializeFacade();
		}

		public static IFacade Instance
		{
			get
			{
				if (m_instance == null)
				{
					lock (m_staticSyncRoot)
					{
						if (m_instance == null) new Facade();
					}
				}
				return m_instance;
			}
		}

		/// <summary>
		/// The Initialize methods are empty hooks here, and this facade keeps proxies, commands and
		/// mediators in its own dictionaries, where PureMVC's Facade fills them with the Model,
		/// Controller and View singletons.
		/// </summary>
		protected virtual void InitializeFacade()
		{
			InitializeModel();
			InitializeController();
			InitializeView();
		}

		protected virtual void InitializeModel() { }
		protected virtual void InitializeController() { }
		protected virtual void InitializeView() { }

		public virtual void RegisterProxy(IProxy proxy)
		{
			proxies[proxy.ProxyName] = proxy;
			proxy.OnRegister();
		}

		public virtual IProxy RetrieveProxy(string proxyName)
		{
			IProxy proxy;
			return proxyName != null && proxies.TryGetValue(proxyName, out proxy) ? proxy : null;
		}

		public virtual IProxy RemoveProxy(string proxyName)
		{
			IProxy proxy = RetrieveProxy(proxyName);
			if (proxy != null)
			{
				proxies.Remove(proxyName);
				proxy.OnRemove();
			}
			return proxy;
		}

		public virtual bool HasProxy(string proxyName)
		{
			return proxies.ContainsKey(proxyName);
		}

		public virtual void RegisterCommand(string notificationName, Type commandType)
		{
			commands[notificationName] = commandType;
		}

		public virtual void RemoveCommand(string notificationName)
		{
			commands.Remove(notificationName);
		}

		public virtual bool HasCommand(string notificationName)
		{
			return commands.ContainsKey(notificationName);
		}

		public virtual void RegisterMediator(IMediator mediator)
		{
			if (mediators.ContainsKey(mediator.MediatorName)) return;
			mediators[mediator.MediatorName] = mediator;
			foreach (string interest in mediator.ListNotificationInterests())
			{
				List<IMediator> list;
				if (!observers.TryGetValue(interest, out list)) observers[interest] = list = new List<IMediator>();
				list.Add(mediator);
			}
			mediator.OnRegister();
		}

		public virtual IMediator RetrieveMediator(string mediatorName)
		{
			IMediator mediator;
			return mediatorName != null && mediators.TryGetValue(mediatorName, out mediator) ? mediator : null;
		}

		public virtual IMediator RemoveMediator(string mediatorName)
		{
			IMediator mediator = RetrieveMediator(mediatorName);
			if (mediator != null)
			{
				mediators.Remove(mediatorName);
				foreach (List<IMediator> list in observers.Values) list.Remove(mediator);
				mediator.OnRemove();
			}
			return mediator;
		}

		public virtual bool HasMediator(string mediatorName)
		{
			return mediators.ContainsKey(mediatorName);
		}

		/// <summary>
		/// A registered command always runs before any mediator here, while PureMVC notifies a
		/// notification's observers, its command among them, in the order they registered.
		/// </summary>
		public virtual void NotifyObservers(INotification notification)
		{
			Type commandType;
			if (commands.TryGetValue(notification.Name, out commandType))
			{
				((ICommand)Activator.CreateInstance(commandType)).Execute(notification);
			}
			List<IMediator> list;
			if (observers.TryGetValue(notification.Name, out list))
			{
				foreach (IMediator mediator in list.ToArray()) mediator.HandleNotification(notification);
			}
		}

		public virtual void SendNotification(string notificationName)
		{
			NotifyObservers(new Notification(notificationName));
		}

		public virtual void SendNotification(string notificationName, object body)
		{
			NotifyObservers(new Notification(notificationName, body));
		}

		public virtual void SendNotification(string notificationName, object body, string type)
		{
			NotifyObservers(new Notification(notificationName, body, type));
		}
	}
}
