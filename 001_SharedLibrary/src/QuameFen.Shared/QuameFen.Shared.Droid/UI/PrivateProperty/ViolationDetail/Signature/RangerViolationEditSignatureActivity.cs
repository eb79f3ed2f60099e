/*
 * Hosts the signature editing screen by setting its layout in UfInitializeScreen; the populate,
 * pause and cleanup hooks only write trace entries, so the activity itself loads and saves
 * nothing.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI;
using BririDex.Shared.Droid.UI;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using Shared.Droid;
using Xamarin.Controls;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.Signature
{
	/// <summary>
	/// Locked to landscape. Declaring orientation and screen-size changes as handled stops Android
	/// from recreating the activity on those changes, and AdjustResize shrinks the window for the
	/// soft keyboard instead of letting it cover the content.
	/// </summary>
	[Activity(Label = "@string/ranger_pp_violation_signature_label", ConfigurationChanges = (ConfigChanges)(Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize), WindowSoftInputMode = SoftInput.AdjustResize, ScreenOrientation = ScreenOrientation.Landscape)]
	public class RangerViolationEditSignatureActivity : BaseFragmentActivity
	{
        public RangerViolationEditSignatureActivity() : base()
		{
			Logger.Trace("[RangerViolationEditSignatureActivity:RangerViolationEditSignatureActivity]");
		}

		public override void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace("[RangerViolationEditSignatureActivity:UfInitializeScreen]");
			this.SetContentView (Resource.Layout.ranger_pp_violationdetail_signature_edit_activity);
		}

        public async override Task UfPopulateScreen()
		{
			Logger.Trace("[RangerViolationEditSignatureActivity:UfPopulateScreen]");
		}

		public override void UfPauseScreen()
		{
			Logger.Trace("[RangerViolationEditSignatureActivity:UfPauseScreen]");
		}

		public override void UfCleanupScreen()
		{
			Logger.Trace("[RangerViolationEditSignatureActivity:UfCleanupScreen]");
		}
	}
}
