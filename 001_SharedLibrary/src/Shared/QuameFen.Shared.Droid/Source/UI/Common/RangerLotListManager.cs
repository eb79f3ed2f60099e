/*
 * Fills a spinner with the lots loaded from ConfigurationModel, optionally with a blank
 * placeholder entry, and preselects the lot whose ID matches a given lot. Populate loads only
 * once: after Data is set, later calls return false and leave the spinner alone. The loaded list
 * becomes the adapter's data, and LotAdapter draws each row as the lot's description.
 */
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.Common
{
    using Android.Content;
    using Android.Net;
    using Android.OS;
    using Android.Provider;
    using Android.Support.V4.App;
    using Android.Views;
    using Android.Widget;
    using BririDex.Shared.Core.Diagnostics;
    using BririDex.Shared.Core.Utilities;
    using BririDex.Shared.Droid.UI.Lists;
    using QuameFen.Shared.Core.Models;
    using QuameFen.Shared.Core.Models.LotManager;
    using QuameFen.Shared.Core.Models.Types;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class RangerLotListManager : BaseSpinnerManager<Lot>
    {
        /// <summary>
        /// Description of the placeholder lot offered when m_bIncludeBlank is set; that lot gets ID
        /// 0.
        /// </summary>
        protected const string MASTER_BLANK_SELECTION = " <Lot> " ;  // This is the expected value when we have a blank select/include blank entry

        public const int INVALID_LOT_ID = 0 ;

        protected bool m_bIncludeBlank ;

        //
        // Public...
        //

        public RangerLotListManager(FragmentActivity oActivity, Spinner oMainSpinner, bool bIncludeBlank) : base(oActivity, oMainSpinner)
        {
            Logger.Trace("[RangerLotListManager:LotListManager]");
            m_bIncludeBlank = bIncludeBlank;
        }

        public override async Task<bool> Populate(Lot oMatch)
        {
            bool bSuccess = false;

            Logger.Trace("[RangerLotListManager:Populate]");

            // Guard that makes Populate a one-time load; Data must be null again before another
            // load can happen.
            if (Data == null)
            {
                ConfigurationModel oModel = new ConfigurationModel();

                List<Lot> oBlankList = null;

                if (m_bIncludeBlank == true)
                {
                    // The placeholder list is handed to GetLots; with bIncludeBlank false it
                    // receives null instead.
                    oBlankList = new List<Lot>() { new Core.Models.Types.Lot() { Description = MASTER_BLANK_SELECTION, ID = 0 } };
                }

                List<Lot> oList = await oModel.GetLots(oBlankList);
                Data = oList;

                Logger.Trace("[RangerLotListManager:Populate] m_oMasterDataList.Count=" + Data.Count);

                // Find the match...
                int iSelected = 0;

                if (oMatch != null)
                {
                    // Matches by ID only, e.g. a lot with ID 7 at position 3 gives iSelected 3; no
                    // match (-1) keeps index 0.
                    int iMatch = Data.FindIndex(lot => lot.ID == oMatch.ID);
                    Logger.Trace("[RangerLotListManager:Populate] iMatch=" + iMatch);
                    if (iMatch >= 0)
                    {
                        iSelected = iMatch;
                    }
                }

                // Update the UI Elements...
                Activity.RunOnUiThread(() =>
                {
                    Logger.Trace("[RangerLotListManager:Populate] Upadate the UI");

                    LotAdapter oAdapter = new LotAdapter()
                    {
                        AdapterData = Data,
                        AdapterContext = Activity
                    };

                    Spinner.Adapter = oAdapter;

                    // Index 0 needs no call, because the spinner already shows its first item once
                    // the adapter is set.
                    if (iSelected > 0)
                    {
                        Spinner.SetSelection(iSelected);
                    }
                }
                );

                // True once the data is loaded; the posted UI update may not have run yet when
                // this returns.
                bSuccess = true;
            }

            Logger.Trace("[RangerLotListManager:Populate] Done");

            return bSuccess;
        }

        //
        // Protected...
        //

        protected class LotAdapter : BaseListCollectionAdapter<Lot>
        {
            //
            // Base
            //

            public override int GetItemViewType(int position)
            {
                // Every row reports the same view type, the shared spinner item layout id.
                return Resource.Layout.ranger_shared_spinner_item;
            }

            public override View PopulateView(int iPosition, View oView, ViewGroup parent)
            {
                Logger.Trace("[RangerLotListManager:LotAdapter:PopulateView] m_oItems[iPosition]=" + StringUtilities.ForceString(this[iPosition]));

                TextView oTextView = oView.FindViewById<TextView>(Resource.Id.shared_spinner_item_text);
                if (oTextView != null)
                {
                    // A null lot is shown as empty text.
                    oTextView.Text = (this[iPosition] != null) ? StringUtilities.ForceString(this[iPosition].Description) : "";
                }

                return oView;
            }
        }
    }
}
