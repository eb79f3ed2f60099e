/*
 * Opens a map view or turn-by-turn navigation by sending Android VIEW intents from the application
 * context. The ShowMap overloads build a geo: URI, one from coordinates and one from an address
 * search. The ShowNavigation overloads build a google.navigation: URI and pass it to
 * LaunchGoogleNavigation. Each public method returns true once StartActivity returns, or false
 * after logging a caught exception.
 */
using System;
using Android.Content;
using Android.Net;

using BririDex.Shared.Core.DeviceServices;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.DeviceServices
{
	public class AndroidMap : IPlatformMap
	{
		/// <summary>
		/// Holds no state, so instances can be created freely.
		/// </summary>
		public AndroidMap ()
		{
			Logger.Trace("[AndroidMap:AndroidMap]");

		}

		public bool ShowMap(string sLatitude,string sLongitude)
		{
			bool bSuccess	= false;

			// http://developer.android.com/guide/components/intents-common.html#Maps
			// geo:latitude,longitude
			// geo:latitude,longitude?q=latitude,longitude(label)
			// geo:latitude,longitude?z=zoom

			try
			{
				// The coordinates are inserted exactly as passed, e.g. "40.7" and "-74.0" give
				// geo:40.7,-74.0.
				Android.Net.Uri uri = Android.Net.Uri.Parse(string.Format("geo:{0},{1}", sLatitude, sLongitude));
				Intent oMapLocation = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
				// StartActivity is called on the application context rather than an activity,
				// which Android only allows when NewTask is set.
				oMapLocation.SetFlags(ActivityFlags.NewTask);
				Android.App.Application.Context.StartActivity(oMapLocation);
				bSuccess= true;
			}
			catch (Exception e)
			{
				Logger.Trace("[AndroidMap:ShowMap:1] EXEPTION E=" + e.ToString());
			}

			Logger.Trace ("[AndroidMap:ShowMap:1] bSuccess=" + bSuccess);
			return bSuccess;
		}

		public bool ShowMap(string sStreet,string sCity,string sState,string sZIP)
		{
			bool		bSuccess	= false;

			// http://developer.android.com/guide/components/intents-common.html#Maps
			// geo:0,0?q=latitude,longitude(label)
			// geo:0,0?q=business+near+city

			try
			{
				// For example, "1 Main St", "Springfield", "IL" and "62701" become "1 Main St,
				// Springfield, IL 62701".
				string		sLocation	= string.Format("{0}, {1}, {2} {3}",
																sStreet.ForceString().Trim(),
																sCity.ForceString().Trim(),
																sState.ForceString().Trim(),
																sZIP.ForceString().Trim());
				// The 0,0 center with a q= query makes the map app search for the address;
				// escaping keeps its spaces and commas inside the single q value.
				Android.Net.Uri uri = Android.Net.Uri.Parse(string.Format("geo:0,0?q={0}",System.Uri.EscapeDataString(sLocation)));
				Intent oMapLocation = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
				oMapLocation.SetFlags(ActivityFlags.NewTask);
				Android.App.Application.Context.StartActivity(oMapLocation);
				bSuccess= true;

			}
			catch (Exception e)
			{
				Logger.Trace("[AndroidMap:ShowMap:2] EXEPTION E=" + e.ToString());
			}

			Logger.Trace ("[AndroidMap:ShowMap:2] bSuccess=" + bSuccess);
			return bSuccess;
		}

		public bool ShowNavigation(string sLatitude,string sLongitude)
		{
			Logger.Trace("[AndroidMap:ShowNavigation:1]");
			return LaunchGoogleNavigation(string.Format("google.navigation:q={0},{1}", sLatitude, sLongitude));
		}

		public bool ShowNavigation(string sStreet,string sCity,string sState,string sZIP)
		{
			Logger.Trace("[AndroidMap:ShowNavigation:1]");
			// Each part is escaped on its own, so a part's own spaces or commas cannot split the
			// query; a comma follows the street and "+" joins the rest.
			return LaunchGoogleNavigation(string.Format("google.navigation:q={0},{1}+{2}+{3}",
																System.Uri.EscapeDataString(sStreet.ForceString()),
																System.Uri.EscapeDataString(sCity.ForceString()),
																System.Uri.EscapeDataString(sState.ForceString()),
																System.Uri.EscapeDataString(sZIP.ForceString())));
		}

		protected bool LaunchGoogleNavigation(string sQuery)
		{
			bool bSuccess	= false;
			try
			{
				Intent oIntent = new Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(sQuery));
				// Restricting the intent to this package means StartActivity throws if it is
				// missing, which is caught here and reported as false.
				oIntent.SetPackage("com.google.android.apps.maps");
				oIntent.AddFlags(ActivityFlags.NewTask);
				Android.App.Application.Context.StartActivity(oIntent);
				bSuccess = true;
			}
			catch (Exception e)
			{
				Logger.Trace("[AndroidMap:LaunchGoogleNavigation] EXCEPTION E=" + e.ToString());
			}

			Logger.Trace("[AndroidMap:LaunchGoogleNavigation] bSuccess=" + bSuccess);
			return bSuccess;

		}
	}
}
