/*
 * Background task that plays a notification repeatedly at a fixed interval. It is built on
 * BaseBackgroundTask<int> and exposed through IAudibleAlertTask, which BaseAlertManager uses to
 * start and stop it. When the base task runs PerformTask, PerformTask calls PlayNotification. Here
 * PlayNotification, Vibrate and Audible only trace and return false. They are virtual so a
 * subclass can supply real sound or vibration.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Settings;
using BririDex.Shared.Core.Threading;
using System;
using System.Threading.Tasks;
using TinyIoC;

namespace BririDex.Shared.Core.UI.Alert
{
	public class BaseAudibleAlertTask : BaseBackgroundTask<int>, IAudibleAlertTask
	{
		public BaseAudibleAlertTask(int iInterval = 15) : base("BaseAudibleAlertTask")
		{
			Logger.Trace("[BaseAudibleAlertTask:BaseAudibleAlertTask]");
			// The interval in seconds becomes milliseconds for DelayInterval, so the default of 15
			// gives 15000.
			DelayInterval = (long) TimeSpan.FromSeconds((double)iInterval).TotalMilliseconds;
			DelayParameter = 0;
		}

		#region IAudibleAlertTask Members
		/// <summary>
		/// These methods use new to hide the base Start rather than override it. Only calls made
		/// through this type or IAudibleAlertTask reach them. This overload asks for immediate
		/// delay expiration.
		/// </summary>
		public new bool Start()
		{
			return Start(true);
		}

		public new bool Start(bool bImmediateDelayExpiration)
		{

			Logger.Trace("[BaseAudibleAlertTask:Start]");
			base.Start(bImmediateDelayExpiration);
			return true;
		}

		public new bool PleaseStop()
		{
			Logger.Trace("[BaseAudibleAlertTask:PleaseStop]");
			return base.PleaseStop();
		}
		#endregion IAudibleAlertTask Members
		#region BaseBackgroundTask<int> Members
		protected override async Task<bool> PerformTask(int oNewMessage, bool bQueueEmpty)
		{
			bool bSuccess = false;

			// Exceptions from PlayNotification are traced and swallowed here, so they do not reach
			// the base task.
			Logger.Trace("[BaseAudibleAlertTask:PerformTask] bQueueEmpty=" + bQueueEmpty.ToString());
			try
			{
					PlayNotification();
			}
			catch (Exception e)
			{
				Logger.Trace("[BaseAudibleAlertTask:PerformTask] EXCEPTION E=" + e.ToString());
			}
			Logger.Trace("[BaseAudibleAlertTask:PerformTask] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}

		#endregion BaseBackgroundTask<int> Members
		protected virtual bool PlayNotification()
		{
			bool bSuccess = false;
			Logger.Trace("[BaseAudibleAlertTask:PlayNotification] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}

		protected virtual bool Vibrate(long lMilliseconds)
		{
			bool bSuccess = false;
			Logger.Trace("[BaseAudibleAlertTask:Vibrate] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}

		protected virtual bool Audible()
		{
			bool bSuccess = false;
			Logger.Trace("[BaseAudibleAlertTask:Audible] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}
	}
}
