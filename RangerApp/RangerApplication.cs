/*
 * When the application is created, it first runs BaseApplication's setup and then fills the
 * TinyIoC container in a fixed order: data models, then models and outbox senders, then background
 * models. Last, it runs RangerMigrator with the platform application info taken from the
 * container. Every registration here is of an instance built in place, so each constructor runs
 * during OnCreate in that order. The overrides add to the base logger and alert setup rather than
 * replacing it, and they supply the app's preferences resource.
 */
using System;

using Android.App;
using Android.Runtime;

using TinyIoC;

using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Database.Outbox;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.UI.Alert;
using BririDex.Shared.Droid.App;

using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Database.Common.AppAlerts;
using QuameFen.Shared.Core.Database.Common.AppEvents;
using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Database.PrivateProperty.Properties;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Database.VehicleMakesModels;
using QuameFen.Shared.Core.FileSystem;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Dropbox;
using QuameFen.Shared.Core.Models.Geolocation;
using QuameFen.Shared.Core.Models.Outbox;
using QuameFen.Shared.Core.Models.PrivateProperty.LprAssistant;
using QuameFen.Shared.Core.Models.PrivateProperty.LprAssistant.OutboxMessages;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations.OutboxMessages;
using QuameFen.Shared.Core.Models.Push;
using QuameFen.Shared.Core.UI.Alert;
using QuameFen.Shared.Droid.FileSystem;
using QuameFen.Shared.Droid.Integration.Camera;

namespace QuameFen.Ranger
{
	/// <summary>
	/// The Ranger app: registers the Ranger models, data models and background models on top of the platform services of BaseApplication.
	/// </summary>
	[Application(Label = "RangerDVIR")]
	public class RangerApplication : BaseApplication
	{
		#region Constants

		/// <summary>
		/// File name handed to the DatabaseManager registered in RegisterDataModels.
		/// </summary>
		public const string DATABASE_NAME = "Ranger.db3";

		#endregion

		#region Constructors

		/// <summary>
		/// Xamarin.Android needs this handle and ownership constructor on an [Application] class so
		/// the runtime can create the managed object.
		/// </summary>
		public RangerApplication(IntPtr handle, JniHandleOwnership ownerShip) : base(handle, ownerShip)
		{
		}

		#endregion

		#region Methods

		public override void OnCreate()
		{
			// The base setup runs before any registration below.
			base.OnCreate();

			// Data models are registered before the models and background models are constructed,
			// so those objects can resolve them.
			RegisterDataModels();

			RegisterModels();

			RegisterBackgroundModels();

			// Runs after every registration above. IPlatformApplicationInfo is not registered in
			// this class, so it must already be in the container when this line runs.
			new RangerMigrator().UpdateApplication(TinyIoCContainer.Current.Resolve<IPlatformApplicationInfo>());
		}

		protected override void RegisterLogger()
		{
			base.RegisterLogger();

			// The cloud storage library traces through its own static Logger.Loggers list, so
			// DropboxStorageProvider's Logger.Trace calls reach only the loggers added to that
			// list.
			QuameFen.Shared.CloudStorage.Common.Diagnostics.Logger.Loggers.Add(new CloudStorageLogger());
		}

		protected override int GetPreferencesXmlResourceId()
		{
			// The same XML resource is opened by RangerUserDriverLoginFragment's Settings menu
			// item.
			return global::Shared.Droid.Resource.Xml.ranger_preferences;
		}

		protected override void RegisterAlerts()
		{
			base.RegisterAlerts();

			// AsSingleton makes every resolve of IAlertManager<RangerAlertType> return one
			// RangerAlertManager, whose ShowAlert also records each alert in AppAlertModel.
			TinyIoCContainer.Current.Register<IAlertManager<RangerAlertType>, RangerAlertManager>().AsSingleton();
		}

		protected virtual void RegisterDataModels()
		{
			Logger.Trace("[RangerApplication:RegisterDataModels]");

			// Registering an instance makes TinyIoC return that same object on every Resolve of
			// its type.
			TinyIoCContainer.Current.Register(new DatabaseManager(DATABASE_NAME));
			TinyIoCContainer.Current.Register(new ConfigurationDataModel());
			TinyIoCContainer.Current.Register(new PropertyDataModel());
			TinyIoCContainer.Current.Register(new PatrolDataModel());
			TinyIoCContainer.Current.Register(new ViolationDataModel());
			TinyIoCContainer.Current.Register(new VehicleMakeModelDataModel());
			TinyIoCContainer.Current.Register(new AppEventDataModel());
			TinyIoCContainer.Current.Register(new AppAlertDataModel());
		}

		protected virtual void RegisterModels()
		{
			Logger.Trace("[RangerApplication:RegisterModels]");

			// Registered under the interface, so callers resolve ILocalFileSystem rather than the
			// Android class. The camera below is registered under its own type.
			TinyIoCContainer.Current.Register<ILocalFileSystem>(new AndroidLocalFileSystem());
			TinyIoCContainer.Current.Register(new AndroidCamera());

			// The outbox hands each message to the sender registered under its type's name
			PatrolModel oPatrolModel = new PatrolModel();
			// One PatrolModel is registered under five names. Resolving IOutboxSender with
			// typeof(PatrolUpdatedOutboxMessage).FullName, for example, returns that instance.
			foreach (Type oType in new[] { typeof(PatrolAssignedOutboxMessage), typeof(PatrolUpdatedOutboxMessage), typeof(PatrolUnassignedOutboxMessage), typeof(PatrolStatusUpdateOutboxMessage), typeof(PatrolAssignmentRequestOutboxMessage) })
			{
				TinyIoCContainer.Current.Register<IOutboxSender>(oPatrolModel, oType.FullName);
			}

			ViolationModel oViolationModel = new ViolationModel();
			// One ViolationModel serves all six violation message types in the same way.
			foreach (Type oType in new[] { typeof(ViolationCreatedOutboxMessage), typeof(ViolationStatusUpdateOutboxMessage), typeof(ViolationUpdatedOutboxMessage), typeof(ViolationSaveDocumentReferenceOutboxMessage), typeof(ViolationTowJobStatusUpdateOutboxMessage), typeof(ViolationDetailUpdateOutboxMessage) })
			{
				TinyIoCContainer.Current.Register<IOutboxSender>(oViolationModel, oType.FullName);
			}

			// LprAssistantModel is the sender for one message type only.
			TinyIoCContainer.Current.Register<IOutboxSender>(new LprAssistantModel(), typeof(SaveSupplementalDataOutboxMessage).FullName);
		}

		protected virtual void RegisterBackgroundModels()
		{
			Logger.Trace("[RangerApplication:RegisterBackgroundModels]");

			// Each subscribes to the session login and logout messages when created
			TinyIoCContainer.Current.Register(new OutboxBackgroundModel());
			// The Images of this model are the URLs that RangerPicturePagerFragment shows.
			TinyIoCContainer.Current.Register(new DropboxBackgroundModel(DropboxThumbnailURL.SCHEME_THUMBNAIL));
			TinyIoCContainer.Current.Register(new GeolocationBackgroundModel());
			TinyIoCContainer.Current.Register(new PushBackgroundModel());
		}

		#endregion
	}
}
