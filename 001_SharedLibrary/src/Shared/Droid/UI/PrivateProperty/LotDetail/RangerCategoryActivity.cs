/*
 * Hosts the lot detail category list and, in layouts that provide a fragment container, the detail
 * pane beside it. UfInitializeScreen sets the layout, and UfPopulateScreen appends the current
 * lot's name to the action bar title. Back always finishes the activity, and activity results are
 * passed to the base class and then to the AndroidCamera resolved from TinyIoC.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;


using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.UI;
using BririDex.Shared.Droid.UI;

using QuameFen.Shared.Core.Models.PrivateProperty.Properties;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Droid.Integration.Camera;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.Violations;
using Shared.Droid;
using QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.PatrolAssignment;
using QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.LotSummary;
using QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.PatrolSummary;
using QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.PatrolStatus;
using QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.ViolationTypes;
using System.Threading.Tasks;


namespace QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail
{
	public class RangerCategoryActivity : BaseFragmentActivity
	{
		public override void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace("[RangerCategoryActivity:UfInitializeScreen]");
			SetContentView(Resource.Layout.ranger_pp_lotdetail_category_activity);
		}


		public override async Task UfPopulateScreen()
		{
			Logger.Trace("[RangerCategoryActivity:UfPopulateScreen]");
		
			PropertyModel oModel = new PropertyModel();
			QuameFen.Shared.Core.Database.PrivateProperty.Properties.Lot oLot = await oModel.GetLot();
			// The title is changed only for a lot with a non-empty name; otherwise the activity
			// keeps its default title.
			if (oLot != null && oLot.Name != null && oLot.Name.Length > 0)
			{
				// For a lot named B2 the title becomes the category title string followed by " -
				// B2".
				ActionBar.Title = Resources.GetString(Resource.String.ranger_pp_lotdetail_category_activity_title) + " - " + oLot.Name;
			}
		}

		public override void UfPauseScreen()
		{
			Logger.Trace("[RangerCategoryActivity:UfPauseScreen]");
		}


		public override void UfCleanupScreen()
		{
			Logger.Trace("[RangerCategoryActivity:UfCleanupScreen]");
		}


		/// <summary>
		/// The base handler is not called, so back closes the activity at once instead of first
		/// popping any fragment back stack.
		/// </summary>
		public override void OnBackPressed()
		{
			Finish();
		}


		protected override void OnActivityResult(int iRequestCode, Result oResultCode, Intent data)
		{
			bool bHandled = false;


			Logger.Trace("[RangerCategoryActivity:OnActivityResult] iRequestCode=" + iRequestCode.ToString());
			// Prints the numeric values of Ok and Canceled next to the received code so the raw
			// code can be matched in the log.
			Logger.Trace("[RangerCategoryActivity:OnActivityResult] oResultCode=" + oResultCode.ToString() +
				"  (OK=" + ((int)Result.Ok).ToString() +
				", Canceled=" + ((int)Result.Canceled).ToString() +
				")");

			// The base class sees the result before the camera does.
			base.OnActivityResult(iRequestCode, oResultCode, data);

			AndroidCamera oCamera = TinyIoC.TinyIoCContainer.Current.Resolve<AndroidCamera>();

			if (oCamera != null)
			{
				// The camera's answer is only logged; nothing else depends on whether it handled
				// the result.
				bHandled = oCamera.OnActivityResult(iRequestCode, oResultCode, data);
			}

			Logger.Trace("[RangerCategoryActivity:OnActivityResult] bHandled=" + bHandled.ToString());
			
		}
	}
}
