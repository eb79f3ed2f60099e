/*
 * Keeps a local SQLite table of vehicle make and model pairs. The two overrides create and drop
 * the VehicleMakeModel table for the base data model. Populate bulk-loads objects from the
 * make-and-model web service list and trims each value first. QueryMakes returns the distinct
 * makes in order, and QueryModels returns the rows for one make ordered by model. Both query
 * methods return an empty list rather than null when nothing comes back.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Database.Common;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuameFen.Shared.Core.WebServices.LotManager.ListVehicleMakesAndModels;
using System.Linq.Expressions;

namespace QuameFen.Shared.Core.Database.VehicleMakesModels
{
    public class VehicleMakeModelDataModel : RangerDataModel
    {
        public VehicleMakeModelDataModel() : base()
        {
        }

        #region Abstract Method Overrides

        protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[VehicleMakeModelDataModel:CreateTables]");
            // The table shape comes from the attributes on VehicleMakeModel, so the Make and Model
            // indexes are created here.
            return await oConn.CreateTablesAsync(CreateFlags.None, typeof(VehicleMakeModel));
        }

        protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[VehicleMakeModelDataModel:DropTables]");

            return await oConn.DropTableAsync<VehicleMakeModel>();
        }
        #endregion

        #region Custom Data Model Methods

        /// <summary>
        /// Method to populate the database with the given data.
        /// </summary>
        /// <returns>True if every supplied row was inserted, otherwise false.</returns>
        public async Task<bool> Populate(List<MakeAndModelDataObject> oMakesModels)
        {
            // Both counters start at zero, so a null list gives 0 == 0 and Populate reports
            // success without inserting anything.
            int iInserted = 0;
            int iExpected = 0;

            Logger.Trace("[VehicleMakeModelDataModel:Populate]");

            // Verify supplied parameters
            if (oMakesModels != null)
            {
                iExpected = oMakesModels.Count;

                try
                {
                    // A null Make or Model throws inside the lambda when Trim is called; the catch
                    // below absorbs that, and the method then reports false for any non-empty
                    // list.
                    iInserted = await this.BulkInsert(oMakesModels, (MakeAndModelDataObject oMakeAndModelDataObject) => new VehicleMakeModel() { Make = oMakeAndModelDataObject.Make.Trim(), Model = oMakeAndModelDataObject.Model.Trim() });
                }
                catch (System.Exception e)
                {
                    // The exception is only logged and not rethrown, so callers see failure only
                    // through the returned bool.
                    Logger.Trace("[VehicleMakeModelDataModel:Populate] EXCEPTION E=" + e.ToString());
                }
            }

            // Success means the bulk insert's count matches the list size; for example, 120
            // supplied and 118 returned gives false.
            bool bSuccess = (iInserted == iExpected);

            Logger.Trace("[VehicleMakeModelDataModel:Populate] bSuccess=" + bSuccess);

            return bSuccess;
        }

        /// <summary>
        /// Method to query the database for the distinct vehicle makes.
        /// </summary>
        /// <returns>A populated list of objects.</returns>
        public async Task<List<VehicleMakeModel>> QueryMakes()
        {
            List<VehicleMakeModel> oResult = null;

            Logger.Trace("[VehicleMakeModelDataModel:QueryMakes]");

            SQLiteAsyncConnection oConn = GetConnection();

            // The query runs only when Initialize reports true; otherwise the method falls through
            // to the empty list below.
            if (await Initialize(oConn))
            {
                Logger.Trace("[VehicleMakeModelDataModel:QueryMakes] Initialized");

                // Only the Make column is selected, so each returned object keeps default values
                // for VehicleMakeModelID and Model.
                List<VehicleMakeModel> oQueryResult = await oConn.QueryAsync<VehicleMakeModel>("SELECT DISTINCT Make FROM VehicleMakeModel ORDER BY Make");

                if (oQueryResult != null)
                {
                    Logger.Trace("[VehicleMakeModelDataModel:QueryMakes] oQueryResult.Count=" + oQueryResult.Count);

                    oResult = oQueryResult;
                }
            }

            // Create a blank dummy object to return a valid list when the query returns null
            if (oResult == null)
            {
                oResult = new List<VehicleMakeModel>();
            }

            Logger.Trace("[VehicleMakeModelDataModel:QueryMakes] Complete");

            return oResult;
        }

        public async Task<List<VehicleMakeModel>> QueryModels(string sMake)
        {
            List<VehicleMakeModel> oResult = null;

            Logger.Trace("[VehicleMakeModelDataModel:QueryModels]");

            // Keeps rows whose Make equals sMake and orders them by Model, using the base class's
            // generic Query helper.
            List<VehicleMakeModel> oQueryResult = await base.Query<VehicleMakeModel, string>((VehicleMakeModel v) => v.Make.Equals(sMake), (VehicleMakeModel v) => v.Model, true);

            // Check the result
            if (oQueryResult != null && oQueryResult.Count > 0)
            {
                Logger.Trace("[VehicleMakeModelDataModel:QueryModels] oQueryResult.Count=" + oQueryResult.Count);

                oResult = oQueryResult;
            }

            // Create a blank dummy object to return a valid list when the query returns null
            if (oResult == null)
            {
                oResult = new List<VehicleMakeModel>();
            }

            Logger.Trace("[VehicleMakeModelDataModel:QueryModels] Complete");

            return oResult;
        }

        #endregion
    }
}
