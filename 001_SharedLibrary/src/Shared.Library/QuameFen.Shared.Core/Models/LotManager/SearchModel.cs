/*
 * Queries the ListInventory service and keeps track of the vehicle the user has selected.
 * ExecuteSearch reads the company and session IDs from the configuration store, sends the query's
 * filters, and turns the pending jobs and then the active jobs into StorageJobSummary rows. The
 * selection is stored under "InvVehicleSelected". UISearchResultSelectedHandler saves it with its
 * job IDs and publishes a JobEventMessage, and ExecuteRefresh fetches it again by JobID and
 * overwrites it. A per-instance flag, set by InvalidateSelectedVehicle and read and cleared by
 * IsSelectedVehicleInvalidated, tells views that the selection changed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Messenger;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Core.WebServices.LotManager.ListInventory;

using TinyIoC;

namespace QuameFen.Shared.Core.Models.LotManager
{
    /// <summary>
    /// SearchModel
    /// </summary>
    public class SearchModel : RangerModel
    {
        /// <summary>
        /// Callers set the query; only this class and its subclasses can read it back.
        /// </summary>
        public SearchQuery SearchQuery { protected get; set; }
        /// <summary>
        /// Kept in memory on this instance only, unlike the selection itself, which lives in the
        /// configuration store.
        /// </summary>
        protected bool SelectedVehicleInvalidated { get; set; }

        /// <summary>
        /// Uses the stored SearchQuery. If it was never set, the null query produces a request with
        /// only the company and session IDs.
        /// </summary>
        public virtual async Task<ExecuteResult<List<StorageJobSummary>>> ExecuteSearch()
        {
            return await ExecuteSearch(SearchQuery);
        }

        public virtual async Task<ExecuteResult<List<StorageJobSummary>>> ExecuteSearch(SearchQuery oQuery)
        {
            ExecuteResult<List<StorageJobSummary>> oResult = new ExecuteResult<List<StorageJobSummary>>();
            try
            {
                Logger.Trace("[SearchModel:ExecuteSearch]");
                ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
                int iCompanyID = await oConfigDB.Get<int>("CompanyID");
                long lSessionId = await oConfigDB.Get<long>("SessionID");
                Logger.Trace("[SearchModel:ExecuteSearch] iCompanyID=" + iCompanyID);
                Logger.Trace("[SearchModel:ExecuteSearch] lSessionID=" + lSessionId);

                ListInventoryRequestPayload oRequestPayload = new ListInventoryRequestPayload();
                // The service takes both IDs as strings.
                oRequestPayload.CompanyID = iCompanyID.ToString();
                oRequestPayload.SessionID = lSessionId.ToString();
                // A null query leaves every filter on the request unset.
                if (oQuery != null)
                {
                    oRequestPayload.ShowPending = oQuery.ShowPending;
                    oRequestPayload.ShowActive = oQuery.ShowActive;
                    oRequestPayload.ShowDischargeableOnly = oQuery.ShowDischargeableOnly;
                    oRequestPayload.Barcode = oQuery.VehicleBarcode;
                    oRequestPayload.VehicleDescription = oQuery.VehicleDescription;
                    oRequestPayload.VehicleLicense = oQuery.VehicleLicense;
                    oRequestPayload.VehicleVINLast4 = oQuery.VehicleVINLast4;
                    oRequestPayload.VehicleVIN = oQuery.VehicleVIN;
                    oRequestPayload.JobID = oQuery.JobID;
                }

                ListInventoryResponse oResponse = await new ListInventoryService(
                    new ListInventoryRequest()
                    {
                        Payload = oRequestPayload
                    }
                ).ExecuteAsync<ListInventoryResponse>();
                // Error details are copied whenever they arrive, so a failed search still carries
                // the server's error.
                if (oResponse != null && oResponse.Payload != null && oResponse.Payload.ErrorInfo != null)
                {
                    ListInventoryResponsePayload oResponsePayload = oResponse.Payload;
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);
                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        Logger.Trace("[SearchModel:ExecuteSearch] Successful");
                        Logger.Trace("[SearchModel:ExecuteSearch] oResponsePayload=" + oResponsePayload);

                        // The lot list is read only after a successful search and is used only to
                        // look up lot names. If it is null, every row's LotName stays "".
                        Lots oLots = await oConfigDB.Get<Lots>("LotList");
                        List<StorageJobSummary> oSearchResults = new List<StorageJobSummary>();
                        // Pending rows come first, then active rows, each in the order the service
                        // returned them. If either list is null the loop throws, and the catch
                        // below returns the result without Success.
                        foreach (StorageJobDataObject oStorageJobDataObject in oResponsePayload.PendingJobs)
                        {
                            oSearchResults.Add(new StorageJobSummary(oStorageJobDataObject, oLots));
                        }
                        foreach (StorageJobDataObject oStorageJobDataObject in oResponsePayload.ActiveJobs)
                        {
                            oSearchResults.Add(new StorageJobSummary(oStorageJobDataObject, oLots));
                        }
                        oResult.Result = oSearchResults;
                        oResult.Success = true;
                    }
                }
                else
                {
                    oResult.ErrorMessage = "Communication Failure";
                }
            }
            catch (Exception e)
            {
                // The exception is swallowed; the result returns with whatever had been set before
                // it.
                Logger.Trace("[SearchModel:ExecuteSearch] EXEPTION E=" + e.ToString());
            }
            Logger.Trace("[SearchModel:ExecuteSearch] oResult=" + oResult);

            return oResult;
        }

        /// <summary>
        /// Reloads the stored selection from the server so that its fields are current. It searches
        /// by JobID with both pending and active shown, then stores the single match. The three
        /// error messages tell apart: nothing selected, a failed search, and a failed save.
        /// </summary>
        public async Task<ExecuteResult<bool>> ExecuteRefresh()
        {
            ExecuteResult<bool> oResult = new ExecuteResult<bool>();
            Logger.Trace("[SearchModel:ExecuteRefresh]");

            StorageJobSummary oSelectedVehicle = await GetSelectedVehicle();
            // A stored JobID of 0 passes this check; only a missing selection or a negative ID
            // stops here.
            if (oSelectedVehicle != null && oSelectedVehicle.JobID >= 0)
            {
                SearchQuery oQuery = new SearchQuery();
                oQuery.ShowPending = true;
                oQuery.ShowActive = true;
                oQuery.JobID = oSelectedVehicle.JobID.ToString();
                Logger.Trace("[SearchModel:ExecuteRefresh] oQuery=" + oQuery);
                ExecuteResult<List<StorageJobSummary>> oSearchResult = await ExecuteSearch(oQuery);
                // Exactly one row must come back. Zero or several rows, or a failed search, are
                // reported as "Job Search Failed".
                if (oSearchResult != null && oSearchResult.Success &&
                    oSearchResult.Result != null && oSearchResult.Result.Count == 1)
                {
                    Logger.Trace("[SearchModel:ExecuteRefresh] oSearchResult.Result[0]=" + oSearchResult.Result[0]);
                    // The stored selection is replaced only in this branch, so any failure above
                    // leaves the old one in place.
                    if (await SetSelectedVehicle(oSearchResult.Result[0]))
                    {
                        oResult.Success = true;
                    }
                    else
                    {
                        oResult.ErrorMessage = "Refresh Failed. New Job Not Selected.";
                    }
                }
                else
                {
                    oResult.ErrorMessage = "Refresh Failed. Job Search Failed.";
                }
            }
            else
            {
                oResult.ErrorMessage = "Refresh Failed. No Job Selected.";
            }
            Logger.Trace("[SearchModel:ExecuteRefresh] bSuccess=" + oResult);

            return oResult;
        }

        /// <summary>
        /// Gets selected vehicle
        /// </summary>
        /// <returns></returns>
        public async Task<StorageJobSummary> GetSelectedVehicle()
        {
            StorageJobSummary oResult = null;
            ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
            // Returns null when the container gives no store or nothing is stored under
            // "InvVehicleSelected".
            if (oConfigDB != null)
            {
                oResult = await oConfigDB.Get<StorageJobSummary>("InvVehicleSelected");
            }
            Logger.Trace("[SearchModel:GetSelectedVehicle] oResult=" + StringUtilities.ForceString(oResult));

            return oResult;
        }

        /// <summary>
        /// Sets selected vehicle
        /// </summary>
        /// <param name="oResult"></param>
        /// <returns></returns>
        protected async Task<bool> SetSelectedVehicle(StorageJobSummary oResult)
        {
            bool bSuccess = false;
            ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();

            if (oConfigDB != null)
            {
                // The result reports the store's own Set outcome, and is false when no store was
                // resolved.
                bSuccess = await oConfigDB.Set<StorageJobSummary>("InvVehicleSelected", oResult);
            }
            Logger.Trace("[SearchModel:SetSelectedVehicle] bSuccess=" + bSuccess);

            return bSuccess;
        }

        /// <summary>
        /// Selected vehicle has changed
        /// </summary>
        public void InvalidateSelectedVehicle()
        {
            SelectedVehicleInvalidated = true;
        }

        /// <summary>
        /// Selected vehicle has been changed since last view, return current state and optionally
        /// reset flag
        /// </summary>
        /// <returns></returns>
        public bool IsSelectedVehicleInvalidated(bool bReset = true)
        {
            // Reading clears the flag by default. After InvalidateSelectedVehicle, the first call
            // returns true and a second returns false, unless bReset is false.
            bool bResult = SelectedVehicleInvalidated;
            if (bReset)
            {
                SelectedVehicleInvalidated = false;
            }
            return bResult;
        }

        /// <summary>
        /// Saves the chosen row as the selection, including a null row. The job event and the three
        /// job IDs are written only for a non-null row. This handler does not set
        /// SelectedVehicleInvalidated.
        /// </summary>
        public async Task UISearchResultSelectedHandler(StorageJobSummary oSearchResult)
        {
            Logger.Trace("[SearchModel:UISearchResultSelectedHandler]");

            await SetSelectedVehicle(oSearchResult);

            if (oSearchResult != null)
            {
                JobEventMessage oJobEventMessage = new JobEventMessage();
                oJobEventMessage.JobEvent = JobEvent.Selected;
                oJobEventMessage.StorageJobID = oSearchResult.JobID;
                oJobEventMessage.MasterJobID = oSearchResult.MasterJobID;
                oJobEventMessage.TowJobID = oSearchResult.TowJobID;
                // PublishAsync is not awaited, so the ID writes below are not guaranteed to finish
                // before subscribers handle the event.
                oJobEventMessage.PublishAsync();
                // Put selected job IDs in configuration DB
                ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
                // Saved under separate keys, so other code can read each ID without loading the
                // whole selected row.
                await oConfigDB.Set<long>("StorageJobID", oSearchResult.JobID);
                await oConfigDB.Set<long>("MasterJobID", oSearchResult.MasterJobID);
                await oConfigDB.Set<long>("TowJobID", oSearchResult.TowJobID);
            }
        }
    }
}
