/*
 * Opens the device dialer with the number already filled in, using a tel: URI with ActionDial,
 * which shows the number without placing the call. Returns true once the intent has been started,
 * and false if anything throws.
 */
using System;

using Android.App;
using Android.Content;
using Android.Net;

using BririDex.Shared.Core.DeviceServices;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.DeviceServices
{
	public class AndroidPhone : IPlatformPhone
	{
		public AndroidPhone ()
		{
			Logger.Trace("[AndroidPhone:AndroidPhone]");
		}

		// IPlatformPhone ________________________________________________________
		public bool Dial(string sPhoneNumber)
		{
			bool bSuccess = false;

			try
			{
				Android.Net.Uri		oPhoneNumber 	= Android.Net.Uri.Parse(string.Format("tel:{0}", sPhoneNumber));
				Intent				oIntent			= new Intent(Intent.ActionDial, oPhoneNumber);
				// NewTask is required because the launch comes from the application context, which
				// has no task of its own.
				oIntent.SetFlags(ActivityFlags.NewTask);
				Android.App.Application.Context.StartActivity(oIntent);
				bSuccess = true;
			}
			catch (Exception e)
			{
				Logger.Trace("[AndroidPhone:Dial] EXCEPTION E=" + e.ToString());
			}

			Logger.Trace("[AndroidPhone:Dial] bSuccess=" + bSuccess);
			return bSuccess;
		}


	}
}
