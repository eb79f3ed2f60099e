/*
 * Carries the editable details of one violation: vehicle fields, license, space, notes, case
 * number and the isTowNow flag. The constructor creates only GPS, so each string stays null unless
 * set, and isTowNow starts false.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update
{
    public class UpdateRequestPayload : RangerRequestPayload
    {
        public long violationID { get; set; }
        public string vehicleYear { get; set; }
        public string vehicleColor { get; set; }
        public string vehicleMake { get; set; }
        public string vehicleModel { get; set; }
        public string vin { get; set; }
        public string license { get; set; }
        public string licenseState { get; set; }
        public string space { get; set; }
        public string driverNotes { get; set; }
        public string caseNumber { get; set; }
        public GPSDataObject GPS { get; set; }
        public bool isTowNow { get; set; }

        public UpdateRequestPayload()
        {
            Logger.Trace("[UpdateRequestPayload:UpdateRequestPayload]");

            GPS = new GPSDataObject(true);
        }
    }
}
