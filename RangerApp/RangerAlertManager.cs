using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.Alert;
using BririDex.Shared.Droid.App;
using BririDex.Shared.Droid.UI.Alert;

using QuameFen.Shared.Core.Models.AppAlerts;
using QuameFen.Shared.Core.UI.Alert;

namespace QuameFen.Ranger
{
	/// <summary>
	/// The app's alerts: each one shown (push, geofences, uploads...) is also kept by AppAlertModel for the App Alerts screen.
	/// </summary>
	public class RangerAlertManager : AndroidAlertManager<RangerAlertType>
	{
		public override async Task<bool> ShowAlert(BaseApplication oApplication, Android.App.Activity oActivity, string sTitle, string sMessage, RangerAlertType eNavigation, AlertPriority ePriority, bool bAudible)
		{
			bool bKept = await new AppAlertModel().Add(sTitle, sMessage);
			Logger.Trace("[RangerAlertManager:ShowAlert] bKept=" + bKept);

			return await base.ShowAlert(oApplication, oActivity, sTitle, sMessage, eNavigation, ePriority, bAudible);
		}
	}
}
