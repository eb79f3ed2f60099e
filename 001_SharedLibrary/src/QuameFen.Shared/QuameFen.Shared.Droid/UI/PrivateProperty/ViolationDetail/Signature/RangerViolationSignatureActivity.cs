/*
 * Hosts the signature summary screen by setting its layout in UfInitializeScreen; the populate,
 * pause and cleanup hooks only write trace entries, so the activity itself holds no violation
 * data.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.Signature
{
	/// <summary>
	/// Unlike the edit activity, this screen does not lock orientation; orientation and screen-size
	/// changes are still declared as handled, so Android does not recreate the activity for them.
	/// </summary>
	[Activity(Label = "@string/ranger_pp_violation_signature_label", ConfigurationChanges = (ConfigChanges)(Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize), WindowSoftInputMode = SoftInput.AdjustResize)]
	public class RangerViolationSignatureActivity : BaseFragmentActivity
	{
        public RangerViolationSignatureActivity() : base()
		{
			Logger.Trace("[RangerViolationSignatureActivity:RangerViolationSignatureActivity]");
		}

		public override void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace("[RangerViolationSignatureActivity:UfInitializeScreen]");
			this.SetContentView (Resource.Layout.ranger_pp_violationdetail_signature_activity);
		}

        public async override Task UfPopulateScreen()
		{
			Logger.Trace("[RangerViolationSignatureActivity:UfPopulateScreen]");
		}

		public override void UfPauseScreen()
		{
			Logger.Trace("[RangerViolationSignatureActivity:UfPauseScreen]");
		}

		public override void UfCleanupScreen()
		{
			Logger.Trace("[RangerViolationSignatureActivity:UfCleanupScreen]");
		}
	}
}
