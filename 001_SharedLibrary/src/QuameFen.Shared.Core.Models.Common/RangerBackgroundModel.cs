using System.Threading.Tasks;
using BririDex.Shared.Core.Models;
using QuameFen.Shared.Core.Database;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.Common
{
	/// <summary>
	/// The parent of the Ranger background models (push, Dropbox, geolocation).
	/// </summary>
	public class RangerBackgroundModel : BaseBackgroundModel
	{
		#region (Protected) Methods

		/// <summary>
		/// Helper method called to read a value of the configuration store.
		/// </summary>
		protected async Task<T> GetConfigurationValue<T>(string sKey)
		{
			return (await TinyIoCContainer.Current.Resolve<ConfigurationDataModel>().Get<T>(sKey));
		}
		#endregion
	}
}
