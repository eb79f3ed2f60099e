/*
 * Fills the patrol summary form from the current patrol, which a new PatrolModel provides on each
 * populate. The account text joins the name and the code, the garage flag is shown as "Yes" or
 * "No", and the garage height is built from feet and inches. The height text is shown only when
 * the flag is set and both height parts have values. If no patrol is returned, the views stay as
 * they were inflated.
 */
using System;
using System.Threading.Tasks;

using Android.Content;
using Android.OS;
using Android.Views;
using Android.Support.V4.App;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Database.Configuration;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using BririDex.Shared.Core.UI.ViewCoordination;

using QuameFen.Shared.Core.Models;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;

using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.PatrolSummary
{
    public class RangerPatrolSummaryFragment : BririDex.Shared.Droid.UI.BaseFragment
    {
        public RangerPatrolSummaryFragment() : 
            base()
        {
            Logger.Trace("[RangerPatrolSummaryFragment:RangerPatrolSummaryFragment]");
        }

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerPatrolSummaryFragment:UfPrepareForm]");

            // Inflates without attaching (false) and returns the root view that the base fragment
            // uses for this form.
            return oInflater.Inflate(Resource.Layout.ranger_pp_lotdetail_patrolsummary_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerPatrolSummaryFragment:UfInitializeForm]");
        }

        public async override Task UfPopulateForm()
        {
            Logger.Trace("[RangerPatrolSummaryFragment:UfPopulateForm]");

            // Get Current Patrol object
            PatrolModel oPatrolModel = new PatrolModel();
            // The patrol may be null; in that case nothing below runs and no trace is written.
            Patrol oPatrol = await oPatrolModel.GetPatrol();
            if (oPatrol != null) {
                string strAccount = oPatrol.AccountName;
                // AccountCode is read for its Length, so it is expected to be non-null; for
                // example, name "North" with code "N1" gives "North (N1)", and an empty code
                // leaves just "North".
                if (oPatrol.AccountCode.Length > 0) {
                    strAccount += " (" + oPatrol.AccountCode + ")";
                }

                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_patroldetail_fragment_account_text, strAccount, false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_patroldetail_fragment_patroljobid_text, oPatrol.PatrolJobID.ToString(), false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_patroldetail_fragment_jobdescription_text, oPatrol.JobDescription, false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_patroldetail_fragment_reason_text, oPatrol.Reason, false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_patroldetail_fragment_notes_text, oPatrol.Notes, false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_patroldetail_fragment_status_text, oPatrol.Status, false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_patroldetail_fragment_propertyname_text, oPatrol.PropertyName, false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_patroldetail_fragment_lotname_text, oPatrol.LotName, false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_patroldetail_fragment_address_text, oPatrol.PhysicalAddress, false);

                // Unlike the other flag texts in these screens, this one uses mixed case: "Yes" or
                // "No".
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_patroldetail_fragment_parkinggarage_text, (oPatrol.ParkingGarageFlag ? "Yes" : "No"), false);
                // Starts empty, so the height view is cleared when the garage flag is off or when
                // either part of the height is missing.
                string strParkingGarageHeight = "";
                if (oPatrol.ParkingGarageFlag) {
                    if (oPatrol.ParkingGarageHeightFeet.HasValue && oPatrol.ParkingGarageHeightInches.HasValue) {
                        // For example, 7 feet and 6 inches give "7 feet 6 inches"; a zero part is
                        // still shown, as in "0 inches".
                        strParkingGarageHeight = oPatrol.ParkingGarageHeightFeet.Value.ToString() + " feet " + oPatrol.ParkingGarageHeightInches.Value.ToString() + " inches";
                    }
                }
                // Written on every populate, even when the text is empty, so a height from an
                // earlier patrol does not stay on screen.
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_patroldetail_fragment_parkinggarageheight_text, strParkingGarageHeight, false);
            }
        }
    }
}
