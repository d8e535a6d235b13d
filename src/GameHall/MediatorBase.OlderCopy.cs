/*
 * Buffers PureMVC notifications for a subclass to handle later: Enqueue stores each non-null one
 * under a lock, and each HandleQueue call hands the oldest, if any, to HandleNotification.
 */
using System.Collections.Generic;

namespace GameHall
{
	/// <summary>
	/// MVC模式 中介者模式
	/// </summary>
	public partial class MediatorBase : PureMVC.Patterns.Mediator
	{
		/// <summary>
		/// Starts with no view component.
		/// </summary>
		public MediatorBase(string mediatorName)
			: base(mediatorName, null)
		{
		}

		protected Queue<PureMVC.Interfaces.INotification> msgQue = new Queue<PureMVC.Interfaces.INotification>();

		/// <summary>
		/// 视图组件等待打开
		/// </summary>
		public bool waiting = false;

		public override void OnRegister()
		{
			base.OnRegister();
		}

		public virtual void Init()
		{
		}

		public override void OnRemove()
		{
			base.OnRemove();
		}

		/// <summary>
		/// 将消息放进队列中
		/// </summary>
		/// <param name="msg"></param>
		protected void Enqueue(PureMVC.Interfaces.INotification msg)
		{

			if (msg != null)
			{
				lock (msgQue)
				{
					msgQue.Enqueue(msg);
				}
			}
		}

		/// <summary>
		/// 处理消息队列里的消息
		/// </summary>
		public virtual void HandleQueue()
		{
			if (msgQue.Count == 0)
			{
				return;
			}
			// Takes only one message per call, so a backlog drains over several calls.
			PureMVC.Interfaces.INotification msg = msgQue.Dequeue();
			HandleNotification(msg);
		}
	}
}
