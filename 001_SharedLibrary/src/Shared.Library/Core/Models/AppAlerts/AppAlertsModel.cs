/*
 * Stores and reads app alerts through an AppAlertDataModel that is fetched from the TinyIoC
 * container on each call. Add saves a title and message stamped with local time, then asks the
 * data model to truncate and only logs the count. GetAppAlerts returns what QueryAll(true) yields,
 * or null when no data model is resolved.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Database.Common.AppAlerts;
using QuameFen.Shared.Core.Models.Common;
using System;
using System.Linq;
using System.Threading.Tasks;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.AppAlerts
{
	///////////////////////////////////////////////////////////////////////////
	public class AppAlertModel : RangerModel
	{
		public AppAlertModel()
		{
			Logger.Trace("[AppAlertModel:AppAlertModel]");
		}

		public async Task<bool> Add(String sTitle, String sMessage)
		{
			Boolean bSuccess = false;

			Logger.Trace("[AppAlertModel:Add]");

			AppAlertDataModel oAppAlertDataModel = TinyIoCContainer.Current.Resolve<AppAlertDataModel>();
			if (oAppAlertDataModel != null)
			{
				// Truncate runs after the insert even when bSuccess is false, so any new alert is
				// already stored when truncation happens.
				bSuccess = await oAppAlertDataModel.InsertAppAlert(sTitle, sMessage, DateTime.Now);

				int iTruncated = await oAppAlertDataModel.Truncate();
				Logger.Trace("[AppAlertModel:Add] iTruncated=" + iTruncated.ToString());
			}

			Logger.Trace("[AppAlertModel:Add] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}

		public async Task<System.Collections.Generic.List<AppAlert>> GetAppAlerts()
		{
			Logger.Trace("[AppAlertModel:GetAppAlerts]");

			System.Collections.Generic.List<AppAlert> oAppAlerts = null;

			AppAlertDataModel oAppAlertModel = TinyIoCContainer.Current.Resolve<AppAlertDataModel>();
			if (oAppAlertModel != null)
			{
				oAppAlerts = await oAppAlertModel.QueryAll(true);
			}

			// Each alert's ToString is followed by ", ", so two alerts A and B log as "A, B, ".
			Logger.Trace("[AppAlertModel:GetAppAlerts] GetAppAlerts=" + (oAppAlerts != null ? String.Concat(oAppAlerts.Select(o => o.ToString() + ", ")) : "NULL!!!"));
			return oAppAlerts;
		}
	}
}
