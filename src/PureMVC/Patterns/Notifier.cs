using System;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    /// <summary>
    /// An ActionScript3 version of Cairngorm's <code>Notifier</code>pattern.
    /// </summary>
    /// <remarks>
    /// behavior into the base <code>Notifier</code> class.
    /// <P>
    /// This version of the <code>Notifier</code> base class
    /// is meant to be subclassed and accessed via Facade.</P>
    /// 
    /// <P>
    /// Your subclass will have access to the <code>SendNotification</code> method,
    /// which it can use to broadcast the given <code>INotification</code> to all Commands
    /// in your application.</P>
    /// </remarks>
    public class Notifier : INotifier
    {

        /// <summary>
        /// Send an INotification
        /// </summary>
        /// <param name="notificationName">the name of the <code>INotification</code> to send</param>
        public virtual void SendNotification(string notificationName)
        {
            // Each overload passes its arguments straight to the shared facade.
            m_facade.SendNotification(notificationName);
        }

        /// <summary>
        /// Send an INotification
        /// </summary>
        /// <param name="notificationName">the name of the <code>INotification</code> to send</param>
        /// <param name="body">the body of the notification</param>
        public virtual void SendNotification(string notificationName, Object body)
        {
            m_facade.SendNotification(notificationName, body);
        }

        /// <summary>
        /// Send an INotification
        /// </summary>
        /// <param name="notificationName">the name of the <code>INotification</code> to send</param>
        /// <param name="body">the body of the notification</param>
        /// <param name="type">the type of the notification</param>
        public virtual void SendNotification(string notificationName, Object body, string type)
        {
            m_facade.SendNotification(notificationName, body, type);
        }

        /// <summary>
        /// Gives subclasses the same facade instance that SendNotification uses.
        /// </summary>
        protected IFacade Facade {
            get{return m_facade;}
        }

        /// <summary>
        /// Taken from Facade.Instance when the object is built, so every notifier sends through the
        /// same facade.
        /// </summary>
        private readonly IFacade m_facade = PureMVC.Patterns.Facade.Instance;
    }
}
