/*
 * Shows when the current violation's signature was last approved and offers a Sign button that
 * opens RangerViolationEditSignatureActivity. UfPopulateForm reads LastApprovedSignatureDateTime
 * from the violation model, the same value the edit screen's save updates.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.Signature
{
    /// <summary>
	/// Ranger violation signature fragment
	/// </summary>
  	public class RangerViolationSignatureFragment : BaseFragment
  	{
		public RangerViolationSignatureFragment () : base()
		{
			Logger.Trace("[RangerViolationSignatureFragment:RangerViolationSignatureFragment]");
		}

		public override Android.Views.View UfPrepareForm (LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[RangerViolationSignatureFragment:UfPrepareForm]");
			return oInflater.Inflate(Resource.Layout.ranger_pp_violationdetail_signature_fragment, oContainer, false);
		}

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
		{
            Logger.Trace("[RangerViolationSignatureFragment:UfInitializeForm]");
			var oButtonSign  = View.FindViewById<Button> (Resource.Id.ranger_pp_violationdetail_signature_fragment_sign_button);
            if (oButtonSign != null)
            {
                // Starts the editing activity for each accepted tap; taps the limiter reports as
                // too soon are dropped, so one press opens one editor.
                oButtonSign.Click += (sender, e) =>
                {
					if (!EventLimiter.IsEventTooSoon(oButtonSign))
					{
						Logger.Trace("[RangerViolationSignatureFragment:UfInitializeForm] Sign Clicked!");

						// Edit the signature
						Intent oIntent = new Intent(Activity, typeof(RangerViolationEditSignatureActivity));
						this.StartActivity(oIntent);
					}
                }; 
            }
		}

        public async override Task UfPopulateForm()
		{
			Logger.Trace("[RangerViolationSignatureFragment:UfPopulateForm]");

			// Obtain Violation signature
			ViolationModel oViewModel = new ViolationModel();
			Violation oViolation = await oViewModel.GetViolation();
			// With no violation, the text view keeps whatever value the layout gave it.
			if (oViolation != null)
			{
				Logger.Trace("[RangerViolationSignatureFragment:UfPopulateForm] oViolation=" + oViolation);
				DateTime? dtLastApprovedSignatureDateTime = oViolation.LastApprovedSignatureDateTime;
				// Null and DateTime.MinValue both mean not yet signed and show "No". Otherwise the
				// text is the short time, then " on ", then the short date, both formatted in the
				// current culture.
				string sSignatureDateTime = "No";
				if ((dtLastApprovedSignatureDateTime != null) && (dtLastApprovedSignatureDateTime != DateTime.MinValue))
				{
					sSignatureDateTime = dtLastApprovedSignatureDateTime.Value.ToShortTimeString() + " on " + dtLastApprovedSignatureDateTime.Value.ToShortDateString();
				}
				this.SetTextViewValue(Resource.Id.ranger_pp_violationdetail_signature_fragment_signature_text, sSignatureDateTime);
			}
		}
	}
}
