/*
 * Saves the descriptive details of a vehicle job, such as lot, barcode, year, color, make, model,
 * VIN and plate, through the SaveJob web service. ExecuteSave reads the session ID from the
 * ConfigurationDataModel in the TinyIoC container, copies the fields of an
 * UpdateDescriptionRequest into a SaveJob payload, awaits the service and reports the outcome as
 * an ExecuteResult. Error details from the reply are copied before its status is checked, and
 * exceptions are logged rather than thrown. UpdateDescriptionRequest holds the fields with empty
 * defaults and a Validate method that only checks the job ID.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.WebServices.LotManager.SaveJob;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Description
{
    public class DescriptionModel : RangerModel
    {
        //---------------------------------------------------------------------------
        public DescriptionModel() { }

        //---------------------------------------------------------------------------
        public virtual async Task<ExecuteResult> ExecuteSave(UpdateDescriptionRequest oDescription)
        {
            // The result is created before the try, so the catch path still returns it; Success is
            // set true only by the success branch.
            ExecuteResult oResult = new ExecuteResult();

            try
            {
                Logger.Trace("[DescriptionModel:ExecuteSave]");

                // Get Configuration data from DB
                ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
                // Only the session comes from configuration; the job ID is taken from the request.
                long lSessionID = await oConfigDB.Get<long>("SessionID");

                Logger.Trace("[DescriptionModel:ExecuteSave] lSessionID=" + lSessionID.ToString());
      
                // Setup Payload
                SaveJobRequestPayload oRequestPayload = new SaveJobRequestPayload();                
                oRequestPayload.SessionID                    = lSessionID;             // Session ID
                // The payload takes the job ID as text, so a JobID of 42 is sent as "42" and an
                // unset -1 is sent as "-1".
                oRequestPayload.JobID                        = oDescription.JobID.ToString();                 // Job ID
                oRequestPayload.LotID                        = oDescription.LotID;
                oRequestPayload.Barcode                      = oDescription.Barcode;
                // Notes are always sent empty; the request type carries no notes.
                oRequestPayload.Notes                        = "";
                oRequestPayload.Year                         = oDescription.Year;
                oRequestPayload.Color                        = oDescription.Color;
                oRequestPayload.Make                         = oDescription.Make;
                oRequestPayload.Model                        = oDescription.Model;
                // The string fields pass through unchanged, with no trimming or format checks
                // here.
                oRequestPayload.VIN                          = oDescription.VIN;
                oRequestPayload.LicensePlate                 = oDescription.LicensePlate;
                oRequestPayload.LicensePlateState            = oDescription.LicensePlateState;

                // Perform web service request
                SaveJobService      oService  = new SaveJobService(new SaveJobRequest() { Payload = oRequestPayload });
                SaveJobResponse     oResponse = await oService.ExecuteAsync<SaveJobResponse>();

                // Validate response
                if (oResponse != null && oResponse.Payload != null && oResponse.Payload.ErrorInfo != null)
                {
                    var oResponsePayload = oResponse.Payload;

                    // Check response status
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);
                    // A refused save still leaves the reply's error details in the result, since
                    // they were copied on the line above.
                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        Logger.Trace("[DescriptionModel:ExecuteSave] Successful");
                        Logger.Trace("[DescriptionModel:ExecuteSave] oResponsePayload=" + oResponsePayload);

                        oResult.Success = true;
                    }
                }
                else
                {
                    // Reached when the response, its payload or its ErrorInfo is missing.
                    oResult.ErrorMessage = "Communication Failure";
                }
            }
            catch (Exception oException)
            {
                // The exception is only logged; the caller sees the failure only through the
                // returned result.
                Logger.Trace("[DescriptionModel:ExecuteSave] EXEPTION E=" + oException.ToString());
            }
            Logger.Trace("[DescriptionModel:ExecuteSave] oResult=" + oResult);

            return oResult;
        }
    }

    public class UpdateDescriptionRequest
    {
        public long     JobID { get; set; }
        public string   LotID { get; set; }
        public string   Barcode { get; set; }
        public string   Year { get; set; }
        public string   Color { get; set; }
        public string   Make { get; set; }
        public string   Model { get; set; }
        public string   VIN { get; set; }
        public string   LicensePlate { get; set; }
        public string   LicensePlateState { get; set; }

        //---------------------------------------------------------------------------
        public UpdateDescriptionRequest()
        {
            Logger.Trace("[UpdateDescriptionRequest:UpdateDescriptionRequest]");
      
            // JobID starts at -1, which Validate rejects; every string starts empty rather than
            // null.
            JobID                    = -1;
            LotID                    = "";
            Barcode                  = "";
            Year                     = "";
            Color                    = "";
            Make                     = "";
            Model                    = "";
            VIN                      = "";
            LicensePlate             = "";
            LicensePlateState        = "";
        }

        //---------------------------------------------------------------------------
        public string Validate()
        {
            string sError = null;

            // Only JobID is checked: 0 and above pass, and the text fields may all be empty.
            if(JobID < 0)
            {
                sError = "Invalid JobID";
            }           

            if(sError != null)
            {
                // Throws ArgumentException with the message instead of returning it; a valid
                // request returns null.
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
