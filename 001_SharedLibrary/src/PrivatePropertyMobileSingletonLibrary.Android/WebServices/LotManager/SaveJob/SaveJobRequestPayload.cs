using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveJob
{
    public class SaveJobRequestPayload : RangerRequestPayload
    {

        public SaveJobRequestPayload() : base()
        {
            Logger.Trace("[SaveJobRequestPayload:SaveJobRequestPayload]");
            //
            // Initialize
            //
            SessionID = -1;

            JobID = "";
            LotID = "";
            Barcode = "";
            Notes = "";

            Year = "";
            Color = "";
            Make = "";
            Model = "";
            VIN = "";
            LicensePlate = "";
            LicensePlateState = "";

            AdmitToLotFlag = false;
            AdmitStartTimeType = "";
            AdmitStartDate = "";
            AdmitStartTime = "";
        }

        //
        // vehicle and job
        //
        public long SessionID { get; set; }             // mobile app generated session tied to this web-service

        public string JobID { get; set; }           // jobID <- unprotect(verify jobID) -- not specified, or omit, for new job
        public string LotID { get; set; }           // lotID <- unprotect(verify lotID) -- required
        public string Barcode { get; set; }   // text (vehicle id)
        public string Notes { get; set; }   // text

        public string Year { get; set; }
        public string Color { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string VIN { get; set; }
        public string LicensePlate { get; set; }
        public string LicensePlateState { get; set; }

        public bool AdmitToLotFlag { get; set; }                // default False
        public string AdmitStartTimeType { get; set; }          // immediate, date-time
        public string AdmitStartDate { get; set; }   // <- unprotect(REQUIRED(if startTimeType = date-time) date(MM/dd/yyyy)
        public string AdmitStartTime { get; set; }   // <- unprotect(REQUIRED(if startTimeType = date-time) time(hh:mm AMPM)
    }
}
