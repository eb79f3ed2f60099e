/*
 * Supplies lists of vehicle make and model names from the local VehicleMakeModelDataModel, which
 * is resolved from TinyIoC on each call. GetMakes and GetModels each append names to a
 * caller-supplied list. Either can add a forced value when the stored data lacks it. The overloads
 * with fewer parameters start from an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;

using TinyIoC;

using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Database;

using QuameFen.Shared.Core.Database.VehicleMakesModels;

namespace QuameFen.Shared.Core.Models.LotManager
{
    public class VehicleMakeModelModel : RangerModel
    {
        public VehicleMakeModelModel()
        {
        }

        #region Making Logic
        public async Task<List<string>> GetMakes()
        {
            return await GetMakes(new List<string>());
        }

        /// <summary>
        /// Appends to oList and returns that same list, so items already in it stay ahead of the
        /// makes; a null oList starts a new list. If oDB is null or QueryMakes returns null, the
        /// list comes back unchanged.
        /// </summary>
        public async Task<List<string>> GetMakes(List<string> oList, string sForcedMake = null)
        {
            List<string> oResult = oList;
            if (oResult == null) { oResult = new List<string>(); }

            Logger.Trace("[VehicleMakeModelModel:GetMakes]");
            VehicleMakeModelDataModel oDB = TinyIoCContainer.Current.Resolve<VehicleMakeModelDataModel>();
            if (oDB != null)
            {
                List<VehicleMakeModel> locations = await oDB.QueryMakes();
                if (locations != null)
                {
                    // The match is trimmed and case-insensitive, so a forced ' bmw ' against a
                    // stored 'BMW' adds nothing. A forced 'BMW' against ['Audi','Honda'] is added
                    // as given and the list is re-sorted to ['Audi','BMW','Honda']. Without a
                    // forced insert, the order from the query is kept.
                    if (sForcedMake != null && sForcedMake.Trim().Length > 0)
                    {
                        if ((locations.FindIndex(obj => obj.Make.Trim().ToLower().Equals(sForcedMake.Trim().ToLower()))) < 0)
                        {
                            Logger.Trace("[VehicleMakeModelModel:GetMakes] Forced Insert");
                            locations.Add(new VehicleMakeModel() { Make = sForcedMake });
                            locations = (locations.OrderBy(arg => arg.Make)).ToList();
                        }
                    }

                    foreach (VehicleMakeModel oLocationModel in locations)
                    {
                        oResult.Add(oLocationModel.Make);
                    }
                }
            }

            return oResult;
        }
        #endregion Making Logic       


        public async Task<List<string>> GetModels(string sMake)
        {
            return await GetModels(sMake, new List<string>());
        }

        /// <summary>
        /// Like GetMakes, this appends to and returns oList, and a null oList starts a new list.
        /// </summary>
        public async Task<List<string>> GetModels(string sMake, List<string> oList, string sForcedModel=null)
        {
            List<string> oResult = oList;
            if (oResult == null) { oResult = new List<string>(); }

            Logger.Trace("[VehicleMakeModelModel:GetModels]");
            // A null make returns the list unchanged without touching the data model.
            if (sMake != null)
            {
                VehicleMakeModelDataModel oDB = TinyIoCContainer.Current.Resolve<VehicleMakeModelDataModel>();
                if (oDB != null)
                {
                    List<VehicleMakeModel> models = await oDB.QueryModels(sMake);
                    if (models != null)
                    {
                        // Same rule as for makes, applied to Model: match trimmed and
                        // case-insensitive, add the value as given, then sort by Model.
                        if (sForcedModel != null && sForcedModel.Trim().Length>0)
                        {
                            if ((models.FindIndex(obj => obj.Model.Trim().ToLower().Equals(sForcedModel.Trim().ToLower()))) < 0)
                            {
                                Logger.Trace("[VehicleMakeModelModel:GetModels] Forced Insert");
                                models.Add(new VehicleMakeModel() { Model = sForcedModel });
                                models = (models.OrderBy(arg => arg.Model)).ToList();
                            }
                        }

                        foreach (VehicleMakeModel oModelModel in models)
                        {
                            oResult.Add(oModelModel.Model);
                        }
                    }
                }
            }

            return oResult;
        }
    }
}
