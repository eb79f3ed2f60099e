/*
 * Drives the lot inventory-check workflow against the LotManager web services: listing open
 * checks, closing them, creating a new one, recording vehicles against the selected check and
 * listing a check's vehicles. Every service call follows the same path: read the session ID from
 * the ConfigurationDataModel resolved through TinyIoC, fill a request payload, await the service,
 * copy the returned ErrorInfo into an ExecuteResult and set Success only when it reports success.
 * Creating a check first closes every open one by searching and then re-saving each with a closed
 * date, so creation runs ExecuteSearch and ExecuteSaveInventoryCheck in that order. The selected
 * check is kept in the configuration model under the InvCheckSelected key; the UI handler writes
 * it and vehicle saves read it.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Extensions;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.LotManager.ListInventoryCheckVehicles;
using QuameFen.Shared.Core.WebServices.LotManager.ListInventoryChecks;
using QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheck;
using QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheckVehicle;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.LotManager.InventoryCheck
{
    //======================================================================
    /// <summary>
    /// Search Query Results
    /// </summary>
    public class InventoryCheckModel : RangerModel
    {
        //----------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public InventoryCheckModel()
            : base()
        {
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Execute Search
        /// </summary>
        public async Task<ExecuteResult<List<SearchResult>>> ExecuteSearch()
        {
            // The result starts empty, and Result and Success are filled only on the success path,
            // so callers must check Success before reading Result.
            ExecuteResult<List<SearchResult>> oResult = new ExecuteResult<List<SearchResult>>();

            // Any exception from the session lookup, the service or the list translation is caught
            // below, so this method returns a result instead of throwing.
            try
            {
                // Logger
                Logger.Trace("[InventoryCheckModel:ExecuteSearch]");

                // Get the Session ID
                long lSessionID = await TinyIoCContainer.Current.Resolve<QuameFen.Shared.Core.Database.ConfigurationDataModel>().Get<long>("SessionID");

                // Logger
                Logger.Trace("[InventoryCheckModel:ExecuteSearch] lSessionID=" + lSessionID.ToString());

                // Create the Web-Service Request Payload
                ListInventoryChecksRequestPayload oRequestPayload = new ListInventoryChecksRequestPayload();
                oRequestPayload.SessionID = lSessionID;
                // Asks only for current checks, not history. ExecuteCloseAllInventoryChecks
                // re-saves exactly the checks in this list with a closed date.
                oRequestPayload.IncludeHistory = false;

                // Execute the Web-Service
                ListInventoryChecksResponse oWebResponse = await new ListInventoryChecksService(new ListInventoryChecksRequest { Payload = oRequestPayload }).ExecuteAsync<ListInventoryChecksResponse>();

                // If the response, payload or ErrorInfo is null, the call is reported as a
                // communication failure with only ErrorMessage set.
                if ((oWebResponse != null)
                && (oWebResponse.Payload != null)
                && (oWebResponse.Payload.ErrorInfo != null))
                {
                    // Unpack Response
                    ListInventoryChecksResponsePayload oResponsePayload = oWebResponse.Payload;

                    // Convert Error-Info to Model Execute Result
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);

                    // Was this a successful call?
                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        // Logger
                        Logger.Trace("[InventoryCheckModel:ExecuteSearch] Successful");
                        Logger.Trace("[InventoryCheckModel:ExecuteSearch] oResponsePayload=" + oResponsePayload);

                        // Make a list of the local objects
                        List<SearchResult> oSearchList = new List<SearchResult>();
                        // Each server data object becomes a SearchResult that copies its fields
                        // and its lots, and the list keeps the server's order.
                        foreach (InventoryCheckDataObject oInventoryCheck in oResponsePayload.InventoryChecks)
                        {
                            oSearchList.Add(new SearchResult(oInventoryCheck));
                        }
                        oResult.Result = oSearchList;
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
                // Exceptions are only traced. Success stays unset by this method, although error
                // details copied before the exception remain.
                Logger.Trace("[InventoryCheckModel:ExecuteSearch] EXEPTION E=" + e);
            }

            // Logger
            Logger.Trace("[InventoryCheckModel:ExecuteSearch] oResult=" + oResult);

            // Return the result
            return oResult;
        }


        //----------------------------------------------------------------------
        /// <summary>
        /// Create Inventory Check
        /// </summary>
        public async Task<ExecuteResult> ExecuteCreateInventoryCheck(
            CreateCheckRequest oCreateCheckRequest)
        {
            // The outcome mirrors the step that stopped. Success is set only when both closing and
            // creating succeed; otherwise the error code and message of the failed step are copied
            // in.
            ExecuteResult oResult = new ExecuteResult();

            // First every open check is closed. Only if that fully succeeds is a new check saved,
            // with ID -1 (sent as a null ID), the current time as created date, an empty closed
            // date and the requested lots.
            try
            {
                // Logger
                Logger.Trace("[InventoryCheckModel:ExecuteCreateInventoryCheck]");

                // Close any open inventory checks
                ExecuteResult oCloseResult = await ExecuteCloseAllInventoryChecks();

                // Was the close call successful?
                if (oCloseResult.Success)
                {
                    // Create the new inventory check
                    ExecuteResult oNewResult = await ExecuteSaveInventoryCheck(
                        -1,
                        oCreateCheckRequest.Description.ForceString(),
                        DateTime.Now.ToOTADate(),
                        "",
                        oCreateCheckRequest.Lots);

                    // If the new inventory check was created, take it over!
                    if (oNewResult.Success)
                    {
                        // Only Success is set here. The new check's ID is not read back, and
                        // nothing is stored as the selected check.
                        oResult.Success = true;
                    }
                    // No...
                    else
                    {
                        // Logger
                        Logger.Trace("[InventoryCheckModel:ExecuteCreateInventoryCheck] Create failed");

                        // Insert the Server Error Codes and Error Messages into this Execute Result
                        oResult.ErrorCode = oNewResult.ErrorCode;
                        // The save step's code and message are passed on, so the caller sees the
                        // server's reason for refusing the new check.
                        oResult.ErrorMessage = oNewResult.ErrorMessage;
                    }
                }
                // No...
                else
                {
                    // Logger
                    Logger.Trace("[InventoryCheckModel:ExecuteCreateInventoryCheck] Close failed");

                    // Insert the Server Error Codes and Error Messages into this Execute Result
                    oResult.ErrorCode = oCloseResult.ErrorCode;
                    // If any open check could not be closed, no new check is created. The close
                    // step's error details are passed on, which is the last failing close when
                    // several failed.
                    oResult.ErrorMessage = oCloseResult.ErrorMessage;
                }
            }
            catch (Exception e)
            {
                // Exceptions are only traced, and the result is returned without this method
                // setting Success.
                Logger.Trace("[InventoryCheckModel:ExecuteCreateInventoryCheck] EXEPTION E=" + e);
            }

            // Logger
            Logger.Trace("[InventoryCheckModel:ExecuteCreateInventoryCheck] oResult=" + oResult);

            // Return the result
            return oResult;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Close all Inventory Check
        /// </summary>
        public async Task<ExecuteResult> ExecuteCloseAllInventoryChecks()
        {
            // Succeeds only if the search succeeds and every returned check is re-saved, so an
            // empty list of open checks counts as success. If the search itself fails, this method
            // sets neither Success nor any error detail, so the search's error is not passed on.
            ExecuteResult oResult = new ExecuteResult();

            try
            {
                // Logger
                Logger.Trace("[InventoryCheckModel:ExecuteCloseAllInventoryChecks]");

                // Execute a search
                ExecuteResult<List<SearchResult>> oSearchResult = await ExecuteSearch();

                // Did we successfully search?
                if (oSearchResult.Success)
                {
                    // Stays true until a close fails, and the loop does not stop at a failure.
                    // Example: with three open checks where the second and third fail, all three
                    // are tried, Success ends false and the third one's error is the one kept.
                    bool bClosedAll = true;
                    // Each check is closed by re-saving it with its existing ID, description and
                    // created date plus the current time as closed date. Lots are passed as null,
                    // so the request carries an empty lot list.
                    foreach (SearchResult oInventoryCheck in oSearchResult.Result)
                    {
                        Logger.Trace("[InventoryCheckModel:ExecuteCloseAllInventoryChecks] oInventoryCheck=" + oInventoryCheck);

                        // Send a close command using the existing inventory check object
                        ExecuteResult oCloseResult = await ExecuteSaveInventoryCheck(
                            oInventoryCheck.InventoryCheckID,
                            oInventoryCheck.Description,
                            oInventoryCheck.CreatedDate.ToOTADate(),
                            DateTime.Now.ToOTADate(),
                            null);

                        // Logger
                        Logger.Trace("[InventoryCheckModel:ExecuteCloseAllInventoryChecks] oCloseResult.Success=" + oCloseResult.Success);

                        // Did the close call not work?
                        if (!oCloseResult.Success)
                        {
                            bClosedAll = false;
                            oResult.ErrorCode = oCloseResult.ErrorCode;
                            oResult.ErrorMessage = oCloseResult.ErrorMessage;
                        }
                    }

                    // Logger
                    Logger.Trace("[InventoryCheckModel:ExecuteCloseAllInventoryChecks] bClosedAll=" + bClosedAll);

                    // If we closed them all that's a success!
                    oResult.Success = bClosedAll;
                }
            }
            catch (Exception e)
            {
                Logger.Trace("[InventoryCheckModel:ExecuteCloseAllInventoryChecks] EXEPTION E=" + e);
            }

            // Logger
            Logger.Trace("[InventoryCheckModel:ExecuteCloseAllInventoryChecks] oResult=" + oResult);

            // Return the result
            return oResult;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Execute Save
        /// </summary>
        public async Task<ExecuteResult> ExecuteSaveInventoryCheck(
            long lInventoryCheckId,
            string sDescription,
            string sCreatedDate,
            string sClosedDate,
            List<long> oLots)
        {
            ExecuteResult oResult = new ExecuteResult();

            try
            {
                // Logger
                Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheck]");

                // Get the Session ID
                long lSessionID = await TinyIoCContainer.Current.Resolve<QuameFen.Shared.Core.Database.ConfigurationDataModel>().Get<long>("SessionID");

                // Logger
                Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheck] lSessionID=" + lSessionID.ToString());

                // Create the Web-Service Request Payload
                SaveInventoryCheckRequestPayload oRequestPayload = new SaveInventoryCheckRequestPayload();
                oRequestPayload.SessionID = lSessionID;
                // A negative ID marks a new check and is sent as a null ID; zero or above updates
                // that check. Example: the -1 from ExecuteCreateInventoryCheck becomes null, while
                // an ID of 42 from a search result is sent as 42.
                if (lInventoryCheckId < 0)
                {
                    oRequestPayload.ID = null;
                }
                else
                {
                    oRequestPayload.ID = lInventoryCheckId;
                }
                oRequestPayload.Description = sDescription;
                // Dates arrive already formatted as strings by the caller through ToOTADate. An
                // empty closed date, as used on creation, is sent unchanged.
                oRequestPayload.CreatedDate = sCreatedDate;
                oRequestPayload.ClosedDate = sClosedDate;
                // IsDeleted is always false, so this method cannot delete a check.
                oRequestPayload.IsDeleted = false;

                // Create the Lot List is one is passed in
                oRequestPayload.Lots = new List<LotDataObject>();
                // Lots is always a non-null list in the request. A null oLots gives an empty list,
                // and each ID becomes a LotDataObject with only its ID set.
                if (oLots != null)
                {
                    foreach(long lLot in oLots)
                    {
                        oRequestPayload.Lots.Add(new LotDataObject { ID = lLot });
                    }
                }

                // Execute the Web-Service
                SaveInventoryCheckResponse oWebResponse = await new SaveInventoryCheckService(new SaveInventoryCheckRequest { Payload = oRequestPayload }).ExecuteAsync<SaveInventoryCheckResponse>();

                // Same rule as the other calls: ErrorInfo decides success, and its code and
                // message are copied even when it reports failure.
                if ((oWebResponse != null)
                && (oWebResponse.Payload != null)
                && (oWebResponse.Payload.ErrorInfo != null))
                {
                    // Unpack Response
                    SaveInventoryCheckResponsePayload oResponsePayload = oWebResponse.Payload;

                    // Convert Error-Info to Model Execute Result
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);

                    // Was this a successful call?
                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        // Logger
                        Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheck] Successful");
                        Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheck] oResponsePayload=" + oResponsePayload);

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
                Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheck] EXEPTION E=" + e);
            }

            // Logger
            Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheck] oResult=" + oResult);

            // Return the result
            return oResult;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Execute Save a Vehicle
        /// </summary>
        public async Task<ExecuteResult> ExecuteSaveInventoryCheckVehicle(
            SaveVehicleRequest oVehicleRequest)
        {
            // Nothing is sent for a null request. The method then returns a fresh result without
            // setting Success or any error detail.
            ExecuteResult oResult = new ExecuteResult();
            // Stays -1 when no inventory check is selected, and that -1 is then sent to the server
            // as the check ID.
            long lInventoryCheckId = -1;

            try
            {
                // Is there a request?
                if (oVehicleRequest != null)
                {
                    // Logger
                    Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheckVehicle]");

                    // Get the Session ID
                    long lSessionID = await TinyIoCContainer.Current.Resolve<QuameFen.Shared.Core.Database.ConfigurationDataModel>().Get<long>("SessionID");
                    Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheckVehicle] lSessionID=" + lSessionID.ToString());

                    // Get the Current Geolocation
                    BririDex.Shared.Core.Geolocation.IGeolocationPosition oPosition = null;
                    // The position lookup has its own try, so a missing or failing geolocation
                    // manager only loses the coordinates and does not abort the save.
                    try
                    {
                        BririDex.Shared.Core.Geolocation.IGeolocationManager oGpsManager = TinyIoCContainer.Current.Resolve<BririDex.Shared.Core.Geolocation.IGeolocationManager>();
                        if (oGpsManager != null)
                        {
                            oPosition = oGpsManager.LastPosition;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheckVehicle] EXCEPTION E=" + e);
                    }
                    Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheckVehicle] oPosition=" + oPosition.ForceString());

                    // Get the Currently Selected Inventory Check
                    SearchResult oInventoryCheck = await GetSelectedInventoryCheck();
                    if (oInventoryCheck != null)
                    {
                        lInventoryCheckId = oInventoryCheck.InventoryCheckID;
                    }
                    Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheckVehicle] lInventoryCheckId=" + lInventoryCheckId);

                    // Create the Web-Service Request Payload
                    SaveInventoryCheckVehicleRequestPayload oRequestPayload = new SaveInventoryCheckVehicleRequestPayload();
                    oRequestPayload.SessionID = lSessionID;
                    oRequestPayload.InventoryCheckID = lInventoryCheckId;
                    // The request's fields are copied without calling Validate, so a LotID of -1
                    // is sent unchanged unless the caller validated first.
                    oRequestPayload.JobID = oVehicleRequest.JobID;
                    oRequestPayload.LotID = oVehicleRequest.LotID;
                    oRequestPayload.LotRow = oVehicleRequest.LotRow;
                    oRequestPayload.LotSlot = oVehicleRequest.LotSlot;
                    // CreatedDate is the device's current local time and is separate from the GPS
                    // time below.
                    oRequestPayload.CreatedDate = DateTime.Now.ToOTADate();
                    // Without a position, latitude, longitude and GPS time are all sent as empty
                    // strings.
                    oRequestPayload.Latitude = oPosition != null ? oPosition.ToOTALatitude() : "";
                    oRequestPayload.Longitude = oPosition != null ? oPosition.ToOTALongitude() : "";
                    oRequestPayload.GpsTime = oPosition != null ? oPosition.Timestamp.DateTime.ToOTADate() : "";

                    // Execute the Web-Service
                    SaveInventoryCheckVehicleResponse oWebResponse = await new SaveInventoryCheckVehicleService(new SaveInventoryCheckVehicleRequest { Payload = oRequestPayload }).ExecuteAsync<SaveInventoryCheckVehicleResponse>();

                    if ((oWebResponse != null)
                    && (oWebResponse.Payload != null)
                    && (oWebResponse.Payload.ErrorInfo != null))
                    {
                        // Unpack Response
                        SaveInventoryCheckVehicleResponsePayload oResponsePayload = oWebResponse.Payload;

                        // Convert Error-Info to Model Execute Result
                        oResult.SetErrorDetails(oResponsePayload.ErrorInfo);

                        // Was this a successful call?
                        if (oResponsePayload.ErrorInfo.IsSuccess())
                        {
                            // Logger
                            Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheckVehicle] Successful");
                            Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheckVehicle] oResponsePayload=" + oResponsePayload);

                            oResult.Success = true;
                        }
                    }
                    else
                    {
                        oResult.ErrorMessage = "Communication Failure";
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheckVehicle] EXEPTION E=" + e);
            }

            // Logger
            Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheckVehicle] oResult=" + oResult);

            // Return the result
            return oResult;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Execute List Vehicles
        /// </summary>
        public async Task<ExecuteResult<List<InventoryCheckVehicleDataObject>>> ExecuteListInventoryCheckVehicles(
            long lInventoryCheckId)
        {
            ExecuteResult<List<InventoryCheckVehicleDataObject>> oResult = new ExecuteResult<List<InventoryCheckVehicleDataObject>>();

            try
            {
                // Logger
                Logger.Trace("[InventoryCheckModel:ExecuteListInventoryCheckVehicles]");

                // Get the Session ID
                long lSessionID = await TinyIoCContainer.Current.Resolve<QuameFen.Shared.Core.Database.ConfigurationDataModel>().Get<long>("SessionID");

                // Logger
                Logger.Trace("[InventoryCheckModel:ExecuteListInventoryCheckVehicles] lSessionID=" + lSessionID.ToString());

                // Create the Web-Service Request Payload
                ListInventoryCheckVehiclesRequestPayload oRequestPayload = new ListInventoryCheckVehiclesRequestPayload();
                oRequestPayload.SessionID = lSessionID;
                // The check ID is sent as given. Unlike vehicle saves, this does not look up the
                // selected check.
                oRequestPayload.InventoryCheckID = lInventoryCheckId;

                // Execute the Web-Service
                ListInventoryCheckVehiclesResponse oWebResponse = await new ListInventoryCheckVehiclesService(new ListInventoryCheckVehiclesRequest { Payload = oRequestPayload }).ExecuteAsync<ListInventoryCheckVehiclesResponse>();

                if ((oWebResponse != null)
                && (oWebResponse.Payload != null)
                && (oWebResponse.Payload.ErrorInfo != null))
                {
                    // Unpack Response
                    ListInventoryCheckVehiclesResponsePayload oResponsePayload = oWebResponse.Payload;

                    // Convert Error-Info to Model Execute Result
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);

                    // Was this a successful call?
                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        // Logger
                        Logger.Trace("[InventoryCheckModel:ExecuteListInventoryCheckVehicles] Successful");
                        Logger.Trace("[InventoryCheckModel:ExecuteListInventoryCheckVehicles] oResponsePayload=" + oResponsePayload);

                        // Iterate thru the list and log
                        if (oResponsePayload.InventoryCheckVehicles != null)
                        {
                            foreach(InventoryCheckVehicleDataObject oVehicle in oResponsePayload.InventoryCheckVehicles)
                            {
                                Logger.Trace("[InventoryCheckModel:ExecuteListInventoryCheckVehicles] oVehicle=" + oVehicle);
                            }
                        }
                        // Result is the payload's list exactly as returned, so it can be null even
                        // though Success becomes true; callers should check both.
                        oResult.Result = oResponsePayload.InventoryCheckVehicles;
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
                Logger.Trace("[InventoryCheckModel:ExecuteListInventoryCheckVehicles] EXEPTION E=" + e);
            }

            // Logger
            Logger.Trace("[InventoryCheckModel:ExecuteListInventoryCheckVehicles] oResult=" + oResult);

            // Return the result
            return oResult;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Get the currently selected inventory check
        /// </summary>
        public async Task<SearchResult> GetSelectedInventoryCheck()
        {
            // Null when the configuration model is not resolved; otherwise whatever Get returns
            // for the InvCheckSelected key.
            SearchResult oResult = null;

            // Get access to the Config-Data model
            QuameFen.Shared.Core.Database.ConfigurationDataModel oConfigDataModel = TinyIoCContainer.Current.Resolve<QuameFen.Shared.Core.Database.ConfigurationDataModel>();
            if (oConfigDataModel != null)
            {
                // This is the same key that SetSelectedInventoryCheck writes, which is how a check
                // picked in the UI reaches ExecuteSaveInventoryCheckVehicle.
                oResult = await oConfigDataModel.Get<SearchResult>("InvCheckSelected");
            }

            // Logger
            Logger.Trace("[InventoryCheckModel:GetSelectedInventoryCheck] oResult=" + oResult.ForceString());

            // Return the result
            return oResult;
        }


        //----------------------------------------------------------------------
        /// <summary>
        /// Set the currently selected inventory check
        /// </summary>
        protected async Task<bool> SetSelectedInventoryCheck(SearchResult oResult)
        {
            // False when the configuration model is not resolved; otherwise the model's own
            // success flag from Set.
            bool bSuccess = false;

            // Get access to the Config-Data model
            QuameFen.Shared.Core.Database.ConfigurationDataModel oConfigDataModel = TinyIoCContainer.Current.Resolve<QuameFen.Shared.Core.Database.ConfigurationDataModel>();
            if (oConfigDataModel != null)
            {
                bSuccess = await oConfigDataModel.Set<SearchResult>("InvCheckSelected", oResult);
            }
            // Logger
            Logger.Trace("[InventoryCheckModel:SetSelectedInventoryCheck] bSuccess=" + bSuccess);

            // Return the result
            return bSuccess;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Data was selected in the UI which corresponds to the given SearchResult instance.
        /// </summary>
        public async Task<bool> UISearchResultSelectedHandler(SearchResult oSearchResult)
        {
            // The only public way to change the selected check. A null argument is handed to the
            // configuration model unchanged.
            Logger.Trace("[InventoryCheckModel:UISearchResultSelectedHandler]");

            // Set the selected inventory check
            return await SetSelectedInventoryCheck(oSearchResult);
        }
    }

    //======================================================================
    //======================================================================
    public class SaveVehicleRequest
    {
        //----------------------------------------------------------------------
        public long JobID { get; set; }
        public long LotID { get; set; }
        public string LotRow { get; set; }
        public string LotSlot { get; set; }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public SaveVehicleRequest()
        {
            Logger.Trace("[SaveVehicleRequest:SaveVehicleRequest]");

            // The -1 defaults mean no value yet. Validate rejects a LotID of -1 but does not check
            // JobID.
            JobID = -1;
            LotID = -1;
            LotRow = "";
            LotSlot = "";
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Validate
        /// </summary>
        public string Validate()
        {
            string sValidateMessage = null;
            // Only LotID is checked. Example: LotID -1 throws an ArgumentException with the
            // message Invalid Lot, while LotID 0 passes.
            if (LotID < 0)
            {
                sValidateMessage = "Invalid Lot";
            }

            // Not OK so throw an error
            if (sValidateMessage != null)
            {
                // Failure is reported by throwing, so when the method returns normally it always
                // returns null.
                throw new ArgumentException(sValidateMessage);
            }

            // Return the results
            return sValidateMessage;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Returns a string listing all the properties in this class.
        /// </summary>
        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }



    //======================================================================
    //======================================================================
    public class SearchResult
    {
        #region Properties

        //----------------------------------------------------------------------
        public long InventoryCheckID { get; set; }
        public long CompanyID { get; set; }
        public string Description { get; set; }
        public string CreatedUsername { get; set; }
        /// <summary>
        /// Both dates are DateTime values here. ExecuteCloseAllInventoryChecks turns CreatedDate
        /// back into a string with ToOTADate when it re-saves a check.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public string ClosedUsername { get; set; }
        public DateTime ClosedDate { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Null after the parameterless constructor, but always a list, possibly empty, after the
        /// data-object constructor.
        /// </summary>
        public List<SearchResultLot> Lots { get; set; }

        #endregion        // Properties

        //----------------------------------------------------------------------
        public SearchResult()
        {
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public SearchResult(InventoryCheckDataObject oInventoryCheck)
        {
            // Translate the object
            InventoryCheckID = oInventoryCheck.ID;
            // Fields are copied one to one from the server object, so a null oInventoryCheck
            // throws as soon as it is read.
            CompanyID = oInventoryCheck.CompanyID;
            Description = oInventoryCheck.Description;
            CreatedUsername = oInventoryCheck.CreatedUsername;
            CreatedDate = oInventoryCheck.CreatedDate;
            ClosedUsername = oInventoryCheck.ClosedUsername;
            ClosedDate = oInventoryCheck.ClosedDate;
            IsDeleted = oInventoryCheck.IsDeleted;
            Lots = new List<SearchResultLot>();
            // A null lot list from the server leaves Lots empty instead of null.
            if (oInventoryCheck.Lots != null)
            {
                foreach (InventoryCheckLotDataObject oLot in oInventoryCheck.Lots)
                {
                    Lots.Add(new SearchResultLot(oLot));
                }
            }
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Returns a string listing all the properties in this class.
        /// </summary>
        public override string ToString()
        {
            // Also used implicitly wherever a SearchResult is concatenated into a trace message,
            // as in ExecuteCloseAllInventoryChecks.
            return StringUtilities.GetProperties(this);
        }
    }  // end - class SearchResult

    /// <summary>
    /// Holds the ID and description of one lot in an inventory check; the second constructor copies
    /// them from an InventoryCheckLotDataObject.
    /// </summary>
    public class SearchResultLot
    {
        public long ID { get; set; }
        public string Description { get; set; }

        //----------------------------------------------------------------------
        public SearchResultLot()
        {
        }

        //----------------------------------------------------------------------
        public SearchResultLot(InventoryCheckLotDataObject oInventoryCheckLot)
        {
            ID = oInventoryCheckLot.ID;
            Description = oInventoryCheckLot.Description;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Returns a string listing all the properties in this class.
        /// </summary>
        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }  // end - class SearchResultLot
}
