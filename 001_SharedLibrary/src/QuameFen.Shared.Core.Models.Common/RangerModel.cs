using System.Threading.Tasks;
using BririDex.Shared.Core.Database.Outbox;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Database.Common.AppEvents;
using QuameFen.Shared.Core.Models.AppEvents;
using QuameFen.Shared.Core.Models.Outbox;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.Common
{
	/// <summary>
	/// The parent of the Ranger models: configuration values and app event logging shared by them.
	/// </summary>
	public class RangerModel : BaseModel
	{
		#region Constructor
		public RangerModel()
		{
		}
		#endregion

		#region (Protected) Methods

		/// <summary>
		/// Helper method called to read a value of the configuration store.
		/// </summary>
		protected async Task<T> GetConfigurationValue<T>(string sKey)
		{
			return (await TinyIoCContainer.Current.Resolve<ConfigurationDataModel>().Get<T>(sKey));
		}


		/// <summary>
		/// Helper method called to write a value of the configuration store.
		/// </summary>
		protected async Task<bool> SetConfigurationValue<T>(string sKey, T oValue)
		{
			return (await TinyIoCContainer.Current.Resolve<ConfigurationDataModel>().Set<T>(sKey, oValue));
		}


		/// <summary>
		/// Helper method called to record the delivery of an outbox message as an app event.
		/// </summary>
		/// <param name="oOutboxMessage">The message that was delivered.</param>
		/// <param name="oOutboxResult">The delivery result (may be null).</param>
		protected async Task LogAppEvent(OutboxMessage oOutboxMessage, OutboxResult oOutboxResult)
		{
			bool bSent = oOutboxResult?.Sent ?? false;
			string sType = oOutboxMessage?.MessageTypeName ?? "";
			sType = sType.Substring(sType.LastIndexOf('.') + 1);
			Logger.Trace("[RangerModel:LogAppEvent] sType=" + sType + " bSent=" + bSent);

			await new AppEventModel().Add("Outbox " + sType + (bSent ? " sent" : " failed"),
				"Request=" + oOutboxResult?.TransactionMetaData?.RequestJson + "\nResponse=" + oOutboxResult?.TransactionMetaData?.ResponseJson,
				AppEventCategoryType.Communication,
				bSent ? AppEventPriorityType.Verbose : AppEventPriorityType.Informative);
		}
		#endregion
	}
}
