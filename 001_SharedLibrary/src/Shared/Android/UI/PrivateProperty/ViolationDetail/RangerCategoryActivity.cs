/*
 * Hosts the violation detail category screen. When the model returns a current violation, it
 * titles the action bar with the category title string, a dash, and the vehicle description, which
 * falls back to a default text. Back always finishes the activity. Activity results go to the base
 * handler and then to the camera integration resolved from the container.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI;
using QuameFen.Shared.Core.Models;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Droid.Integration.Camera;
using Shared.Droid;
using TinyIoC;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail
{
	public class RangerCategoryActivity : BaseFragmentActivity
	{
		public override void UfInitializeScreen (Bundle oBundle)
		{
			Logger.Trace("[RangerCategoryActivity(ViolationDetail):UfInitializeScreen]");
			SetContentView(Resource.Layout.ranger_pp_violationdetail_category_activity);
		}

		public override async Task UfPopulateScreen ()
		{
			Logger.Trace("[RangerCategoryActivity(ViolationDetail):UfPopulateScreen]");

			var oViolationModel = new ViolationModel();
			var oViolation = await oViolationModel.GetViolation();
			// If no violation is returned, the action bar title is left as it was.
			if (oViolation != null)
			{
				ActionBar.Title = Resources.GetString(Resource.String.ranger_pp_violationdetail_category_activity_title) + 
								  " - " + oViolation.GetFormattedVehicleDescription("No Vehicle Description");
			}
		}

		public override void UfPauseScreen ()
		{
			Logger.Trace("[RangerCategoryActivity(ViolationDetail):UfPauseScreen]");
		}

		public override void UfCleanupScreen ()
		{
			Logger.Trace("[RangerCategoryActivity(ViolationDetail):UfCleanupScreen]");
		}

		public override void OnBackPressed()
		{
			// Calls Finish without the base handler, so back closes this screen directly rather
			// than doing whatever the base back handling would do.
			Finish();
		}

		protected override void OnActivityResult(int iRequestCode, Result oResultCode, Intent data)
		{
			var bHandled = false;
			Logger.Trace("[RangerCategoryActivity(ViolationDetail):OnActivityResult] iRequestCode=" + iRequestCode);
			Logger.Trace("[RangerCategoryActivity(ViolationDetail):OnActivityResult] oResultCode=" + oResultCode + "  (OK=" + ((int)Result.Ok) + ", Canceled=" + ((int)Result.Canceled) + ")");

			// The base handler runs before the camera sees the result.
			base.OnActivityResult(iRequestCode, oResultCode, data);

			// The camera resolved from the container decides whether this request code is its own.
			// Its answer is only logged, and nothing else acts on it.
			var oCamera = TinyIoCContainer.Current.Resolve<AndroidCamera>();
			if (oCamera != null)
			{
				bHandled = oCamera.OnActivityResult(iRequestCode, oResultCode, data);
			}

			Logger.Trace("[RangerCategoryActivity(ViolationDetail):OnActivityResult] bHandled=" + bHandled);
		}
	}
}
