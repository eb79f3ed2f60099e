/*
 * Local SQLite access for violations and violation types, built on RangerDataModel, whose generic
 * Query, QueryFirst, QueryCount, Insert, Update and Delete helpers run the SQL. Each public method
 * builds a predicate and hands it to one of those helpers. Update methods also pass an Action that
 * edits the matched record. No state is kept here beyond what the base class supplies. List
 * lookups turn a null result into an empty list, while single lookups return null when nothing
 * matches. Overloads that take a Violation return false without touching the database when it is
 * null, and otherwise forward its ViolationID to the id-based overload.
 */
using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Database.Common;
using QuameFen.Shared.Core.Database.PrivateProperty.Common;
using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Violations
{
    /// <summary>
    /// Declares no fields of its own, so every method depends on the inherited helpers. A change to
    /// the table layout has to be matched in CreateTables, DropTables and the predicates below.
    /// </summary>
    public class ViolationDataModel : RangerDataModel
    {
        #region General Data
        public ViolationDataModel() : base()
        {
            Logger.Trace("[ViolationDataModel:ViolationDataModel]");
        }

        /// <summary>
        /// Creates the Violation and ViolationType tables in one library call and returns the
        /// library's result unchanged; these two types are the only tables this model registers.
        /// </summary>
        protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
		{
			Logger.Trace("[ViolationDataModel:CreateTables]");
			return await oConn.CreateTablesAsync<Violation, ViolationType>();
		}
		
		/// <summary>
		/// Drops Violation first, then ViolationType. Only the Violation count is returned; the
		/// ViolationType count is traced and then discarded, so a caller cannot tell from the
		/// result whether the second drop removed anything.
		/// </summary>
		protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
		{
			Logger.Trace("[ViolationDataModel:DropTables]");
			int iResult1 = await oConn.DropTableAsync<Violation>();
            int iResult2 = await oConn.DropTableAsync<ViolationType>();
			Logger.Trace("[ViolationDataModel:DropTables] iResult1=" + iResult1);
			Logger.Trace("[ViolationDataModel:DropTables] iResult2=" + iResult2);
			Logger.Trace("[ViolationDataModel:DropTables] FINAL iResult1=" + iResult1);
            return iResult1;
		}
        #endregion

        #region Data Access
        /// <summary>
        /// Returns the first row whose ViolationID matches, or null when there is none; the if/else
        /// only adds trace output and does not change the value returned.
        /// </summary>
        public async Task<Violation> QueryViolationByViolationID(long lViolationID)
        {
            Violation oResult = null;

            Logger.Trace("[ViolationDataModel:QueryViolationByViolationID] lViolationID=" + lViolationID);
            Violation oViolation = await QueryFirst<Violation>(f => f.ViolationID == lViolationID);
            if (oViolation != null)
            {
                Logger.Trace("[ViolationDataModel:QueryViolationByViolationID] Found");
                oResult = oViolation;
            }
            else
            {
                Logger.Trace("[ViolationDataModel:QueryViolationByViolationID] Not Found");
                oResult = null;
            }

            Logger.Trace("[ViolationDataModel:QueryViolationByViolationID] Complete");
            return oResult;
        }

        public async Task<Violation> QueryViolationByOfflineID(string sOfflineID)
        {
            Violation oResult = null;
            // ForceString normalises the argument before it goes into the predicate, so the stored
            // OfflineID is compared against its output rather than against the raw argument.
            string sValidatedOfflineID = StringUtilities.ForceString(sOfflineID);

            Logger.Trace("[ViolationDataModel:QueryViolationByOfflineID] sValidatedOfflineID=" + sValidatedOfflineID);
            Violation oViolation = await QueryFirst<Violation>(f => f.OfflineID == sValidatedOfflineID);
            if (oViolation != null)
            {
                Logger.Trace("[ViolationDataModel:QueryViolationByOfflineID] Found");
                oResult = oViolation;
            }
            else
            {
                Logger.Trace("[ViolationDataModel:QueryViolationByOfflineID] Not Found");
                oResult = null;
            }

            Logger.Trace("[ViolationDataModel:QueryViolationByOfflineID] Complete");
            return oResult;
        }

        /// <summary>
        /// Returns every violation of one lot, ordered by CreatedDate, ascending unless
        /// bSortAscending is false. It never returns null: a null from the base Query becomes an
        /// empty list, so callers can read Count directly, as the trace below does.
        /// </summary>
        public async Task<List<Violation>> QueryViolationsByLot(long lCompanyLotID, bool bSortAscending = true)
        {
            List<Violation> oResult = null;

            Logger.Trace("[ViolationDataModel:QueryViolationsByLot] lCompanyLotID=" + lCompanyLotID);
            List<Violation> oViolations = await Query<Violation, DateTime>(f => f.CompanyLotID == lCompanyLotID, s => s.CreatedDate, bSortAscending);
            if (oViolations != null)
            {
                Logger.Trace("[ViolationDataModel:QueryViolationsByLot] Found");
                oResult = oViolations;
            }
            else
            {
                oResult = new List<Violation>();
            }

            Logger.Trace("[ViolationDataModel:QueryViolationsByLot] oResult.Count=" + oResult.Count);
            return oResult;
        }

        /// <summary>
        /// Returns the violation types of one lot ordered by Description, using the Query overload
        /// that takes no direction argument. A null result is replaced by an empty list.
        /// </summary>
        public async Task<List<ViolationType>> QueryViolationTypesByLot(long lCompanyLotID)
        {
            List<ViolationType> oResult = null;

            Logger.Trace("[ViolationDataModel:QueryViolationTypesByLot] lCompanyLotID=" + lCompanyLotID);
            List<ViolationType> oViolationTypes = await Query<ViolationType, string>(f => f.CompanyLotID == lCompanyLotID, s => s.Description);
            if (oViolationTypes != null)
            {
                Logger.Trace("[ViolationDataModel:QueryViolationTypesByLot] Found");
                oResult = oViolationTypes;
            }
            else
            {
                oResult = new List<ViolationType>();
            }

            Logger.Trace("[ViolationDataModel:QueryViolationTypesByLot] oResult.Count=" + oResult.Count);
            return oResult;
        }

        /// <summary>
        /// Produces one ViolationSummary per entry of oItems, in the same order, by running four
        /// count queries per item against the Violation table. A null list yields an empty result.
        /// A null entry still yields a summary holding that null Item, with all counts zero and
        /// Assigned false.
        /// </summary>
        public async Task<List<ViolationSummary<T>>> QueryViolationSummary<T>(List<T> oItems) where T : class, ICompanyLotID
        {
            List<ViolationSummary<T>> oResults = new List<ViolationSummary<T>>();

            if (oItems != null)
            {
                foreach (T oItem in oItems)
                {
                    int iNumViolations = 0;
                    int iNumOpportunities = 0;
                    int iNumWaiting = 0;
                    int iNumTowNow = 0;
                    bool bAssigned = false;

                    if (oItem != null)
                    {
                        /*
                         * SQLITE.NET Requires this to be properly typed.  EX:  You can't call a method on oItem by using Query<x>((v) => v.CompanyLotID == oItem.CompanyLotID), because it will generate an invalid
                         * SQLite query, which will cause the application to abort.
                         */
                        ConcreteCompanyLotId oConcreteItem = new ConcreteCompanyLotId();
                        oConcreteItem.CompanyLotID = oItem.CompanyLotID;

                        // Every count is scoped by this lot predicate; the list overloads of
                        // QueryCount below receive it together with one extra condition. Example:
                        // 5 violations on the lot give ViolationCount 5 and Assigned true; 0 give
                        // Assigned false, and the three filtered counts are still queried.
                        Expression<Func<Violation, bool>> oMatchCompany = (f) => f.CompanyLotID == oConcreteItem.CompanyLotID;
                        Expression<Func<Violation, bool>> oMatchOpportunityStatus = (f) => f.Status == "OPPORTUN";
                        Expression<Func<Violation, bool>> oMatchWaitingStatus = (f) => f.Status == "WAITING";
                        Expression<Func<Violation, bool>> oMatchTowNow = (f) => f.IsTowNow == true;

                        Logger.Trace("[ViolationDataModel:QueryNumberOfViolationsForPatrols] oItem.CompanyLotID=" + oItem.CompanyLotID);
                        iNumViolations = await QueryCount(oMatchCompany);
                        // Assigned comes only from the total count for the lot, not from any
                        // status or tow-now condition.
                        bAssigned = (iNumViolations > 0);
                        iNumOpportunities = await QueryCount(new List<Expression<Func<Violation, bool>>> { oMatchCompany, oMatchOpportunityStatus });
                        iNumWaiting = await QueryCount(new List<Expression<Func<Violation, bool>>> { oMatchCompany, oMatchWaitingStatus });
                        iNumTowNow = await QueryCount(new List<Expression<Func<Violation, bool>>> { oMatchCompany, oMatchTowNow });
                    }

                    Logger.Trace("[ViolationDataModel:QueryNumberOfViolationsForPatrols] iNumViolations=" + iNumViolations);
                    oResults.Add(new ViolationSummary<T>() { Item = oItem, ViolationCount = iNumViolations, OpportunityCount = iNumOpportunities, WaitingCount = iNumWaiting, Assigned = bAssigned, TowNowCount = iNumTowNow });
                }
            }

            Logger.Trace("[ViolationDataModel:QueryNumberOfViolationsForPatrols] oResults.Count=" + oResults.Count);
            return oResults;
        }


        /// <summary>
        /// A null list returns false with no database call. Otherwise the list goes to the base
        /// Insert together with a predicate that selects every ViolationType of lCompanyLotID; the
        /// base Insert decides how that predicate is used and what counts as success.
        /// </summary>
        public async Task<bool> InsertViolationTypes(long lCompanyLotID, List<ViolationType> oViolationTypes)
		{
			bool bSuccess = false;

			Logger.Trace("[ViolationDataModel:InsertViolationTypes]");
			if (oViolationTypes != null)
			{
				bSuccess = await Insert<ViolationType>(oViolationTypes, d => d.CompanyLotID == lCompanyLotID);
			}
			Logger.Trace("[ViolationDataModel:InsertViolationTypes] bSuccess=" + bSuccess);
			return bSuccess;
		}

		/// <summary>
		/// Same shape as InsertViolationTypes, but for Violation rows: a null list gives false,
		/// otherwise the rows and a lot-wide predicate go to the base Insert.
		/// </summary>
		public async Task<bool> InsertViolations(long lCompanyLotID, List<Violation> oViolations)
		{
			bool bSuccess = false;

			Logger.Trace("[ViolationDataModel:InsertViolations]");
			if (oViolations != null)
			{
				bSuccess = await Insert<Violation>(oViolations, d => d.CompanyLotID == lCompanyLotID);
			}
			Logger.Trace("[ViolationDataModel:InsertViolations] bSuccess=" + bSuccess);
			return bSuccess;
		}

		public async Task<bool> InsertViolation(Violation oViolation)
		{
			bool bSuccess = false;

			Logger.Trace("[ViolationDataModel:InsertViolation]");
			if (oViolation != null)
			{
                // The predicate handed to Insert matches existing rows tied to this violation.
                // When HistoricalOfflineID is present it also matches on OfflineID: for
                // ViolationID 42 with HistoricalOfflineID "A1", rows with ViolationID 42 or
                // OfflineID "A1" match. A null or empty HistoricalOfflineID takes the ID-only
                // branch.
                Expression<Func<Violation, bool>> oDeleteItems = null;

                if (oViolation.HistoricalOfflineID != null && oViolation.HistoricalOfflineID.Length > 0)
                {
                    oDeleteItems = d => d.ViolationID == oViolation.ViolationID || d.OfflineID == oViolation.HistoricalOfflineID;
                    Logger.Trace($"[ViolationDataModel:InsertViolation] Delete HistoricalOfflineID, if found");
                }
                else
                {
                    oDeleteItems = d => d.ViolationID == oViolation.ViolationID;
                    Logger.Trace($"[ViolationDataModel:InsertViolation] Do not delete HistoricalOfflineID");
                }

				bSuccess = await Insert<Violation>(oViolation, oDeleteItems);
			}
			Logger.Trace("[ViolationDataModel:InsertViolation] bSuccess=" + bSuccess);
			return bSuccess;
		}

		/// <summary>
		/// Offline variant of InsertViolation: the Insert predicate matches on the violation's
		/// OfflineID instead of its ViolationID. A null argument returns false.
		/// </summary>
		public async Task<bool> InsertOfflineViolation(Violation oViolation)
		{
			bool bSuccess = false;

			Logger.Trace("[ViolationDataModel:InsertViolation]");
			if (oViolation != null)
			{
				bSuccess = await Insert<Violation>(oViolation, d => d.OfflineID == oViolation.OfflineID);
			}
			Logger.Trace("[ViolationDataModel:InsertViolation] bSuccess=" + bSuccess);
			return bSuccess;
		}

		/// <summary>
		/// Overwrites the stored record with the same ViolationID, field by field, from oViolation.
		/// Only the fields listed in oCopyValues are copied. TowJobStatusID, TowJobStatusTime, the
		/// other tow-job fields written by UpdateViolationTowJobStatus,
		/// LastApprovedSignatureDateTime and LastTowNowAlertDateTime keep their stored values. A
		/// new column on Violation is not carried over until it is added to this list.
		/// </summary>
		public async Task<bool> UpdateViolation(Violation oViolation)
		{
			bool bSuccess = false;

            Logger.Trace("[ViolationDataModel:UpdateViolation]");
			if (oViolation != null)
			{
				Action<Violation> oCopyValues = (oViolationRecord) =>
				{
					oViolationRecord.OfflineID = oViolation.OfflineID;
					oViolationRecord.HistoricalOfflineID = oViolation.HistoricalOfflineID;
					oViolationRecord.ViolationTypeID = oViolation.ViolationTypeID;
					oViolationRecord.PatrolJobID = oViolation.PatrolJobID;
					oViolationRecord.CompanyID = oViolation.CompanyID;
					oViolationRecord.CompanyLotID = oViolation.CompanyLotID;
					oViolationRecord.VehicleID = oViolation.VehicleID;
					oViolationRecord.SessionID = oViolation.SessionID;
					oViolationRecord.Username = oViolation.Username;
					oViolationRecord.Space = oViolation.Space;
					oViolationRecord.StatusTime = oViolation.StatusTime;
					oViolationRecord.Category = oViolation.Category;
					oViolationRecord.DriverNotes = oViolation.DriverNotes;
					oViolationRecord.Latitude = oViolation.Latitude;
					oViolationRecord.Longitude = oViolation.Longitude;
					oViolationRecord.GpsTime = oViolation.GpsTime;
					oViolationRecord.VehicleYear = oViolation.VehicleYear;
					oViolationRecord.VehicleColor = oViolation.VehicleColor;
					oViolationRecord.VehicleMake = oViolation.VehicleMake;
					oViolationRecord.VehicleModel = oViolation.VehicleModel;
					oViolationRecord.Vin = oViolation.Vin;
					oViolationRecord.License = oViolation.License;
					oViolationRecord.LicenseState = oViolation.LicenseState;
					oViolationRecord.DisallowmentRuleID = oViolation.DisallowmentRuleID;
					oViolationRecord.Status = oViolation.Status;
					oViolationRecord.WarningTagRequiredFlag = oViolation.WarningTagRequiredFlag;
					oViolationRecord.UserEntryFlag = oViolation.UserEntryFlag;
					oViolationRecord.PreapprovalRequiredFlag = oViolation.PreapprovalRequiredFlag;
					oViolationRecord.AttendanceRequiredFlag = oViolation.AttendanceRequiredFlag;
					oViolationRecord.GracePeriod = oViolation.GracePeriod;
					oViolationRecord.DocumentsAvailableFlag = oViolation.DocumentsAvailableFlag;
					oViolationRecord.WarningTagTime = oViolation.WarningTagTime;
					oViolationRecord.PreapprovalUsername = oViolation.PreapprovalUsername;
					oViolationRecord.PreapprovalTime = oViolation.PreapprovalTime;
					oViolationRecord.LastApprovalNoticeTime = oViolation.LastApprovalNoticeTime;
					oViolationRecord.HistoricalOfflineID = oViolation.HistoricalOfflineID;
					oViolationRecord.CreatedDate = oViolation.CreatedDate;
					oViolationRecord.OpportunityTime = oViolation.OpportunityTime;
					oViolationRecord.OpportunityTimeCalculated = oViolation.OpportunityTimeCalculated;
					oViolationRecord.CancelledTime = oViolation.CancelledTime;
					oViolationRecord.TowJobID = oViolation.TowJobID;
					oViolationRecord.TowJobHostStatusID = oViolation.TowJobHostStatusID;
					oViolationRecord.TowJobHostStatusDescription = oViolation.TowJobHostStatusDescription;
					oViolationRecord.TowJobAssignedDriverNumber = oViolation.TowJobAssignedDriverNumber;
					oViolationRecord.TowJobAssignedDriverName = oViolation.TowJobAssignedDriverName;
					oViolationRecord.TowJobAssignedTruckNumber = oViolation.TowJobAssignedTruckNumber;
                    oViolationRecord.IsDeleted = oViolation.IsDeleted;
                    oViolationRecord.LotName = oViolation.LotName;
                    oViolationRecord.ViolationDescription = oViolation.ViolationDescription;
                    oViolationRecord.JobStatus = oViolation.JobStatus;
                    oViolationRecord.DriverUsername = oViolation.DriverUsername;
                    oViolationRecord.VehicleDescription = oViolation.VehicleDescription;
                    oViolationRecord.CaseNumber = oViolation.CaseNumber;
                    oViolationRecord.CaseNumberTime = oViolation.CaseNumberTime;
                    oViolationRecord.IsTowNow = oViolation.IsTowNow;
                };
				// Null values in oViolation are copied as null; there is no skip-if-null rule
				// here, unlike the status and tow-job updates.
				bSuccess = await Update<Violation>(m => m.ViolationID == oViolation.ViolationID, oCopyValues);
			}
			Logger.Trace("[ViolationDataModel:UpdateViolation] bSuccess=" + bSuccess);
			return bSuccess;
		}

		/// <summary>
		/// Convenience overload: a null violation returns false without a database call; otherwise
		/// its ViolationID is passed on.
		/// </summary>
		public async Task<bool> UpdateViolationStatus(Violation oViolation, string sNewStatus, DateTime dNewStatusTime, string sDriverNotes)
		{
			bool bSuccess = false;

			Logger.Trace("[ViolationDataModel:UpdateViolationStatus:2] ");
			if (oViolation != null)
			{
				bSuccess = await UpdateViolationStatus(oViolation.ViolationID, sNewStatus, dNewStatusTime, sDriverNotes);
			}

			return bSuccess;
		}

		/// <summary>
		/// Sets Status and StatusTime on the row with lViolationID. A null sNewStatus is stored as
		/// whatever ForceString returns for null rather than as null. DriverNotes is replaced only
		/// when sDriverNotes is non-null, so null keeps the existing notes while an empty string
		/// clears them.
		/// </summary>
		public async Task<bool> UpdateViolationStatus(long lViolationID, string sNewStatus, DateTime dNewStatusTime, string sDriverNotes)
		{
			Logger.Trace("[ViolationDataModel:UpdateViolationStatus] lViolationID=" + lViolationID);
			Logger.Trace("[ViolationDataModel:UpdateViolationStatus] sStatus=" + StringUtilities.ForceString(sNewStatus, "NULL!!"));
			Action<Violation> oUpdateValues = (oViolationRecord) =>
			{
				oViolationRecord.Status = StringUtilities.ForceString(sNewStatus);
				oViolationRecord.StatusTime = dNewStatusTime;
				if (sDriverNotes != null)
				{
					oViolationRecord.DriverNotes = sDriverNotes;
				}
			};

			return await Update<Violation>(m => m.ViolationID == lViolationID, oUpdateValues);
		}

		/// <summary>
		/// A null violation returns false; otherwise its ViolationID is forwarded.
		/// </summary>
		public async Task<bool> UpdateViolationTowJobStatus(Violation oViolation, long lNewTowJobStatus, DateTime dNewStatusTime, string sDroppedFee, long? lLotID, string sTicketNumber, string sDriverNotes)
		{
			bool bSuccess = false;

            Logger.Trace("[ViolationDataModel:UpdateViolationTowJobStatus:2] ");
			if (oViolation != null)
			{
				bSuccess = await UpdateViolationTowJobStatus(oViolation.ViolationID, lNewTowJobStatus, dNewStatusTime, sDroppedFee, lLotID, sTicketNumber, sDriverNotes);
			}

			return bSuccess;
		}

		/// <summary>
		/// TowJobStatusID and TowJobStatusTime are always written. The dropped fee, lot id, ticket
		/// number and driver notes are optional: null, or an lLotID without a value, leaves the
		/// stored value, so a call that passes only a new status changes just those two columns.
		/// </summary>
		public async Task<bool> UpdateViolationTowJobStatus(long lViolationID, long lNewTowJobStatus, DateTime dNewStatusTime, string sDroppedFee, long? lLotID, string sTicketNumber, string sDriverNotes)
		{
			Logger.Trace("[ViolationDataModel:UpdateViolationTowJobStatus] lViolationID=" + lViolationID);
			Logger.Trace("[ViolationDataModel:UpdateViolationTowJobStatus] lNewTowJobStatus=" + lNewTowJobStatus);

			Action<Violation> oUpdateValues = (oViolationRecord) =>
			{
                oViolationRecord.TowJobStatusID = lNewTowJobStatus;
                oViolationRecord.TowJobStatusTime = dNewStatusTime;
                if (sDroppedFee != null)
                {
                    oViolationRecord.TowJobDroppedFee = sDroppedFee;
                }
                if (lLotID.HasValue)
                {
                    oViolationRecord.TowJobLotID = lLotID.Value;
                }
                if (sTicketNumber != null)
                {
                    oViolationRecord.TowJobTicketNumber = sTicketNumber;
                }
                if (sDriverNotes != null)
                {
                    oViolationRecord.TowJobDriverNotes = sDriverNotes;
                }
            };
			
            return await Update<Violation>(m => m.ViolationID == lViolationID, oUpdateValues);
		}

        /// <summary>
        /// A null violation returns false; otherwise its ViolationID is forwarded.
        /// </summary>
        public async Task<bool> UpdateViolationDetail(Violation oViolation, string sVehicleYear, string sVehicleColor, string sVehicleMake, string sVehicleModel, string sVIN, string sLicensePlate, string sLicenseState, string sCaseNumber, string sSpace)
        {
            bool bSuccess = false;

            Logger.Trace("[ViolationDataModel:UpdateViolationDetail:2] ");
            if (oViolation != null)
            {
                bSuccess = await UpdateViolationDetail(oViolation.ViolationID, sVehicleYear, sVehicleColor, sVehicleMake, sVehicleModel, sVIN, sLicensePlate, sLicenseState, sCaseNumber, sSpace);
            }

            return bSuccess;
        }

        /// <summary>
        /// Replaces the vehicle, licence, case number and space fields outright; unlike the status
        /// and tow-job updates, null arguments are written as null.
        /// </summary>
        public async Task<bool> UpdateViolationDetail(long lViolationID, string sVehicleYear, string sVehicleColor, string sVehicleMake, string sVehicleModel, string sVIN, string sLicensePlate, string sLicenseState, string sCaseNumber, string sSpace)
        {
            Logger.Trace("[ViolationDataModel:UpdateViolationTowJobStatus] lViolationID=" + lViolationID);

            Action<Violation> oUpdateValues = (oViolationRecord) =>
            {
                oViolationRecord.VehicleYear = sVehicleYear;
                oViolationRecord.VehicleColor = sVehicleColor;
                oViolationRecord.VehicleMake = sVehicleMake;
                oViolationRecord.VehicleModel = sVehicleModel;
                // GenerateVehicleDescription runs on the record after year, color, make and model
                // are set, so whichever of those it reads are already the new values. Moving this
                // line above them would build the description from the stored values.
                oViolationRecord.VehicleDescription = oViolationRecord.GenerateVehicleDescription();
                oViolationRecord.Vin = sVIN;
                oViolationRecord.License = sLicensePlate;
                oViolationRecord.LicenseState = sLicenseState;
                oViolationRecord.CaseNumber = sCaseNumber;
                oViolationRecord.Space = sSpace;
            };

            return await Update<Violation>(m => m.ViolationID == lViolationID, oUpdateValues);
        }

        /// <summary>
        /// Delegates to the generic base helper, scoped to the single row with lViolationID.
        /// </summary>
        public async Task<bool> UpdateLastAlertDateTime(long lViolationID)
        {
            Logger.Trace("[ViolationDataModel:UpdateLastAlertDateTime] lViolationID=" + lViolationID);
            return await UpdateLastAlertDateTime<Violation>(m => m.ViolationID == lViolationID);
        }

        /// <summary>
        /// Stamps LastApprovedSignatureDateTime with local time. DateTime.Now is read when Update
        /// runs the action on the matched record, not when this method is entered.
        /// </summary>
        public async Task<bool> UpdateLastApprovedSignatureDateTime(long lViolationID)
        {
            bool bResult = false;

            Logger.Trace("[RangerDataModel:UpdateLastApprovedSignatureDateTime]");
            Action<Violation> oCopyValues = (oRecord) =>
            {
                oRecord.LastApprovedSignatureDateTime = DateTime.Now;
            };
            bResult = await Update<Violation>(m => m.ViolationID == lViolationID, oCopyValues);
            Logger.Trace("[RangerDataModel:UpdateLastApprovedSignatureDateTime] bSuccess=" + bResult);
            return bResult;
        }

        /// <summary>
        /// Same pattern for LastTowNowAlertDateTime: local DateTime.Now is written onto the row
        /// with lViolationID.
        /// </summary>
        public async Task<bool> UpdateLastTowNowAlertDateTime(long lViolationID)
        {
            bool bResult = false;

            Logger.Trace("[RangerDataModel:UpdateLastTowNowAlertDateTime]");
            Action<Violation> oCopyValues = (oRecord) =>
            {
                oRecord.LastTowNowAlertDateTime = DateTime.Now;
            };
            bResult = await Update<Violation>(m => m.ViolationID == lViolationID, oCopyValues);
            Logger.Trace("[RangerDataModel:UpdateLastTowNowAlertDateTime] bSuccess=" + bResult);
            return bResult;
        }

        /// <summary>
        /// Removes every ViolationType of one lot through the base Delete.
        /// </summary>
        public async Task<bool> DeleteViolationTypes(long lCompanyLotID)
		{
			bool bSuccess = false;

			Logger.Trace("[ViolationDataModel:DeleteViolationTypes]");
			bSuccess = await base.Delete<ViolationType>(d => d.CompanyLotID == lCompanyLotID);
			Logger.Trace("[ViolationDataModel:DeleteViolationTypes] bSuccess=" + bSuccess);
			return bSuccess;
		}

        /// <summary>
        /// A null violation returns false; otherwise the row is deleted by its ViolationID.
        /// </summary>
        public async Task<bool> DeleteViolation(Violation oViolation)
        {
            bool bSuccess = false;

            if (oViolation != null)
            {
                bSuccess = await DeleteViolation(oViolation.ViolationID);
            }
            return bSuccess;
        }

        public async Task<bool> DeleteViolation(long lViolationID)
		{
			return await base.Delete<Violation>(d => d.ViolationID == lViolationID);
		}

        /// <summary>
        /// Unlike QueryViolationByOfflineID, the id is used as given, without ForceString, so a
        /// null sOfflineID is compared as null.
        /// </summary>
        public async Task<bool> DeleteOfflineViolation(string sOfflineID)
        {
            return await Delete<Violation>(d => d.OfflineID == sOfflineID);
        }

        /// <summary>
        /// Purges soft-deleted violations. It loads every row with IsDeleted true, then deletes,
        /// one at a time, those whose Status is in the status list and whose StatusTime is at least
        /// expiration old. It returns the number of delete calls made.
        /// </summary>
        public async Task<int> DeleteOldIsDeletedViolations(List<string> status, TimeSpan expiration)
        {
            int numMatched = 0;
            int numDeleted = 0;

            Logger.Trace($"[ViolationDataModel:DeleteOldIsDeletedViolations]");
            // A null list becomes empty, so no status matches and nothing is deleted.
            status = status == null ? new List<string>() : status;
            List<Violation> oQueryResult = await Query<Violation>((f => f.IsDeleted == true));
            Logger.Trace($"[ViolationDataModel:DeleteOldIsDeletedViolations] oQueryResult.Count={oQueryResult?.Count}");
            if (oQueryResult != null)
            {
                // Read once so that every row is aged against the same instant.
                DateTime dNow = DateTime.Now;
                foreach (Violation violation in oQueryResult)
                {
                    if (violation != null)
                    {
                        // numMatched counts every non-null soft-deleted row, whatever its status;
                        // it is used only in the final trace.
                        numMatched++;
                        Logger.Trace($"[ViolationDataModel:DeleteOldIsDeletedViolations] violation.Status={violation?.Status}");
                        if (!string.IsNullOrEmpty(violation.Status) && status.Contains(violation.Status))
                        {
                            // Rows without a StatusTime cannot be aged and are kept.
                            if (violation.StatusTime.HasValue)
                            {
                                // Example: with an expiration of 7 days and a StatusTime 8 days
                                // before dNow, age is 8 days, which is at least 7, so the row is
                                // deleted; an age of exactly 7 days also qualifies.
                                TimeSpan age = dNow - violation.StatusTime.Value;
                                Logger.Trace($"[ViolationDataModel:DeleteOldIsDeletedViolations] age={age} expiration={expiration}");
                                if (age >= expiration)
                                {
                                    Logger.Trace($"[ViolationDataModel:DeleteOldIsDeletedViolations] DELETE THIS VIOLATION.  violation.ViolationID={violation.ViolationID}");
                                    // The returned bool is ignored, so numDeleted counts delete
                                    // attempts, including any that the base Delete reports as
                                    // failed.
                                    await this.DeleteViolation(violation);
                                    numDeleted++;
                                }
                            }
                        }
                    }
                }
            }

            Logger.Trace($"[ViolationDataModel:DeleteOldIsDeletedViolations] numMatched={numMatched}, numDeleted={numDeleted}");
            return numDeleted;
        }
        #endregion

        #region Helper Classes

        /// <summary>
        /// Concrete ICompanyLotID holder that QueryViolationSummary uses to copy the generic item's
        /// lot id into an object of a known type before building its expressions.
        /// </summary>
        protected class ConcreteCompanyLotId : ICompanyLotID
        {
            public long CompanyLotID { get; set; }
        }

		#endregion
	   }
}
