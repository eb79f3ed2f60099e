/*
 * Bridges the lot-and-property web service and the local property store for the current session.
 * ListLotsAndPropertiesBySession and ListLotCountsBySession read SessionID from the configuration
 * store, send it through ServiceInvoker, and on a successful response write the returned data to
 * the PropertyDataModel resolved from the TinyIoC container. The first bulk-inserts properties and
 * lots through the two converter methods, and the second stores per-lot waiting and violation
 * counts. The Get methods read the stored rows back, DumpAll logs every stored table, and
 * SessionClosed destroys the store. Methods that touch the store resolve the data model themselves
 * and skip that work when resolution yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using TinyIoC;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

using QuameFen.Shared.Core.Database.PrivateProperty.Properties;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesBySession;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.Geolocation;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsBySession;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Properties
{
    public class PropertyModel : RangerModel
    {
        public PropertyModel() : base()
        { }

        //--- Web data access methods --->
        public async Task<ExecuteResult<ListLotsAndPropertiesBySessionResponsePayload>> ListLotsAndPropertiesBySession()
        {
            // Created up front so that a failure before the service call still returns a non-null
            // result; the invoker also receives this object, and its returned value replaces it.
            var oResult = new ExecuteResult<ListLotsAndPropertiesBySessionResponsePayload>();

            try
            {
                Logger.Trace("[PropertyModel:ListLotsAndPropertiesBySession]");

                var oConfigDB = TinyIoCContainer.Current.Resolve<Core.Database.ConfigurationDataModel>();

                // Session and company IDs both come from the configuration store, but only the
                // session ID goes into the request payload.
                long lSessionID = await oConfigDB.Get<long>("SessionID");
                long lCompanyID = await oConfigDB.Get<long>("CompanyID");
                Logger.Trace("[PropertyModel:ListLotsAndPropertiesBySession] lSessionID=" + lSessionID);
                Logger.Trace("[PropertyModel:ListLotsAndPropertiesBySession] lCompanyID=" + lCompanyID);

                //--- Make the request... --->
                var oRequestPayload = new ListLotsAndPropertiesBySessionRequestPayload();
                oRequestPayload.SessionID = lSessionID;

                var oServiceInvoker = new ServiceInvoker();
                // The invoker is given the request payload, the result object and a callback; the
                // callback receives the response payload along with the result object it should
                // mark.
                oResult = await oServiceInvoker
                    .InvokeWebServiceMethod<
                        ListLotsAndPropertiesBySessionRequest,
                        ListLotsAndPropertiesBySessionRequestPayload,
                        ListLotsAndPropertiesBySessionResponse,
                        ListLotsAndPropertiesBySessionResponsePayload,
                        ListLotsAndPropertiesBySessionService,
                        ListLotsAndPropertiesBySessionResponsePayload>(

                            oRequestPayload,
                            oResult,
                            async (oResponsePayload, oExecuteResult) =>
                            {
                                //--- Process response payload on success here..
                                Logger.Trace("[PropertyModel:ListLotsAndPropertiesBySession] Successful");
                                Logger.Trace("[PropertyModel:ListLotsAndPropertiesBySession] oResponsePayload=" + oResponsePayload);

                                var oPropertyDataModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
                                // Populate pairs each payload list with its converter: properties
                                // go through PropertyConverterForBulkInsert and lots through
                                // LotConverterForBulkInsert. If the data model does not resolve,
                                // nothing is stored and Success is not touched here.
                                if (oPropertyDataModel != null)
                                {
                                    //--- Bulk Insert Lots/Properties... --->
                                    var bResult = await oPropertyDataModel
                                        .Populate<PropertyDataObject, LotDataObject>(

                                            oResponsePayload.Properties, PropertyConverterForBulkInsert,
                                            oResponsePayload.Lots, LotConverterForBulkInsert
                                        );

                                    // Success mirrors the bulk insert's outcome, so a response
                                    // that arrives but fails to store reports failure.
                                    oExecuteResult.Success = bResult;
                                }
                            }
                        );

                Logger.Trace("[PatrolModel:ListLotsAndPropertiesBySession] Invoke complete");
            }
            catch (Exception E)
            {
                // Any exception that reaches here is only logged. The method then returns oResult
                // in whatever state it had, so callers learn of failure through the result, not
                // through a throw.
                Logger.Trace("[PropertyModel:ListLotsAndPropertiesBySession] EXEPTION E=" + E);
            }

            Logger.Trace("[PropertyModel:ListLotsAndPropertiesBySession] oResult=" + oResult);

            return oResult;
        }
        //--- <Web data access methods ---

        public async Task<ExecuteResult<ListLotCountsBySessionResponsePayload>> ListLotCountsBySession()
        {
            var oResult = new ExecuteResult<ListLotCountsBySessionResponsePayload>();

            try
            {
                Logger.Trace("[PropertyModel:ListLotCountsBySession]");

                var oConfigDB = TinyIoCContainer.Current.Resolve<Core.Database.ConfigurationDataModel>();

                // Only the session ID is needed for the counts request; the company ID is not read
                // here.
                long lSessionID = await oConfigDB.Get<long>("SessionID");
                Logger.Trace("[PropertyModel:ListLotCountsBySession] lSessionID=" + lSessionID);

                //--- Make the request... --->
                var oRequestPayload = new ListLotCountsBySessionRequestPayload();
                oRequestPayload.SessionID = lSessionID;

                var oServiceInvoker = new ServiceInvoker();
                oResult = await oServiceInvoker
                    .InvokeWebServiceMethod<
                        ListLotCountsBySessionRequest,
                        ListLotCountsBySessionRequestPayload,
                        ListLotCountsBySessionResponse,
                        ListLotCountsBySessionResponsePayload,
                        ListLotCountsBySessionService,
                        ListLotCountsBySessionResponsePayload>(

                            oRequestPayload,
                            oResult,
                            async (oResponsePayload, oExecuteResult) =>
                            {
                                Logger.Trace("[PropertyModel:ListLotCountsBySession] !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!!");
                                Logger.Trace("[PropertyModel:ListLotCountsBySession] !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!!");
                                Logger.Trace("[PropertyModel:ListLotCountsBySession] !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!!");
                                //--- Process response payload on success here..
                                Logger.Trace("[PropertyModel:ListLotCountsBySession] Successful");
                                Logger.Trace("[PropertyModel:ListLotCountsBySession] oResponsePayload=" + oResponsePayload);

                                //--- Update database with counts for each Lot... --->
                                var oSummaries = new List<ISummaryCount>();

                                // One timestamp is taken before the loop. For example, a response
                                // with three lots yields three summaries that all share this
                                // single SummaryCountTimestamp.
                                var oNow = DateTime.Now;

                                // Counts are read from oExecuteResult.Result. Each entry maps
                                // companyLotID to the lot key, opportunityViolations to the
                                // violation count and waitingViolations to the waiting count.
                                foreach (var oLotWithWaitingCount in oExecuteResult?.Result?.LotsWithWaitingCounts)
                                {
                                    oSummaries.Add(new SimpleSummaryCount()
                                    {
                                        CompanyLotId = oLotWithWaitingCount.companyLotID,
                                        SummaryCountViolation = oLotWithWaitingCount.opportunityViolations,
                                        SummaryCountWaiting = oLotWithWaitingCount.waitingViolations,
                                        SummaryCountTimestamp = oNow

                                    });
                                }

                                Logger.Trace("[PropertyModel:ListLotCountsBySession] oSummaries.Count=" + oSummaries.Count);

                                // The store is only updated when at least one lot came back; an
                                // empty list skips both the resolve and the update.
                                if (oSummaries.Count() > 0)
                                {
                                    var oPropertyDataModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
                                    if (oPropertyDataModel != null)
                                    {
                                        await oPropertyDataModel.UpdateSummaryCountForLot(oSummaries);
                                    }
                                }

                                // Success is set true even when the list was empty or the data
                                // model did not resolve. It signals that the response was
                                // processed, not that rows were written.
                                oExecuteResult.Success = true;
                            }
                        );

                Logger.Trace("[PatrolModel:ListLotCountsBySession] oResult=" + oResult);
                Logger.Trace("[PatrolModel:ListLotCountsBySession] Invoke complete");
            }
            catch (Exception E)
            {
                Logger.Trace("[PropertyModel:ListLotCountsBySession] EXEPTION E=" + E);
            }

            Logger.Trace("[PropertyModel:ListLotCountsBySession] oResult=" + oResult);

            return oResult;
        }

        //--- Local data access methods --->
        public async Task<List<Property>> GetProperties()
        {
            Logger.Trace("[PropertyModel:GetProperties]");

            // Null, not an empty list, is returned when the data model cannot be resolved.
            List<Property> oProperties = null;

            var oPropertyDataModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
            if (oPropertyDataModel != null)
            {
                oProperties = await oPropertyDataModel.QueryProperties();
            }

            // The log joins each property's ToString with no separator and prints NULL!!! for a
            // null list.
            Logger.Trace("[PropertyModel:GetProperties] oProperties=" + (oProperties != null ? String.Concat(oProperties.Select(o => o.ToString())) : "NULL!!!"));

            return oProperties;
        }

        public async Task<List<Lot>> GetLots()
        {
            Logger.Trace("[PropertyModel:GetLots]");

            List<Lot> oLots = null;

            var oPropertyDataModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
            if (oPropertyDataModel != null)
            {
                // As with GetProperties, the result stays null when no data model resolves.
                oLots = await oPropertyDataModel.QueryLots();
            }

            Logger.Trace("[PropertyModel:GetLots] oLots=" + (oLots != null ? String.Concat(oLots.Select(o => o.ToString())) : "NULL!!!"));

            return oLots;
        }

        public async Task<Lot> GetLot()
        {
            Logger.Trace("[PropertyModel:GetLot]");

            // This overload looks the lot up from the PPCompanyLotID configuration value and
            // defers to GetLot(long). It therefore shares that overload's null result when the
            // store is absent.
            var lCompanyLotID = await this.GetConfigurationValue<long>("PPCompanyLotID");

            return await this.GetLot(lCompanyLotID);
        }

        public async Task<Lot> GetLot(long lCompanyLotID)
        {
            Lot oResult = null;

            Logger.Trace("[PropertyModel:GetLot] lCompanyLotID=" + lCompanyLotID);

            var oPropertyDataModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
            if (oPropertyDataModel != null)
            {
                // Returns whatever QueryLot yields for this ID, or null when the data model cannot
                // be resolved.
                oResult = await oPropertyDataModel.QueryLot(lCompanyLotID);
            }

            Logger.Trace("[PropertyModel:GetLot] oResult=" + StringUtilities.ForceString(oResult));

            return oResult;
        }
        //--- <Local data access methods ---

        /// <summary>
        /// This function converts a backend model into a single row in the targeted table in the database. Used by
        /// <see cref="ListLotsAndPropertiesBySession"/>.
        /// </summary>
        /// <returns>The converter for bulk insert.</returns>
        /// <param name="oPropertyDataObject">Backend version of a <see cref="Property"/> model.</param>
        protected Property PropertyConverterForBulkInsert(PropertyDataObject oPropertyDataObject)
        {
            Logger.Trace("[PropertyModel:PropertyConverterForBulkInsert]");

            // Populate calls this once per backend property. State is trimmed of surrounding
            // whitespace, a null state stays null, and latitude and longitude pass through
            // DegreesConverter before storage; every other field is copied unchanged.
            return new Property
            {
                PropertyID = oPropertyDataObject.propertyID,
                Name = oPropertyDataObject.propertyName,
                PhysicalAddressLine1 = oPropertyDataObject.physicalAddress1,
                PhysicalCity = oPropertyDataObject.physicalCity,
                PhysicalState = oPropertyDataObject.physicalState?.Trim(),
                PhysicalZip = oPropertyDataObject.physicalZip,
                PhysicalLatitude = DegreesConverter.FromOTALatitude(oPropertyDataObject.physicalLatitude),
                PhysicalLongitude = DegreesConverter.FromOTALongitude(oPropertyDataObject.physicalLongitude),
                BusinessUnitID = oPropertyDataObject.businessUnitID,
                BusinessUnitName = oPropertyDataObject.businessUnitName,
                CorporationID = oPropertyDataObject.corporationID,
                CorporationName = oPropertyDataObject.corporationName
            };
        }

        /// <summary>
        /// This function converts a backend model into a single row in the targeted table in the database. Used by
        /// <see cref="ListLotsAndPropertiesBySession"/>.
        /// </summary>
        /// <returns>The converter for bulk insert.</returns>
        /// <param name="oLotDataObject">Backend version of a <see cref="Lot"/> model.</param>
        protected Lot LotConverterForBulkInsert(LotDataObject oLotDataObject)
        {
            Logger.Trace("[PropertyModel:LotConverterForBulkInsert]");

            // Fields copy across one to one except in three cases: state is trimmed, both
            // coordinates go through DegreesConverter, and acctID is passed through
            // StringUtilities.ForceString to fill the string AccountID.
            return new Lot
            {
                LotID = oLotDataObject.id,
                CompanyLotID = oLotDataObject.companyLotID,
                CompanyID = oLotDataObject.companyID,
                PropertyID = oLotDataObject.propertyID,
                Priority = oLotDataObject.priority,
                Name = oLotDataObject.name,
                AccountID = StringUtilities.ForceString(oLotDataObject.acctID),
                PatrolFlag = oLotDataObject.patrolFlag,
                PatrolPriority = oLotDataObject.patrolPriority,
                Zone = oLotDataObject.zone,
                TemporaryHoldFlag = oLotDataObject.temporaryHoldFlag,
                TemporaryHoldStartDate = oLotDataObject.temporaryHoldStartDate,
                TemporaryHoldEndDate = oLotDataObject.temporaryHoldEndDate,
                ParkingGarageFlag = oLotDataObject.parkingGarageFlag,
                ParkingGarageHeightFeet = oLotDataObject.parkingGarageHeightFeet,
                ParkingGarageHeightInches = oLotDataObject.parkingGarageHeightInches,
                PermitsRequiredFlag = oLotDataObject.permitsRequiredFlag,
                LotSecurityFlag = oLotDataObject.lotSecurityFlag,
                CamerasFlag = oLotDataObject.camerasFlag,
                GuardedFlag = oLotDataObject.guardedFlag,
                GatedFlag = oLotDataObject.gatedFlag,
                OtherSecurityFlag = oLotDataObject.otherSecurityFlag,
                TruckEntryPreferredStreet = oLotDataObject.truckEntryPreferredStreet,
                CustomerPickupPreferredLot = oLotDataObject.customerPickupPreferredLot,
                PoliceJurisdiction = oLotDataObject.policeJurisdiction,
                PoliceJurisdictionPhone = oLotDataObject.policeJurisdictionPhone,
                NumberedSpacesFlag = oLotDataObject.numberedSpacesFlag,
                NumberOfSpaces = oLotDataObject.numberOfSpaces,
                NumberOfVehicles = oLotDataObject.numberOfVehicles,
                Notes = oLotDataObject.notes,
                MappingAvailableFlag = oLotDataObject.mappingAvailableFlag,
                ScheduleDaysOfWeek = oLotDataObject.scheduleDaysOfWeek,
                SchedulePeriod = oLotDataObject.schedulePeriod,
                PhysicalAddress = oLotDataObject.physicalAddress,
                PhysicalAddress1 = oLotDataObject.physicalAddress1,
                PhysicalCity = oLotDataObject.physicalCity,
                PhysicalState = oLotDataObject.physicalState?.Trim(),
                PhysicalZip = oLotDataObject.physicalZip,
                PhysicalPhone = oLotDataObject.physicalPhone,
                PhysicalLatitude = DegreesConverter.FromOTALatitude(oLotDataObject.physicalLatitude),
                PhysicalLongitude = DegreesConverter.FromOTALongitude(oLotDataObject.physicalLongitude),
                CorporateApprovalFlag = oLotDataObject.corporateApprovalFlag,
                BusinessUnitApprovalFlag = oLotDataObject.businessUnitApprovalFlag,
                PropertyApprovalFlag = oLotDataObject.propertyApprovalFlag,
                PropertyName = oLotDataObject.propertyName,
                BusinessUnitID = oLotDataObject.businessUnitID,
                BusinessUnitName = oLotDataObject.businessUnitName,
                CorporationID = oLotDataObject.corporationID,
                CorporationName = oLotDataObject.corporationName
            };
        }

        /// <summary>
        /// Diagnostic only: logs properties, lots and spaces from the store. It returns true
        /// whether or not the data model resolved or any query returned null.
        /// </summary>
        public async Task<bool> DumpAll()
        {
            var oPropertyDataModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
            if (oPropertyDataModel != null)
            {
                var oProperties = await oPropertyDataModel.QueryProperties();
                Logger.Trace("[PropertyModel:DumpAll] oProperties=" + (oProperties != null ? String.Concat(oProperties.Select(o => o.ToString())) : "NULL!!!"));

                var oLots = await oPropertyDataModel.QueryLots();
                Logger.Trace("[PropertyModel:DumpAll] oLots=" + (oLots != null ? String.Concat(oLots.Select(o => o.ToString())) : "NULL!!!"));

                var oSpaces = await oPropertyDataModel.QuerySpaces();
                Logger.Trace("[PropertyModel:DumpAll] oSpaces=" + (oSpaces != null ? String.Concat(oSpaces.Select(o => o.ToString())) : "NULL!!!"));
            }

            return true;
        }

        public async Task<bool> SessionClosed()
        {
            bool bResult = false;

            Logger.Trace("[PropertyModel:SessionClosed]");

            var oPropertyDataModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
            if (oPropertyDataModel != null)
            {
                // Destroy's outcome is returned as-is. False also results when the data model
                // cannot be resolved, so a false result does not tell the two cases apart.
                bResult = await oPropertyDataModel.Destroy();
            }

            Logger.Trace("[PropertyModel:SessionClosed] bSuccess=" + bResult);

            return bResult;
        }

        /// <summary>
        /// Minimal ISummaryCount carrier that ListLotCountsBySession builds to hand per-lot counts
        /// to UpdateSummaryCountForLot; it has no behaviour of its own.
        /// </summary>
        protected class SimpleSummaryCount : ISummaryCount
        {
            public long CompanyLotId { get; set; }
            public long SummaryCountWaiting { get; set; }
            public long SummaryCountViolation { get; set; }
            public DateTime SummaryCountTimestamp { get; set; }
        }
    }
}
