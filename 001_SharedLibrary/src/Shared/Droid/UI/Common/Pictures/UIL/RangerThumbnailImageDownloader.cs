/*
 * Supplies image bytes to the Universal Image Loader for URLs its base downloader does not handle
 * itself. When a URL is recognised as a Dropbox thumbnail URL, the path it carries becomes a cloud
 * file name, and the thumbnail is fetched through the Dropbox model resolved from the TinyIoC
 * container. The fetch blocks the calling thread until the async task finishes. A failed fetch or
 * a missing login yields an empty stream rather than an exception, and every other URL is passed
 * back to the base class.
 */
using System;
using System.Diagnostics;
using System.IO;

using Android.Content;
using Com.Nostra13.Universalimageloader.Core.Assist;
using Com.Nostra13.Universalimageloader.Core.Download;
using Java.Lang;

using Nito.AsyncEx.Synchronous;

using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.CloudStorage.Dropbox.StorageProvider;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.Core.Models.Dropbox;

using TinyIoC;

namespace QuameFen.Shared.Droid.UI.Common.Pictures.UIL
{
    public class RangerThumbnailImageDownloader : BaseImageDownloader
    {



        // **************************************************
        #region Constructors

        protected DropboxStorageProvider m_oDropboxProvider;
        public RangerThumbnailImageDownloader(Context oContext) : base(oContext)
        {
            Logger.Trace("[RangerThumbnailImageDownloader:ThumbnailImageDownloader]");




        }

        #endregion
        // --------------------------------------------------



        // **************************************************
        #region Get Stream


        protected override Stream GetStreamFromOtherSource(string sURL, Java.Lang.Object oExtra)
        {

            // Only Dropbox thumbnail URLs are served here; this branch always returns, so the base
            // call at the end is reached only for other URLs.
            if (DropboxThumbnailURL.IsDropboxThumbnailURL(sURL))
            {

                Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] Load Thumbnail");

                Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] sURL=" + sURL);

                // Get Path from URL.
                CloudFileName oFileName = new CloudFileName(DropboxThumbnailURL.GetPath(sURL));

                Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] oFileName=" + oFileName);

                byte[] iThumbnailData = null;
                // The model is looked up on every request, and its login check decides whether any
                // fetch happens at all.
                DropboxBackgroundModel oDropboxBackgroundModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
                if (oDropboxBackgroundModel.IsLoggedIn())
                {
                    Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] Loading...");

                    // The provider field is overwritten on each logged-in request with whatever
                    // the model currently holds.
                    m_oDropboxProvider = oDropboxBackgroundModel.DropBoxStorageProvider;

                    // Execute Background Task to Fetch File...
                    Stopwatch oStopwatch = new Stopwatch();
                    oStopwatch.Start();

                    try
                    {
                        // WaitAndUnwrapException blocks until the task completes and rethrows the
                        // task's own exception rather than an AggregateException. Every thumbnail
                        // is requested at ExtraLarge2 size.
                        iThumbnailData = m_oDropboxProvider.GetFileThumbnail(oFileName, DropboxThumbnailSize.ExtraLarge2).WaitAndUnwrapException();
                    }
                    catch (System.Exception e)
                    {
                        // Any failure is only logged; iThumbnailData stays null and is replaced by
                        // an empty array below.
                        Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] EXCEPTION E=" + e);
                    }

                    oStopwatch.Stop();

                    if (iThumbnailData == null)
                    {
                        Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] No thumbnail loaded");
                        // An empty array instead of null lets the size logging and the
                        // MemoryStream below work, giving the loader a zero-length stream.
                        iThumbnailData = new byte[0];
                    }

                    Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] ...Loaded");
                    Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] SIZE = " + iThumbnailData.Length + " bytes");
                    // Integer division: 500,000 bytes logs as 0 MB and 3,000,000 bytes as 2 MB.
                    Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] SIZE = " + iThumbnailData.Length / 1048576 + " MB");
                    Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] ELAPSED = " + TimeSpan.FromMilliseconds(oStopwatch.ElapsedMilliseconds).ToString("c"));
                }
                else
                {
                    Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] ERROR.  NOT CONNECTED TO DROPBOX.");
                    // A missing login gives the same zero-length result as a failed fetch.
                    iThumbnailData = new byte[0];
                }

                return new MemoryStream(iThumbnailData);
                
            }

           


            // Reached only for URLs that are not Dropbox thumbnail URLs.
            return base.GetStreamFromOtherSource(sURL, oExtra);

        }

        #endregion
        // --------------------------------------------------


    }
}
