/*
 * Buffers a mediator's notifications while its view loads, and covers the UI with a mask and
 * loading indicator keyed by MediatorName + "loading". OnRegister resets the flag and queue, Init
 * locks the mask and sets isLoading, and Enqueue stores notifications only while loading.
 * LoadFinish clears the flag and replays the queue through SendNotification one entry at a time,
 * then unlocks.
 */
using System;
using System.Collections.Generic;

using PureMVC.Patterns;
using PureMVC.Interfaces;

namespace GameHall {
	public partial class MediatorBase : Mediator {

		protected Queue<INotification> notificationQueue = null;

		protected bool isLoading = false;

		public MediatorBase(string name) : base(name) { }

		public event System.Action<string> loadFinishWithName;

		public bool isActive {
			// True when there is no view component.
			get { return m_viewComponent == null ? true : false; }
		}

		protected bool waiting {
			// True while there is no view or while isLoading is set.
			get { return m_viewComponent != null && isLoading == false ? false : true; }
		}

		public override void OnRegister() {

			base.OnRegister();

			this.isLoading = false;
			this.notificationQueue = new Queue<INotification>();
		}

		/// <summary>
		/// 将缓存的消息发送出去
		/// </summary>
		private void Call() {

			// Replays the queue by recursion, one level per entry. When the queue is empty, it
			// removes the mask and indicator under the same key Init used.
			if ( notificationQueue.Count > 0 ) {

				INotification Notification = notificationQueue.Peek();
				Call( Notification );

			} else {

				UIMask.Instance.UnLock( MediatorName + "loading" );
				UILoading.Instance.Hide( MediatorName + "loading" );
			}
		}

		/// <summary>
		/// 将缓存的消息发送出去
		/// </summary>
		private void Call(INotification notification) {

			SendNotification( notification.Name, notification.Body, notification.Type );
		
			// The notification stays at the head while it is re-sent and is dequeued only
			// afterwards.
			notificationQueue.Dequeue();

			Call();
		}

		public virtual void Init() {

			UIMask.Instance.Lock( MediatorName + "loading" , 99 );
			UILoading.Instance.Show( MediatorName + "loading" );
			this.isLoading = true;
		}

		protected virtual void LoadFinish() {
			// A finished load replays the queue. A finish with no pending load still removes the
			// mask and indicator.
			if ( isLoading == true ) {

				this.isLoading = false;
				Call();

			} else {

				UIMask.Instance.UnLock( MediatorName + "loading" );
				UILoading.Instance.Hide( MediatorName + "loading" );
			}

			if ( loadFinishWithName != null ) {
				loadFinishWithName( MediatorName );
			}
		}

		/// <summary>
		/// 将NOTIFICATION 缓存到队列
		/// </summary>
		/// <param name="notification"></param>
		protected void Enqueue(INotification notification) {

			if ( this.isLoading == true ) {

				// A notification that is already the only queued item is not added again.
				if ( notificationQueue.Count == 1 && notificationQueue.Peek() == notification) {
					return;
				}

				this.notificationQueue.Enqueue( notification );

			}
		}
	}
}
