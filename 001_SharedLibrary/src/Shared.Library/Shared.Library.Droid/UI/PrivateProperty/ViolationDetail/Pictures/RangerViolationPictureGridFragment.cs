/*
 * Adapts the shared picture grid fragment to violation photos. Its three overrides open the
 * violation pager at a tapped index, report the PhotoViolation cloud file name type, and after a
 * file update ask a fresh ViolationModel to recover files for an offline violation. The pager link
 * runs through INTENT_EXTRA_IMAGE_INDEX, which RangerViolationPicturePagerActivity reads back.
 */
using System;
using System.Threading.Tasks;

using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using static QuameFen.Shared.CloudStorage.Common.FileSystem.CloudFileName;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.Pictures
{
    public class RangerViolationPictureGridFragment : Shared.Droid.UI.Common.Pictures.RangerPictureGridFragment
    {
        public override void LaunchPagerActivity(int iIndex)
        {
            Logger.Trace("[RangerViolationPictureGridFragment:LaunchPagerActivity] iIndex=" + iIndex.ToString());
            System.Type oActivityType = typeof(RangerViolationPicturePagerActivity);
            Android.Content.Intent intent = new Android.Content.Intent(Activity, oActivityType);
            // The index travels under the pager activity's own constant, so sender and receiver
            // use the same key.
            intent.PutExtra(RangerViolationPicturePagerActivity.INTENT_EXTRA_IMAGE_INDEX, iIndex);
            StartActivity(intent);
        }

        /// <summary>
        /// Always PhotoViolation; the value is logged before it is returned.
        /// </summary>
        public override CloudFileNameTypeEnum GetCloudFileNameType()
        {
            CloudFileNameTypeEnum eType = CloudFileNameTypeEnum.PhotoViolation;
            Logger.Trace("[RangerViolationPictureGridFragment:GetCloudFileNameType] eType=" + eType.ToString());
            return eType;
        }

        public override async Task FileUpdatedPostProcessing()
        {
            Logger.Trace("[RangerViolationPictureGridFragment:FileUpdatedPostProcessing] Check for ViolationID");
            // A new ViolationModel is made on each call, and the recovery is awaited before the
            // completion trace is written.
            ViolationModel oViolationModel = new ViolationModel();
            await oViolationModel.RecoverFilesForOfflineViolation();
            Logger.Trace("[RangerViolationPictureGridFragment:FileUpdatedPostProcessing] Complete");
        }
    }
}
