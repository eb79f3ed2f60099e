/*
 * Hands an email to a mail app on the device by starting an Android send intent that carries the
 * recipients, subject and body. The result only says whether the intent was started, not whether
 * any mail went out.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using BririDex.Shared.Core.DeviceServices;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.DeviceServices
{
	public class AndroidEmail : IPlatformEmail
	{
		public AndroidEmail ()
		{
			Logger.Trace("[AndroidEmail:AndroidEmail]");
		}

		public bool SendEmail(List<string> sRecipients,string sSubject,string sBody)
		{
			bool bSuccess = false;
			Logger.Trace ("[AndroidEmail:SendEmail]");

			try 
			{
				Intent oEmailIntent = new Intent (Intent.ActionSend);
				// The rfc822 type limits the offered apps to ones that accept mail messages.
				oEmailIntent.SetType ("message/rfc822");
				// A null recipient list throws here, and the catch makes the method return false.
				oEmailIntent.PutExtra (Intent.ExtraEmail	, sRecipients.ToArray());
				oEmailIntent.PutExtra (Intent.ExtraSubject	, sSubject.ForceString());
				oEmailIntent.PutExtra (Intent.ExtraText		, sBody.ForceString());
				// NewTask is needed because the activity is started from the application context
				// and not from an activity.
				oEmailIntent.SetFlags(ActivityFlags.NewTask);
				Android.App.Application.Context.StartActivity(oEmailIntent);
				bSuccess = true;
			} 
			catch (Exception e)
			{
				Logger.Trace ("[AndroidEmail:SendEmail] EXCEPTION E=" + e.ToString ());
			}

			Logger.Trace ("[AndroidEmail:SendEmail] bSuccess=" + bSuccess);
			return bSuccess;
		}

	}
}
