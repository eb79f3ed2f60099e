// Stand-in for Universal Image Loader (Com.Nostra13.Universalimageloader): loads an image's bytes through the configured downloader off the UI thread and shows it.
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Cache.Disc.Naming;
using Com.Nostra13.Universalimageloader.Core.Assist;
using Com.Nostra13.Universalimageloader.Core.Download;
using Com.Nostra13.Universalimageloader.Core.Listener;

namespace Com.Nostra13.Universalimageloader.Core
{
    /// <summary>
    /// DisplayImage shows the loading image, then reads the URI's bytes on a worker thread (file:// from disk, other schemes through the downloader)
    /// and, on the UI thread, shows the bitmap (or the fail / empty image) and tells the listeners.
    /// </summary>
    public class ImageLoader : Java.Lang.Object
    {
        private ImageLoaderConfiguration m_oConfiguration;

        public static ImageLoader Instance { get; } = new ImageLoader();

        public void Init(ImageLoaderConfiguration configuration) => m_oConfiguration = configuration;

        /// <summary>
        /// Both clears do nothing in this stub; the real loader empties its memory or disk cache.
        /// Here nothing is cached, so each display reads the bytes again.
        /// </summary>
        public void ClearMemoryCache()
        {
        }

        public void ClearDiskCache()
        {
        }

        public void DisplayImage(string uri, ImageView imageAware, DisplayImageOptions options, IImageLoadingListener listener, IImageLoadingProgressListener progressListener)
        {
            // For an empty URI this stub reports OnLoadingFailed; the real loader calls
            // OnLoadingStarted and then OnLoadingComplete with a null bitmap.
            if (string.IsNullOrEmpty(uri))
            {
                imageAware.SetImageResource(options.ImageForEmptyUri);
                listener?.OnLoadingFailed(uri, imageAware, new FailReason());
                return;
            }
            imageAware.SetImageResource(options.ImageOnLoading);
            listener?.OnLoadingStarted(uri, imageAware);
            Task.Run(() =>
            {
                byte[] oBytes = null;
                try
                {
                    // If Init was never called, the null configuration throws here and is caught,
                    // so the fail image shows. The real loader throws IllegalStateException at the
                    // call.
                    using (Stream oStream = m_oConfiguration.Downloader.GetStream(uri, null))
                    using (var oCopy = new MemoryStream())
                    {
                        oStream.CopyTo(oCopy);
                        oBytes = oCopy.ToArray();
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[ImageLoader:DisplayImage] " + uri + ": " + e.Message);
                }
                Android.App.ActivityHost.Post(() => Show(uri, imageAware, options, listener, progressListener, oBytes));
            });
        }

        private static void Show(string uri, ImageView view, DisplayImageOptions options, IImageLoadingListener listener, IImageLoadingProgressListener progressListener, byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                view.SetImageResource(options.ImageOnFail);
                listener?.OnLoadingFailed(uri, view, new FailReason());
                return;
            }
            Bitmap oBitmap = Bitmap.FromBytes(bytes);
            view.SetImageBitmap(oBitmap);
            // Progress is reported once, after all bytes are read, as current equal to total. The
            // real loader reports during the download.
            progressListener?.OnProgressUpdate(uri, view, bytes.Length, bytes.Length);
            listener?.OnLoadingComplete(uri, view, oBitmap);
        }
    }

    public class ImageLoaderConfiguration : Java.Lang.Object
    {
        internal BaseImageDownloader Downloader { get; set; }

        public class Builder : Java.Lang.Object
        {
            private readonly ImageLoaderConfiguration m_oConfiguration = new ImageLoaderConfiguration();

            public Builder(Context context)
            {
                m_oConfiguration.Downloader = new BaseImageDownloader(context);
            }

            /// <summary>
            /// These builder options ignore their arguments in this stub. Only ImageDownloader
            /// changes the configuration.
            /// </summary>
            public Builder ThreadPriority(int threadPriority) => this;

            public Builder DenyCacheImageMultipleSizesInMemory() => this;

            public Builder DiskCacheFileNameGenerator(Md5FileNameGenerator fileNameGenerator) => this;

            public Builder DiskCacheSize(int maxCacheSize) => this;

            public Builder TasksProcessingOrder(QueueProcessingType tasksProcessingType) => this;

            public Builder WriteDebugLogs() => this;

            public Builder ImageDownloader(BaseImageDownloader imageDownloader)
            {
                m_oConfiguration.Downloader = imageDownloader;
                return this;
            }

            public ImageLoaderConfiguration Build() => m_oConfiguration;
        }
    }

    public class DisplayImageOptions : Java.Lang.Object
    {
        internal int ImageOnLoading { get; set; }

        internal int ImageForEmptyUri { get; set; }

        internal int ImageOnFail { get; set; }

        public class Builder : Java.Lang.Object
        {
            private readonly DisplayImageOptions m_oOptions = new DisplayImageOptions();

            public Builder ShowImageOnLoading(int imageRes)
            {
                m_oOptions.ImageOnLoading = imageRes;
                return this;
            }

            public Builder ShowImageForEmptyUri(int imageRes)
            {
                m_oOptions.ImageForEmptyUri = imageRes;
                return this;
            }

            public Builder ShowImageOnFail(int imageRes)
            {
                m_oOptions.ImageOnFail = imageRes;
                return this;
            }

            public Builder CacheInMemory(bool cacheInMemory) => this;

            public Builder CacheOnDisk(bool cacheOnDisk) => this;

            public Builder ConsiderExifParams(bool considerExifParams) => this;

            public Builder BitmapConfig(Bitmap.Config bitmapConfig) => this;

            public DisplayImageOptions Build() => m_oOptions;
        }
    }
}

namespace Com.Nostra13.Universalimageloader.Core.Assist
{
    public enum QueueProcessingType
    {
        Fifo,
        Lifo,
    }

    public class FailReason : Java.Lang.Object
    {
    }
}

namespace Com.Nostra13.Universalimageloader.Core.Download
{
    /// <summary>file:// URIs are read from disk; any other scheme goes to GetStreamFromOtherSource.</summary>
    public class BaseImageDownloader : Java.Lang.Object
    {
        public BaseImageDownloader(Context context)
        {
        }

        /// <summary>
        /// Unlike the real downloader, which fetches http and https itself, this stub sends every
        /// non-file scheme to GetStreamFromOtherSource, which throws.
        /// </summary>
        public Stream GetStream(string imageUri, Java.Lang.Object extra) =>
            imageUri.StartsWith("file://") ? File.OpenRead(new Uri(imageUri).LocalPath) : GetStreamFromOtherSource(imageUri, extra);

        protected virtual Stream GetStreamFromOtherSource(string imageUri, Java.Lang.Object extra) =>
            throw new NotSupportedException("No download for " + imageUri);
    }
}

namespace Com.Nostra13.Universalimageloader.Core.Listener
{
    public interface IImageLoadingListener
    {
        void OnLoadingStarted(string imageUri, View view);

        void OnLoadingFailed(string imageUri, View view, FailReason failReason);

        void OnLoadingComplete(string imageUri, View view, Bitmap loadedImage);
    }

    public interface IImageLoadingProgressListener
    {
        void OnProgressUpdate(string imageUri, View view, int current, int total);
    }

    public class SimpleImageLoadingListener : Java.Lang.Object, IImageLoadingListener
    {
        public virtual void OnLoadingStarted(string imageUri, View view)
        {
        }

        public virtual void OnLoadingFailed(string imageUri, View view, FailReason failReason)
        {
        }

        public virtual void OnLoadingComplete(string imageUri, View view, Bitmap loadedImage)
        {
        }
    }

    public class PauseOnScrollListener : Java.Lang.Object, AbsListView.IOnScrollListener
    {
        public PauseOnScrollListener(ImageLoader imageLoader, bool pauseOnScroll, bool pauseOnFling)
        {
        }
    }
}

namespace Com.Nostra13.Universalimageloader.Cache.Disc.Naming
{
    public class Md5FileNameGenerator : Java.Lang.Object
    {
    }
}

namespace Com.Nostra13.Universalimageloader.Utils
{
    public static class L
    {
        public static void EnableLogging()
        {
        }
    }
}
