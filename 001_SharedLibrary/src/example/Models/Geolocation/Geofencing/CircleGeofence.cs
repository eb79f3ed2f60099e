/*
 * A circular geofence that classifies a position as inside or outside by comparing its distance
 * from Center, in meters from GetDistanceTo, with Radius. Each successful check records the
 * position, its distance and the resulting status, which subclasses such as AlertGeofence read
 * when building messages. Center and Radius have protected setters, so subclasses set the shape in
 * their constructors.
 */
using BririDex.Shared.Core.Geolocation;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Models.Geolocation.Geofencing;
using System;
using System.Threading.Tasks;

namespace QuameFen.Shared.Core.Models.Geolocation.Geofencing
{
    public class CircleGeofence : BaseGeofence
    {
        public IGeolocationPosition Center { get; protected set; }
        public Double Radius { get; protected set; }

        /// <summary>
        /// Last position checked successfully; it is unchanged when a check throws.
        /// </summary>
        public IGeolocationPosition LastPosition { get; protected set; }
        public Double LastPositionDistanceFromCenter { get; protected set; }

        //-------------------------------------------------------------------------------------------------------------
        #region Constructors/Destructors
        //-------------------------------------------------------------------------------------------------------------

        public CircleGeofence()
        {
            Logger.Trace("[CircleGeofence:CircleGeofence:1]");
        }


        #endregion // Constructors/Destructors

        //-------------------------------------------------------------------------------------------------------------
        #region IGeofence Overrides
        //-------------------------------------------------------------------------------------------------------------

        protected async override Task<GeofenceBoundaryStatusType> CheckBoundary(IGeolocationPosition oPosition)
        {
            // Error is returned when anything in the check throws, for example on a null position
            // or Center. The Last* properties then keep their previous values.
            var eResult = GeofenceBoundaryStatusType.Error;

            try
            {
                var oCoordinate = new GeoCoordinatePortable.GeoCoordinate(oPosition.Latitude, oPosition.Longitude);

                var oCenter = new GeoCoordinatePortable.GeoCoordinate(Center.Latitude, Center.Longitude);
                Double dDistance = oCenter.GetDistanceTo(oCoordinate);
                Logger.Trace("[CircleGeofence:CheckBoundary] dDistance=" + dDistance);
                
                // Strictly less than: with a 30 meter radius, a point 29.9 m away is Inside and
                // one exactly 30 m away is Outside.
                if (dDistance < Radius)
                {
                    eResult = GeofenceBoundaryStatusType.Inside;
                }
                else
                {
                    eResult = GeofenceBoundaryStatusType.Outside;
                }

                // Stored only after the status is known, so the three values always describe the
                // same position.
                LastPosition = oPosition;
                LastPositionDistanceFromCenter = dDistance;
                LastPositionStatus = eResult;
                

            }
            catch (Exception oException)
            {
                Logger.Trace("[CircleGeofence:CheckBoundary] EXCEPTION E=" + oException);
            }

            Logger.Trace("[CircleGeofence:CheckBoundary] eResult=" + eResult);
            return (eResult);
        }

        #endregion // IGeofence Overrides
    }
}
