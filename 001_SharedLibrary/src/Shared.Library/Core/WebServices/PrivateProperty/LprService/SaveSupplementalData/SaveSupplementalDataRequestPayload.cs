/*
 * Holds a capture record: the entered license, the LPR reading with its confidences, notes, and
 * image strings. The constructor creates only GPS, so Images and the other strings stay null and
 * the numbers stay 0 until set.
 */
using System.Collections.Generic;

using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.SaveSupplementalData
{
    public class SaveSupplementalDataRequestPayload : RangerRequestPayload
    {
        public string ID { get; set; }
        public string GUID { get; set; }
        public long SessionID { get; set; }
        /// <summary>
        /// Kept as a string, not a DateTime, so the caller decides the text format before sending.
        /// </summary>
        public string CreatedTime { get; set; }
        public GPSDataObject GPS { get; set; }
        public string License { get; set; }
        public string LicenseState { get; set; }
        public string Location { get; set; }
        public string DriverNotes { get; set; }
        public string LPRLicense { get; set; }
        public double LPRLicenseConfidence { get; set; }
        public string LPRLicenseState { get; set; }
        public double LPRLicenseStateConfidence { get; set; }
        public int LPRImageIndex { get; set; }
        /// <summary>
        /// Null until assigned, so callers must create the list before adding images.
        /// </summary>
        public List<string> Images { get; set; }

        public SaveSupplementalDataRequestPayload()
        {
            Logger.Trace("[SaveSupplementalDataRequestPayload:SaveSupplementalDataRequestPayload]");

            GPS = new GPSDataObject(true);
        }
    }
}
