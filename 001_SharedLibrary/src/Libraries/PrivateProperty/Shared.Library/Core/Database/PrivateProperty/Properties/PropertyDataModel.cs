/*
 * Keeps SQLite tables for Property, Lot and Space records on top of RangerDataModel, whose
 * BulkInsert, Update, Query and QueryFirst helpers do the actual database work. CreateTables and
 * DropTables override the base class's abstract table hooks and receive an already open async
 * connection. Populate converts and inserts caller data, properties first and then lots. The
 * summary count methods copy counts onto the Lot rows whose CompanyLotID matches. The query
 * methods return rows with Name as the sort key, filtered by an optional id: list queries give an
 * empty list instead of null, while single-lot lookups give null when nothing matches.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Database.Common;
using SQLite;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Properties
{
    public class PropertyDataModel : RangerDataModel
    {
        public PropertyDataModel() : base()
        {
            Logger.Trace("[PropertyDataModel:PropertyDataModel]");
        }

        #region Abstract Method Overrides

        protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[PropertyDataModel:CreateTables]");
            // One sqlite-net call creates all three tables and reports the outcome for each type
            // in the returned CreateTablesResult.
            return await oConn.CreateTablesAsync<Property, Lot, Space>();
        }

        protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[PropertyDataModel:DropTables]");

            // Each table is dropped in its own call, in the order Property, Lot, Space.
            int iResult1 = await oConn.DropTableAsync<Property>();
            int iResult2 = await oConn.DropTableAsync<Lot>();
            int iResult3 = await oConn.DropTableAsync<Space>();

            Logger.Trace("[PropertyDataModel:DropTables] iResult1=" + iResult1);
            Logger.Trace("[PropertyDataModel:DropTables] iResult2=" + iResult2);
            Logger.Trace("[PropertyDataModel:DropTables] iResult3=" + iResult3);
            Logger.Trace("[PropertyDataModel:DropTables] FINAL iResult1=" + iResult1);

            // Only the Property drop result is returned to the caller; the Lot and Space results
            // appear only in the trace log above.
            return iResult1;
        }
        #endregion

        #region Custom Data Model Methods

        /// <summary>
        /// Method to populate the database with the given data.
        /// </summary>
        /// <returns>True if every supplied row was inserted, otherwise false.</returns>
        public async Task<bool> Populate<T1, T2>(List<T1> oProperties, System.Func<T1, Property> oPropertyConverter, List<T2> oLots, System.Func<T2, Lot> oLotConverter)
        {
            // iInserted adds up what each BulkInsert reports, and iExpected adds up the rows
            // supplied, so the method can compare the two at the end.
            int iInserted = 0;
            int iExpected = 0;

            Logger.Trace("[PropertyDataModel:Populate]");

            // Verify supplied parameters
            if (oProperties != null)
            {
                // A null list adds nothing to the expected count, so if both lists are null the
                // result is 0 == 0 and the method returns true.
                iExpected += oProperties.Count;

                // The exception is caught and logged so that a failed property insert still lets
                // the lot insert run. The failed batch adds nothing to iInserted, which makes the
                // final comparison false.
                try
                {
                    // This call uses BulkInsert's default values for its remaining parameters,
                    // unlike the lot insert below, which passes them explicitly.
                    iInserted += await this.BulkInsert(oProperties, oPropertyConverter);
                }
                catch (System.Exception e)
                {
                    Logger.Trace("[PropertyDataModel:Populate] EXCEPTION E1=" + e.ToString());
                }
            }

            // Verify supplied parameters
            if (oLots != null)
            {
                iExpected += oLots.Count;

                try
                {
                    iInserted += await this.BulkInsert(oLots, oLotConverter, null, false);   // keep the properties inserted above
                }
                catch (System.Exception e)
                {
                    Logger.Trace("[PropertyDataModel:Populate] EXCEPTION E2=" + e.ToString());
                }
            }

            // For example, with 3 properties and 5 lots where the lot insert throws, iInserted is
            // 3 and iExpected is 8, so the result is false.
            bool bSuccess = (iInserted == iExpected);

            Logger.Trace("[PropertyDataModel:Populate] iInserted=" + iInserted);
            Logger.Trace("[PropertyDataModel:Populate] iExpected=" + iExpected);
            Logger.Trace("[PropertyDataModel:Populate] bSuccess=" + bSuccess);

            return bSuccess;
        }

        public async Task<bool> UpdateSummaryCountForLot(List<ISummaryCount> oCounts)
        {
            int iUpdated = 0;
            int iExpected = 0;

            if (oCounts != null)
            {
                // Each entry in the list counts toward the expected total, null entries included.
                // Since the single-item overload returns false for null, a list with a null entry
                // can never report success.
                iExpected = oCounts.Count;

                foreach (ISummaryCount oCount in oCounts)
                {
                    // For example, with 4 counts where one update returns false, iUpdated ends at
                    // 3 against an expected 4, so the result is false. A null or empty list
                    // returns true.
                    if (await UpdateSummaryCountForLot(oCount))
                    {
                        ++iUpdated;
                    }
                }
            }

            Logger.Trace("[ViolationDataModel:UpdateSummaryCountForLot] iExpected=" + iExpected);
            Logger.Trace("[ViolationDataModel:UpdateSummaryCountForLot] iUpdated=" + iUpdated);

            return (iUpdated == iExpected);
        }

        public async Task<bool> UpdateSummaryCountForLot(ISummaryCount oCount)
        {
            bool bSuccess = false;

            // A null count skips the update entirely and returns false.
            if (oCount != null)
            {
                // This local function captures oCount. Update applies it to each matched Lot
                // record, overwriting the waiting count, the violation count and the timestamp
                // together.
                void oUpdate(Lot oLotRecord) {
                    oLotRecord.SummaryCountWaiting = oCount.SummaryCountWaiting;
                    oLotRecord.SummaryCountViolation = oCount.SummaryCountViolation;
                    oLotRecord.SummaryCountTimestamp = oCount.SummaryCountTimestamp;
                }

                // The lot is matched on CompanyLotID, not LotID, and the success value is whatever
                // the base Update reports.
                bSuccess = await this.Update<Lot>((Lot m) => m.CompanyLotID == oCount.CompanyLotId, oUpdate);
            }

            Logger.Trace("[ViolationDataModel:UpdateSummaryCountForLot] bSuccess=" + bSuccess);

            return bSuccess;
        }

        public async Task<List<Property>> QueryProperties(int? PropertyID = null)
        {
            List<Property> oResult = null;

            Logger.Trace("[PropertyDataModel:QueryProperties]");

            List<Property> oQueryResult = null;

            // With no id, the filter passed to the base query is null and all properties are
            // returned. With an id, only the rows whose PropertyID equals it are returned.
            if (PropertyID.HasValue)
            {
                oQueryResult = await base.Query<Property, string>((Property s) => s.PropertyID == PropertyID.Value, (Property s) => s.Name, true);
            } else {
                oQueryResult = await base.Query<Property, string>(null, (Property s) => s.Name, true);
            }

            // A null result from the base query becomes an empty list, so callers can iterate
            // without a null check. QueryLots and QuerySpaces follow the same pattern.
            if (oQueryResult != null)
            {
                Logger.Trace("[PropertyDataModel:QueryProperties] oQueryResult.Count=" + oQueryResult.Count);

                oResult = oQueryResult;
            } else {
                oResult = new List<Property>();
            }

            Logger.Trace("[PropertyDataModel:QueryProperties] Complete");

            return oResult;
        }

        public async Task<List<Lot>> QueryLots(int? LotID = null)
        {
            List<Lot> oResult = null;

            Logger.Trace("[PropertyDataModel:QueryLots]");

            List<Lot> oQueryResult = null;

            // The filter uses LotID, the same key that QueryLotByLotID uses, rather than
            // CompanyLotID.
            if (LotID.HasValue)
            {
                oQueryResult = await base.Query<Lot, string>((Lot s) => s.LotID == LotID.Value, (Lot s) => s.Name, true);
            } else {
                oQueryResult = await base.Query<Lot, string>(null, (Lot s) => s.Name, true);
            }

            if (oQueryResult != null)
            {
                Logger.Trace("[PropertyDataModel:QueryLots] oQueryResult.Count=" + oQueryResult.Count);

                oResult = oQueryResult;
            } else {
                oResult = new List<Lot>();
            }

            Logger.Trace("[PropertyDataModel:QueryLots] Complete");

            return oResult;
        }

        public async Task<Lot> QueryLot(long lCompanyLotID)
        {
            Lot oResult = null;

            Logger.Trace("[PropertyDataModel:QueryLot] lCompanyLotID=" + lCompanyLotID);

            // Only the first lot with this CompanyLotID is returned. The result stays null when
            // none exists, and callers must check for that.
            Lot oQueryResult = await base.QueryFirst<Lot>((Lot s) => s.CompanyLotID == lCompanyLotID);

            if (oQueryResult != null)
            {
                Logger.Trace("[PropertyDataModel:QueryLot] Found");

                oResult = oQueryResult;
            }

            Logger.Trace("[PropertyDataModel:QueryLot] Complete");

            return oResult;
        }

        public async Task<Lot> QueryLotByLotID(long lLotID)
        {
            Lot oResult = null;

            Logger.Trace("[PropertyDataModel:QueryLotByLotID] WARNING - This method is rarely used.  Try QueryLot() instead.");

            // This lookup uses LotID where QueryLot uses CompanyLotID. Like QueryLot, it returns
            // null when no lot matches.
            Lot oQueryResult = await base.QueryFirst<Lot>((Lot s) => s.LotID == lLotID);

            if (oQueryResult != null)
            {
                Logger.Trace("[PropertyDataModel:QueryLotByLotID] Found");

                oResult = oQueryResult;
            }

            Logger.Trace("[PropertyDataModel:QueryLotByLotID] Complete");

            return oResult;
        }

        public async Task<List<Space>> QuerySpaces(int? SpaceID = null)
        {
            List<Space> oResult = null;

            Logger.Trace("[PropertyDataModel:QuerySpaces]");

            List<Space> oQueryResult = null;

            if (SpaceID.HasValue)
            {
                // An id filter still goes through the list query, so the caller gets a list of
                // zero or more spaces rather than a single record.
                oQueryResult = await base.Query<Space, string>((Space s) => s.SpaceID == SpaceID.Value, (Space s) => s.Name, true);
            } else {
                oQueryResult = await base.Query<Space, string>(null, (Space s) => s.Name, true);
            }

            if (oQueryResult != null)
            {
                Logger.Trace("[PropertyDataModel:QuerySpaces] oQueryResult.Count=" + oQueryResult.Count);

                oResult = oQueryResult;
            } else {
                oResult = new List<Space>();
            }

            Logger.Trace("[PropertyDataModel:QuerySpaces] Complete");

            return oResult;
        }

        #endregion
    }
}
