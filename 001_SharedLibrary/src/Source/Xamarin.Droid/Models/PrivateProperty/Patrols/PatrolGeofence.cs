/*
 * Builds a circular geofence around a patrol's physical location and turns crossings of that
 * circle into patrol status updates. The constructor sets it up from a Patrol: the patrol's
 * current status decides which transition to wait for, and the center and radius are set only when
 * both coordinates convert. Entering records "@ARRIVED" and then waits for exit. Exiting records
 * "@DEPARTED" and marks the geofence complete, and completion resets it to wait for entry. Each
 * status change reloads the patrol by its ID through a new PatrolModel before updating it.
 */
using System;
using System.Threading.Tasks;


using TinyIoC;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Geolocation;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Geolocation.XamarinEssentials;
using BririDex.Shared.Core.UI.Alert;

using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Geolocation;
using QuameFen.Shared.Core.UI.Alert;
using QuameFen.Shared.Core.Models.Geolocation.Geofencing;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols
{
    public class PatrolGeofence : CircleGeofence
    {
        public const bool NotificationsEnabled = false;

        public const string NAME_PREFIX   = "Patrol";
        public const double DEFAULT_RADIUS = 804.67;            // 1/2 mile

        /// <summary>
        /// Kept so the transition callbacks can look the patrol up again by ID when they need to
        /// update its status.
        /// </summary>
        protected long PatrolJobID
        {
            get;
            set;
        }

        /// <summary>
        /// Initialize's result is discarded here, so callers learn of a null patrol or
        /// unconvertible coordinates only through IsValid, which this class sets true only on
        /// success.
        /// </summary>
        public PatrolGeofence(Patrol oPatrol, double dRadius = DEFAULT_RADIUS)
        {
            Logger.Trace("[PatrolGeofence:PatrolGeofence]");
            Initialize(oPatrol, dRadius);
        }

        protected bool Initialize(Patrol oPatrol, double dRadius)
        {
            bool bSuccess = false;

            Logger.Trace("[PatrolGeofence:Initialize]");
            if (oPatrol != null)
            {
                PatrolJobID = oPatrol.PatrolJobID;
                // For example, a status of "ARRIVED" starts the geofence in WaitingForExit.
                WaitingForTransitionType = DetermineStartingTransition(oPatrol.Status.ForceString());

                // For example, a PatrolJobID of 42 gives the name "Patrol42".
                Name = NAME_PREFIX + oPatrol.PatrolJobID.ToString();

                double? dLatitude = DegreesConverter.FromOTALatitude(oPatrol.PhysicalLatitude);
                double? dLongitude = DegreesConverter.FromOTALongitude(oPatrol.PhysicalLongitude);
                // If either coordinate fails to convert, the center, radius and IsValid are left
                // untouched and false is returned, although the ID, name and transition are
                // already set.
                if ((dLatitude.HasValue) && (dLongitude.HasValue))
                {
                    Center = new GeolocationPosition()
                    {
                        Latitude = dLatitude.Value,
                        Longitude = dLongitude.Value
                    };
                    Radius = dRadius;

                    IsValid = true;
                    bSuccess = true;
                }

            }

            Logger.Trace("[PatrolGeofence:Initialize] IsValid=" + IsValid.ToString());
            Logger.Trace("[PatrolGeofence:Initialize] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }


        protected GeofenceTransitionType DetermineStartingTransition(string sStatus)
        {
            Logger.Trace("[PatrolGeofence:DetermineStartingTransition]");

            // Statuses for travelling to the site wait for entry, statuses at the site wait for
            // exit, and every other value, including ones not listed, starts as Complete.
            GeofenceTransitionType eStartingTransition = GeofenceTransitionType.Complete;
            switch (sStatus)
            {
                case "ENROUTE":
                case "ASSIGNED":
                    eStartingTransition = GeofenceTransitionType.WaitingForEntry;
                    break;
                // "@ARRIVED" is the value NotifyEntered writes, so a geofence rebuilt after an
                // automatic arrival resumes waiting for exit.
                case "@ARRIVED":
                case "ARRIVED":
                    eStartingTransition = GeofenceTransitionType.WaitingForExit;
                    break;
                case "UNASSIGNED":
                // "@DEPARTED" is the value NotifyExited writes, so a geofence rebuilt after an
                // automatic departure starts as Complete.
                case "@DEPARTED":
                case "CLEAR":
                case "CANCEL":
                default:
                    eStartingTransition = GeofenceTransitionType.Complete;
                    break;
            }

            Logger.Trace("[PatrolGeofence:DetermineStartingTransition] eStartingTransition=" + eStartingTransition.ToString());
            return eStartingTransition;
        }


        protected override async Task<bool> NotifyEntered(IGeolocationPosition oPosition)
        {
            Logger.Trace("[PatrolGeofence:NotifyEntered]");
            await UpdatePatrolStatus(PatrolJobID, "@ARRIVED");
            // The state moves on even when the status update returns false, and the method reports
            // true either way.
            WaitingForTransitionType = GeofenceTransitionType.WaitingForExit;
            return true;
        }

        /// <summary>
        /// Staying inside or outside only traces; no state changes.
        /// </summary>
        protected override async Task<bool> NotifyInside(IGeolocationPosition oPosition)
        {
            Logger.Trace("[PatrolGeofence:NotifyInside]");
            return true;
        }

        protected override async Task<bool> NotifyExited(IGeolocationPosition oPosition)
        {
            Logger.Trace("[PatrolGeofence:NotifyExited]");
            await UpdatePatrolStatus(PatrolJobID, "@DEPARTED");
            // As with entry, the state changes whatever the update returned.
            WaitingForTransitionType = GeofenceTransitionType.Complete;
            return true;
        }

        protected override async Task<bool> NotifyOutside(IGeolocationPosition oPosition)
        {
            Logger.Trace("[PatrolGeofence:NotifyOutside]");
            return true;
        }


        protected override async Task<bool> NotifyComplete(IGeolocationPosition oPosition)
        {
            Logger.Trace("[PatrolGeofence:NotifyComplete]");

            // Resetting to WaitingForEntry lets the entry and exit cycle start over.
            WaitingForTransitionType = GeofenceTransitionType.WaitingForEntry;
            return true;
        }

        protected async Task<bool> UpdatePatrolStatus(long lPatrolJobID, string sNewStatus)
        {
            bool bSuccess = false;

            Logger.Trace("[PatrolGeofence:UpdatePatrolStatus] lPatrolJobID=" + lPatrolJobID.ToString());
            Logger.Trace("[PatrolGeofence:UpdatePatrolStatus] sNewStatus=" + sNewStatus);

            // A new PatrolModel is created for each call. If no patrol is found for the ID,
            // nothing is updated and false is returned.
            PatrolModel oPatrolModel = new PatrolModel();
            Patrol oPatrol = await oPatrolModel.GetPatrol(lPatrolJobID);
            if (oPatrol != null)
            {
                bSuccess = await oPatrolModel.UpdatePatrolStatus(oPatrol, sNewStatus);
            }

            return bSuccess;
        }

        protected void ShowAlert(string sMessage)
        {
            IAlertManager<RangerAlertType> oAlertManager = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
            if (oAlertManager != null)
            {
                // The alert text joins the message, the local time, the last distance from the
                // center and the radius, each formatted by FormatMeters.
                oAlertManager.Notify("PatrolGeofence", sMessage + "\n" + DateTime.Now.ToLongTimeString() +
                                            "\nDistance = " + FormatMeters(LastPositionDistanceFromCenter) + 
                                            "\nRadius = " + FormatMeters(Radius), RangerAlertType.None, AlertPriority.Normal);
            }
        }

        /// <summary>
        /// Values below 1000 stay in meters with up to two decimals, and larger ones become
        /// kilometers with one decimal: 804.67 gives "804.67 meters", and 12345 gives "12.3
        /// kilometers".
        /// </summary>
        protected string FormatMeters(double dMeters)
        {
            string sDistance = "";

            if (dMeters < 1000)
            {
                sDistance = dMeters.ToString("##0.##") + " meters";
            }
            else
            {
                sDistance = (dMeters / 1000.0).ToString("##,##0.#") + " kilometers";
            }

            return sDistance;
        }


    }

}
