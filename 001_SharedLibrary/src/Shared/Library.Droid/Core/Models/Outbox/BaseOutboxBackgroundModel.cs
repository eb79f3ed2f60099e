using System.Threading.Tasks;
using BririDex.Shared.Core.Database.Outbox;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.Models.Outbox
{
	/// <summary>
	/// The parent background model of an application's outbox: it owns the persistent outbox task and its data model.
	/// </summary>
	public class BaseOutboxBackgroundModel : BaseBackgroundModel
	{
		#region Protected Members

		/// <summary>
		/// The background task that stores and delivers the outbox messages.
		/// </summary>
		protected BaseOutboxTask m_oOutboxTask = new BaseOutboxTask(new BaseOutboxDataModel());
		#endregion

		#region Constructor

		/// <summary>
		/// Constructor called to create an instance of the CLASS.
		/// </summary>
		public BaseOutboxBackgroundModel()
		{
			Logger.Trace("[BaseOutboxBackgroundModel:BaseOutboxBackgroundModel]");
		}
		#endregion

		#region (Public) Methods

		/// <summary>
		/// Helper method called to start delivering queued messages.
		/// </summary>
		/// <returns>A boolean value indicating whether the task was started (true) or not (false).</returns>
		public bool Start()
		{
			Logger.Trace("[BaseOutboxBackgroundModel:Start]");
			// The outbox task is built with this instance, so Start needs no setup first; the
			// task's result is returned unchanged.
			return (m_oOutboxTask.Start());
		}


		/// <summary>
		/// Helper method called to stop delivering queued messages.
		/// </summary>
		/// <returns>A boolean value indicating whether the task was stopped (true) or not (false).</returns>
		public bool PleaseStop()
		{
			Logger.Trace("[BaseOutboxBackgroundModel:PleaseStop]");
			// This class keeps no started or stopped state of its own, so what a second call or an
			// out-of-order call does is left to the task.
			return (m_oOutboxTask.PleaseStop());
		}


		/// <summary>
		/// Helper method called to queue a message, with an optional context, for delivery by the sender registered for its type.
		/// </summary>
		/// <param name="message">A message model.</param>
		/// <param name="context">An optional context model.</param>
		/// <param name="ePriority">The priority of the message.</param>
		/// <returns>A boolean value indicating whether the message was queued (true) or not (false).</returns>
		public bool Add(object message, object context, OutboxMessagePriority ePriority = OutboxMessagePriority.Normal)
		{
			Logger.Trace("[BaseOutboxBackgroundModel:Add]");
			// Priority defaults to Normal; the message and context go to the task as given, so any
			// checking of them happens there.
			return (m_oOutboxTask.Add(message, context, ePriority));
		}


		/// <summary>
		/// Helper method called to get the number of messages pending delivery.
		/// </summary>
		/// <returns>The number of pending messages.</returns>
		public async Task<int> GetPendingCount()
		{
			// The count is read from the task on each call and never cached here.
			return (await m_oOutboxTask.GetPendingCount());
		}
		#endregion
	}
}
