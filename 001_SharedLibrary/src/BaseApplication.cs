/*
 * Sets up the app's shared services in the TinyIoC container when the Android application object
 * is created, and tracks which activity is current and whether any activity is visible or resumed.
 * OnCreate registers this object for activity lifecycle callbacks and then runs each protected
 * virtual Register step in a fixed order, so a subclass can override any one step. The lifecycle
 * callbacks update the CurrentActivity property and four counters. IsApplicationVisible and
 * IsApplicationInForeground compare those counters.
 */
using System;

using Android.App;

using TinyIoC;

using TinyMessenger;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.DeviceServices;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.Geolocation;
using BririDex.Shared.Core.Geolocation.XamarinEssentials;
using BririDex.Shared.Core.UI.Alert;
using BririDex.Shared.Core.Settings;
using BririDex.Shared.Droid.DeviceServices;
using BririDex.Shared.Droid.Diagnostics;
using BririDex.Shared.Droid.Environment;
using BririDex.Shared.Droid.Settings;
using BririDex.Shared.Droid.UI.Alert;

namespace BririDex.Shared.Droid.App
{
	public class BaseApplication : Android.App.Application , Application.IActivityLifecycleCallbacks
	{
		#region Constructors

		/// <summary>
		/// Xamarin.Android uses this (IntPtr, JniHandleOwnership) constructor to wrap the Java-side
		/// application object.
		/// </summary>
		public BaseApplication(IntPtr handle, Android.Runtime.JniHandleOwnership ownerShip)
				: base(handle, ownerShip)
		{
			Console.WriteLine("[BaseApplication:BaseApplication]");

			IsRootActivityInitialized = false;
		}

		#endregion


		#region Properties
		
		public bool IsRootActivityInitialized { get; set; }

		public Activity CurrentActivity { get; set; } = null;

		/// <summary>
		/// The four counters only ever increase, so state is read from the differences between
		/// matching pairs.
		/// </summary>
		protected int ResumedCount {get; set;} = 0;
		protected int PausedCount {get; set;} = 0;
		protected int StartedCount {get; set;} = 0;
		protected int StoppedCount {get; set;} = 0;

		#endregion


		#region Methods

		public override void OnCreate()
		{
       		base.OnCreate();

      		System.Console.WriteLine("[BaseApplication:OnCreate]");

			// Registering this object here means the lifecycle callbacks below start counting from
			// the first activity the process creates.
			RegisterActivityLifecycleCallbacks(this);

			// The logger is registered first, ahead of the other steps that trace through Logger.
			RegisterLogger();

			RegisterMessageBus();

			RegisterSystemInfo();

			RegisterApplicationInfo();

			RegisterGeolocationManager();

			RegisterDeviceServices();

			RegisterSettings();

			RegisterAlerts();
	   }

		
		protected virtual void RegisterLogger()
		{
			TinyIoCContainer.Current.Register<IPlatformLogger>(new AndroidLogger());
			
			Logger.Trace("[BaseApplication:RegisterLogger] Logger initialized and registered");
		}

		protected virtual void RegisterMessageBus()
		{
			TinyIoCContainer.Current.Register<ITinyMessengerHub>(new TinyMessengerHub());

			Logger.Trace("[BaseApplication:RegisterMessageBus] Messenger initialized and registered");
		}

		protected virtual void RegisterSystemInfo()
		{
			// This registers a factory delegate instead of an instance, so TinyIoC builds
			// AndroidSystemInfo around this application when the service is resolved.
			TinyIoCContainer.Current.Register<IPlatformSystemInfo>((c, p) => { return new AndroidSystemInfo(this); });

			// A SystemInfo is built here only to be written to the trace log.
			var systemInfo = new SystemInfo(null);

			Logger.Trace("[BaseApplication:RegisterSystemInfo] SystemInfo=" + systemInfo.ToString());
		}

		protected virtual void RegisterApplicationInfo()
		{
			TinyIoCContainer.Current.Register<IPlatformApplicationInfo>((c, p) => 
			{ 
				return new AndroidApplicationInfo(this); 
			});

			var applicationInfo = new BririDex.Shared.Core.Environment.ApplicationInfo(null);

			Logger.Trace("[BaseApplication:RegisterApplicationInfo] ApplicationInfo=" + applicationInfo?.ToString());
		}
		
		protected virtual void RegisterGeolocationManager()
		{
			var geolocationManager = new GeolocationManager(TimeSpan.FromSeconds(8));

			TinyIoCContainer.Current.Register<IGeolocationManager>(geolocationManager);
			
			Logger.Trace("[BaseApplication:RegisterGeolocationManager] GeolocationManager initialized and registered");
		}

		protected virtual void RegisterDeviceServices()
		{
			Logger.Trace("[BaseApplication:RegisterDeviceServices]");

			// These are type registrations, so TinyIoC constructs each Android implementation when
			// its interface is resolved.
			TinyIoCContainer.Current.Register<IPlatformPhone, AndroidPhone>();

			TinyIoCContainer.Current.Register<IPlatformEmail, AndroidEmail>();
			
			TinyIoCContainer.Current.Register<IPlatformMap, AndroidMap>();
			
			TinyIoCContainer.Current.Register<IPlatformSMS, AndroidSMS>();
		}

		protected virtual void RegisterAlerts()
		{
			Logger.Trace("[BaseApplication:RegisterAlerts]");

			// AsMultiInstance gives a new audible alert task on every resolve, while AsSingleton
			// shares one alert manager.
			TinyIoCContainer.Current.Register<IAudibleAlertTask, AndroidAudibleAlertTask>().AsMultiInstance();

			TinyIoCContainer.Current.Register<IAlertManager<int>, AndroidAlertManager<int>>().AsSingleton();
		}

		/// <summary>
		/// Subclasses override this to supply their preferences XML resource, and RegisterSettings
		/// passes the returned id to AndroidSettings.
		/// </summary>
		protected virtual int GetPreferencesXmlResourceId()
		{
			return 0;
		}

		protected virtual void RegisterSettings()
		{
			Logger.Trace("[BaseApplication:RegisterSettings]");

			int iPreferencesResourceId = GetPreferencesXmlResourceId();

			Logger.Trace("[BaseApplication:RegisterSettings] iPreferencesResourceId=" + iPreferencesResourceId.ToString());

			TinyIoCContainer.Current.Register<IPlatformSettings>(new AndroidSettings(this, iPreferencesResourceId));

			Logger.Trace("[BaseApplication:RegisterSettings] Complete");
		}

		#endregion


		#region Application.IActivityLifecycleCallbacks method implementation

		public void OnActivityCreated(Android.App.Activity activity, Android.OS.Bundle savedInstanceState)
		{
		}

		public void OnActivityDestroyed(Android.App.Activity activity)
		{
		}

		public void OnActivityPaused(Android.App.Activity activity)
		{
			++PausedCount;
		}

		public void OnActivityResumed(Android.App.Activity activity)
		{
			++ResumedCount;

			Logger.Trace("[BaseApplication:OnActivityResumed] Update CurrentActivity");

			CurrentActivity = null;
			// CurrentActivity stays set after that activity pauses or is destroyed, because no
			// other callback here changes it.
			CurrentActivity = activity;
		}

		public void OnActivitySaveInstanceState(Android.App.Activity activity, Android.OS.Bundle outState)
		{
		}

		public void OnActivityStarted(Android.App.Activity activity)
		{
			++StartedCount;
		}

		public void OnActivityStopped(Android.App.Activity activity)
		{
			++StoppedCount;
		}

		#endregion


		#region Public methods

		public bool IsApplicationVisible()
		{
			// For example, with activity A started (1), B started (2) and A stopped (1), 2 > 1
			// means something is still visible.
			return (StartedCount > StoppedCount);
		}

		public bool IsApplicationInForeground()
		{
			// This is true while more resumes than pauses have been counted, which means some
			// activity is currently resumed.
			return (ResumedCount > PausedCount);
		}

		#endregion
	}
}
