/*
 * Reports the platform name, OS release, manufacturer and model straight from the Android build
 * constants, and looks up a device IPv4 address by walking the Java network interfaces. The
 * constructor ignores its context, so nothing is cached and every property read queries the build
 * values again.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;

using Android.Content;
using Android.Content.PM;
using Android.Net;
using Java.Net;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Droid.Environment
{
	public class AndroidSystemInfo : IPlatformSystemInfo
	{
		// PROPERTIES ____________________________________________________________
		public string Name				{ get { return "Android"; } }

		public string Version			{ get { return Android.OS.Build.VERSION.Release; } }

		public string HardwareMake		{ get	{ return Android.OS.Build.Manufacturer; } }
		public string HardwareModel		{ get	{ return Android.OS.Build.Model; } }

		// INITIALIZATION ________________________________________________________
		public AndroidSystemInfo(Context Context)
		{
		}


		// METHODS _______________________________________________________________
		public string GetIPAddress(string sDefault)
		{
			// sDefault is returned unchanged when no address qualifies or when the enumeration
			// throws.
			string sIPAddress			= sDefault;
			bool bFound					= false;
			Logger.Trace("[AndroidSystemInfo:GetIPAddressGeneric] sDefault=" + sDefault.ForceString());

			try
			{
				Java.Util.IEnumeration oNetworkInterfaces = Java.Net.NetworkInterface.NetworkInterfaces;
				if (oNetworkInterfaces != null)
				{
					// bFound ends both loops at the first match, so the result is the first
					// non-loopback IPv4 address in enumeration order. For example, loopback "lo"
					// is skipped, and a Wi-Fi interface listing an IPv6 link-local address before
					// an IPv4 one yields the IPv4 one.
					while (oNetworkInterfaces.HasMoreElements && !bFound)
					{
						Java.Net.NetworkInterface oNetworkInterface = (Java.Net.NetworkInterface)oNetworkInterfaces.NextElement();
						if (oNetworkInterface != null)
						{
							Logger.Trace("[AndroidSystemInfo:GetIPAddress] oNetworkInterface=" + oNetworkInterface.ToString());
							Java.Util.IEnumeration oAddrs = oNetworkInterface.InetAddresses;
							if (oAddrs != null)
							{
								while (oAddrs.HasMoreElements && !bFound)
								{
									Java.Net.InetAddress oAddress = (Java.Net.InetAddress)oAddrs.NextElement();
									if (oAddress != null)
									{
										Logger.Trace("[AndroidSystemInfo:GetIPAddress] oAddress=" + oAddress.ToString());
										// Java's loopback test runs first; the parsed .NET address
										// is checked again below.
										if (!oAddress.IsLoopbackAddress)
										{
											// Upper-casing only changes the hex letters in IPv6
											// text, and IPv4 dotted text is unaffected.
											string		sAddress		= oAddress.HostAddress.ToUpper();
											Logger.Trace("[AndroidSystemInfo:GetIPAddress] sAddress=" + sAddress);
											IPAddress	oIPAddress		= null;
											if (IPAddress.TryParse (sAddress, out oIPAddress))
											{
												if (oIPAddress != null)
												{
													Logger.Trace("[AndroidSystemInfo:GetIPAddress] oIPAddress=" + oIPAddress.ToString());
													
													// IPAddress.Loopback is the IPv4 loopback, so this
													// catches an IPv4 loopback that slipped past the
													// Java test.
													if (oIPAddress.Equals(IPAddress.Loopback) == false)
													{
														if (oIPAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
														{
															Logger.Trace("[AndroidSystemInfo:GetIPAddress] --> V4 sAddress=" + oIPAddress.ToString());
															sIPAddress = oIPAddress.ToString();
															bFound		= true;
														}
														else if (oIPAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
														{
															Logger.Trace("[AndroidSystemInfo:GetIPAddress] --> V6 sAddress=" + oIPAddress.ToString());
														}
													}
													else
													{
														Logger.Trace("[AndroidSystemInfo:GetIPAddress] .NET LOOPBACK!");	
													}

												}
											}
										}
										else
										{
											Logger.Trace("[AndroidSystemInfo:GetIPAddress] JAVA LOOPBACK!");
										}

									}
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Logger.Trace("[AndroidSystemInfo:GetIPAddress] EXCEPTION E=" + e.ToString());
			}

			Logger.Trace("[AndroidSystemInfo:GetIPAddress] sIPAddress=" + sIPAddress.ForceString());

			return sIPAddress;
		}

		public override string ToString()
		{
			return this.GetProperties ();
		}
	}
}
