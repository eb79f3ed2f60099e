/*
 * Shows the pictures listed in DropboxBackgroundModel.Images one at a time, and a tap on the
 * picture moves to the next one, wrapping back to the first after the last. UfPrepareForm builds
 * the image options and the view, UfInitializeForm reads the starting index from the hosting
 * activity's intent and hooks up the tap, and UfPopulateForm loads the URL list and shows the
 * first picture. ShowImage is the single place where a picture is displayed. It records the index
 * and hands the URL to Universal Image Loader, whose listener shows the progress bar while that
 * picture loads.
 */
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.Common.Pictures
{
    using Android.Graphics;
    using Android.OS;
    using Android.Views;
    using Android.Widget;

    using BririDex.Shared.Core.Diagnostics;
    using BririDex.Shared.Droid.UI;

    using Com.Nostra13.Universalimageloader.Core;
    using Com.Nostra13.Universalimageloader.Core.Assist;

    using QuameFen.Shared.Core.Models.Dropbox;
    using QuameFen.Shared.Droid.UI.Common.Pictures.UIL;

    using System.Threading.Tasks;

    using TinyIoC;

    /// <summary>
    /// Shows the pictures of DropboxBackgroundModel.Images one at a time, starting at the IEImageIndex extra; a tap on the picture shows the next.
    /// </summary>
    public class RangerPicturePagerFragment : BaseFragment
    {
        //
        // Protected...
        //

        protected string[] m_sImageUrls;
        /// <summary>
        /// Index into m_sImageUrls of the picture on screen. It starts as the intent extra and is
        /// then set by each ShowImage call.
        /// </summary>
        protected int m_iIndex;
        protected ImageView m_oImageView;
        protected ProgressBar m_oProgressBar;
        /// <summary>
        /// Built once in UfPrepareForm and passed to every DisplayImage call: a stub while loading,
        /// one drawable for an empty URI and another on failure.
        /// </summary>
        protected DisplayImageOptions m_oUilOptions;

        //
        // Base...
        //

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerPicturePagerFragment:UfPrepareForm]");

            // Called with the activity before any ShowImage can reach ImageLoader.Instance.
            RangerPictureGridFragment.initImageLoader(Activity);

            m_oUilOptions = new DisplayImageOptions.Builder()
                .ShowImageOnLoading(Resource.Drawable.ic_picture_stub)
                .ShowImageForEmptyUri(Resource.Drawable.ic_picture_empty)
                .ShowImageOnFail(Resource.Drawable.ic_picture_error)
                .Build();

            // With attachToRoot false the view is only returned, and the fragment framework
            // attaches it to the container.
            return oInflater.Inflate(Resource.Layout.ranger_shared_picturegrid_fragment_grid_image, oContainer, false);
        }

        public override void UfInitializeForm(View oView, Bundle oBundle)
        {
            Logger.Trace("[RangerPicturePagerFragment:UfInitializeForm]");

            // A missing extra gives 0, the first picture. An index past the end is clamped later
            // in UfPopulateForm.
            m_iIndex = Activity.Intent.GetIntExtra(RangerPicturePagerActivity.INTENT_EXTRA_IMAGE_INDEX, 0);
            m_oImageView = View.FindViewById<ImageView>(Resource.Id.image);
            m_oProgressBar = View.FindViewById<ProgressBar>(Resource.Id.progress);

            // The modulo wraps the index. With 3 URLs and index 2, (2 + 1) % 3 = 0 shows the first
            // picture again.
            m_oImageView.Click += (sender, e) =>
            {
                // m_sImageUrls is null until UfPopulateForm has run, and an empty array would make
                // the modulo below divide by zero.
                if (!EventLimiter.IsEventTooSoon(m_oImageView) && m_sImageUrls != null && m_sImageUrls.Length > 0)
                {
                    ShowImage((m_iIndex + 1) % m_sImageUrls.Length);
                }
            };
        }

        public override async Task UfPopulateForm()
        {
            Logger.Trace("[RangerPicturePagerFragment:UfPopulateForm]");

            // The array read here is the one that both the tap handler and ShowImage index into.
            m_sImageUrls = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>().Images;
            Logger.Trace("[RangerPicturePagerFragment:UfPopulateForm] m_sImageUrls.Length=" + m_sImageUrls.Length);

            if (m_sImageUrls.Length > 0)
            {
                // Clamps a stale index to the last picture: an index of 5 with 3 URLs shows index
                // 2. With no URLs nothing is displayed.
                ShowImage(System.Math.Min(m_iIndex, m_sImageUrls.Length - 1));
            }
        }

        //
        // Protected...
        //

        protected void ShowImage(int iIndex)
        {
            Logger.Trace("[RangerPicturePagerFragment:ShowImage] iIndex=" + iIndex);

            // Stored before loading, so the next tap counts on from this picture even if this load
            // fails.
            m_iIndex = iIndex;
            // Each display gets a new listener, but every listener drives the same progress bar.
            ImageLoader.Instance.DisplayImage(m_sImageUrls[iIndex], m_oImageView, m_oUilOptions, new PagerImageLoadingListener(m_oProgressBar), null);
        }

        protected class PagerImageLoadingListener : RangerGarbageCollectedSimpleImageLoadingListener
        {
            protected ProgressBar m_oProgressBar;

            public PagerImageLoadingListener(ProgressBar oProgressBar)
            {
                m_oProgressBar = oProgressBar;
            }

            public override void OnLoadingStarted(string sImageUri, View oView)
            {
                m_oProgressBar.Visibility = ViewStates.Visible;
            }

            public override void OnLoadingFailed(string sImageUri, View oView, FailReason oFailReason)
            {
                m_oProgressBar.Visibility = ViewStates.Gone;
            }

            public override void OnLoadingComplete(string sImageUri, View oView, Bitmap oLoadedImage)
            {
                // The base completion handling runs before the progress bar is hidden.
                base.OnLoadingComplete(sImageUri, oView, oLoadedImage);
                m_oProgressBar.Visibility = ViewStates.Gone;
            }
        }
    }
}
