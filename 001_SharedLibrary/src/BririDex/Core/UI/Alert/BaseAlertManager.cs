/*
 * Base for alert managers. It decides whether an alert is important enough under the user's
 * notification-level setting, and it starts or stops a repeating audible alert task resolved from
 * TinyIoC. The task is resolved on the first StartAudible and kept in m_IAudibleAlertTask, so
 * StopAudible only has something to stop after a start.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Settings;
using System.Text;
using TinyIoC;

namespace BririDex.Shared.Core.UI.Alert
{
	public class BaseAlertManager
	{
		public const string PREF_MISC_NOTIFICATION_LEVEL = "pref_misc_notification_level";
		protected IAudibleAlertTask m_IAudibleAlertTask { get; set; }
		public BaseAlertManager()
		{
		}

		protected virtual bool AlertPriorityMeetsUserThreshold(AlertPriority eAlertPriority)
		{
			bool bMeetsThreshold = false;
			SettingsManager oSettingsManager = new SettingsManager();
			string sUserAlertPriority=oSettingsManager.GetString(PREF_MISC_NOTIFICATION_LEVEL);
			// The setting is read as a string, and a missing or unparsable value falls back to
			// level 3.
			int iUserAlertPriority = 3;
			if (!int.TryParse(sUserAlertPriority, out iUserAlertPriority))
			{
				iUserAlertPriority = 3;
			}
			AlertPriority eUserPriority = (AlertPriority)iUserAlertPriority;
			// The comparison uses the enum's integer values. Example: a setting of "2" lets an
			// alert of value 2 or higher through and suppresses one of value 1.
			bMeetsThreshold = ((int)eAlertPriority) >= ((int)eUserPriority);
			Logger.Trace("[BaseAlertManager:AlertPriorityMeetsUserThreshold] bMeetsThreadhold=" + bMeetsThreshold + ", eAlertPriority=" + eAlertPriority + ", eUserPriority=" + eUserPriority);
			return bMeetsThreshold;
		}

		protected bool StartAudible(int iAlertInterval = 15)
		{
			bool bSuccess = false;
			Logger.Trace("[BaseAlertManager:StartAudible]");
			if (m_IAudibleAlertTask == null)
			{
				m_IAudibleAlertTask = TinyIoCContainer.Current.Resolve<IAudibleAlertTask>();
			}
			if (m_IAudibleAlertTask!=null)
			{
				m_IAudibleAlertTask.Start();
				bSuccess = true;
			}
			Logger.Trace("[BaseAlertManager:StartAudible] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}

		protected bool StopAudible()
		{
			bool bSuccess = false;
			Logger.Trace("[BaseAlertManager:StopAudible]");
			if (m_IAudibleAlertTask != null)
			{
				m_IAudibleAlertTask.PleaseStop();
				bSuccess = true;
			}
			Logger.Trace("[BaseAlertManager:StopAudible] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}
	}
}
