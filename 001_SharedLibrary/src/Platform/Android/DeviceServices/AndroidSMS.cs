/*
 * Opens the messaging app addressed to the first recipient, with the message text pre-filled,
 * through an smsto: URI and ActionSendto. Any recipients after the first are dropped with only a
 * trace warning. Returns true only when an intent was started, so a null or empty list gives
 * false.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Net;

using BririDex.Shared.Core.DeviceServices;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Droid.DeviceServices
{
	public class AndroidSMS : IPlatformSMS
	{
		public AndroidSMS()
		{
			Logger.Trace("[AndroidSMS:AndroidSMS]");
		}

		public bool SendSMS(List<string> oRecipients,string sMessage)
		{
			bool bSuccess = false;
			Logger.Trace("[AndroidSMS:SendSMS]");

			try
			{
				// A count above one is only logged, and the send still goes ahead with the first
				// entry.
				if ((oRecipients != null) && (oRecipients.Count > 1))
				{
					Logger.Trace("[AndroidSMS:SendSMS] WARNING - Current implementation only supports one recipient");
				}

				if ((oRecipients != null) && (oRecipients.Count > 0))
				{
					Android.Net.Uri oURI		= Android.Net.Uri.Parse("smsto:" + oRecipients[0].ForceString());
					Intent			oIntent 	= new Intent(Intent.ActionSendto, oURI);
					// "sms_body" is the extra that messaging apps read for pre-filled text.
					oIntent.PutExtra("sms_body", sMessage.ForceString());
                    oIntent.SetFlags(ActivityFlags.NewTask);
                    Android.App.Application.Context.StartActivity(oIntent);
					bSuccess = true;
				}
			}
			catch (System.Exception e)
			{
				Logger.Trace("[AndroidSMS:SendSMS] EXCEPTION E=" + e.ToString());
			}
			Logger.Trace("[AndroidSMS:SendSMS] bSuccess=" + bSuccess);
			return bSuccess;
		}
	}
}
