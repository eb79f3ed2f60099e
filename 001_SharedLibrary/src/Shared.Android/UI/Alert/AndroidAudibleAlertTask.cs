/*
 * Implements the sound and vibration hooks of the shared audible alert task. PlayNotification
 * reads the current ringer mode: Silent does nothing, Vibrate vibrates for one second, and any
 * other mode vibrates and also plays the default notification sound. Vibrate and Audible each
 * catch and log their own exceptions, and PlayNotification has a catch around the whole decision.
 * The interval is passed to the base class, and the parameterless constructor uses 15.
 */
using System;
using Android.Media;
using Android.OS;
using Android.App;
using Android.Content;

namespace BririDex.Shared.Droid.UI.Alert
{
    public class AndroidAudibleAlertTask : Core.UI.Alert.BaseAudibleAlertTask
    {
        /// <summary>
        /// Gives the base class an interval of 15, the same number AndroidAlertManager passes to
        /// StartAudible.
        /// </summary>
        public AndroidAudibleAlertTask() : base(15)
        {
            Core.Diagnostics.Logger.Trace("[AndroidAudibleAlertTask:AndroidAudibleAlertTask]");
        }

        public AndroidAudibleAlertTask(int iInterval) : base(iInterval)
        {
            Core.Diagnostics.Logger.Trace("[AndroidAudibleAlertTask:AndroidAudibleAlertTask]");
        }

        protected override bool PlayNotification()
        {
            bool bSuccess = false;

            try
            {
                bool bSound = false;
                bool bVibrate = false;
                AudioManager am = AudioManager.FromContext(Application.Context);
                switch(am.RingerMode)
                {
                    case RingerMode.Silent:
                        bSound = false;
                        bVibrate = false;
                        Core.Diagnostics.Logger.Trace("[AndroidAudibleAlertTask:PlayDefaultNotification] Silent");
                        break;
                    case RingerMode.Vibrate:
                        bSound = false;
                        bVibrate = true;
                        Core.Diagnostics.Logger.Trace("[AndroidAudibleAlertTask:PlayDefaultNotification] Vibrate");
                        break;
                    // Normal and any other ringer value land here, so both sound and vibration are
                    // used.
                    default:
                        bSound = true;
                        bVibrate = true;
                        Core.Diagnostics.Logger.Trace("[AndroidAudibleAlertTask:PlayDefaultNotification] Normal");
                        break;
                }

                Core.Diagnostics.Logger.Trace("[AndroidAudibleAlertTask:PlayDefaultNotification] bVibrate=" + bVibrate);
                Core.Diagnostics.Logger.Trace("[AndroidAudibleAlertTask:PlayDefaultNotification] bSound=" + bSound);

                if (bVibrate)
                {
                    // Vibrates for 1000 ms, one second, each time the notification plays.
                    Vibrate(1000);
                }

                if (bSound)
                {
                    Audible();
                }

            }
            catch (System.Exception e)
            {
                Core.Diagnostics.Logger.Trace("[AndroidAudibleAlertTask:PlayDefaultNotification] EXCEPTION E=" + e);
            }


            return bSuccess;
        }

        /// <summary>
        /// Gets the vibrator service, vibrates for the given time and disposes the managed wrapper;
        /// returns true only if none of these calls threw.
        /// </summary>
        protected override bool Vibrate(long lMilliseconds)
        {
            bool bSuccess = false;

            try
            {
                var oVibrator = (Vibrator)Application.Context.GetSystemService(Context.VibratorService);
                oVibrator.Vibrate(lMilliseconds);
                oVibrator.Dispose();

                bSuccess = true;
            }
            catch (System.Exception e)
            {
                Core.Diagnostics.Logger.Trace("[AndroidAudibleAlertTask:Vibrate] EXCEPTION E=" + e);
            }

            Core.Diagnostics.Logger.Trace("[AndroidAudibleAlertTask:Vibrate] bSuccess=" + bSuccess);

            return bSuccess;
        }

        /// <summary>
        /// Each call creates a new MediaPlayer for the default notification sound on the
        /// notification stream and prepares it synchronously before Start. If any step throws, the
        /// exception is logged and nothing plays.
        /// </summary>
        protected override bool Audible()
        {
            bool bSuccess = false;

            Core.Diagnostics.Logger.Trace("[AndroidAudibleAlertTask:Audible] Play");

            try
            {
                var oNotification = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
                var oRingtone = new MediaPlayer();
                oRingtone.SetDataSource(Application.Context, oNotification);
                oRingtone.SetAudioStreamType(Android.Media.Stream.Notification);
                oRingtone.Prepare();

                // The Completion handler is attached before Start so the player is released after
                // it finishes, since each call makes its own player.
                oRingtone.Completion += (sender, e) =>
                {
                    oRingtone.Release();
                    Core.Diagnostics.Logger.Trace("[AndroidAudibleAlertTask:Audible:Completion] Released");
                };

                oRingtone.Start();
            }
            catch (System.Exception e)
            {
                Core.Diagnostics.Logger.Trace("[AndroidAudibleAlertTask:Audible] EXCEPTION E=" + e);
            }

            Core.Diagnostics.Logger.Trace("[AndroidAudibleAlertTask:Audible] bSuccess=" + bSuccess);

            return bSuccess;
        }
    }
}
