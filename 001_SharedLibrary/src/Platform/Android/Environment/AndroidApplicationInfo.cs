/*
 * Holds descriptive strings about the running app. The label and version name come from the
 * package manager, while the short name, company names and host system are supplied by the caller.
 * The five-argument constructor chains to the one-argument one, so the package lookup always runs
 * first and the caller's values then replace the empty placeholders.
 */
using System;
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
	public class AndroidApplicationInfo : IPlatformApplicationInfo
	{
		// PROPERTIES ____________________________________________________________
		public string AppName		{ get; protected set; }
		public string AppShortName	{ get; protected set; }
		public string AppVersion	{ get; protected set; }

		public string CompanyName	{ get; protected set; }
		public string CompanyShortName	{ get; protected set; }

		public string HostSystem	{ get; protected set; }

		// INITIALIZATION ________________________________________________________
		public AndroidApplicationInfo(Context oContext)
		{
			// With a null context the package lookup is skipped, but the ForceString pass still
			// runs on both values.
			SetAppNameAndAppVersion(oContext);

			// These empty strings stay in place unless the five-argument constructor overwrites
			// them.
			AppShortName	= "";
			CompanyName		= "";
			CompanyShortName= "";
			HostSystem		= "";
		}

		public AndroidApplicationInfo(Context oContext,string sAppShortName,string sCompanyName,string sCompanyShortName,string sHostSystem) : this(oContext)
		{
			AppShortName	= sAppShortName.ForceString();
			CompanyName		= sCompanyName.ForceString();
			CompanyShortName= sCompanyShortName.ForceString();
			HostSystem		= sHostSystem.ForceString();
		}

		protected void SetAppNameAndAppVersion(Context oContext)
		{
			if (oContext != null)
			{
				// Flags 0 asks for the basic package record only. VersionName is the version
				// string from the manifest.
				PackageInfo oPackageInfo	= oContext.PackageManager.GetPackageInfo (oContext.PackageName, 0);
				AppName						= oContext.PackageManager.GetApplicationLabel(oPackageInfo.ApplicationInfo);
				AppVersion					= oPackageInfo.VersionName;
			}
			AppName							= AppName.ForceString();
			AppVersion						= AppVersion.ForceString();
		}

		public override string ToString()
		{
			return this.GetProperties ();
		}
	}
}
