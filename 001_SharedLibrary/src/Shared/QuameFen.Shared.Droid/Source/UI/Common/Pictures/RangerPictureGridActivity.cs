/*
 * Hosts the picture grid screen. The initialization hook sets the action bar title and inflates
 * the grid layout, and the other lifecycle hooks only trace. The screen's main work is routing
 * activity results to the AndroidCamera resolved from the TinyIoC container, so a camera capture
 * started from this screen gets its result back.
 */
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.Common.Pictures
{
    using Android.App;
    using Android.Content;
    using Android.OS;
    
    using BririDex.Shared.Core.Diagnostics;
    using BririDex.Shared.Droid.UI;

    using QuameFen.Shared.Droid.Integration.Camera;

    using System.Threading.Tasks;

    using TinyIoC;

    public class RangerPictureGridActivity : BaseFragmentActivity
    {
        //
        // Base...
        //

        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerPictureGridActivity:UfInitializeScreen]");
            this.ActionBar.Title = this.Resources.GetString(Resource.String.vehicle_picturegrid_activity_title);
            this.SetContentView(Resource.Layout.ranger_pp_violationdetail_picturegrid_activity);
        }

        public async override Task UfPopulateScreen()
        {
            Logger.Trace("[RangerPictureGridActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerPictureGridActivity:UfPauseScreen]");
        }
        
        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerPictureGridActivity:UfCleanupScreen]");
        }

        //
        // Event Handlers...
        //

        protected override void OnActivityResult(int iRequestCode, Result oResultCode, Intent data)
        {
            bool bHandled = false;

            Logger.Trace("[RangerPictureGridActivity:OnActivityResult] iRequestCode=" + iRequestCode);
            Logger.Trace("[RangerPictureGridActivity:OnActivityResult] oResultCode=" + oResultCode +
                                                                                        "  (OK=" + (int)Result.Ok + ", Canceled=" + (int)Result.Canceled + ")");
            // The base handler runs first, and the camera gets its turn after it.
            base.OnActivityResult(iRequestCode, oResultCode, data);

            // Looked up at each result from the shared container rather than kept in a field, so
            // the AndroidCamera registered at that moment receives the result.
            AndroidCamera oCamera = TinyIoCContainer.Current.Resolve<AndroidCamera>() ;

            if (oCamera != null)
            {
                bHandled = oCamera.OnActivityResult(iRequestCode, oResultCode, data);
            }

            // The camera's answer is only logged; nothing else depends on whether it claimed the
            // result.
            Logger.Trace("[RangerPictureGridActivity:OnActivityResult] bHandled=" + bHandled);
        }
    }
}
