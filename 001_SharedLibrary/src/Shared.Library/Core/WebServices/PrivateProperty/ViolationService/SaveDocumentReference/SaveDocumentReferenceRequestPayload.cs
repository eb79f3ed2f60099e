/*
 * Links a stored document to a violation. The constructor sets location to 1, description to
 * "Violation photo" and label to empty, and creates GPS. path stays null until set.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference
{
    public class SaveDocumentReferenceRequestPayload : RangerRequestPayload
    {
        public long violationID { get; set; }
        public long sessionID { get; set; }
        public long location { get; set; }
        public string path { get; set; }
        public string description { get; set; }
        public string label { get; set; }
        public GPSDataObject GPS { get; set; }

        public SaveDocumentReferenceRequestPayload()
        {
            Logger.Trace("[SaveDocumentReferenceRequestPayload:SaveDocumentReferenceRequestPayload]");

            location = 1;
            description = "Violation photo";
            label = "";

            GPS = new GPSDataObject(true);
        }
    }
}
