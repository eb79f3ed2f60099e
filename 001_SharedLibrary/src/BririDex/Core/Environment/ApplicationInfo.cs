/*
 * Takes a snapshot of the application and company names, the version and the host system from the
 * platform's IPlatformApplicationInfo registration. It copies each value into a property whose
 * setter is protected. The container defaults to TinyIoCContainer.Current when none is passed.
 * Every property ends up non-null: null or empty platform values become empty strings. If
 * resolving or reading fails, all six are reset to empty and the exception is only traced.
 */
using System;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using TinyIoC;

namespace BririDex.Shared.Core.Environment
{
	public class ApplicationInfo : IPlatformApplicationInfo
	{
		public string AppName { get; protected set; }
		public string AppShortName { get; protected set; }
		public string AppVersion { get; protected set; }
		public string CompanyName { get; protected set; }
		public string CompanyShortName { get; protected set; }
		public string HostSystem { get; protected set; }
		public ApplicationInfo(TinyIoCContainer oContainer = null)
		{
			Logger.Trace("[ApplicationInfo:ApplicationInfo]");
			try
			{
				if (oContainer == null)
				{
					oContainer = TinyIoCContainer.Current;
				}
				IPlatformApplicationInfo oPlatformApplicationInfo = oContainer.Resolve<IPlatformApplicationInfo>();

				// Values are copied once here, so later changes in the platform registration are
				// not seen by this instance.
				this.AppName = string.IsNullOrEmpty(oPlatformApplicationInfo.AppName) ? "" : oPlatformApplicationInfo.AppName;
				this.AppShortName = string.IsNullOrEmpty(oPlatformApplicationInfo.AppShortName) ? "" : oPlatformApplicationInfo.AppShortName;
				this.AppVersion = string.IsNullOrEmpty(oPlatformApplicationInfo.AppVersion) ? "" : oPlatformApplicationInfo.AppVersion;
				this.CompanyName = string.IsNullOrEmpty(oPlatformApplicationInfo.CompanyName) ? "" : oPlatformApplicationInfo.CompanyName;
				this.CompanyShortName = string.IsNullOrEmpty(oPlatformApplicationInfo.CompanyShortName) ? "" : oPlatformApplicationInfo.CompanyShortName;
				this.HostSystem = string.IsNullOrEmpty(oPlatformApplicationInfo.HostSystem) ? "" : oPlatformApplicationInfo.HostSystem;
			}
			catch (Exception e)
			{
				Logger.Trace("[ApplicationInfo:ApplicationInfo] EXCEPTION E=" + e.ToString());
				AppName = "";
				AppShortName = "";
				AppVersion = "";
				CompanyName = "";
				CompanyShortName = "";
				HostSystem = "";
			}
		}

		/// <summary>
		/// The text form comes from the GetProperties extension in Core.Utilities.
		/// </summary>
		public override string ToString()
		{
			return this.GetProperties();
		}
	}
}
