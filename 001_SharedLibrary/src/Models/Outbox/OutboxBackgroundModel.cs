/*
 * Ties the outbox background model to session events: subscribing to the messenger registers one
 * handler that calls Start on login and another that calls PleaseStop on logout.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Messenger;
using BririDex.Shared.Core.Models.Outbox;
using QuameFen.Shared.Core.Messenger;

namespace QuameFen.Shared.Core.Models.Outbox
{
	public class OutboxBackgroundModel : BaseOutboxBackgroundModel
	{
		#region Constructors
		public OutboxBackgroundModel()
		{
			Logger.Trace("[OutboxBackgroundModel:OutboxBackgroundModel]");
		}
		#endregion

		#region Event Subscriptions
		protected override bool SubscribeToMessengerEvents()
		{
			bool bSuccess = false;

			// The second lambda is a filter, so this handler runs only for login messages.
			BaseMessage.Subscribe<SessionEventMessage>(async (d) =>
			{
				Logger.Trace("[OutboxBackgroundModel:SubscribeToMessengerEvents] Session Login Received!");
				Start();
			}, (f) => (f.SessionEvent == SessionEvent.Login));

			BaseMessage.Subscribe<SessionEventMessage>(async (d) =>
			{
				Logger.Trace("[OutboxBackgroundModel:SubscribeToMessengerEvents] Session Logout Received!");
				PleaseStop();
			}, (f) => (f.SessionEvent == SessionEvent.Logout));

			// Reported true whenever both Subscribe calls return without throwing.
			bSuccess = true;

			Logger.Trace("[OutboxBackgroundModel:SubscribeToMessengerEvents] bSuccess=" + bSuccess.ToString());

			return bSuccess;
		}
		#endregion
	}
}
