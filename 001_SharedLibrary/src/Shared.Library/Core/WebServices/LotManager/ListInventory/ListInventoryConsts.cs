using System;
using System.Collections.Generic;
using System.Linq;

using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListInventory
{
    /// <summary>
    /// ListInventory request class
    /// </summary>
    public class ListInventoryRequest : RangerRequest<ListInventoryRequestPayload>
    {
        /// <summary>
        /// Strongly typed payload property.
        /// </summary>
        public ListInventoryRequestPayload listInventoryRequest { get { return this.Payload; } }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListInventoryRequest()
            : base()
        {
            Logger.Trace("[ListInventoryRequest:ListInventoryRequest]");
        }
    }

    /// <summary>
    /// ListInventory request payload
    /// </summary>
    public class ListInventoryRequestPayload : RangerRequestPayload
    {
        public const string DIVISION_ID_ALL = "ALL";

        /// <summary>
        /// SessionID returned from LoginUser.  This request will return an error if not authenticated.
        /// </summary>
        public string SessionID { get; set; }

        /// <summary>
        /// CompanyID associated with the current session.
        /// </summary>
        public string CompanyID { get; set; }

        /// <summary>
        /// Flag indicating whether pending jobs should be included in the collection. (not yet supported)
        /// </summary>
        public Boolean ShowPending { get; set; }

        /// <summary>
        /// Flag indicating whether jobs in active status (child jobs, etc.) be included in the collection.
        /// </summary>
        public Boolean ShowActive { get; set; }

        /// <summary>
        /// Flag indicating whether jobs in Dischargeable status (only) should be included in the collection.
        /// </summary>
        public Boolean ShowDischargeableOnly { get; set; }

        /// <summary>
        /// Vehicle Description filter, e.g. "2000 BLUE FORD MUSTANG" will filter on that string.
        /// </summary>
        public string VehicleDescription { get; set; }

        /// <summary>
        /// Vehicle license plate filter.
        /// </summary>
        public string VehicleLicense { get; set; }

        /// <summary>
        /// LotID, e.g. "LT1", "LT2.5", etc.  Only supported currently when using a single digit after the period.
        /// </summary>
        public int? LotID { get; set; }

        /// <summary>
        /// Alphanumeric VIN or ASIN.
        /// </summary>
        public string VehicleVIN { get; set; }

        /// <summary>
        /// Filter for the Open datetime.  This value is not supported by the service at this time.
        /// </summary>
        public string OpenCloseFilter { get; set; }

        /// <summary>
        /// Filter for the current job status, e.g. "DISCHARGEABLE"
        /// </summary>
        public string StatusFilter { get; set; }

        /// <summary>
        /// Search by invoice number. (not yet supported)
        /// </summary>
        public string JobInvoiceNumber { get; set; }

        /// <summary>
        /// Search by ticket number.  (not yet supported)
        /// </summary>
        public string JobTicketNumber { get; set; }

        /// <summary>
        /// Search by PO number. (not yet supported)
        /// </summary>
        public string JobPONumber { get; set; }

        /// <summary>
        /// The end date of the create date range filter. (not yet supported)
        /// </summary>
        public DateTime CreateTo { get; set; }

        /// <summary>
        /// The start date of the create date range filter. (not yet supported)
        /// </summary>
        public string CreateFrom { get; set; }

        /// <summary>
        /// Filter by create date on a date range period.  Valid types come from DateRangeLabel values in the payload, such as "TODAY" and "THIS MONTH". (not yet supported)
        /// </summary>
        public string CreatePeriod { get; set; }

        /// <summary>
        /// Search by JobID. (not yet supported)
        /// </summary>
        public string JobID { get; set; }

        /// <summary>
        /// Search by last 4 of VIN.  (not yet supported)
        /// </summary>
        public string VehicleVINLast4 { get; set; }

        /// <summary>
        /// Search for jobs with the matching DivisionID.  Value of "ALL" will be supported, if this value is not "ALL" it should
        /// be specified by the division's alpha code.
        /// </summary>
        public string DivisionID { get; set; }

        /// <summary>
        /// Search by barcode. (not yet supported)
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListInventoryRequestPayload()
            : base()
        {
            Logger.Trace("[ListInventoryRequestPayload:ListInventoryRequestPayload]");

            // Default Values.
            this.SessionID = "";
            this.CompanyID = "";
            this.ShowPending = false;
            this.ShowActive = false;
            this.ShowDischargeableOnly = false;
            this.VehicleDescription = "";
            this.VehicleLicense = "";
            this.LotID = null;
            this.VehicleVIN = "";
            this.OpenCloseFilter = "";
            this.StatusFilter = "";
            this.JobInvoiceNumber = "";
            this.JobTicketNumber = "";
            this.JobPONumber = "";
            this.CreateTo = DateTime.Now;
            this.CreateFrom = "";
            this.CreatePeriod = "";
            this.JobID = "";
            this.VehicleVINLast4 = "";
            this.DivisionID = DIVISION_ID_ALL;
            this.Barcode = "";
        }
    }

    /// <summary>
    /// ListInventory response
    /// </summary>
    public class ListInventoryResponse : RangerResponse<ListInventoryResponsePayload>
    {
        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListInventoryResponse()
            : base()
        {
            Logger.Trace("[ListInventoryResponse:ListInventoryResponse]");
        }
    }

    /// <summary>
    /// ListInventory response payload
    /// </summary>
    public class ListInventoryResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// List of active jobs.
        /// </summary>
        public List<StorageJobDataObject> ActiveJobs { get; set; }

        /// <summary>
        /// List of pending jobs. (not yet supported)
        /// </summary>
        public List<StorageJobDataObject> PendingJobs { get; set; }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListInventoryResponsePayload()
            : base()
        {
            Logger.Trace("[ListInventoryResponsePayload:ListInventoryResponsePayload]");
        }
    }

    /// <summary>
    /// Abbreviated Job record for basic operations in the mobile app.
    /// </summary>
    public class StorageJobDataObject : BaseJsonObject
    {
        /// <summary>
        /// The job ID.
        /// </summary>
        public int JobID { get; set; }

        /// <summary>
        /// The ID of the root job in a split collection of Master, Child jobs, etc.
        /// </summary>
        public int MasterJobID { get; set; }

        /// <summary>
        /// Primary tow job ID.
        /// </summary>
        public int TowJobID { get; set; }

        /// <summary>
        /// Customer agency code.
        /// </summary>
        public string ReqdByCode { get; set; }

        /// <summary>
        /// Customer agency name.
        /// </summary>
        public string ReqdBy { get; set; }

        /// <summary>
        /// Customer agency.
        /// </summary>
        public string BillToCode { get; set; }

        /// <summary>
        /// Customer agency.
        /// </summary>
        public string BillTo { get; set; }

        /// <summary>
        /// Current status of the job.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Local job creation time.
        /// </summary>
        public string CreatedTime { get; set; }

        /// <summary>
        /// Lot ID of the current lot the vehicle resides in.
        /// </summary>
        public int LotID { get; set; }

        /// <summary>
        /// Lot Row of the current lot the vehicle resides in.
        /// </summary>
        public string LotRow { get; set; }

        /// <summary>
        /// Lot Slot of the current lot the vehicle resides in.
        /// </summary>
        public string LotSlot { get; set; }

        /// <summary>
        /// Vehicle description.
        /// </summary>
        public string VehicleDescription { get; set; }

        /// <summary>
        /// Vehicle year.
        /// </summary>
        public int VehicleYear { get; set; }

        /// <summary>
        /// Vehicle color.
        /// </summary>
        public string VehicleColor { get; set; }

        /// <summary>
        /// Vehicle make.
        /// </summary>
        public string VehicleMake { get; set; }

        /// <summary>
        /// Vehicle model.
        /// </summary>
        public string VehicleModel { get; set; }

        /// <summary>
        /// Vehicle VIN.
        /// </summary>
        public string VehicleVIN { get; set; }

        /// <summary>
        /// Vehicle license plate.
        /// </summary>
        public string VehicleLicense { get; set; }

        /// <summary>
        /// Vehicle license plate state.
        /// </summary>
        public string VehicleLicenseState { get; set; }

        /// <summary>
        /// Flag that identifies whether the assessment has been completed.
        /// </summary>
        public Boolean DetailedAssessmentCompleteFlag { get; set; }

        /// <summary>
        /// Drivable status for the last detailed assessment record.
        /// </summary>
        public string DrivableType { get; set; }

        /// <summary>
        /// Overall damage level as determined by the last detailed assessment record.
        /// </summary>
        public Int64 OverallDamageLevel { get; set; }

        /// <summary>
        /// Processing plan for the vehicle.
        /// </summary>
        public string ProcessingPlan { get; set; }

        /// <summary>
        /// Number of days the vehicle has been stored at this lot.
        /// </summary>
        public decimal StorageElapsedDays { get; set; }

        /// <summary>
        /// Beginning of the storage date at this currentlot.
        /// </summary>
        public string StorageStartedTime { get; set; }

        /// <summary>
        /// Flag indicating whether the vehicle is pending storage.
        /// </summary>
        public string StoragePendingFlag { get; set; }

        /// <summary>
        /// Barcode assigned to the vehicle for its duration in inventory.
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// Flag indicating whether documents (any type) exist in one or more folders on the LotMaster database.
        /// </summary>
        public Boolean DocumentsAvailableFlag { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public StorageJobDataObject() : base() { }
    }

    /// <summary>
    /// ListInventory service definition.
    /// </summary>
    public class ListInventoryService : RangerService
    {
        protected const string SERVICE_URL_SEGMENT = "listInventory";

        /// <summary>
        /// Main Constructor.
        /// </summary>
        /// <param name="oRequest"></param>
        public ListInventoryService(ListInventoryRequest oRequest)
            : base(BASE_URL, SERVICE_URL_SEGMENT, oRequest)
        {
            Logger.Trace("[ListInventoryService:ListInventoryService]");
        }
    }
}
