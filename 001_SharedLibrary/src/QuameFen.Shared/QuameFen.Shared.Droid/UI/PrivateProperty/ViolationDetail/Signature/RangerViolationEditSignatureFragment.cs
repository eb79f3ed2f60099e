/*
 * Lets the user draw an approval signature and, on Save, stores it as an image file, records the
 * approval time on the violation and prompts the uploader. UfInitializeForm finds the signature
 * pad and the Save button. The click handler calls SaveSignature and finishes the host activity
 * only when it returns true, so a blank pad or a failed file write leaves the user on the screen.
 * SaveSignature shows an alert for a blank pad; otherwise it runs the file write, the database
 * update and the upload prompt in that order.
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
using BririDex.Shared.Core.UI.Alert;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.Core.FileSystem;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.Dropbox;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Core.UI.Alert;
using QuameFen.Shared.Droid.FileSystem;
using Shared.Droid;
using Xamarin.Controls;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.Signature
{
    /// <summary>
	/// Ranger violation edit signature fragment
	/// </summary>
  	public class RangerViolationEditSignatureFragment : BaseFragment
  	{
		public RangerViolationEditSignatureFragment () : base()
		{
			Logger.Trace("[RangerViolationEditSignatureFragment:RangerViolationEditSignatureFragment]");
		}

		public override Android.Views.View UfPrepareForm (LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[RangerViolationEditSignatureFragment:UfPrepareForm]");
			return oInflater.Inflate(Resource.Layout.ranger_pp_violationdetail_signature_edit_fragment, oContainer, false);
		}

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
		{
			Logger.Trace("[RangerViolationEditSignatureFragment:UfInitializeForm]");
			var oSignaturePad= View.FindViewById<SignaturePadView> (Resource.Id.ranger_pp_violationdetail_signature_edit_fragment_signatureView);
			if (oSignaturePad != null)
			{
				// Sets a thicker line for drawing; if the pad is missing from the layout, nothing
				// is configured and Save does nothing.
				oSignaturePad.StrokeWidth = 4;
			}

			// Save Button
			var oButtonSave  = View.FindViewById<Button> (Resource.Id.ranger_pp_violationdetail_signature_edit_fragment_save_button);
            if (oButtonSave != null)
			{
				oButtonSave.Click += async (sender, e) => 
				{
					// Repeated taps that the limiter reports as too soon are ignored, so one press
					// starts a single save.
					if (!EventLimiter.IsEventTooSoon(oButtonSave))
					{
						Logger.Trace("[RangerViolationEditSignatureFragment:UfInitializeForm] Save Clicked!");
						if (oSignaturePad != null)
						{
							bool bSuccess = await SaveSignature(oSignaturePad);
							if (bSuccess)
							{
								// The activity is closed only after a successful save, returning
								// the user to the previous screen.
								Activity.Finish();
							}
						}
					}
				};
			}
		}

        public async override Task UfPopulateForm()
		{
            Logger.Trace("[RangerViolationEditSignatureFragment:UfPopulateForm]");
		}

        /// <summary>
        /// Returns true only when a non-blank signature was written to a local file. The database
        /// timestamp update runs after the write, and its result is only traced, so it does not
        /// change the return value.
        /// </summary>
        protected async Task<bool> SaveSignature(SignaturePadView oSignaturePadView)
		{
			bool bSuccess = false;

            // Verify that the signature was entered
            if (!oSignaturePadView.IsBlank)
            {
                // Convert to Bitmap
                Bitmap oSigBitmap = oSignaturePadView.GetImage(invertColors: true, replaceAlphaWithColor: true);

                // Local File System
                DropboxBackgroundModel oDropboxModel = TinyIoC.TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
                ILocalFileSystem oFileSystem = new AndroidLocalFileSystem();
                Logger.Trace("[RangerViolationEditSignatureFragment:SaveSignature] LocalFileSystem model created");

                // Create the file name
                // Note: The signautes are saved as PNG images to save on space
                var sFileName = oDropboxModel.GenerateFileName(CloudFileName.CloudFileNameTypeEnum.SignatureViolationApproved);
                Logger.Trace("[RangerViolationEditSignatureFragment:SaveSignature] sFileName=" + StringUtilities.ForceString(sFileName));

                // Create the image file on local storage
                // Note: The signautes are saved as PNG images to save on space
                bool bFileSaved = oFileSystem.CreateImageFile(sFileName, oSigBitmap);
                Logger.Trace("[RangerViolationEditSignatureFragment:SaveSignature] bFileSaved=" + bFileSaved);
                // The violation record and the uploader are touched only after the image exists on
                // disk, so in this method no approval time is recorded for a signature that failed
                // to save.
                if (bFileSaved)
                {
                    // Record signature in the database
                    ViolationModel oViolationModel = new ViolationModel();
                    // The signature summary screen reads LastApprovedSignatureDateTime from the
                    // violation to report when it was signed.
                    bool bStatusUpdated = await oViolationModel.UpdateLastApprovedSignatureDateTime();
                    Logger.Trace("[RangerViolationEditSignatureFragment:SaveSignature] bStatusUpdated=" + bStatusUpdated);

                    // Send it up to Dropbox
                    Logger.Trace("[RangerViolationEditSignatureFragment:SaveSignature] Tickle");
                    oDropboxModel.TickleUploader();

                    // Remember that we successfully recorded the signature
                    bSuccess = true;
                }
            }
            else
            {
                // A blank pad produces a highest-priority alert instead of a save, and the method
                // returns false so the screen stays open; if no alert manager resolves, the blank
                // pad is rejected without a message.
                IAlertManager<RangerAlertType> oAlertManager = TinyIoC.TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
                if (oAlertManager != null)
                {
                    var oTime = DateTime.Now;
                    oAlertManager.Notify("Signature", "The signarure is blank.  Please try again.", RangerAlertType.None, AlertPriority.Highest);
                }
            }

            // Finish up
            Logger.Trace("[RangerViolationEditSignatureFragment:SaveSignature] bSuccess=" + bSuccess);
			return bSuccess;
		}
	}
}
