/*
 * Captures a device position as strings for a JSON payload. Both constructors end in Initialize:
 * the first can pull the last known position from the geolocation manager resolved from the
 * TinyIoC container, and the second takes a position directly. With no position, every measurement
 * field becomes an empty string, while Source is set in both cases.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Geolocation;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.Extensions;
using TinyIoC;

namespace QuameFen.Shared.Core.WebServices.Common
{
    public class GPSDataObject : BaseJsonObject
    {
        //
        // Class Constants
        //
        protected const string GPS_SOURCE = "Internal;Integrated GPS";

        public GPSDataObject(bool bPopulateWithCurrentPosition = true) : base()
        {
            Logger.Trace("[GPSDataObject:GPSDataObject]");
            //
            // Initialize optionally with current position
            //
            IGeolocationPosition oPosition = null;
            if (bPopulateWithCurrentPosition)
            {
                var oGeolocationManager = TinyIoCContainer.Current.Resolve<IGeolocationManager>();
                // A null manager leaves oPosition null, so Initialize takes the empty-string path.
                if (oGeolocationManager != null)
                {
                    oPosition = oGeolocationManager.LastPosition;
                }
            }

            Initialize(oPosition);
        }

        public GPSDataObject(IGeolocationPosition oPosition) : base()
        {
            Logger.Trace("[GPSDataObject:GPSDataObject:2]");
            //
            // Initialize
            //
            Initialize(oPosition);
        }
         
        //
        // Properties
        //
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Speed { get; set; }           // km/h
        public string Heading { get; set; }         // degrees (0=north, 90=east, 180=south, 270=west) 
        public string Accuracy { get; set; }        // meters
        public string GpsTime { get; set; }         // Value on which the measurement was made.
        public string Source { get; set; }

        //
        // Methods
        //
        protected void Initialize(IGeolocationPosition oPosition)
        {
            if (oPosition != null)
            {
                Logger.Trace("[GPSDataObject:Initialize] Position");
                Latitude = oPosition.ToOTALatitude();
                Longitude = oPosition.ToOTALongitude();
                // The factor 3.6 turns metres per second into km/h, and the cast truncates toward
                // zero, so 5.5 m/s gives 19.8 and is stored as "19".
                Speed = ((int)(oPosition.Speed * 3.6)).ToString();     // convert m/s to k/h;
                // Heading and accuracy are also truncated to whole numbers, so 271.9 becomes
                // "271".
                Heading = ((int)oPosition.Heading).ToString();
                Accuracy = ((int)oPosition.Accuracy).ToString();                            
                // The timestamp is converted to local time before ToOTADate formats it.
                GpsTime = oPosition.Timestamp.LocalDateTime.ToOTADate();
            }
            else
            {
                Logger.Trace("[GPSDataObject:Initialize] NoPosition");

                Latitude = "";
                Longitude = "";
                Speed = "";
                Heading = "";
                Accuracy = "";
                GpsTime = "";
            }

            // Source is assigned even when there is no position, so it is never left empty.
            Source = GPS_SOURCE;
        }

    }
}
