using System;
using System.Collections.Generic;

using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListCondition
{
    /// <summary>
    /// Class to represent a DetailedAssessment record.
    /// </summary>
    public class ConditionDataObject : BaseJsonObject
    {
        /// <summary>
        /// The ID of the detailed assessment record.
        /// </summary>
        public Int64 ID { get; set; }

        /// <summary>
        /// The ID of the job the assessment is for.
        /// </summary>
        public Int64 JobID { get; set; }

        /// <summary>
        /// The vehicle section the assessment is for.
        /// </summary>
        public string Section { get; set; }

        /// <summary>
        /// The damage level of the vehicle.
        /// </summary>
        public string DamageLevel { get; set; }

        /// <summary>
        /// The notes of the detailed assessment.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// The name of the user who made the assessment.
        /// </summary>
        public string LastModifiedBy { get; set; }

        /// <summary>
        /// The date of when the assessment was originally made.
        /// </summary>
        public string CreatedTime { get; set; }

        /// <summary>
        /// The date of when the assessment was originally made formatted.
        /// </summary>
        public string CreatedTimeFormatted { get; set; }

        /// <summary>
        /// The date of when the assessment was originally made formatted with a time zone offset adjustement.
        /// </summary>
        public string CreatedTimeFormattedTzAdjusted { get; set; }

        /// <summary>
        /// Flag indicating if the assessment was marked as deleted.
        /// </summary>
        public Boolean IsDeleted { get; set; }

        /// <summary>
        /// Flag indicating if the detailed assessment of the current job is complete or not.
        /// </summary>
        public Boolean DetailedAssessmentCompleteFlag { get; set; }

        /// <summary>
        /// Drivable type
        /// </summary>
        public string DrivableType { get; set; }

        /// <summary>
        /// Overall damage level
        /// </summary>
        public Int64 OverDamageLevel { get; set; }

        /// <summary>
        /// Assessor overall comments
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConditionDataObject()
            : base()
        {
            ID = -1;
            JobID = -1;
            Section = "";
            DamageLevel = "";
            Notes = "";
            LastModifiedBy = "";
            CreatedTime = "";
            CreatedTimeFormatted = "";
            CreatedTimeFormattedTzAdjusted = "";
            IsDeleted = false;
            DetailedAssessmentCompleteFlag = false;
            DrivableType = "";
            OverDamageLevel = -1;
            Comments = "";
        }
    }

    /// <summary>
    /// ListCondition request class
    /// </summary>
    public class ListConditionRequest : RangerRequest<ListConditionRequestPayload>
    {
        /// <summary>
        /// Strongly typed payload property.
        /// </summary>
        public ListConditionRequestPayload getVehicleConditionItemsRequest { get { return this.Payload; } }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListConditionRequest()
            : base()
        {
            Logger.Trace("[ListConditionRequest:ListConditionRequest]");
        }
    }

    /// <summary>
    /// ListCondition request payload
    /// </summary>
    public class ListConditionRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// LotMaster session ID.  If the session is valid it is extended; otherwise null is returned.
        /// </summary>
        public Int64 SessionID { get; set; }

        /// <summary>
        /// The ID of the job whose assessments are to be listed.
        /// </summary>
        public Int64 JobID { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ListConditionRequestPayload()
            : base()
        {
            Logger.Trace("[ListConditionPayload:ListConditionRequestPayload]");

            SessionID = -1;
            JobID = -1;
        }
    }

    /// <summary>
    /// ListCondition response
    /// </summary>
    public class ListConditionResponse : RangerResponse<ListConditionResponsePayload>
    {
        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListConditionResponse()
            : base()
        {
            Logger.Trace("[ListConditionResponse:ListConditionResponse]");
        }
    }

    /// <summary>
    /// ListCondition response payload
    /// </summary>
    public class ListConditionResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// Collection of detailed assessment records.
        /// </summary>
        public List<ConditionDataObject> Items { get; set; }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListConditionResponsePayload()
            : base()
        {
            Logger.Trace("[ListConditionResponsePayload:ListConditionResponsePayload]");
        }
    }

    /// <summary>
    /// ListCondition service definition.
    /// </summary>
    public class ListConditionService : RangerService
    {
        protected const string SERVICE_URL_SEGMENT = "listVehicleConditionItems";

        /// <summary>
        /// Main Constructor.
        /// </summary>
        /// <param name="oRequest"></param>
        public ListConditionService(ListConditionRequest oRequest)
            : base(BASE_URL, SERVICE_URL_SEGMENT, oRequest)
        {
            Logger.Trace("[ListConditionService:ListConditionService]");
        }
    }
}
