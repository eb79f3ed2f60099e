/*
 * Fills a violation-type spinner from the violation model, once per manager instance. On the first
 * Populate call it fetches the types and can put a blank placeholder first. It then looks up the
 * entry whose id matches the given type and binds the spinner on the UI thread with that entry
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI.Lists;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using Shared.Droid;
using TinyIoC;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.Common
{
	public class RangerViolationTypeListManager : BaseSpinnerManager<ViolationType>
    {
		protected const string MASTER_BLANK_SELECTION = " <Violation Type> ";
		/// <summary>
		/// Same value as the id given to the blank placeholder row.
		/// </summary>
		public const int INVALID_ID = 0;

		protected bool m_bIncludeBlank;

		public RangerViolationTypeListManager(FragmentActivity oActivity, Spinner oMainSpinner, bool bIncludeBlank)
            : base(oActivity, oMainSpinner)
        {
			Logger.Trace("[RangerViolationTypeListManager:RangerViolationTypeListManager]");
			m_bIncludeBlank = bIncludeBlank;
        }

		public override async Task<bool> Populate(ViolationType oMatch)
		{
			var bSuccessful = false;
			Logger.Trace("[RangerViolationTypeListManager:Populate]");
			// Loading happens only while Data is null. Once set, later calls skip everything,
			// including the oMatch selection, and return false.
			if (Data == null)
			{
				Data = await new ViolationModel().GetViolationTypes();
				if (Data == null)
				{
					// A null fetch result becomes an empty list, so the spinner still gets an
					// adapter.
					Data = new List<ViolationType>();
				}
				if (m_bIncludeBlank)
                {
					// With the blank enabled, every real type moves down one index; for types with
					// ids 5 and 7, Data becomes [blank, 5, 7].
					Data.Insert(0, new ViolationType { Description = MASTER_BLANK_SELECTION, ViolationTypeID = 0L });
                }
				Logger.Trace("[RangerViolationTypeListManager:Populate] m_oMasterDataList.Count=" + Data.Count);

				int iSelected = 0;
				if (oMatch != null)
				{
					// Matching is by id only. In the example above, a match with id 7 gives iMatch
					// 2. An id that is not found gives -1, and the selection stays 0.
					int iMatch = Data.FindIndex(v => v.ViolationTypeID == oMatch.ViolationTypeID);
					Logger.Trace("[RangerViolationTypeListManager:Populate] iMatch=" + iMatch);
					if (iMatch >= 0)
					{
						iSelected = iMatch;
					}
				}

				// The adapter is set on the UI thread because Populate can resume elsewhere after
				// the await. When not already on that thread, the binding may run after this
				// method has returned true.
				Activity.RunOnUiThread(() =>
				{
					Logger.Trace("[RangerViolationTypeListManager:Populate] Upadate the UI");
					var oSpinAdapter = new ViolationTypeAdapter { AdapterData = Data, AdapterContext = Activity };
					Spinner.Adapter = oSpinAdapter;
					// Index 0 is skipped because a freshly bound spinner already shows its first
					// item, which is the blank row when one was inserted.
					if (iSelected > 0)
					{
						Spinner.SetSelection(iSelected);
					}
				});
				bSuccessful = true;
			}
			Logger.Trace("[RangerViolationTypeListManager:Populate] Done");
			return bSuccessful;
		}

		protected class ViolationTypeAdapter : BaseListCollectionAdapter<ViolationType>
        {
            public override int GetItemViewType(int position)
            {
                return Resource.Layout.ranger_shared_spinner_item;
            }

			public override View PopulateView(int iPosition, View oView, ViewGroup parent)
			{
				Logger.Trace("[RangerViolationTypeListManager:ViolationTypeAdapter:PopulateView] m_oItems[iPosition]=" + StringUtilities.ForceString(this[iPosition]));
				var text = oView.FindViewById<TextView>(Resource.Id.shared_spinner_item_text);
				if (text != null)
				{
					// A null item shows empty text rather than throwing.
					text.Text = (this[iPosition] != null) ? StringUtilities.ForceString(this[iPosition].Description) : "";
				}
				return oView;
			}
		}
	}
}
