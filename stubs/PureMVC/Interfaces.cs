// PureMVC replacement (not the original framework): the interfaces that src/PureMVC does not hold.
using System;
using System.Collections.Generic;

namespace PureMVC.Interfaces
{
	public interface INotification
	{
		string Name { get; }
		object Body { get; set; }
		string Type { get; set; }
	}

	public interface INotifier
	{
		void SendNotification(string notificationName);
		void SendNotification(string notificationName, object body);
		void SendNotification(string notificationName, object body, string type);
	}

	public interface IMediator
	{
		string MediatorName { get; }
		object ViewComponent { get; set; }
		IList<string> ListNotificationInterests();
		void HandleNotification(INotification notification);
		void OnRegister();
		void OnRemove();
	}

	/// <summary>
	/// Unlike PureMVC's IFacade, this one does not declare NotifyObservers; the stub's Facade has
	/// it only as its own public method.
	/// </summary>
	public interface IFacade : INotifier
	{
		void RegisterProxy(IProxy proxy);
		IProxy RetrieveProxy(string proxyName);
		IProxy RemoveProxy(string proxyName);
		bool HasProxy(string proxyName);
		void RegisterCommand(string notificationName, Type commandType);
		void RemoveCommand(string notificationName);
		bool HasCommand(string notificationName);
		void RegisterMediator(IMediator mediator);
		IMediator RetrieveMediator(string mediatorName);
		IMediator RemoveMediator(string mediatorName);
		bool HasMediator(string mediatorName);
	}
}
