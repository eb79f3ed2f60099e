using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.Models
{
    /// <summary>
    /// The parent model used to carry persistent business object state between foreground objects (UI) and background processors (SST).
    /// <para />
    /// Like the database data model, the base most mdoels will need conformance and serialization between foreground and background processes.
    /// <para />
    /// Besides data modesl, several other background models are defined including messengering and component managers.
    /// </summary>
	public class BaseBackgroundModel : BaseModel
	{
		#region Constructor

		/// <summary>
		/// Constructor called to create and initialize an instance of the CLASS.
		/// </summary>
		public BaseBackgroundModel()
		{
			// The trace runs before the virtual call below.
			Logger.Trace("[BaseBackgroundModel:BaseBackgroundModel]");
			// This is a virtual call from the base constructor. An override runs before the
			// derived constructor body, so fields that body assigns are not yet set while
			// subscribing.
			SubscribeToMessengerEvents();
		}


		/// <summary>
		/// Helper method called to subscribe the model to the shared Messenger helper's message type events that it is interested in handling.
		/// </summary>
		/// <returns>Boolean result</returns>
		protected virtual bool SubscribeToMessengerEvents()
		{
			// By default do nothing and return false
			bool bSuccess = false;
			// The base implementation subscribes to nothing and always reports false.
			Logger.Trace("[BaseBackgroundModel:SubscribeToMessengerEvents] bSuccess=" + bSuccess);
			return(bSuccess);
		}
		#endregion


	}
}
