/*
 * Saves the overall condition summary of a job through the vehicle condition summary web service.
 * ExecuteSave takes the session ID from the ConfigurationDataModel in the TinyIoC container, and
 * the job, assessment flag, drivable type and damage level from a SaveConditionSummaryRequest. It
 * then turns the reply into an ExecuteResult<bool> the same way the other lot manager models do.
 * SaveConditionSummaryRequest carries those values with -1 and empty defaults, plus a Validate
 * method that throws on a bad job ID or damage level.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.WebServices.LotManager.EditVehicleConditionSummary;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Condition
{
    public class ConditionSummaryModel : RangerModel
    {
        //---------------------------------------------------------------------------
        public ConditionSummaryModel() { }

        //---------------------------------------------------------------------------
        public virtual async Task<ExecuteResult<bool>> ExecuteSave(SaveConditionSummaryRequest oSummary)
        {
            // Only Success is set below; this method never assigns the bool Result itself.
            ExecuteResult<bool> oResult = new ExecuteResult<bool>();

            try
            {
                Logger.Trace("[ConditionSummaryModel:ExecuteSave]");

                // Get Configuration data from DB
                ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
                long lSessionID = await oConfigDB.Get<long>("SessionID");

                Logger.Trace("[ConditionSummaryModel:ExecuteSave] lSessionID=" + lSessionID.ToString());

                // Setup Payload
                EditVehicleConditionSummaryRequestPayload oRequestPayload = new EditVehicleConditionSummaryRequestPayload();                
                oRequestPayload.SessionID                    = lSessionID;             // Session ID
                // Unlike the condition list and edit calls, the job comes from the request, not
                // from StorageJobID in configuration; Validate is not called here, so the values
                // are sent as given.
                oRequestPayload.JobID                        = oSummary.JobID;
                oRequestPayload.DetailedAssessmentCompleteFlag    = oSummary.DetailedAssessmentComplete;
                oRequestPayload.DrivableType                 = oSummary.DrivableType;
                oRequestPayload.OverallDamageLevel           = oSummary.OverallDamageLevel;
                // Comments are always sent as an empty string; the request type has no field for
                // them.
                oRequestPayload.Comments                     = "";

                // Perform web service request
                EditVehicleConditionSummaryService      oService  = new EditVehicleConditionSummaryService(new EditVehicleConditionSummaryRequest() { Payload = oRequestPayload });
                EditVehicleConditionSummaryResponse     oResponse = await oService.ExecuteAsync<EditVehicleConditionSummaryResponse>();

                // Validate response
                if (oResponse != null && oResponse.Payload != null && oResponse.Payload.ErrorInfo != null)
                {
                    var oResponsePayload = oResponse.Payload;

                    // Check response status
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);
                    // Error details were copied just above, so a refused save still reports them;
                    // Success turns true only here.
                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        Logger.Trace("[ConditionSummaryModel:ExecuteSave] Successful");
                        Logger.Trace("[ConditionSummaryModel:ExecuteSave] oResponsePayload=" + oResponsePayload);

                        oResult.Success = true;
                    }
                }
                else
                {
                    // Set when the response, its payload or its ErrorInfo is missing.
                    oResult.ErrorMessage = "Communication Failure";
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[ConditionSummaryModel:ExecuteSave] EXEPTION E=" + oException.ToString());
            }
            Logger.Trace("[ConditionSummaryModel:ExecuteSave] oResult=" + oResult);

            return oResult;
        }
    }

    public class SaveConditionSummaryRequest
    {
        public long     JobID { get; set; }
        public bool     DetailedAssessmentComplete { get; set; }
        public string   DrivableType { get; set; }
        public long     OverallDamageLevel { get; set; }

        //---------------------------------------------------------------------------
        public SaveConditionSummaryRequest()
        {
            Logger.Trace("[SaveConditionSummaryRequest:SaveConditionSummaryRequest]");
      
            // The -1 defaults fail Validate, so a request left unfilled is rejected with "Invalid
            // JobID" first.
            JobID                        = -1;
            DetailedAssessmentComplete   = false;
            DrivableType                 = "";
            OverallDamageLevel           = -1;
        }

        //---------------------------------------------------------------------------
        public string Validate()
        {
            string sError = null;

            // JobID is checked before the damage level, and 0 counts as a valid JobID.
            if(JobID < 0)
            {
                sError = "Invalid JobID";
            }
            else if(OverallDamageLevel < 0 || OverallDamageLevel > 100)
            {
                // The damage level must lie in 0 to 100 inclusive: with JobID 7, a level of 100
                // passes and a level of 101 gives this message.
                sError = "Invalid Damage Level";
            }

            if(sError != null)
            {
                // A failing check throws ArgumentException instead of returning the message; null
                // is returned only when both checks pass.
                throw new ArgumentException(sError);
            }

            return sError;
        }

        //---------------------------------------------------------------------------
        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }   
}
