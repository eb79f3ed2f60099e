/*
 * Runs the discharge flow on top of the shared search model. ExecuteSearch narrows the search to
 * active jobs that can be discharged. ExecuteDischarge sends one job ID with a comment to the
 * discharge web service. On every call ExecuteDischarge reads the session ID from the
 * configuration model resolved through TinyIoC, builds the request payload, awaits the service and
 * turns the returned ErrorInfo into an ExecuteResult. Exceptions raised inside that call are
 * caught and traced, so the caller learns the outcome from the returned result.
 */
using System;
using System.Collections.Generic;
using TinyIoC;
using QuameFen.Shared.Core;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.WebServices;
using QuameFen.Shared.Core.Models;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Types;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.WebServices.LotManager.Discharge;
using System.Threading.Tasks;

namespace QuameFen.Shared.Core.Models.LotManager.Discharge
{
    public class DischargeModel : SearchModel
    {
        public DischargeModel()
        {
            Logger.Trace("[DischargeModel:DischargeModel]");
        }

        /// <summary>
        /// Replaces this instance's SearchQuery with a fresh query before delegating, so criteria
        /// set earlier by a caller are discarded and every call searches with the same two flags.
        /// </summary>
        public override async Task<ExecuteResult<List<StorageJobSummary>>> ExecuteSearch()
        {
            Logger.Trace("[DischargeModel:ExecuteSearch]");

            // Set up the Search Criteria and then Exceute the Search
            SearchQuery oQuery = new SearchQuery();
            oQuery.ShowActive = true;
            oQuery.ShowDischargeableOnly = true;
            this.SearchQuery = oQuery;

            // Send it off...
            return await base.ExecuteSearch();
        }

        /// <summary>
        /// Success is set to true only when the service answers with an ErrorInfo that reports
        /// success. The code and message of that ErrorInfo are copied whether or not it succeeded.
        /// The method is virtual, so a subclass can replace the discharge call.
        /// </summary>
        public virtual async Task<ExecuteResult> ExecuteDischarge(
            long lJobID,
            string sComment)
        {
            ExecuteResult oResult = new ExecuteResult();

            try
            {
                // Logger
                Logger.Trace("[DischargeModel:ExecuteDischarge]");

                // Get the Session ID
                long lSessionID = await TinyIoCContainer.Current.Resolve<QuameFen.Shared.Core.Database.ConfigurationDataModel>().Get<long>("SessionID");

                // Logger
                Logger.Trace("[DischargeModel:ExecuteDischarge] lSessionID=" + lSessionID.ToString());

                // Create the Web-Service Request Payload
                DischargeRequestPayload oRequestPayload = new DischargeRequestPayload();
                oRequestPayload.SessionID = lSessionID;
                oRequestPayload.JobID = lJobID;
                // The comment goes through ForceString instead of being assigned directly. The job
                // ID is sent as given, with no range check.
                oRequestPayload.Comments = sComment.ForceString();

                // Execute the Web-Service
                DischargeResponse oWebResponse = await new DischargeService(new DischargeRequest { Payload = oRequestPayload }).ExecuteAsync<DischargeResponse>();

                // A null response, payload or ErrorInfo counts as a communication failure, because
                // without ErrorInfo there is nothing to judge success by.
                if ((oWebResponse != null)
                && (oWebResponse.Payload != null)
                && (oWebResponse.Payload.ErrorInfo != null))
                {
                    // Unpack Response
                    DischargeResponsePayload oResponsePayload = oWebResponse.Payload;

                    // Convert Error-Info to Model Execute Result
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);

                    // Was this a successful call?
                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        // Logger
                        Logger.Trace("[DischargeModel:ExecuteDischarge] Successful");
                        Logger.Trace("[DischargeModel:ExecuteDischarge] oResponsePayload=" + oResponsePayload);
                        oResult.Success = true;
                    }
                }
                else
                {
                    // Only the message is set here; ErrorCode keeps whatever value the new result
                    // started with.
                    oResult.ErrorMessage = "Communication Failure";
                }
            }
            catch (Exception e)
            {
                // Exceptions from the session lookup or the service call end here and are only
                // traced. The caller gets the result as it stood when the exception was thrown,
                // and this method never sets Success in that case.
                Logger.Trace("[DischargeModel:ExecuteDischarge] EXEPTION E=" + e);
            }

            // Logger
            Logger.Trace("[DischargeModel:ExecuteDischarge] oResult=" + oResult);

            // Return the result
            return oResult;
        }

    }  // end - DischargeModel
}
