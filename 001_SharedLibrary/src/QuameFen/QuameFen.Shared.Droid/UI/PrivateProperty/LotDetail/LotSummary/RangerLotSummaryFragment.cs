/*
 * Shows a summary of the current lot in a fragment. UfPrepareForm inflates the layout, and
 * UfPopulateForm asks a new PropertyModel for the current lot and writes its fields into text
 * views. Boolean flags become "YES" or "NO", and the garage height is added when the garage flag
 * is set. The driving directions button gets a listener holding the lot's coordinates, and a click
 * opens navigation through MapManager only when both coordinates are present. When no lot is
 * returned, no view is filled and only a trace is written.
 */
using System;
using System.Threading.Tasks;

using Android.Content;
using Android.OS;
using Android.Views;
using Android.Support.V4.App;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.DeviceServices;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Database.Configuration;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using BririDex.Shared.Core.UI.ViewCoordination;

using QuameFen.Shared.Core.Models;
using QuameFen.Shared.Core.Models.PrivateProperty.Properties;
using QuameFen.Shared.Core.Database.PrivateProperty.Properties;

using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.LotSummary
{
    public class RangerLotSummaryFragment : BririDex.Shared.Droid.UI.BaseFragment
    {
        public RangerLotSummaryFragment() : 
            base()
        {
            Logger.Trace("[RangerLotSummaryFragment:RangerLotSummaryFragment]");
        }

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerLotSummaryFragment:UfPrepareForm]");

            // Passing false inflates against the container for layout parameters without attaching
            // to it, and returns the new root view.
            return oInflater.Inflate(Resource.Layout.ranger_pp_lotdetail_lotsummary_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerLotSummaryFragment:UfInitializeForm]");
        }

        public async override Task UfPopulateForm()
        {
            Logger.Trace("[RangerLotSummaryFragment:UfPopulateForm]");

            // Get Current Lot object
            PropertyModel oPropertyModel = new PropertyModel();
            // A fresh PropertyModel is made on each populate, so the lot always comes from the
            // model rather than from state kept by this fragment; the result may be null.
            Lot oLot = await oPropertyModel.GetLot();
            if (oLot != null) {

                // The fields are written in a fixed order; string values such as Notes go to
                // SetTextViewValue as they are, with the same trailing false on every call.
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_lotsummary_fragment_companylotid_text, oLot.CompanyLotID.ToString(), false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_lotsummary_fragment_corporationname_text, oLot.CorporationName, false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_lotsummary_fragment_businessunitname_text, oLot.BusinessUnitName, false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_lotsummary_fragment_lotname_text, oLot.Name, false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_lotsummary_fragment_address_text, oLot.PhysicalAddress, false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_lotsummary_fragment_notes_text, oLot.Notes, false);

                // With the garage flag set and a formatted height H, the view shows "YES  (Height:
                // H)" with two spaces before the bracket; otherwise it shows just "NO".
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_lotsummary_fragment_parkinggarage_text, (oLot.ParkingGarageFlag ? "YES  (Height: " + oLot.GetFormattedParkingGarageHeight() + ")" : "NO"), false);
                // Each remaining flag maps true to "YES" and false to "NO", with no extra detail.
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_lotsummary_fragment_permitsrequired_text, (oLot.PermitsRequiredFlag ? "YES" : "NO"), false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_lotsummary_fragment_lotsecurity_text, (oLot.LotSecurityFlag ? "YES" : "NO"), false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_lotsummary_fragment_cameras_text, (oLot.CamerasFlag ? "YES" : "NO"), false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_lotsummary_fragment_guarded_text, (oLot.GuardedFlag ? "YES" : "NO"), false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_lotsummary_fragment_gated_text, (oLot.GatedFlag ? "YES" : "NO"), false);
                SetTextViewValue(Resource.Id.ranger_pp_lotdetail_lotsummary_fragment_othersecurity_text, (oLot.OtherSecurityFlag ? "YES" : "NO"), false);

                // The button is wired only inside the non-null branch, so a null lot leaves the
                // button without a new listener.
                Button oButtonDrivingDirections = View.FindViewById<Button>(Resource.Id.ranger_pp_lotdetail_lotsummary_fragment_drivingdirections_button);
                if (oButtonDrivingDirections != null) {
                    // The coordinates are copied into the listener now, so a later click uses the
                    // values from this populate even if the current lot changes afterwards.
                    oButtonDrivingDirections.SetOnClickListener(new DrivingDirectionListener() { Latitude = oLot.PhysicalLatitude, Longitude = oLot.PhysicalLongitude });
                }
            }
            else {
                Logger.Trace("[RangerLotSummaryFragment:UfPopulateForm] Lot is NULL");
            }
        }

        /// <summary>
        /// Derives from Java.Lang.Object so that Android can call it through the Java
        /// click-listener interface; the nullable coordinates are set when the listener is created.
        /// </summary>
        protected class DrivingDirectionListener : Java.Lang.Object, View.IOnClickListener
        {
            public double? Latitude { get; set; }
            public double? Longitude { get; set; }

            public void OnClick(View v)
            {
                Logger.Trace("[RangerLotSummaryFragment:DrivingDirectionListener:OnClick]");
                // If either coordinate is null, the click does nothing beyond the trace.
                if (Latitude.HasValue && Longitude.HasValue) {
                    MapManager oMapManager = new MapManager();
                    // A new MapManager is made on each click, and the coordinates are passed to it
                    // as text produced by ToString.
                    oMapManager.ShowNavigation(Latitude.Value.ToString(), Longitude.Value.ToString());
                }
            }
        }
    }
}
