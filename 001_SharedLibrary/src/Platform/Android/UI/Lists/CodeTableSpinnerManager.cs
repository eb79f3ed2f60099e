/*
 * Fills an Android Spinner from a code table. The first Populate call sorts the entries by
 * SortOrder and then by display text, stores them as Data, finds the entry whose Code matches the
 * requested one, and on the UI thread installs an adapter and selects that entry. Once Data is
 * set, later calls change nothing and return false. The nested adapter writes each entry's display
 * text into a row layout, using the platform drop-down item unless both custom resource ids are
 * positive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Droid.UI.Lists
{
	public class CodeTableSpinnerManager<T,U> : BaseSpinnerManager<CodeTableElement<T,U>>
	{
		/// <summary>
		/// Zero tells the adapter to keep its built-in layout and text view ids.
		/// </summary>
		const int NO_RESOURCE = 0;


		// PROPERTIES ___________________________________________________________
		protected CodeTable<T,U> m_oCodeTable;

		int m_iLayoutResourceID;
		int m_iTextViewResourceID;

		// PUBLIC METHODS _______________________________________________________
		public CodeTableSpinnerManager(FragmentActivity oActivity, Spinner oSpinner, CodeTable<T,U> oCodeTable) : this(oActivity,oSpinner,oCodeTable,NO_RESOURCE,NO_RESOURCE)
		{
		}

		public CodeTableSpinnerManager(FragmentActivity oActivity,Spinner oSpinner,CodeTable<T,U> oCodeTable, int iLayoutResourceID,int iTextViewResourceID ) : base (oActivity,oSpinner)
		{
			Logger.Trace("[CodeTableSpinnerManager:CodeTableSpinnerManager]");
			m_oCodeTable			= oCodeTable;
			m_iLayoutResourceID		= iLayoutResourceID;
			m_iTextViewResourceID	= iTextViewResourceID;
		}

		/// <summary>
		/// There is no await, so the body runs synchronously and returns a completed task.
		/// </summary>
		public async override Task<bool> Populate(CodeTableElement<T,U> oMatch)
		{
			bool				bSuccess = false;
			Logger.Trace("[CodeTableSpinnerManager:Populate]");

			// The Data guard makes population happen once; a later call with a different match
			// does not reselect.
			if (Data == null)
			{
				// Example: entries (SortOrder 2,"B"), (1,"Z") and (1,"A") end up ordered A, Z, B.
				List<CodeTableElement<T,U>> oEntries = (from oCTE in m_oCodeTable orderby oCTE.SortOrder
														select oCTE).ThenBy(oCTE => oCTE.Display.ToString()).ToList();
				this.Data = oEntries;
				Logger.Trace("[CodeTableSpinnerManager:Populate] this.Data.Count=" + this.Data.Count);

				// Stays 0 when there is no match, because FindMatch returns -1 when nothing
				// matches.
				int iSelected = 0;
				if (oMatch != null)
				{
					Logger.Trace(string.Format("[CodeTableSpinnerManager:Populate] oMatch.Display={0}, oMatch.Code={1}", oMatch.Display, oMatch.Code));
					int iMatch = FindMatch(oMatch);
					Logger.Trace("[CodeTableSpinnerManager:Populate] iMatch=" + iMatch);
					if (iMatch >= 0)
					{
						iSelected = iMatch;
					}
				}

				// Views may only be touched on the UI thread, and true is returned whether or not
				// this block has run yet.
				Activity.RunOnUiThread(() =>
				{
					Logger.Trace("[CodeTableSpinnerManager:Populate] Upadate the UI");
					CodeTableAdapter<T,U> oAdapter = new CodeTableAdapter<T,U>(m_iLayoutResourceID,m_iTextViewResourceID )
					{
						AdapterData		= Data,
						AdapterContext	= Activity
					};

					Spinner.Adapter = oAdapter;

					// Index 0 is skipped because a new adapter already shows its first item.
					if (iSelected > 0)
					{
						Spinner.SetSelection(iSelected); 
					}
				});
				bSuccess = true;
			}

			Logger.Trace("[CodeTableSpinnerManager:Populate] Done");
			return bSuccess;
		}


		protected override int FindMatch(CodeTableElement<T, U> oMatch)
		{
			Logger.Trace("[CodeTableSpinnerManager:FindMatch]");
			int matchIndex = -1;
			if (oMatch != null)
			{
				Logger.Trace(string.Format("[CodeTableSpinnerManager:FindMatch] oMatch.Display={0}, oMatch.Code={1}", oMatch.Display, oMatch.Code));
				// Codes are compared with Equals on the data side, so an entry with a null Code
				// throws here.
				matchIndex = this.Data.FindIndex(oCTE => oCTE.Code.Equals(oMatch.Code));
			}
			Logger.Trace(string.Format("[CodeTableSpinnerManager:FindMatch] matchIndex={0}", matchIndex));

			return matchIndex;
		}

		protected class CodeTableAdapter<V,W> : BaseListCollectionAdapter<CodeTableElement<V,W>>
		{
			/// <summary>
			/// These platform defaults are kept unless the constructor receives two positive ids.
			/// </summary>
			int m_iLayoutResourceID 	= Android.Resource.Layout.SimpleSpinnerDropDownItem;
			int m_iTextViewResourceID 	= Android.Resource.Id.Text1;

			public CodeTableAdapter() : this(NO_RESOURCE,NO_RESOURCE)
			{
			}

			public CodeTableAdapter(int iLayoutResourceID,int iTextViewResourceID) 
			{
				Logger.Trace("[CodeTableSpinnerManager:CodeTableAdapter:CodeTableAdapter]");

				// Both ids must be positive; a single custom id is ignored and both defaults stay.
				if ((iLayoutResourceID > 0) && (iTextViewResourceID > 0))
				{
					Logger.Trace("[CodeTableSpinnerManager:CodeTableAdapter:CodeTableAdapter] Custom Resources");
					m_iLayoutResourceID		= iLayoutResourceID;
					m_iTextViewResourceID	= iTextViewResourceID;
				}
			}

			/// <summary>
			/// Every position reports the same type, the layout id.
			/// </summary>
			public override int GetItemViewType(int iPosition)
			{
				return m_iLayoutResourceID;
			}

			public override View PopulateView(int iPosition,View oView, ViewGroup oParent)
			{
				// If the view lacks this id, the row is returned unchanged with no text set.
				TextView oTextView = oView.FindViewById<TextView>(m_iTextViewResourceID);
				if (oTextView != null)
				{
					oTextView.Text = this[iPosition].Display.ToString().ForceString();
				}
				return oView;
			}

		}

	}
}
