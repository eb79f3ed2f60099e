/*
 * A 30 meter circle geofence around a given position that shows an on-screen alert for each
 * boundary notification. Its overrides move WaitingForTransitionType through a cycle: after entry
 * it waits for exit, an exit sets Complete, and the complete notification sets it back to waiting
 * for entry. Each alert carries the notification text, the current local time and the last
 * measured distance from the centre.
 */
using BririDex.Shared.Core.Geolocation;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.Alert;
using QuameFen.Shared.Core.UI.Alert;
using System;
using System.Threading.Tasks;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.Geolocation.Geofencing
{
    public class AlertGeofence : CircleGeofence
    {
        //---------------------------------------------------------------------------------------------------------
        #region Constructors/Destructors
        //---------------------------------------------------------------------------------------------------------

        public AlertGeofence(IGeolocationPosition oPosition)
        {
            Logger.Trace("[AlertGeofence:AlertGeofence]");
            Name = "ALERT GEOFENCE";
            Center = oPosition;
            // Radius is in meters, the same unit as the distance CircleGeofence computes.
            Radius = 30;
        }

        #endregion Constructors/Destructors

        //---------------------------------------------------------------------------------------------------------
        #region IGeofence Notifications
        //---------------------------------------------------------------------------------------------------------

        protected override async Task<Boolean> NotifyEntered(IGeolocationPosition oPosition)
        {
            Logger.Trace("[AlertGeofence:NotifyEntered]");
            ShowAlert("ENTERED -->> " + Name);
            // After entering, the geofence waits for the exit transition.
            WaitingForTransitionType = GeofenceTransitionType.WaitingForExit;
            return (true);
        }

        protected override async Task<Boolean> NotifyInside(IGeolocationPosition oPosition)
        {
            Logger.Trace("[AlertGeofence:NotifyInside]");
            ShowAlert("INSIDE -- " + Name);
            return (true);
        }

        protected override async Task<Boolean> NotifyExited(IGeolocationPosition oPosition)
        {
            Logger.Trace("[AlertGeofence:NotifyExited]");
            ShowAlert("EXITED <<-- " + Name);
            // An exit ends this geofence's cycle by setting Complete.
            WaitingForTransitionType = GeofenceTransitionType.Complete;
            return (true);
        }

        protected override async Task<Boolean> NotifyOutside(IGeolocationPosition oPosition)
        {
            Logger.Trace("[AlertGeofence:NotifyOutside]");
            ShowAlert("OUTSIDE -- " + Name);
            return (true);
        }

        protected override async Task<Boolean> NotifyComplete(IGeolocationPosition oPosition)
        {
            Logger.Trace("[AlertGeofence:NotifyComplete]");
            ShowAlert("COMPLETED " + Name);
            // Resets to waiting for entry, so the same geofence can be entered again.
            WaitingForTransitionType = GeofenceTransitionType.WaitingForEntry;
            return (true);
        }


        protected void ShowAlert(String sMessage)
        {
            // When the manager is null nothing is shown, and the notification still returns true.
            var oManager = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
            if (oManager != null)
            {
                String sDistance;
                // Distances under 1000 m are shown in meters with up to two decimals, so 12.5
                // gives "12.5 meters". Larger ones are divided by 1000 and shown with one decimal,
                // so 2500 gives "2.5 kilometers". The value comes from the latest CheckBoundary
                // and is zero before any check.
                if (LastPositionDistanceFromCenter < 1000)
                {
                    sDistance = LastPositionDistanceFromCenter.ToString("##0.##") + " meters";
                }
                else
                {
                    sDistance = (LastPositionDistanceFromCenter / 1000).ToString("##,##0.#") + " kilometers";
                }

                oManager.Notify("AlertGeofence", sMessage + "\n" + DateTime.Now.ToLongTimeString() + "\nDistance = " + sDistance, RangerAlertType.None, AlertPriority.Normal);
            }
        }



        #endregion // IGeofence Notifications
    }
}
