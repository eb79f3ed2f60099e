/*
 * Takes a snapshot of the system name and version and the hardware make and model from the
 * platform's IPlatformSystemInfo registration, turning null or empty values into empty strings.
 * The chosen container is kept so that GetIPAddress can resolve the platform implementation again
 * on each call. Exceptions in the constructor and in GetIPAddress are traced rather than thrown.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using System;
using System.Net.Sockets;
using TinyIoC;

namespace BririDex.Shared.Core.Environment
{
	public class SystemInfo : IPlatformSystemInfo
	{
		public const string DEFAULT_IP_ADDRESS = "0.0.0.0";
		public string Name { get; protected set; }
		public string Version { get; protected set; }
		public string HardwareMake { get; protected set; }
		public string HardwareModel { get; protected set; }
		protected TinyIoCContainer Container { get; set; }
		public SystemInfo(TinyIoCContainer oContainer = null)
		{
			Logger.Trace("[SystemInfo:SystemInfo]");
			try
			{
				if (oContainer == null)
				{
					oContainer = TinyIoCContainer.Current;
				}
				Container = oContainer;
				IPlatformSystemInfo oPlatformSystemInfo = Container.Resolve<IPlatformSystemInfo>();
				this.Name = string.IsNullOrEmpty(oPlatformSystemInfo.Name) ? "" : oPlatformSystemInfo.Name;
				this.Version = string.IsNullOrEmpty(oPlatformSystemInfo.Version) ? "" : oPlatformSystemInfo.Version;
				this.HardwareMake = string.IsNullOrEmpty(oPlatformSystemInfo.HardwareMake) ? "" : oPlatformSystemInfo.HardwareMake;
				this.HardwareModel = string.IsNullOrEmpty(oPlatformSystemInfo.HardwareModel) ? "" : oPlatformSystemInfo.HardwareModel;
			}
			catch (Exception e)
			{
				// Properties not yet assigned when the exception occurred keep their null default.
				Logger.Trace("[SystemInfo:SystemInfo] EXCEPTION E=" + e.ToString());
			}
		}

		public string GetIPAddress(string sDefault = DEFAULT_IP_ADDRESS)
		{
			string sIPAddress = sDefault;
			Logger.Trace("[SystemInfo:GetIPAddress]");
			try
			{
				sIPAddress = Container.Resolve<IPlatformSystemInfo>().GetIPAddress(sIPAddress);
			}
			catch (Exception e)
			{
				Logger.Trace("[SystemInfo:GetIPAddress] EXCEPTION E=" + e.ToString());
			}
			Logger.Trace("[SystemInfo:sIPAddress]sIPAddress=" + sIPAddress.ForceString());
			return sIPAddress;
		}

		public override string ToString()
		{
			return this.GetProperties();
		}
	}
}
