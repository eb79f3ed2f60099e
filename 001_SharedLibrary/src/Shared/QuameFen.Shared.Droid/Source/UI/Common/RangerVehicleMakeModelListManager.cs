/*
 * Links a make spinner to a model spinner: makes are loaded once with a blank placeholder, and
 * models are reloaded for the chosen make each time the make selection changes. Populate loads the
 * makes and preselects a given make, then loads that make's models with a given model preselected.
 * PopulateMaster attaches the ItemSelected handler that does the later reloads, and that handler
 * skips its first event so the model preselection made by Populate is not replaced.
 * GetMasterSelected and GetDetailSelected report the placeholders as empty strings.
 */
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.Common
{
    using Android.Support.V4.App;
    using Android.Views;
    using Android.Widget;
    using BririDex.Shared.Core.Diagnostics;
    using BririDex.Shared.Core.Utilities;
    using BririDex.Shared.Droid.UI.Lists;
    using QuameFen.Shared.Core.Models.LotManager;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class RangerVehicleMakeModelListManager : BaseMasterDetailSpinnerManager<string, string>
    {
        //
        // Protected...
        //

        protected const string MASTER_BLANK_SELECTION = " <Make> " ;   // This is the expected value when we have a blank select/include blank entry
        /// <summary>
        /// Both placeholders are compared by exact Equals in GetMasterSelected and
        /// GetDetailSelected, spaces included.
        /// </summary>
        protected const string DETAIL_BLANK_SELECTION = " <Model> " ;  // This is the expected value when we have a blank select/include blank entry

        /// <summary>
        /// True until the first ItemSelected event arrives and never set back, so only one event in
        /// the object's life is skipped.
        /// </summary>
        protected bool bFirstItemChanged = true;

        public RangerVehicleMakeModelListManager(FragmentActivity oActivity
                                                    , Spinner oMakeSpinner
                                                    , Spinner oModelSpinner) : base(oActivity
                                                                                        , oMakeSpinner
                                                                                        , oModelSpinner)
        {
            Logger.Trace("[RangerVehicleMakeModelListManager:VehicleMakeModelListManager]");
        }

        //
        // Event Handlers
        //

        async private void SpinnerMaster_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Logger.Trace("[RangerVehicleMakeModelListManager:SpinnerMaster_ItemSelected] e.Position=" + e.Position);

            // The first event is skipped so the models list that Populate just loaded, with sModel
            // preselected, is not reloaded with no model selected.
            if (bFirstItemChanged)
            {
                bFirstItemChanged = false;
                Logger.Trace("[RangerVehicleMakeModelListManager:SpinnerMaster_ItemSelected] IGNORED!");
            }
            else
            {
                // Later selections reload the models for the make at that position with no model
                // preselected; choosing the placeholder passes its text as the make.
                await PopulateDetail(MasterData[e.Position], null);
            }
        }

        //
        // Public...
        //

        public override async Task<bool> Populate(string sMake, string sModel)
        {
            bool bSuccess = false;

            // PopulateMaster returns false once makes are loaded, so a second Populate call
            // changes neither spinner.
            if (await PopulateMaster(sMake, sModel))
            {
                if (sMake != null)
                {
                    // Replaces the caller's make with the spinner's selected entry, e.g. "ford"
                    // becomes the list's "Ford", or "" when that entry is the placeholder; a null
                    // make is passed on as null.
                    sMake = GetMasterSelected();
                }

                bSuccess = await PopulateDetail(sMake, sModel);
            }

            return bSuccess;
        }

        //
        // Protected...
        //

        protected async Task<bool> PopulateMaster(string sMake, string sModel)
        {
            bool bSuccess = false;

            Logger.Trace("[RangerVehicleMakeModelListManager:PopulateMaster]");

            // Load-once guard; it also keeps the ItemSelected handler from being attached more
            // than once.
            if (MasterData == null)
            {
                VehicleMakeModelModel oModel = new VehicleMakeModelModel();
                List<string> oMasterList = await oModel.GetMakes(new List<string>() { MASTER_BLANK_SELECTION }, sMake);
                MasterData = oMasterList;

                Logger.Trace("[RangerVehicleMakeModelListManager:PopulateMaster] this.MasterData.Count=" + MasterData.Count);

                // Find the match...
                int iSelected = 0;
                if (sMake != null)
                {
                    // Ignores case and surrounding spaces, e.g. " ford" finds "Ford"; no match
                    // (-1) leaves index 0.
                    int iMatch = MasterData.FindIndex(make => make.Trim().ToLower().Equals(sMake.Trim().ToLower()));
                    Logger.Trace("[RangerVehicleMakeModelListManager:PopulateMaster] iMatch=" + iMatch);
                    if (iMatch >= 0)
                    {
                        iSelected = iMatch;
                    }
                }

                // Update the UI Elements...
                Logger.Trace("[RangerVehicleMakeModelListManager:PopulateMaster] Update the UI");

                MakeAdapter oAdapter = new MakeAdapter() 
                { 
                    AdapterData = MasterData,
                    AdapterContext = Activity
                } ;

                this.MasterSpinner.Adapter = oAdapter;

                // Index 0 needs no SetSelection, since a spinner with a new adapter starts at its
                // first item.
                if (iSelected > 0)
                {
                    this.MasterSpinner.SetSelection(iSelected);
                }

                // Attached only after the adapter and selection are in place; the first event it
                // receives is dropped by bFirstItemChanged.
                this.MasterSpinner.ItemSelected += SpinnerMaster_ItemSelected; 

                bSuccess = true;
            }

            Logger.Trace("[RangerVehicleMakeModelListManager:PopulateMaster] Done");

            return bSuccess;
        }

        /// <summary>
        /// Has no load-once guard, so each make change replaces DetailData and the model spinner's
        /// adapter; it always returns true.
        /// </summary>
        protected async Task<bool> PopulateDetail(string sMake, string sModel)
        {
            Logger.Trace("[RangerVehicleMakeModelListManager:PopulateDetail] sMake=" + StringUtilities.ForceString(sMake));
            Logger.Trace("[RangerVehicleMakeModelListManager:PopulateDetail] sModel=" + StringUtilities.ForceString(sModel));
            VehicleMakeModelModel oModel = new VehicleMakeModelModel() ;
            // sMake may be null, "", the placeholder text or a real make, depending on the caller,
            // and is passed to GetModels unchanged.
            List<string> oDetailList = await oModel.GetModels(sMake, new List<string>() { DETAIL_BLANK_SELECTION }, sModel);
            DetailData = oDetailList;

            Logger.Trace("[RangerVehicleMakeModelListManager:PopulateDetail] this.DetailData.Count=" + DetailData.Count);

            // Find the match...
            int iSelected = 0;
            if (sModel != null)
            {
                // Same trimmed, case-insensitive match as for makes; no match keeps index 0.
                int iMatch = DetailData.FindIndex(model => model.Trim().ToLower().Equals(sModel.Trim().ToLower()));
                Logger.Trace("[RangerVehicleMakeModelListManager:PopulateDetail] iMatch=" + iMatch);
                if (iMatch >= 0)
                {
                    iSelected = iMatch;
                }
            }

            // Update the UI Elements...
            Logger.Trace("[RangerVehicleMakeModelListManager:PopulateDetail] Update the UI");

            // Model rows are drawn with MakeAdapter, which renders strings the same way
            // ModelAdapter does.
            MakeAdapter oAdapter = new MakeAdapter()
            {
                AdapterData = DetailData,
                AdapterContext = Activity
            };

            this.DetailSpinner.Adapter = oAdapter;
            
            if (iSelected > 0)
            {
                this.DetailSpinner.SetSelection(iSelected);
            }

            bool bSuccess = true;

            Logger.Trace("[RangerVehicleMakeModelListManager:PopulateDetail] Done");

            return bSuccess;
        }

        /// <summary>
        /// Returns "" instead of the placeholder so callers can treat an unchosen make as empty;
        /// other entries pass through as the base returns them.
        /// </summary>
        public override string GetMasterSelected()
        {
            string sItem = base.GetMasterSelected();

            if (sItem.Equals(MASTER_BLANK_SELECTION))
            {
                sItem = "";
            }

            return sItem;
        }

        public override string GetDetailSelected()
        {
            string sItem = base.GetDetailSelected();

            if (sItem.Equals(DETAIL_BLANK_SELECTION))
            {
                sItem = "";
            }

            return sItem;
        }

        //
        // Protected...
        //

        protected class MakeAdapter : BaseListCollectionAdapter<string>
        {
            //
            // Base
            //

            public override int GetItemViewType(int position)
            {
                return Resource.Layout.ranger_shared_spinner_item;
            }

            /// <summary>
            /// Writes each string, passed through StringUtilities.ForceString, into the shared
            /// spinner item's text view.
            /// </summary>
            public override View PopulateView(int iPosition, View oView, ViewGroup parent)
            {
                Logger.Trace("[RangerVehicleMakeModelListManager:MakeAdapter:PopulateView] m_oItems[iPosition]=" + StringUtilities.ForceString(this[iPosition]));

                TextView oTextView = oView.FindViewById<TextView>(Resource.Id.shared_spinner_item_text);
                if (oTextView != null)
                {
                    oTextView.Text = StringUtilities.ForceString(this[iPosition]);
                }

                return oView;
            }
        }

        /// <summary>
        /// Draws rows exactly as MakeAdapter does: same layout id and same text binding.
        /// </summary>
        protected class ModelAdapter : BaseListCollectionAdapter<string>
        {
            //
            // Base
            //

            public override int GetItemViewType(int position)
            {
                return Resource.Layout.ranger_shared_spinner_item;
            }

            public override View PopulateView(int iPosition, View oView, ViewGroup parent)
            {
                Logger.Trace("[RangerVehicleMakeModelListManager:ModelAdapter:PopulateView] m_oItems[iPosition]=" + StringUtilities.ForceString(this[iPosition]));

                TextView oTextView = oView.FindViewById<TextView>(Resource.Id.shared_spinner_item_text);
                if (oTextView != null)
                {
                    oTextView.Text = StringUtilities.ForceString(this[iPosition]);
                }

                return oView;
            }
        }
    }
}
