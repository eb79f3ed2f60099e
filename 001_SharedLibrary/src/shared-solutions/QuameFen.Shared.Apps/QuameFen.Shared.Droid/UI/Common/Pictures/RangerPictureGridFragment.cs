/*
 * Shows a grid of picture thumbnails whose URLs come from a DropboxBackgroundModel resolved from
 * TinyIoC, and opens a pager activity at the tapped position. UfPrepareForm sets up the shared
 * image loader and display options, UfInitializeForm wires the grid, adapter, view coordinator and
 * messenger subscriptions, and UfPopulateForm then either starts a background load or refreshes
 * from the model. The adapter reads m_sImageUrls and m_oUilOptions straight from the fragment, so
 * whatever sets those fields must then notify the adapter on the UI thread. Cloud storage
 * FileUploaded and FileCreated messages clear the URLs and rerun the full load after a
 * post-processing hook and a one-second delay.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core;
using Com.Nostra13.Universalimageloader.Core.Assist;
using Com.Nostra13.Universalimageloader.Core.Listener;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Core.Messenger;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.Shared.Core.Messenger;
using QuameFen.Shared.Core.Models.Dropbox;
using QuameFen.Shared.Droid.UI.Common.Pictures.UIL;
using QuameFen.Shared.Droid.Integration.Camera;

using TinyIoC;
using TinyMessenger;

namespace QuameFen.Shared.Droid.UI.Common.Pictures
{
	/// <summary>
	/// Subclasses can override LaunchPagerActivity, FileUpdatedPostProcessing and
	/// GetCloudFileNameType to change tap handling, post-upload work and the file name type used by
	/// the camera.
	/// </summary>
	public class RangerPictureGridFragment : BaseFragment
	{
		protected AbsListView m_oListView;
		/// <summary>
		/// Null means the list has not been loaded, and UfPopulateForm uses that to choose between
		/// a full load and a refresh; it is written from a thread-pool thread and read by the
		/// adapter on the UI thread.
		/// </summary>
		protected string[] m_sImageUrls;
		protected PictureGridImageAdapter m_oPictureGridImageAdapter;
		/// <summary>
		/// Switches the screen between the Content group, holding the grid, and the Activity group,
		/// holding the loading indicator.
		/// </summary>
		protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

		/// <summary>
		/// Built once per view creation and passed to every DisplayImage call in the adapter's
		/// GetView.
		/// </summary>
		protected DisplayImageOptions m_oUilOptions;

		/// <summary>
		/// Null whenever the fragment holds no subscriptions; UnsubscribeFromMessengerEvents resets
		/// it to null.
		/// </summary>
		protected List<TinyMessageSubscriptionToken> TinyMessageSubscriptionTokens { get; set; }

		public override View UfPrepareForm (Android.Views.LayoutInflater oInflater, Android.Views.ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[RangerPictureGridFragment:UfPrepareForm]");

			// Runs on every view creation and clears the loader's memory and disk caches each
			// time, so thumbnails are fetched again afterwards.
			initImageLoader (Activity);

			// Cells show the stub drawable while loading, the empty drawable for an empty URI and
			// the error drawable on failure; Rgb565 stores 2 bytes per pixel instead of the 4 of
			// ARGB_8888.
			m_oUilOptions = new DisplayImageOptions.Builder ()
				.ShowImageOnLoading (global::Shared.Droid.Resource.Drawable.ic_picture_stub)
				.ShowImageForEmptyUri (global::Shared.Droid.Resource.Drawable.ic_picture_empty)
				.ShowImageOnFail (global::Shared.Droid.Resource.Drawable.ic_picture_error)
				.CacheInMemory (true)
				.CacheOnDisk (true)
				.ConsiderExifParams (true)
				.BitmapConfig (Android.Graphics.Bitmap.Config.Rgb565)
				.Build ();

			// attachToRoot is false because the fragment's host attaches the returned view itself.
			var oNewView = oInflater.Inflate(global::Shared.Droid.Resource.Layout.ranger_shared_picturegrid_fragment, oContainer, false);

			Logger.Trace("[RangerPictureGridFragment:UfPrepareForm] Done");

			return oNewView;
		}

		public override void UfInitializeForm(Android.Views.View view, Android.OS.Bundle savedInstanceState)
		{
			Logger.Trace("[RangerPictureGridFragment:UfInitializeForm]");

			Logger.Trace("[RangerPictureGridFragment:UfInitializeForm] Initialize Grid");
			// Initialize the list and adapter
			m_oListView = View.FindViewById<GridView>(global::Shared.Droid.Resource.Id.vehicle_picture_grid_content);
			// The adapter builds its inflater from Activity, so it has to be created while the
			// fragment is attached.
			m_oPictureGridImageAdapter = new PictureGridImageAdapter(this);
			((GridView)m_oListView).Adapter = m_oPictureGridImageAdapter;

			// Initialize the list item click handler
			m_oListView.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) =>
			{
				// Opens the pager only when EventLimiter.IsEventTooSoon returns false for this
				// list.
				if(!EventLimiter.IsEventTooSoon(m_oListView))
				{
					LaunchPagerActivity(e.Position);
				}
			};

			Logger.Trace("[RangerPictureGridFragment:UfInitializeForm] Initialize Activity Indicator");
			var oActivityIndicatorBuilder = new RangerActivityIndicatorBuilder(View)
				.SetTopLabel("Loading Picture List")
				.SetBottomLabel("Please Wait...");

			Logger.Trace("[RangerPictureGridFragment:UfInitializeForm] Initialize View Coordinator");
			m_oViewCoordinator.PlatformNavigation = new BririDex.Shared.Droid.UI.ViewCoordination.AndroidNavigation()
			{
				Activity = (BririDex.Shared.Droid.UI.BaseFragmentActivity)Activity
			};
			// Registers the grid and the activity indicator as two groups so that ShowGroup can
			// switch between them.
			m_oViewCoordinator.AddInferHidden(new BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new BririDex.Shared.Droid.UI.ViewCoordination.AndroidView()
					{ View = View.FindViewById(global::Shared.Droid.Resource.Id.vehicle_picture_grid_content) }, true));
			m_oViewCoordinator.AddInferHidden(new BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new BririDex.Shared.Droid.UI.ViewCoordination.AndroidView()
					{ View = View.FindViewById(global::Shared.Droid.Resource.Id.ranger_shared_activityindicator_main) }, true));
			// The indicator stays up until LoadUrlsComplete shows the Content group.
			m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

			// Subscribing only after the adapter and coordinator exist means a message handler
			// never finds them missing.
			SubscribeToMessengerEvents ();


			Logger.Trace("[RangerPictureGridFragment:UfInitializeForm] Complete");
		}

		public override async Task UfPopulateForm()
		{
			Logger.Trace("[RangerPictureGridFragment:UfPopulateForm]");

			try
			{
				// If we have no images, do a normal load
				if(m_sImageUrls == null)
				{
					Logger.Trace("[RangerPictureGridFragment:UfPopulateForm] Load");
					// Returns at once because the work is queued, so this method completes before
					// any URLs arrive.
					PerformLoadUrls();
				}
				// Otherwise we're refreshing the grid.  In this case keep the images around and just update the thumbnails
				else
				{
					Logger.Trace("[RangerPictureGridFragment:UfPopulateForm] Refresh");
					// The refresh path reads Images without waiting for the model, then notifies
					// the adapter directly, so it has to run on the UI thread.
					var oDropboxModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
					m_sImageUrls = oDropboxModel.Images;
					((PictureGridImageAdapter) ((GridView) View.FindViewById<GridView>(global::Shared.Droid.Resource.Id.vehicle_picture_grid_content)).Adapter).NotifyDataSetChanged();
				}
			}
			catch(Exception E)
			{
				// Any failure here is only logged, and the grid keeps whatever it showed before.
				Logger.Trace("[RangerPictureGridFragment:UfPopulateForm] EXCEPTION E="+E.ToString());
			}
		}

		public override void OnDestroy()
		{
			Logger.Trace("[RangerPictureGridFragment:OnDestroy]");
			// Removing the tokens stops later messages from reaching a destroyed fragment.
			UnsubscribeFromMessengerEvents();

			base.OnDestroy();
		}

		public virtual void LaunchPagerActivity(int iIndex)
		{
			Logger.Trace("[RangerPictureGridFragment:LaunchPagerActivity] iIndex="+iIndex);
			var oIntent = new Intent(Activity, typeof(RangerPicturePagerActivity));
			// The grid position is passed under this key, and the pager activity must read the
			// same key to open at the tapped picture.
			oIntent.PutExtra("IEImageIndex", iIndex);
			StartActivity(oIntent);
		}

		protected void PerformLoadUrls()
		{
			Logger.Trace("[RangerPictureGridFragment:PerformLoadUrls]");

			m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

			// The returned task is discarded; LoadUrlsExecute catches its own exceptions, so
			// errors surface only in the log.
			System.Threading.ThreadPool.QueueUserWorkItem((o) => LoadUrlsExecute());
		}

		protected async Task<bool> LoadUrlsExecute()
		{
			bool bSuccess = false;
			Logger.Trace("[RangerPictureGridFragment:LoadUrlsExecute]");

			var oDropboxModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();

			try
			{
				// When the wait returns false the URLs are set to null, so Count is 0 and the grid
				// is empty once content is shown.
				if(await oDropboxModel.WaitForThumbnailUrls())
				{
					m_sImageUrls = oDropboxModel.Images;
					Logger.Trace("[RangerPictureGridFragment:LoadUrlsExecute] Images Loaded");
					bSuccess = true;
				}
				else
				{
					m_sImageUrls = null;
				}
				// Called on success, on failure and in the catch below, so the indicator is
				// replaced by the content in every case.
				LoadUrlsComplete();
			}
			catch(Exception E)
			{
				Logger.Trace("[RangerPictureGridFragment:LoadUrlsExecute] ERROR="+E.Message);
				LoadUrlsComplete();
			}

			Logger.Trace("[RangerPictureGridFragment:LoadUrlsExecute] bSuccess="+bSuccess);
			return bSuccess;
		}

		protected void LoadUrlsComplete()
		{
			Logger.Trace("[RangerPictureGridFragment:LoadUrlsComplete]");
			try
			{
				// Activity is null once the fragment is detached, and the UI update is skipped
				// then.
				if(Activity != null)
				{
					// The adapter and the coordinated views may only be touched on the UI thread,
					// while this method runs on a thread-pool thread.
					Activity.RunOnUiThread(() => 
						{
							try
							{
								m_oPictureGridImageAdapter.NotifyDataSetChanged();
								m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
							}
							catch(Exception E)
							{
								Logger.Trace("[RangerPictureGridFragment:LoadUrlsComplete] EXCEPTION E2="+E);
							}
						}
					);
				}
				else
				{
					Logger.Trace("[RangerPictureGridFragment:LoadUrlsComplete] Activity is NULL.  User probably navigated away.");
				}
			}
			catch(Exception E)
			{
				Logger.Trace("[RangerPictureGridFragment:LoadUrlsComplete] EXCEPTION E="+E);
			}
		}

		protected bool SubscribeToMessengerEvents()
		{
			// UNSUBSCRIBE
			Logger.Trace("[RangerPictureGridFragment:SubscribleToMessengerEvents] Unsubscribe first");
			// Removing earlier subscriptions first means a second call never leaves two handlers
			// for the same event.
			UnsubscribeFromMessengerEvents();

			// SUBSCIBE
			Logger.Trace("[RangerPictureGridFragment:SubscribleToMessengerEvents] Subscribe second");
			TinyMessageSubscriptionTokens = new List<TinyMessageSubscriptionToken>();

			// FileUploaded
			TinyMessageSubscriptionTokens.Add(BaseMessage.Subscribe<CloudStorageEventMessage>((CloudStorageEventMessage d) => 
				{
					Logger.Trace("[RangerPictureGridFragment:SubscribleToMessengerEvents] CloudStorageEvent.FileUploaded Received!");
					// Queued on the thread pool so the one-second delay and the reload do not hold
					// up the code that published the message.
					System.Threading.ThreadPool.QueueUserWorkItem(async (o) => await HandleMessengerFileUpdated(d));
				}, (CloudStorageEventMessage f) => f.CloudStorageEvent == CloudStorageEvent.FileUploaded));
			// FileCreated
			TinyMessageSubscriptionTokens.Add(BaseMessage.Subscribe<CloudStorageEventMessage>((CloudStorageEventMessage d) => 
				{
					Logger.Trace("[RangerPictureGridFragment:SubscribleToMessengerEvents] CloudStorageEvent.FileCreated Received!");
					System.Threading.ThreadPool.QueueUserWorkItem(async (o) => await HandleMessengerFileUpdated(d));
				}, (CloudStorageEventMessage f) => f.CloudStorageEvent == CloudStorageEvent.FileCreated));

			return(true);
		}

		protected bool UnsubscribeFromMessengerEvents()
		{
			Logger.Trace("[RangerPictureGridFragment:UnsubscribeFromMessengerEvents]");
			if(TinyMessageSubscriptionTokens != null)
			{
				foreach(var oToken in TinyMessageSubscriptionTokens)
				{
					if(oToken != null)
					{
						Logger.Trace("[RangerPictureGridFragment:UnsubscribeFromMessengerEvents] oToken="+oToken);
						BaseMessage.Unsubscribe(oToken);
					}
				}
				// Clearing the list makes a second call, for example from OnDestroy after
				// SubscribeToMessengerEvents, do nothing.
				TinyMessageSubscriptionTokens = null;
			}

			return(true);
		}

		/// <summary>
		/// Runs the post processing, waits a moment and then reloads the grid from scratch.
		/// </summary>
		/// <param name="oMessage">Message</param>
		public async Task HandleMessengerFileUpdated(CloudStorageEventMessage oMessage)
		{
			Logger.Trace($"[RangerPictureGridFragment:HandleMessengerFileUpdated] oMessage={oMessage.ForceString()}");

			// Subclass work runs before the reload, so whatever it changes is visible to the
			// refreshed grid.
			await FileUpdatedPostProcessing();
			Logger.Trace($"[RangerPictureGridFragment:HandleMessengerFileUpdated] Post processing complete");

			await Task.Delay(TimeSpan.FromSeconds(1));
			Logger.Trace($"[RangerPictureGridFragment:HandleMessengerFileUpdated] Delay finished");

			try
			{
				if(Activity != null)
				{
					// Clearing the URLs first makes UfPopulateForm show the indicator and fetch
					// the list again through PerformLoadUrls, rather than only refreshing.
					Activity.RunOnUiThread(async () => 
						{
							try
							{
								Logger.Trace($"[RangerPictureGridFragment:HandleMessengerFileUpdated] Reload from scratch");
								// New files are not downloaded so clear the images
								m_sImageUrls = null;
								await UfPopulateForm();
							}
							catch(Exception E)
							{
								Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUpdated] EXCEPTION E2="+E);
							}
						}
					);
				}
				else
				{
					Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUpdated] Activity is NULL.  User probably navigated away.");
				}
			}
			catch(Exception E)
			{
				Logger.Trace($"[RangerPictureGridFragment:HandleMessengerFileUpdated] EXCEPTION E={E.ToString()}");
			}
		}

		/// <summary>
		/// Used for any code that should be executed in HandleMessengerFileUpdated after a file update and before it is refreshed.
		/// </summary>
		public virtual async Task FileUpdatedPostProcessing()
		{
			// The default does nothing; with no await inside, the returned task is already
			// complete.
			Logger.Trace("[RangerPictureGridFragment:FileUpdatedPostProcessing] Nothing to do");
		}

		/// <summary>
		/// Notifies the grid adapter on the UI thread that the data has changed.
		/// </summary>
		/// <param name="oMessage">Message</param>
		public void HandleMessengerFileUploaded(CloudStorageEventMessage oMessage)
		{
			Logger.Trace($"[RangerPictureGridFragment:HandleMessengerFileUploaded] oMessage={oMessage.ForceString()}");

			try
			{
				if(Activity != null)
				{
					// Only tells the grid to redraw from the current URLs and fetches nothing new.
					Activity.RunOnUiThread(() => 
						{
							try
							{
								Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUploaded] Notify");
								m_oPictureGridImageAdapter.NotifyDataSetChanged();
							}
							catch(Exception E)
							{
								Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUploaded] EXCEPTION E2="+E);
							}
						}
					);
				}
				else
				{
					Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUploaded] Activity is NULL.  User probably navigated away.");
				}
			}
			catch(Exception E)
			{
				Logger.Trace($"[RangerPictureGridFragment:HandleMessengerFileUploaded] EXCEPTION E={E.ToString()}");
			}
		}

		protected override bool HasActionBarMenu()
		{
			return(true);
		}

		protected override int GetActionBarMenu()
		{
			return(global::Shared.Droid.Resource.Menu.ranger_menu_camera);
		}

		protected override bool HandleActionBarMenu(IMenuItem oItem)
		{
			bool bReturn = false;

			Logger.Trace("[RangerPictureGridFragment:HandleActionBarMenu]");

			// If it's a camera item we will handle it
			if(oItem.ItemId == global::Shared.Droid.Resource.Id.menu_item_camera)
			{
				// Returns true at once, while the permission check and camera launch finish later
				// on the UI thread.
				Activity.RunOnUiThread(async () => 
					{
						Logger.Trace("[RangerPictureGridFragment:HandleActionBarMenu] Check camera permission");
						var oActivity = this.Activity as BaseFragmentActivity;
						if(oActivity != null)
						{
							if(await oActivity.CheckCameraPermissions())
							{
								Logger.Trace("[RangerPictureGridFragment:HandleActionBarMenu] Launch the camera");
								var oAndroidCamera = TinyIoCContainer.Current.Resolve<AndroidCamera>();
								if(oAndroidCamera != null)
								{
									Logger.Trace("[RangerPictureGridFragment:HandleActionBarMenu] Launch");
									// Passes the virtual GetCloudFileNameType so subclasses choose
									// how the captured picture is named.
									oAndroidCamera.Launch(this.Activity, GetCloudFileNameType());
								}
							}
						}
					}
				);

				bReturn = true;
			}

			return(bReturn);
		}

		/// <summary>
		/// Returns the CloudFileNameTypeEnum to use when uploading pictures from this activity
		/// </summary>
		/// <returns>CloudFileNameType</returns>
		public virtual QuameFen.Shared.CloudStorage.Common.FileSystem.CloudFileName.CloudFileNameTypeEnum GetCloudFileNameType()
		{
			// Photo is the default type when a subclass does not override this.
			var eType = QuameFen.Shared.CloudStorage.Common.FileSystem.CloudFileName.CloudFileNameTypeEnum.Photo;
			Logger.Trace("[RangerPictureGridFragment:GetCloudFileNameType] eType="+eType);
			return(eType);
		}

		public static void initImageLoader(Android.Content.Context context)
		{
			System.Console.WriteLine("[RangerPictureGridFragment:initImageLoader]");

			// Thread priority 3, one cached size per image in memory, MD5-based disk file names, a
			// 50 × 1024 × 1024 = 52,428,800 byte disk cache, LIFO order so the most recently
			// requested cells load first, and thumbnails fetched through
			// RangerThumbnailImageDownloader.
			var oConfig = new ImageLoaderConfiguration.Builder(context)
				.ThreadPriority(3)
				.DenyCacheImageMultipleSizesInMemory()
				.DiskCacheFileNameGenerator (new Com.Nostra13.Universalimageloader.Cache.Disc.Naming.Md5FileNameGenerator ())
				.DiskCacheSize (50 * 1024 * 1024) // 50 Mb
				.TasksProcessingOrder (Com.Nostra13.Universalimageloader.Core.Assist.QueueProcessingType.Lifo)
				.WriteDebugLogs()
				.ImageDownloader(new RangerThumbnailImageDownloader(context))
				.Build();
			
			// ImageLoader.Instance is a process-wide singleton, so this configuration is shared by
			// every screen that uses it.
			ImageLoader.Instance.Init(oConfig);

			Com.Nostra13.Universalimageloader.Utils.L.EnableLogging();
			// WARNING - THIS WILL CLEAR THE CACHE
			// Since our urls are based on the file we need to clear the cache 
			// on app launch so we wont display a stale image
			System.Console.WriteLine("[RangerPictureGridFragment:initImageLoader] WARNING - CLEARING IMAGE CACHE");
			// Clearing both caches here means a picture stored under an earlier URL is not shown
			// from cache when the loader starts.
			ImageLoader.Instance.ClearMemoryCache();
			ImageLoader.Instance.ClearDiskCache();
			System.Console.WriteLine("[RangerPictureGridFragment:initImageLoader] Cache cleared");
			System.Console.WriteLine("[RangerPictureGridFragment:initImageLoader] Complete!");
		}

		private void ApplyScrollListener()
		{
			System.Console.WriteLine("[RangerPictureGridFragment:applyScrollListener]");
			var iPauseOnScroll = true; // Pause ImageLoader while scrolling
			var iPauseOnFling = true; // Pause ImageLoader while flinging
			// Pauses the shared loader's requests while the grid scrolls or flings and resumes
			// them when it stops.
			m_oListView.SetOnScrollListener(new Com.Nostra13.Universalimageloader.Core.Listener.PauseOnScrollListener(ImageLoader.Instance, iPauseOnScroll, iPauseOnFling));

			System.Console.WriteLine("[RangerPictureGridFragment:applyScrollListener] Complete");
		}

		/// <summary>
		/// Derives from Java.Lang.Object so it can be stored in View.Tag and read back when a cell
		/// view is reused.
		/// </summary>
		private class ViewHolder : Java.Lang.Object
		{
			public ImageView imageView;
			public ProgressBar progressBar;
		}

		/// <summary>
		/// Holds no data of its own; Count and GetView read the outer fragment's URL array and
		/// display options.
		/// </summary>
		protected class PictureGridImageAdapter : BaseAdapter 
		{
			private readonly RangerPictureGridFragment outerInstance;
			internal LayoutInflater inflater;

			//Constructor
			internal PictureGridImageAdapter(RangerPictureGridFragment outerInstance)
			{
				Console.WriteLine("[RangerPictureGridFragment:PictureGridImageAdapter:ImageAdapter]");
				this.outerInstance = outerInstance;
				inflater = LayoutInflater.From (outerInstance.Activity);
				Console.WriteLine("[RangerPictureGridFragment:PictureGridImageAdapter:ImageAdapter] Complete");
			}

			public override int Count 
			{
				get
				{
					int iResult = 0;

					// A null URL array yields a count of 0, so an unloaded or failed list gives an
					// empty grid.
					if(outerInstance != null && outerInstance.m_sImageUrls != null)
					{
						iResult = outerInstance.m_sImageUrls.Length;
					}

					Console.WriteLine($"[RangerPictureGridFragment:PictureGridImageAdapter:Count] iResult={iResult}");
					return (iResult);
				}
			}

			public override Java.Lang.Object GetItem(int position) 
			{
				// Items are identified only by position, which is used as the id and as the index
				// into the URL array.
				return (null);
			}

			public override long GetItemId(int position) 
			{
				return position;
			}

			public override View GetView(int position, View convertView, ViewGroup parent) 
			{
				Console.WriteLine($"[RangerPictureGridFragment:PictureGridImageAdapter:GetView] position={position}");

				ViewHolder holder;
				var view = convertView;
				// A new cell is inflated only when there is no recycled view; otherwise its holder
				// is taken back from the Tag.
				if (convertView == null) 
				{
					view = inflater.Inflate(global::Shared.Droid.Resource.Layout.ranger_shared_picturegrid_fragment_grid_image, parent, false);
					holder = new ViewHolder ();
					holder.imageView = (ImageView) view.FindViewById (global::Shared.Droid.Resource.Id.image);
					holder.progressBar = (ProgressBar) view.FindViewById (global::Shared.Droid.Resource.Id.progress);
					view.Tag = holder;
				} 
				else 
				{
					holder = (ViewHolder) view.Tag;
				}

				// Indexes the URL array by position, which relies on Count having been taken from
				// the same array; new listeners are created on every call and write to this cell's
				// holder.
				ImageLoader.Instance.DisplayImage(outerInstance.m_sImageUrls[position], holder.imageView, outerInstance.m_oUilOptions, 
					new PictureGridImageLoadingListener(holder, outerInstance.Activity, this), 
					new PictureGridImageLoadingProgressListener(holder));

				return view;
			}
		}

		private class PictureGridImageLoadingListener : RangerGarbageCollectedSimpleImageLoadingListener
		{
			protected ViewHolder m_oViewHolder;
			Android.Support.V4.App.FragmentActivity m_oFragmentActivity;
			PictureGridImageAdapter m_oAdapter;

			public PictureGridImageLoadingListener(ViewHolder holder, Android.Support.V4.App.FragmentActivity oActivity, PictureGridImageAdapter oAdapter)
			{
				m_oViewHolder = holder;
				m_oFragmentActivity = oActivity;
				m_oAdapter = oAdapter;
			}

			public override void OnLoadingStarted(string imageUri, View view) 
			{
				// Resets the cell's bar because a recycled holder may still show the last image's
				// progress.
				m_oViewHolder.progressBar.Progress = 0;
				m_oViewHolder.progressBar.Visibility = ViewStates.Visible;
			}

			public override void OnLoadingFailed(string imageUri, View view, FailReason failReason) 
			{
				m_oViewHolder.progressBar.Visibility = ViewStates.Gone;
			}

			public override void OnLoadingComplete(string imageUri, View view, Android.Graphics.Bitmap loadedImage) 
			{
				// The base call counts finished loads for its periodic garbage collection before
				// the bar is hidden.
				base.OnLoadingComplete(imageUri, view, loadedImage);
				m_oViewHolder.progressBar.Visibility = ViewStates.Gone;
			}
		}

		private class PictureGridImageLoadingProgressListener : Java.Lang.Object, IImageLoadingProgressListener
		{
			protected ViewHolder m_oViewHolder;

			public PictureGridImageLoadingProgressListener(ViewHolder holder)
			{
				m_oViewHolder = holder;
			}

			public void OnProgressUpdate (string imageUri, View view, int current, int total)
			{
				// The product is computed in float before the division, for example current 512
				// and total 2048 give 51200 / 2048 = 25, so the bar is set to 25.
				m_oViewHolder.progressBar.Progress = (int) Math.Round((double) (100f * current / total));
			}
		}
	}
}
