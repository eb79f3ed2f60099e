/*
 * Connects the app to Dropbox for the current session, shows photo thumbnails for the selected job
 * or violation, and sends local image files and document references to the cloud.
 * SubscribeToMessengerEvents registers handlers on the messenger, and most of them hand their work
 * to the thread pool. A login message reloads the configuration, starts a background Dropbox login
 * and starts the upload-folder manager. A job or violation selection stores the selected IDs and
 * reloads thumbnail URLs. File-name generation, upload, cloud-save and rename calls read the same
 * IDs and credentials, so they depend on RefreshConfiguration and the selection handlers having
 * run first.
 */
using System;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Net.Http;
using System.IO;
using System.Threading.Tasks;

using TinyIoC;
using Newtonsoft.Json;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.FileSystem;
using BririDex.Shared.Core.Messenger;
using BririDex.Shared.Core.UI.EventLimiter;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Messenger;
using QuameFen.Shared.Core.FileSystem;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Encryption;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Dropbox.Upload;
using QuameFen.Shared.Core.Models.Dropbox.Thumbnails;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Core.WebServices.LotManager.CloudSave;
using QuameFen.Shared.CloudStorage.Dropbox.StorageProvider;
using QuameFen.Shared.CloudStorage.Common;
using QuameFen.Shared.CloudStorage.Common.FileSystem;

using Dropbox.Api;

namespace QuameFen.Shared.Core.Models.Dropbox
{
    public class DropboxBackgroundModel : RangerBackgroundModel
    {

        /// <summary>
        /// Holds the token exactly as it was assigned. The UserToken getter decrypts it on every
        /// read, so the value put here must be encrypted text.
        /// </summary>
        private string m_sUserToken = "";
        /// <summary>
        /// Encrypted counterpart of m_sUserToken, decrypted by the UserSecret getter on each read.
        /// </summary>
        private string m_sUserSecret = "";
        /// <summary>
        /// Prefix put in front of each thumbnail URL. It is set once in the constructor and is
        /// never null.
        /// </summary>
        private string m_sScheme = "";
        /// <summary>
        /// Set only by Login: it holds the provider after a successful login and null after a
        /// failed one. IsLoggedIn tests this field.
        /// </summary>
        private DropboxStorageProvider m_oDropboxProvider = null;
        private byte[] m_oImage = null;
        private string m_sFilePath = null;
        /// <summary>
        /// Non-null only between StartUploader and StopUploader, and it guards against starting a
        /// second manager.
        /// </summary>
        protected DropboxUploadManager m_oUploader = null;
        protected List<string> m_oThumbnailFilenames = new List<string>();
        protected DropboxThumbnailManager m_oThumbnailManager = new DropboxThumbnailManager();
        /// <summary>
        /// Stays null until the first UploadComplete message arrives, then holds the summary from
        /// the most recent one.
        /// </summary>
        protected CloudStorageEventMessage.UploadSummary m_oLastUploadSummary = null;
        /// <summary>
        /// Written by ExecuteCloudSave with the service's error text, or "Communication Failure"
        /// when no usable response came back.
        /// </summary>
        protected string m_sErrorDescription = "";

        //Do not allow multiple events to be fired too soon after the last event
        private EventLimiter oEventLimiter = new EventLimiter();


        protected string UserSecret
        {
            // Returns an empty string instead of throwing when decryption fails, because Decrypt
            // catches every exception.
            get { return Decrypt(m_sUserSecret); }
            set { m_sUserSecret = value; }
        }

        protected string UserToken
        {
            // Decrypted on each read. An empty result means the stored value is missing or could
            // not be decrypted.
            get { return Decrypt(m_sUserToken); }
            set { m_sUserToken = value; }
        }


        protected string CompanyID { get; set; }

        protected string SessionID { get; set; }



        public DropboxStorageProvider DropBoxStorageProvider
        {
            get { return m_oDropboxProvider; }
        }

        //
        // The job Selected by the user
        //
        public string StorageJobID { get; set; }
        public string TowJobID { get; set; }
        public string ViolationID { get; set; }
        public string OfflineID { get; set; }

        //Handler for thumbnails views
        public string[] Images
        {
            // Reads from the thumbnail manager, so the result changes after LoadThumbnailUrlsAsync
            // or RefreshThumbnailUrls.
            get { return m_oThumbnailManager.ThumbnailUrlsToString().ToArray(); }
        }

        //Bytes for the selected Image
        public byte[] Image
        {
            get { return m_oImage; }
            set { m_oImage = value; }
        }

        //Filepath for the selected Image
        public string FilePath
        {
            get { return m_sFilePath; }
            set { m_sFilePath = value; }
        }




        //========================= Constructors =======================
        public DropboxBackgroundModel(string sURISchemeForThumbnails)
        {
            Logger.Trace("[DropboxBackgroundModel:DropboxBackgroundModel]");

            // A null or empty argument gives m_sScheme an empty string, so later string
            // concatenation never meets null.
            if ((sURISchemeForThumbnails != null) && (sURISchemeForThumbnails.Length > 0))
            {
                m_sScheme = sURISchemeForThumbnails;
            }
            else
            {
                m_sScheme = "";
            }

            // Adds a new CloudStorageLogger to the shared logger list every time an instance is
            // built.
            QuameFen.Shared.CloudStorage.Common.Diagnostics.Logger.Loggers.Add(new CloudStorageLogger());

        }



        /// <summary>
        /// Copies CompanyID, SessionID and the encrypted credentials from the configuration store.
        /// Later calls such as LoadThumbnailUrlsAsync and GenerateFileName need these properties.
        /// The numeric values are turned into decimal strings, so a stored CompanyID of 7 becomes
        /// "7".
        /// </summary>
        protected async Task<bool> RefreshConfiguration()
        {
            bool bSuccess = false;

            var oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();

            // When no configuration model is resolved, all four properties keep their old values
            // and the method returns false.
            if (oConfigDB != null)
            {
                CompanyID = (await oConfigDB.Get<int>("CompanyID")).ToString();
                SessionID = (await oConfigDB.Get<long>("SessionID")).ToString();
                UserToken = await oConfigDB.Get<string>("CloudStorageKey");
                UserSecret = await oConfigDB.Get<string>("CloudStorageSecret");
                bSuccess = true;
            }

            Logger.Trace("[DropboxBackgroundModel:RefreshConfiguration] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }

        /// <summary>
        /// Builds a new RangerEncryption for each call. Any exception gives an empty string, so
        /// callers can't tell a failed decryption from an empty secret.
        /// </summary>
        protected string Decrypt(string sCipherText)
        {
            string sResult = "";
            try
            {
                RangerEncryption oRangerEncryption = new RangerEncryption();
                sResult = oRangerEncryption.DecryptFromString(sCipherText);
            }
            catch (Exception)
            {
            }
            return sResult;
        }


        /// <summary>
        /// Registers six filtered subscriptions. The second lambda in each one picks which messages
        /// reach the first. Login, logout, job-selected and violation-selected work goes to the
        /// thread pool, so it runs off the messenger's thread. UploadComplete runs inline, and
        /// FileCreated and FileUploaded await a thumbnail refresh. It returns false only if a
        /// Subscribe call throws. The subscriptions made before that call stay in place.
        /// </summary>
        protected override bool SubscribeToMessengerEvents()
        {
            bool bSuccess = false;
            Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger]");

            try
            {
                //------------------------ Session Login -------------------------------------
                BaseMessage.Subscribe<SessionEventMessage>(
                    (oMessage) =>
                    {
                        Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] Session Login Received!");
                        // The handler's Task is not awaited, so exceptions inside
                        // HandleMessengerSessionLogin are not seen here.
                        ThreadPool.QueueUserWorkItem((o) =>
                        {
                            HandleMessengerSessionLogin(oMessage);
                        });
                    },
                    (oMessage) =>
                    {
                        return (oMessage.SessionEvent == SessionEvent.Login);
                    });


                //------------------------ Session Logout -------------------------------------
                BaseMessage.Subscribe<SessionEventMessage>(
                    (oMessage) =>
                    {
                        Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] Session Logout Received!");
                        ThreadPool.QueueUserWorkItem((o) =>
                        {
                            HandleMessengerSessionLogout(oMessage);
                        });
                    },
                    (oMessage) =>
                    {
                        return (oMessage.SessionEvent == SessionEvent.Logout);
                    });


                //------------------------ Job Selected -------------------------------------
                BaseMessage.Subscribe<JobEventMessage>(
                    (oMessage) =>
                    {
                        Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] Job Selected Received!");
                        ThreadPool.QueueUserWorkItem((o) =>
                        {
                            HandleMessengerJobSelected(oMessage);
                        });
                    },
                    (oMessage) =>
                    {
                        return (oMessage.JobEvent == JobEvent.Selected);
                    });

                //------------------------ UploadComplete -------------------------------------
                //This indicates all files have been uploaded, including thumbs, and now can be deleted
                BaseMessage.Subscribe<CloudStorageEventMessage>(
                    (oMessage) =>
                    {
                        Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] CloudStorageEvent.UploadComplete = Cloud Storage Event Received!");
                        Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] CloudStorageEvent.UploadComplete oMessage=" + oMessage.ToString());

                        // Only the summary is kept. Later calls to GetLastUploadSummary read this
                        // field without locking.
                        m_oLastUploadSummary = oMessage.Summary;
                    },
                    (oMessage) =>
                    {
                        return (oMessage.CloudStorageEvent == CloudStorageEvent.UploadComplete);
                    }
                    );

                //------------------------ FileCreated -------------------------------------
                BaseMessage.Subscribe<CloudStorageEventMessage>(
                   async (oMessage) =>
                   {
                       Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] CloudStorageEvent.FileCreated - Cloud Storage Event Received!");
                       Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] CloudStorageEvent.FileCreated oMessage=" + oMessage.ToString());

                       // Both file events lead to the same refresh of the thumbnail URLs for the
                       // current selection.
                       await RefreshThumbnailUrls();
                   },
                   (oMessage) =>
                   {
                       return (oMessage.CloudStorageEvent == CloudStorageEvent.FileCreated);
                   }
                   );

                //------------------------ FileUploaded -------------------------------------
                BaseMessage.Subscribe<CloudStorageEventMessage>(
                   async (oMessage) =>
                   {
                       Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] CloudStorageEvent.FileUploaded - Cloud Storage Event Received!");
                       Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] CloudStorageEvent.FileUploaded oMessage=" + oMessage.ToString());

                       await RefreshThumbnailUrls();
                   },
                   (oMessage) =>
                   {
                       return (oMessage.CloudStorageEvent == CloudStorageEvent.FileUploaded);
                   }
                   );


                //------------------------ Violation Selected -------------------------------------
                //NOTE: Subscribing to the Violation message is different than the rest, ...
                // ... because OfflineViolations start without a ViolationID. The OfflineID is cross
                // linked in the [Violation.cs:GetViolationID] where the ViolationID is eventually goten.
                // That same method will fire the [ViolationEvent.Selected] message with appropriate
                // information for the Dropbox Storage Model to properly react to the ViolationID.
                BaseMessage.Subscribe<ViolationEventMessage>(
                    (oMessage) =>
                    {
                        Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] Violation Selected Received!");

                        // The limiter is keyed on this instance, so any two violation selections
                        // close together are throttled, even with different IDs.
                        if (!oEventLimiter.IsEventTooSoon(this))
                        {
                            ThreadPool.QueueUserWorkItem((o) =>
                            {
                                HandleMessengerViolationSelected(oMessage);
                            });
                        }
                        else
                        {
                            Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] Violation Selected Received! BUT TOO SOON!");
                        }

                    },
                    (oMessage) =>
                    {
                        return (oMessage.ViolationEvent == ViolationEvent.Selected);
                    });

                bSuccess = true;

            }
            catch (Exception E)
            {
                Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] EXCEPTION E=" + E.ToString());
            }
            Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }



        /// <summary>
        /// Configuration must be loaded before the login, because LoginAsynchronously reads
        /// UserToken and UserSecret. The login is only queued and not awaited, so the uploader is
        /// started without waiting for Dropbox to connect. The method continues even when bRefresh
        /// is false.
        /// </summary>
        public async Task HandleMessengerSessionLogin(SessionEventMessage oMessage)
        {
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerSessionLogin]");

            //Gather the configuration Settings
            bool bRefresh = await RefreshConfiguration();
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerSessionLogin] bRefresh=" + bRefresh.ToString());

            //Login into DropBox

            try
            {
                Logger.Trace("[DropboxBackgroundModel:HandleMessengerSessionLogin] Login into DropBox");

                // Returns once the login is queued. Login failures show up later as IsLoggedIn
                // returning false.
                LoginAsynchronously();
            }
            catch (Exception E)
            {
                Logger.Trace("[DropboxBackgroundModel:HandleMessengerSessionLogin] EXCEPTION E=" + E.Message);
            }

            
            //Activate the [DropboxUploadManager]
            StartUploader();

        }


        /// <summary>
        /// Only stops the uploader. The Dropbox provider, the credentials and the selected IDs are
        /// kept.
        /// </summary>
        public async Task HandleMessengerSessionLogout(SessionEventMessage oMessage)
        {
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerSessionLogout]");

            //Shut down the [DropboxUploadManager]
            StopUploader();
        }


        /// <summary>
        /// Switches the selection to a job. Positive IDs become strings and zero or negative IDs
        /// become "". For example, StorageJobID 0 and TowJobID 42 give StorageJobID "" and TowJobID
        /// "42". Violation and offline IDs are always cleared, so a later GenerateFileName won't
        /// tie files to an old violation.
        /// </summary>
        public async Task HandleMessengerJobSelected(JobEventMessage oMessage)
        {
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerJobSelected]");

            //Clear or Display the DropBox
            if (oMessage.StorageJobID > 0)
            {
                StorageJobID = oMessage.StorageJobID.ToString();
            }
            else
            {
                StorageJobID = "";
            }

            if (oMessage.TowJobID > 0)
            {
                TowJobID = oMessage.TowJobID.ToString();
            }
            else
            {
                TowJobID = "";
            }

            ViolationID = "";
            OfflineID = "";

            Logger.Trace("[DropboxBackgroundModel:HandleMessengerJobSelected] StorageJobID=" + StorageJobID);
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerJobSelected] TowJobID=" + TowJobID);
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerJobSelected] ViolationID=" + ViolationID);
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerJobSelected] OfflineID=" + OfflineID);

            //Load Urls
            LoadThumbnailUrlsAsync(new List<string>() { TowJobID, StorageJobID }, null, null);
        }


        /// <summary>
        /// Switches the selection to a violation and clears both job IDs. OfflineID is copied as
        /// given, so for an offline violation with no server ID yet it carries the temporary key
        /// that GenerateFileName prefers.
        /// </summary>
        public async Task HandleMessengerViolationSelected(ViolationEventMessage oMessage)
        {
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerViolationSelected]");

            StorageJobID = "";
            TowJobID = "";
            ViolationID = oMessage.ViolationID.ToString();
            OfflineID = oMessage.OfflineID;

            Logger.Trace("[DropboxBackgroundModel:HandleMessengerViolationSelected] StorageJobID=" + StorageJobID);
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerViolationSelected] TowJobID=" + TowJobID);
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerViolationSelected] ViolationID=" + ViolationID);
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerViolationSelected] OfflineID=" + OfflineID);

            //Load Urls
            bool bLoaded = await LoadThumbnailUrlsAsync(new List<string>() { TowJobID, StorageJobID }, new List<string>() { ViolationID }, new List<string>() { OfflineID });

        }


        /// <summary>
        /// Builds a connection setup from the current configuration and the decrypted credentials,
        /// then asks the thumbnail manager to load and waits for it. It returns true even when the
        /// wait reports false, so the result only means the calls did not throw.
        /// </summary>
        protected async Task<bool> LoadThumbnailUrlsAsync(List<string> oJobIDs,
            List<string> oViolationIDs,
            List<string> oTemporaryIDs)
        {
            var oDropboxConfiguration = new DropNetInitializer();
            oDropboxConfiguration.CompanyID = CompanyID;
            oDropboxConfiguration.SessionID = SessionID;
            oDropboxConfiguration.Scheme = m_sScheme;
            oDropboxConfiguration.UserToken = UserToken;
            oDropboxConfiguration.UserSecret = UserSecret;

            await m_oThumbnailManager.LoadThumbnailUrls(oJobIDs, oViolationIDs, oTemporaryIDs, oDropboxConfiguration);


            Logger.Trace("[DropboxBackgroundModel:LoadThumbnailUrlsAsync] Waiting...");
            // Blocks this handler until the manager reports that its URL work is finished.
            bool bDone = await m_oThumbnailManager.WaitForThumbnailUrls();
            Logger.Trace("[DropboxBackgroundModel:LoadThumbnailUrlsAsync] ...Wait Complete bDone=" + bDone.ToString());

            return true;
        }



        /*
         * Activate the DropBox Connection Credentials
        */
        public virtual async Task<bool> Login()
        {
            // Builds a new provider and HTTP client on every call, with nothing reused from an
            // earlier login.
            Logger.Trace("[DropboxBackgroundModel:Login]");

            //Create the DropBox Credentials
            DropboxStorageProvider oDropboxProvider = new DropboxStorageProvider(UserToken, UserSecret);

            HttpClientHandler oClientHandler = new System.Net.Http.HttpClientHandler();
            HttpClient oHttpClient = new HttpClient(oClientHandler);

            DropboxClientConfig oConfig = new DropboxClientConfig() { HttpClient = oHttpClient };
            oDropboxProvider.DropboxClientConfig = oConfig;

            // On failure the field is set to null, so a failed login also drops a connection made
            // earlier.
            bool bLogin = await oDropboxProvider.Login();
            if (bLogin)
            {
                m_oDropboxProvider = oDropboxProvider;
                Logger.Trace("[DropboxBackgroundModel:Login] CONNECTED TO DROPBOX !!!!!");
            }
            else
            {
                m_oDropboxProvider = null;
            }

            Logger.Trace("[DropboxBackgroundModel:Login] bSuccess=" + bLogin.ToString());

            return bLogin;
        }


        /*
         * Activate the DropBox Connection in the background
        */
        public virtual void LoginAsynchronously()
        {
            // Queues Login on the thread pool and returns at once. bSuccess only records whether
            // queuing threw, and it is not returned.
            bool bSuccess = false;
            try
            {
                ThreadPool.QueueUserWorkItem((o) =>
                {
                    // The Task from Login is dropped, so its result only shows through
                    // m_oDropboxProvider.
                    Login();
                });

                bSuccess = true;
                Logger.Trace("[DropboxBackgroundModel:LoginAsynchronously] bSuccess=" + bSuccess.ToString());
            }
            catch (Exception E)
            {
                Logger.Trace("[DropboxBackgroundModel:LoginAsynchronously] Error Message=" + E.Message);
                bSuccess = false;
            }
        }


        /*
         * Verify the DropBox connection
        */
        public bool IsLoggedIn()
        {
            bool bSuccess = false;

            // True once any Login call has succeeded and no later Login call has failed. It does
            // not check the connection with Dropbox.
            if (m_oDropboxProvider != null)
            {
                Logger.Trace("[DropboxBackgroundModel:IsLoggedIn] bSuccess=" + bSuccess.ToString());
                bSuccess = true;
            }
            return bSuccess;
        }


        /*
         * Start the \UploadToDropBox\ folder upload
        */
        protected bool StartUploader()
        {
            bool bSuccess = false;
            Logger.Trace("[DropboxBackgroundModel:StartUploader] Start the DropboxUploader");

            // The upload folder comes from the registered local file system each time the uploader
            // is started.
            var oFileSystem = TinyIoCContainer.Current.Resolve<ILocalFileSystem>();
            string sFolder = oFileSystem.UploadFolderName;
            Logger.Trace("[DropboxBackgroundModel:StartUploader] sFolder" + sFolder.ForceString());

            // A second call while running leaves the existing manager alone and returns false.
            if (m_oUploader == null)
            {
                m_oUploader = new DropboxUploadManager(sFolder);
                bSuccess = m_oUploader.Start(true);
            }
            else
            {
                Logger.Trace("[DropboxBackgroundModel:StartUploader] ALREADY STARTED!");
            }

            Logger.Trace("[DropboxBackgroundModel:StartUploader] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }

        /*
         * Stop the \UploadToDropBox\ folder upload
        */
        protected bool StopUploader()
        {
            bool bSuccess = false;
            Logger.Trace("[DropboxBackgroundModel:StopUploader] Stop the DropboxUploader");

            if (m_oUploader != null)
            {
                // The reference is cleared whatever PleaseStop returns, so the next StartUploader
                // always builds a new manager.
                bSuccess = m_oUploader.PleaseStop();
                m_oUploader = null;
            }

            Logger.Trace("[DropboxBackgroundModel:StopUploader] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }

        /*
         * Tickle the Uploader to start to monitor the \UploadToDropBox\ folder
        */
        public bool TickleUploader()
        {
            bool bSuccess = false;
            Logger.Trace("[DropboxBackgroundModel:TickleUploader]");

            // Returns false and does nothing when the uploader has not been started or has been
            // stopped.
            if (m_oUploader != null)
            {
                m_oUploader.Tickle();
                bSuccess = true;
            }

            Logger.Trace("[DropboxBackgroundModel:TickleUploader] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }


        /*
         * Return the last UploadSummary published on the Messenger
        */
        public CloudStorageEventMessage.UploadSummary GetLastUploadSummary()
        {
            Logger.Trace("[DropboxBackgroundModel:GetLastUploadSummary]");
            // Null until an UploadComplete message has been received.
            return m_oLastUploadSummary;
        }


        /*
         * A chance for the View Ware Host to verify if all thumbnail Urls are complete
        */
        public async Task<bool> WaitForThumbnailUrls()
        {
            Logger.Trace("[DropboxBackgroundModel:WaitForThumbnailUrls]");
            return await m_oThumbnailManager.WaitForThumbnailUrls();
        }


        /*
         * A chance for the View Ware Host to get all the thumbnail Urls
        */
        public async Task<bool> RefreshThumbnailUrls()
        {
            // Called by the FileCreated and FileUploaded handlers as well as from outside.
            Logger.Trace("[DropboxBackgroundModel:RefreshThumbnailUrls]");
            return await m_oThumbnailManager.RefreshThumbnailUrls();
        }



        /*
         * Read a file and convert it to bytes
    */

        protected byte[] ReadFile(string sFilename)
        {
            // Opens the file at m_sFilePath, sizes the buffer to the stream length and fills it
            // with a single Read call. If opening fails, the exception is logged and the method
            // returns null. The finally block closes the stream in every case.
            FileStream oFileStream = null;
            byte[] oArrayBytes = null;
            try
            {
                //Reads File
                oFileStream = new FileStream(m_sFilePath, FileMode.Open, FileAccess.Read);
                //Transforms File to an Array of Bytes.
                oArrayBytes = new byte[oFileStream.Length];
                oFileStream.Read(oArrayBytes, 0, Convert.ToInt32(oFileStream.Length));
            }
            catch (Exception E)
            {
                Logger.Trace("[DropboxBackgroundModel:ReadFile] EXCEPTION E= " + E.ToString());
            }
            finally
            {
                //Releases File
                if (oFileStream != null)
                {
                    oFileStream.Close();
                    oFileStream = null;
                }
            }

            Logger.Trace("[DropboxBackgroundModel:ReadFile]");

            return oArrayBytes;
        }


        /*
         * Sends an Image to the Cloud
         */

        public virtual async Task<bool> UploadImage()
        {
            // Logs in again before each upload, so the upload works without a prior session-login
            // message but costs an extra round trip. It returns false for a failed login, a null
            // FilePath, an unreadable file or any exception, and true only when the loader reports
            // success.
            bool bSuccess = false;
            try
            {
                //Login to DropBox
                if (await Login())
                {
                    //Verify File Path
                    if (m_sFilePath != null)
                    {
                        Logger.Trace("[DropboxBackgroundModel:UploadImage] m_sFilePath=" + m_sFilePath);

                        //Read Image from filepath
                        byte[] oImageBytes = ReadFile(m_sFilePath);
                        if (oImageBytes != null)
                        {
                            //Sends Image from bytes to Dropbox
                            DropNetInitializer oDropNetInitializer = ParseDropNetInitializer();
                            DropNetLoader oDropNetLoader = new DropNetLoader(oDropNetInitializer);

                            bSuccess = await oDropNetLoader.UploadImageToDropbox(oImageBytes);
                        }
                    }
                    else
                    {
                        Logger.Trace("[DropboxBackgroundModel:UploadImage] Invalid filename");
                    }
                }
                else
                {
                    Logger.Trace("[DropboxBackgroundModel:UploadImage] Login failed");
                }
            }
            catch (Exception E)
            {
                Logger.Trace("[DropboxBackgroundModel:UploadImage] ERROR=" + E.Message);
            }

            Logger.Trace("[DropboxBackgroundModel:UploadImage] Success=" + bSuccess.ToString());

            return bSuccess;
        }


        /*
         * Removes an Image from the local directory
         */
        public virtual bool DeleteImage()
        {
            // File.Delete does not throw for a file that does not exist, so a missing file still
            // returns true. A null or invalid path throws and returns false.
            bool bSuccess = false;

            try
            {
                System.IO.File.Delete(FilePath);
                Logger.Trace("[DropboxBackgroundModel:DeleteImage] PhotoFilePath = " + FilePath);

                bSuccess = true;
            }
            catch (Exception E)
            {
                Logger.Trace("[DropboxBackgroundModel:DeleteImage] ERROR=" + E.Message);
            }

            Logger.Trace("[DropboxBackgroundModel:DeleteImage] Success=" + bSuccess.ToString());

            return bSuccess;

        }



        /// <summary>
        /// Turns a cloud file name into a thumbnail URL by joining m_sScheme, the remote path
        /// without its leading slash, and the file name. For example, scheme "s:", remote path
        /// "/9/3/" and file "a.jpg" give "s:9/3/a.jpg". Any "?dl=1" is removed before the URL is
        /// added to the list. The list is logged before and after, and false is returned only if
        /// parsing or building throws.
        /// </summary>
        public virtual bool AddImageToArray(string sFileName)
        {
            bool bSuccess = false;

            Logger.Trace("[DropboxBackgroundModel:AddImageToArray]");
            Logger.Trace("[DropboxBackgroundModel:AddImageToArray] BEFORE");
            if (m_oThumbnailFilenames != null)
            {
                foreach (var sFilename in m_oThumbnailFilenames)
                {
                    Logger.Trace("[DropboxBackgroundModel:AddImageToArray] BEFORE sFilename=" + sFilename);
                }
            }

            try
            {
                var oCloudFileName = new CloudFileName(sFileName);
                string sPath = oCloudFileName.getRemotePath();
                // Drops one leading slash, so the scheme and path join without a double separator.
                if (sPath.StartsWith("/"))
                {
                    sPath = sPath.Substring(1);
                }

                var builder = new StringBuilder();

                builder.Append(m_sScheme)
                    .Append(sPath)
                    .Append(oCloudFileName.getFilename());

                string sThumbnailUrl = builder.ToString();

                // Entries are not checked for duplicates, so adding the same name twice stores it
                // twice.
                m_oThumbnailFilenames.Add(sThumbnailUrl.Replace("?dl=1", ""));

                bSuccess = true;
                Logger.Trace("[DropboxBackgroundModel:AddImageToArray] Success=" + bSuccess.ToString());
            }
            catch (Exception E)
            {
                Logger.Trace("[DropboxBackgroundModel:AddImageToArray] Error=" + E.Message);
            }

            Logger.Trace("[DropboxBackgroundModel:AddImageToArray] AFTER");
            if (m_oThumbnailFilenames != null)
            {
                foreach (var sFilename in m_oThumbnailFilenames)
                {
                    Logger.Trace("[DropboxBackgroundModel:AddImageToArray] AFTER sFilename=" + sFilename);
                }
            }
            return bSuccess;
        }



        /// <summary>
        /// Fills a connection setup from the parsed m_sFilePath and the decrypted credentials. If
        /// parsing throws, the partly filled object is still returned, and UploadImage then uses
        /// it.
        /// </summary>
        protected virtual DropNetInitializer ParseDropNetInitializer()
        {
            var oResult = new DropNetInitializer();

            try
            {
                CloudFileName oCloudFileName = new CloudFileName(m_sFilePath);

                oResult.UserSecret = UserSecret;
                oResult.UserToken = UserToken;

                oResult.CompanyID = oCloudFileName.CompanyId;
                oResult.JobID = oCloudFileName.JobId;
                oResult.SessionID = oCloudFileName.SessionId;
                oResult.FileType = oCloudFileName.FileType;
                oResult.ViolationID = oCloudFileName.ViolationId;
                oResult.Date = oCloudFileName.getDate();

                // Only records whether each credential is present, never its value.
                Logger.Trace("[DropboxBackgroundModel:ParseDropNetInitializer] UserSecret: " + (string.IsNullOrEmpty(oResult.UserSecret) ? "missing" : "set"));
                Logger.Trace("[DropboxBackgroundModel:ParseDropNetInitializer] UserToken: " + (string.IsNullOrEmpty(oResult.UserToken) ? "missing" : "set"));
                Logger.Trace("[DropboxBackgroundModel:ParseDropNetInitializer] FileType: " + oResult.FileType);
            }
            catch (Exception E)
            {
                Logger.Trace("[DropboxBackgroundModel:LoadDropNetInitializer] ERROR=" + E.Message);
            }

            Logger.Trace("[DropboxBackgroundModel:LoadDropNetInitializer] DropNetInitializer Created");

            return oResult;
        }

        /// <summary>
        /// Builds a new cloud file name for the given type from the current session and selection.
        /// Photo files take StorageJobID as the job, and every other type gets an empty job.
        /// Violation types take OfflineID when it is non-empty, otherwise ViolationID. The date is
        /// the local time of the call. The result is an empty string if anything throws.
        /// </summary>
        public string GenerateFileName(CloudFileName.CloudFileNameTypeEnum eFileType)
        {
            string sResult = string.Empty;

            Logger.Trace("[DropboxBackgroundModel:GenerateFileName] eFileType=" + eFileType.ToString());

            try
            {
                DropNetInitializer oDropNetInitializer = new DropNetInitializer();
                Logger.Trace("[DropboxBackgroundModel:GenerateFileName] DropNetInitializer instantiated");

                oDropNetInitializer.CompanyID = CompanyID;
                oDropNetInitializer.SessionID = SessionID;
                oDropNetInitializer.FileType = eFileType;

                if (eFileType == CloudFileName.CloudFileNameTypeEnum.Photo)
                {
                    oDropNetInitializer.JobID = StorageJobID;
                }
                else
                {
                    oDropNetInitializer.JobID = "";
                }

                if ((eFileType == CloudFileName.CloudFileNameTypeEnum.PhotoViolation) ||
                    (eFileType == CloudFileName.CloudFileNameTypeEnum.SignatureViolationApproved))
                {
                    // An offline violation has no ViolationID yet, so its files are named after the OfflineID
                    if (OfflineID != null && OfflineID.Length > 0)
                    {
                        oDropNetInitializer.ViolationID = "";
                        oDropNetInitializer.TemporaryID = OfflineID;
                    }
                    else
                    {
                        oDropNetInitializer.ViolationID = ViolationID;
                        oDropNetInitializer.TemporaryID = "";
                    }
                }
                else
                {
                    oDropNetInitializer.ViolationID = "";
                    oDropNetInitializer.TemporaryID = "";
                }

                // Uses the local clock, so two names made in quick succession differ only by what
                // the loader adds.
                oDropNetInitializer.Date = DateTime.Now;

                DropNetLoader oDropNetLoader = new DropNetLoader(oDropNetInitializer);

                var oGeneratedCloudFileName = oDropNetLoader.GenerateFileName();
                sResult = oGeneratedCloudFileName.FileName;
            }
            catch (Exception E)
            {
                Logger.Trace("[DropboxBackgroundModel:GenerateFileName] EXCEPTION E=" + E.Message);
            }
            Logger.Trace("[DropboxBackgroundModel:GenerateFileName] sFileName=" + sResult.ForceString());

            return sResult;
        }


        /// <summary>
        /// Chooses the save path by the file type parsed from sFileName. Violation signatures and
        /// photos are recorded against the violation through ExecuteSaveDocument. Every other type
        /// goes to the cloud-save service with the raw file name as its path.
        /// </summary>
        public virtual async Task<bool> Execute(string sSource, string sFileName, string sDescription, string sLabel)
        {
            bool bSuccess = false;

            Logger.Trace("[DropboxBackgroundModel:Execute] sSource=" + sSource.ForceString());
            Logger.Trace("[DropboxBackgroundModel:Execute] sFileName=" + sFileName.ForceString());
            Logger.Trace("[DropboxBackgroundModel:Execute] sDescription=" + sDescription.ForceString());
            Logger.Trace("[DropboxBackgroundModel:Execute] sLabel=" + sLabel.ForceString());


            var oCloudFileName = new CloudFileName(sFileName);
            Logger.Trace("[DropboxBackgroundModel:Execute] oCloudFileName=" + oCloudFileName.ToString());
            Logger.Trace("[DropboxBackgroundModel:Execute] oCloudFileName.getFiletype()=" + oCloudFileName.getFiletype().ToString());


            if ((oCloudFileName.getFiletype() == CloudFileName.CloudFileNameTypeEnum.SignatureViolationApproved) ||
                (oCloudFileName.getFiletype() == CloudFileName.CloudFileNameTypeEnum.PhotoViolation))
            {
                bSuccess = await ExecuteSaveDocument(sSource, oCloudFileName, sDescription, sLabel);
            }
            else
            {
                bSuccess = await ExecuteCloudSave(sSource, sFileName, sDescription, sLabel);
            }

            return bSuccess;

        }


        /// <summary>
        /// Reads SessionID and StorageJobID again from the configuration store instead of using the
        /// properties on this object. The call counts as a success only when the response, its
        /// payload and its ErrorInfo are all present and ErrorInfo reports success.
        /// </summary>
        public virtual async Task<bool> ExecuteCloudSave(string sSource, string sPath, string sDescription, string sLabel)
        {
            bool bSuccess = false;

            try
            {
                Logger.Trace("[DropboxBackgroundModel:ExecuteCloudSave]");

                ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();

                long lSessionID = await oConfigDB.Get<long>("SessionID");
                long lJobID = await oConfigDB.Get<long>("StorageJobID");

                Logger.Trace("[DropboxBackgroundModel:ExecuteCloudSave] lSessionID=" + lSessionID.ToString());
                Logger.Trace("[DropboxBackgroundModel:ExecuteCloudSave] lJobID=" + lJobID.ToString());

                var oRequest = new CloudSaveRequest();
                var oRequestPayload = new CloudSaveRequestPayload();

                oRequest.Payload = oRequestPayload;
                oRequestPayload.SessionID = lSessionID;
                oRequestPayload.JobID = lJobID;
                oRequestPayload.Source = sSource;
                oRequestPayload.Path = sPath;
                oRequestPayload.Description = sDescription;
                oRequestPayload.Label = sLabel;


                var oService = new CloudSaveService(oRequest);

                var oResponse = await oService.ExecuteAsync<CloudSaveResponse>();
                // A response missing any of these three parts is treated as a communication
                // failure. If an exception is thrown, m_sErrorDescription keeps its previous
                // value.
                if ((oResponse != null) && (oResponse.Payload != null) && (oResponse.Payload.ErrorInfo != null))
                {
                    CloudSaveResponsePayload oResponsePayload = oResponse.Payload;
                    // The description is stored even on success, so it always reflects the last
                    // service reply.
                    m_sErrorDescription = oResponsePayload.ErrorInfo.Description;

                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        Logger.Trace("[DropboxBackgroundModel:ExecuteCloudSave] Successful");
                        Logger.Trace("[DropboxBackgroundModel:ExecuteCloudSave] oResponsePayload=" + oResponsePayload);

                        bSuccess = true;
                    }
                }
                else
                {
                    m_sErrorDescription = "Communication Failure";
                }

            }
            catch (Exception E)
            {
                Logger.Trace("[DropboxBackgroundModel:ExecuteCloudSave] EXCEPTION E=" + E.ToString());
            }

            Logger.Trace("[DropboxBackgroundModel:ExecuteCloudSave] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }



        /// <summary>
        /// Builds the remote path from the parsed name and hands it, with the numeric IDs, to a new
        /// ViolationModel. Session or violation IDs that don't parse become 0, because TryParse
        /// sets its out value to 0 on failure.
        /// </summary>
        public virtual async Task<bool> ExecuteSaveDocument(string sSource, CloudFileName oCloudFileName, string sDescription, string sLabel)
        {
            bool bSuccess = false;
            try
            {
                Logger.Trace("[DropboxBackgroundModel:ExecuteSaveDocument]");

                string sPath = oCloudFileName.getRemotePath() + oCloudFileName.getFilename();
                long lSessionID = 0;
                long.TryParse(oCloudFileName.getSessionId(), out lSessionID);

                long lViolationID = 0;
                long.TryParse(oCloudFileName.getViolationId(), out lViolationID);

                ViolationModel oViolationModel = new ViolationModel();

                bSuccess = await oViolationModel.SaveDocumentReference(sSource, sPath, lViolationID, lSessionID, sDescription, sLabel);

            }

            catch (Exception E)
            {
                Logger.Trace("[DropboxBackgroundModel:ExecuteSaveDocument] EXCEPTION E=" + E.ToString());
            }

            Logger.Trace("[DropboxBackgroundModel:ExecuteSaveDocument] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }




        /// <summary>
        /// Used once an offline violation gets its server ID. Each matching local file is given the
        /// same name with lViolationID in the second-to-last position and an empty string in the
        /// last. The file type, company, session, job, date, sequence and abbreviation are kept.
        /// </summary>
        public int RenameFilesForOfflineViolation(string sOfflineID, long lViolationID)
        {
            Logger.Trace("[DropboxBackgroundModel:RenameFilesForOfflineViolation]");

            return RenameFilesWithTemporaryID(sOfflineID,
                (oCurrentFileName) =>
                {
                    Logger.Trace("[DropboxBackgroundModel:RenameFilesForOfflineViolation:Renamer] lViolationID=" + lViolationID.ToString());


                    return new CloudFileName(oCurrentFileName.FileType,
                        oCurrentFileName.CompanyId,
                        oCurrentFileName.SessionId,
                        oCurrentFileName.MasterJobId,
                        oCurrentFileName.JobId,
                        oCurrentFileName.CreateDate,
                        oCurrentFileName.Sequence,
                        oCurrentFileName.Abbreviation,
                        lViolationID.ToString(),
                        "");
                });
        }


        /// <summary>
        /// Renames each file in the upload folder whose name contains "_T" followed by sOfflineID.
        /// For example, the ID "ab" gives the pattern "*_Tab*". A null or empty ID does nothing and
        /// returns 0. It returns the number of files renamed. Files the renamer maps to null, and
        /// files whose rename throws, are counted as matches only and keep their names.
        /// </summary>
        public int RenameFilesWithTemporaryID(string sOfflineID, Func<CloudFileName, CloudFileName> fFileRenamer)
        {
            int iMatchingCount = 0;
            int iRenamedCount = 0;
            Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID]");

            if ((sOfflineID != null) && (sOfflineID.Length > 0))
            {
                Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] sOfflineID=" + sOfflineID);


                string sFolder = TinyIoCContainer.Current.Resolve<ILocalFileSystem>().UploadFolderName;
                string sMatchExpression = "*_T" + sOfflineID + "*";
                Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] sMatchExpression=" + sMatchExpression);


                FileSystemManager oFileSystemManager = new FileSystemManager();
                var oFileInfoList = oFileSystemManager.GetFolderFileList(sFolder, sMatchExpression);
                if (oFileInfoList != null)
                {
                    iMatchingCount = oFileInfoList.Count;
                    foreach (var oFile in oFileInfoList)
                    {
                        Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] oFile.FullName=" + oFile.FullName);
                        Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] oFile.Name=" + oFile.Name);


                        var oCurrentFileName = new CloudFileName(oFile.Name);

                        CloudFileName oNewFileName = null;

                        // Without a renamer every match is skipped, so the result is 0 while
                        // iMatchingCount still counts the files.
                        if (fFileRenamer != null)
                        {
                            Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] Invoke rename function");

                            oNewFileName = fFileRenamer(oCurrentFileName);
                        }

                        if (oNewFileName != null)
                        {
                            string sNewFileName = oNewFileName.getFilename();
                            Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] sNewFileName=" + sNewFileName);

                            try
                            {
                                // Each rename has its own try block, so one failure doesn't stop
                                // the rest of the loop.
                                oFile.Rename(sNewFileName);
                                Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] Rename complete");
                                iRenamedCount ++;
                            }
                            catch (Exception E2)
                            {
                                Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] EXCEPTION E2=" + E2.ToString());
                            }
                        }
                        else
                        {
                            Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] ERROR - New file name is invalid");
                        }
                    }
                }
            }


            Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] iMatchingCount=" + iMatchingCount.ToString());
            Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] iRenamedCount=" + iRenamedCount.ToString());

            return iRenamedCount;
        }

    }
}
