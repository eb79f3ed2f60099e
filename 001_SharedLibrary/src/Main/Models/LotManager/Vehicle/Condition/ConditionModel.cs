/*
 * Fetches and edits the condition items of the job held in local configuration through two web
 * service calls. Both ExecuteList and ExecuteEdit read SessionID and StorageJobID from the
 * ConfigurationDataModel in the TinyIoC container, put them into a request payload, await the
 * service and turn the reply into an ExecuteResult. Error details from the reply are copied into
 * the result before its status is checked, and Success is set true only when that status reports
 * success. Exceptions are logged and swallowed, so callers get a result object back instead of the
 * exception. ConditionResult is the flat copy of each returned ConditionDataObject.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.WebServices.LotManager.ListCondition;
using QuameFen.Shared.Core.WebServices.LotManager.EditConditionItem;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Condition
{
    public class ConditionModel : RangerModel
    {
        //---------------------------------------------------------------------------
        public ConditionModel() { }

        //---------------------------------------------------------------------------
        public virtual async Task<ExecuteResult<List<ConditionResult>>> ExecuteList()
        {
            // The result is built before the try, so every path, the catch included, returns this
            // same object with whatever was filled in before a failure.
            ExecuteResult<List<ConditionResult>>  oResult = new ExecuteResult<List<ConditionResult>>();

            try
            {
                Logger.Trace("[ConditionModel:ExecuteSearch]");

                // Get Configuration data from DB
                ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
                // Both values come from configuration rather than parameters, so the list is for
                // whatever job was last saved under StorageJobID.
                long lSessionID = await oConfigDB.Get<long>("SessionID");
                long lJobID = await oConfigDB.Get<long>("StorageJobID");

                Logger.Trace("[ConditionModel:ExecuteSearch] lSessionID=" + lSessionID.ToString());
                Logger.Trace("[ConditionModel:ExecuteSearch] lJobID=" + lJobID.ToString());
      
                // Setup Payload
                ListConditionRequestPayload oRequestPayload = new ListConditionRequestPayload();                
                oRequestPayload.SessionID                    = lSessionID;             // Session ID
                oRequestPayload.JobID                        = lJobID;                 // Job ID

                // Perform web service request
                ListConditionService       oService  = new ListConditionService(new ListConditionRequest() { Payload = oRequestPayload });
                ListConditionResponse      oResponse = await oService.ExecuteAsync<ListConditionResponse>();

                // Validate response
                if (oResponse != null && oResponse.Payload != null && oResponse.Payload.ErrorInfo != null)
                {
                    // Reached only when the response, its payload and its ErrorInfo are all
                    // present; if any one is missing, control goes to the Communication Failure
                    // branch.
                    var oResponsePayload = oResponse.Payload;

                    // Check response status and fill in condition items
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);
                    // SetErrorDetails runs before this test, so a reply reporting failure still
                    // hands its error details to the caller, while Success is left as the result
                    // was created.
                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        Logger.Trace("[ConditionModel:ExecuteSearch] Successful");
                        Logger.Trace("[ConditionModel:ExecuteSearch] oResponsePayload=" + oResponsePayload);

                        // Copy the list of condition items returned
                        oResult.Result = new List<ConditionResult>();
                        // Result is assigned before the loop, so an empty Items gives an empty
                        // list with Success true; a null Items makes foreach throw, which the
                        // catch logs, leaving an empty list and Success not set here.
                        foreach(ConditionDataObject oConditionDataObject in oResponsePayload.Items)
                        {
                            // The ConditionResult constructor copies every field from the data
                            // object.
                            oResult.Result.Add(new ConditionResult(oConditionDataObject));
                        }

                        oResult.Success = true;
                    }
                }
                else
                {
                    // Covers a null response, payload or ErrorInfo; no error details are copied in
                    // this case.
                    oResult.ErrorMessage = "Communication Failure";
                }
            }
            catch (Exception oException)
            {
                // The exception is only logged, not rethrown or stored, so callers learn of it
                // only through the fields of the returned result.
                Logger.Trace("[ConditionModel:ExecuteSearch] EXEPTION E=" + oException.ToString());
            }
            Logger.Trace("[ConditionModel:ExecuteSearch] oResult=" + oResult);

            return oResult;
        }

        //---------------------------------------------------------------------------
        public virtual async Task<ExecuteResult> ExecuteEdit(string sID, string sSection, string sDamageLevel, string sNotes)
        {
            // Same flow as ExecuteList, but it sends one item's edited fields and returns no data,
            // only status and error details.
            ExecuteResult oResult = new ExecuteResult();

            try
            {
                Logger.Trace("[ConditionModel:ExecuteEdit]");

                // Get Configuration data from DB
                ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
                long lSessionID = await oConfigDB.Get<long>("SessionID");
                long lJobID = await oConfigDB.Get<long>("StorageJobID");

                Logger.Trace("[ConditionModel:ExecuteEdit] lSessionID=" + lSessionID.ToString());
                Logger.Trace("[ConditionModel:ExecuteEdit] lJobID=" + lJobID.ToString());
      
                // Setup Payload
                EditVehicleConditionItemRequestPayload oRequestPayload = new EditVehicleConditionItemRequestPayload();                
                // Session and job still come from configuration; only the item fields come from
                // the arguments, passed as given with no checks here.
                oRequestPayload.SessionID                    = lSessionID;             // Session ID
                oRequestPayload.JobID                        = lJobID;                 // Job ID
                oRequestPayload.DamageLevel                  = sDamageLevel;
                oRequestPayload.ID                           = sID;
                oRequestPayload.Section                      = sSection;
                oRequestPayload.Notes                        = sNotes;

                // Perform web service request
                EditVehicleConditionItemService      oService  = new EditVehicleConditionItemService(new EditVehicleConditionItemRequest() { Payload = oRequestPayload });
                EditVehicleConditionItemResponse     oResponse = await oService.ExecuteAsync<EditVehicleConditionItemResponse>();

                // Validate response
                if (oResponse != null && oResponse.Payload != null && oResponse.Payload.ErrorInfo != null)
                {
                    var oResponsePayload = oResponse.Payload;

                    // Check response status
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);
                    // As in ExecuteList, error details were copied just above, so a refused edit
                    // still reports why.
                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        Logger.Trace("[ConditionModel:ExecuteEdit] Successful");
                        Logger.Trace("[ConditionModel:ExecuteEdit] oResponsePayload=" + oResponsePayload);

                        oResult.Success = true;
                    }
                }
                else
                {
                    oResult.ErrorMessage = "Communication Failure";
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[ConditionModel:ExecuteEdit] EXEPTION E=" + oException.ToString());
            }
            Logger.Trace("[ConditionModel:ExecuteEdit] oResult=" + oResult);

            return oResult;
        }
    }

    /// <summary>
    /// Flat copy of one condition item returned by the list service, as handed to callers of
    /// ExecuteList.
    /// </summary>
    public class ConditionResult
    {
        public long         ID { get; set; }
        public long         JobID { get; set; }
        public string       Section { get; set; }
        public string       DamageLevel { get; set; }
        public string       Notes { get; set; }
        public string       LastModifiedBy { get; set; }
        public string       CreatedTime { get; set; }
        public string       CreatedTimeFormatted { get; set; }
        public string       CreatedTimeFormattedTzAdjusted { get; set; }
        public bool         IsDeleted { get; set; }

        //---------------------------------------------------------------------------
        public ConditionResult()
        {
            // Defaults are -1 for the two IDs and empty strings elsewhere, so a blank instance
            // holds no null strings.
            ID                               = -1;
            JobID                            = -1;
            Section                          = "";
            DamageLevel                      = "";
            Notes                            = "";
            LastModifiedBy                   = "";
            CreatedTime                      = "";
            CreatedTimeFormatted             = "";
            CreatedTimeFormattedTzAdjusted   = "";
            IsDeleted                        = false;
        }

        //---------------------------------------------------------------------------
        public ConditionResult(ConditionDataObject oConditionDataObject)
        {
            // Copies the data object field by field; a null argument throws NullReferenceException
            // on the first access.
            ID                               = oConditionDataObject.ID;
            JobID                            = oConditionDataObject.JobID;
            Section                          = oConditionDataObject.Section;
            DamageLevel                      = oConditionDataObject.DamageLevel;
            Notes                            = oConditionDataObject.Notes;
            LastModifiedBy                   = oConditionDataObject.LastModifiedBy;
            CreatedTime                      = oConditionDataObject.CreatedTime;
            CreatedTimeFormatted             = oConditionDataObject.CreatedTimeFormatted;
            CreatedTimeFormattedTzAdjusted   = oConditionDataObject.CreatedTimeFormattedTzAdjusted;
            IsDeleted                        = oConditionDataObject.IsDeleted;
        }

        //---------------------------------------------------------------------------
        public override string ToString()
        {
            // The text form comes from StringUtilities.GetProperties on this instance.
            return StringUtilities.GetProperties(this);
        }
    }
}
