/*
 * Runs as a repeating background task that uploads every file in a folder, one after another,
 * through DropboxFileUpload. The constructor sets the base task's delay interval and parameter.
 * Tickle queues an extra run. PerformTask calls UploadAll whatever the parameter is. UploadAll
 * counts the temporary files and lists the candidate files, then uploads each one and publishes an
 * event for each success. It then publishes a summary with success and pending counts and records
 * an app event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.FileSystem;
using BririDex.Shared.Core.Threading;
using QuameFen.Shared.Core.Database.Common.AppEvents;
using QuameFen.Shared.Core.Models.AppEvents;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.Dropbox.Upload
{
    public class DropboxUploadManager : BaseBackgroundTask<DropboxUploadManager.UploadType>
    {
        #region Public Enums
        public enum UploadType
        {
            Timeout,
            Tickle
        }
        #endregion

        #region Protected Properties
        /// <summary>
        /// Given in seconds and multiplied by 1000 in the constructor.
        /// </summary>
        protected const int RETRY_INTERVAL = 120;
        protected string m_sFolderPath;
        #endregion

        #region Constructors
        public DropboxUploadManager(string sFolderPath):base("DropboxUploadManager")
        {
            Logger.Trace("[DropboxUploadManager:DropboxUploadManager]");

            m_sFolderPath = sFolderPath;
            // 120 * 1000 = 120000 is the value handed to the base class as DelayInterval.
            DelayInterval = RETRY_INTERVAL * 1000;
            DelayParameter = UploadType.Timeout;
        }
        #endregion

        #region Public Methods
        public bool Start(bool bImmediateDelayExpiration = true)
        {
            return base.Start(bImmediateDelayExpiration);
        }

        public bool PleaseStop()
        {
            return base.PleaseStop();
        }

        /// <summary>
        /// Queues a Tickle item through the base class's list overload; PerformTask handles it the
        /// same way as Timeout.
        /// </summary>
        public bool Tickle()
        {
            return this.Tickle(new List<UploadType> { UploadType.Tickle });
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Counts files in the folder that match "*_TG*". A null list or an exception gives 0, and
        /// the count is used only in the app event text.
        /// </summary>
        protected int CountTemporaryFiles()
        {
            int iTemporaryCount = 0;
            try
            {
                Logger.Trace("[DropboxUploadManager:CountTemporaryFiles]");

                string sPath = m_sFolderPath;
                FileSystemManager oFileSystemManager = new FileSystemManager();
                var localFileList = oFileSystemManager.GetFolderFileList(sPath, "*_TG*", null);
                if (localFileList != null)
                {
                    iTemporaryCount = localFileList.Count;
                }
            }
            catch (Exception e)
            {
                Logger.Trace("[DropboxUploadManager:CountTemporaryFiles] EXCEPTION E=" + e);
            }
            Logger.Trace("[DropboxUploadManager:CountTemporaryFiles] iTemporaryCount=" + iTemporaryCount);

            return iTemporaryCount;
        }

        protected System.Collections.Generic.List<System.IO.FileInfo>? ReturnFilesList()
        {
            Logger.Trace("[DropboxUploadManager:ReturnFilesList]");
            string sPath = m_sFolderPath;
            FileSystemManager oFileSystemManager = new FileSystemManager();
            // Unlike CountTemporaryFiles, it lists with "*" and passes "*_TG*" as the third
            // argument instead of null. No try/catch here, so failures reach the caller.
            System.Collections.Generic.List<System.IO.FileInfo>? fileList = oFileSystemManager.GetFolderFileList(sPath, "*", "*_TG*");
            Logger.Trace("[DropboxUploadManager:ReturnFilesList] Complete");

            return fileList;
        }
        /// <summary>
        /// Returns true only if listing the files and the whole loop finish without an exception.
        /// The counts, the summary and the app event are produced either way.
        /// </summary>
        public async Task<bool> UploadAll()
        {
            bool bSuccess = false;
            int iSuccessFileCount = 0;
            int iPendingFileCount = 0;
            int iTemporaryFileCount = 0;

            Logger.Trace("[DropboxUploadManager:UploadAll]");

            try
            {
                iTemporaryFileCount = CountTemporaryFiles();
                var localFileList = ReturnFilesList();
                // A null list throws here and is caught below, so bSuccess stays false and no file
                // is tried.
                foreach (var fileInfo in localFileList!)
                {
                    // A model is resolved from the container for each file and given that file's
                    // full path before the upload object is built around it.
                    DropboxBackgroundModel dropboxBackgroundModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
                    dropboxBackgroundModel.FilePath = fileInfo.FullName;

                    Logger.Trace("[DropboxUploadManager:UploadAll] FileName = " + fileInfo.FullName);

                    Logger.Trace("[DropboxUploadManager:UploadAll] Run Machine...");

                    DropboxFileUpload dropboxFileUpload =
                        new DropboxFileUpload(fileInfo.FullName, dropboxBackgroundModel);

                    // Awaited one file at a time, and each call can wait up to 180 seconds. An
                    // exception here ends the loop and skips the remaining files.
                    bool bUpload = await dropboxFileUpload.Upload();

                    Logger.Trace("[DropboxUploadManager:UploadAll] ...Machine Complete");

                    Logger.Trace("[DropboxUploadManager:UploadAll] bUploaded=" + bUpload);

                    if (bUpload)
                    {
                        iSuccessFileCount++;

                        Logger.Trace("[DropboxUploadManager:UploadAll] Publish event");
                        new Messenger.CloudStorageEventMessage
                        {
                            CloudStorageEvent = Messenger.CloudStorageEvent.FileUploaded
                        }.PublishAsync();
                    }
                }
                bSuccess = true;
            }
            catch (Exception e)
            {
                Logger.Trace("[DropboxUploadManager:UploadAll] ERROR= " + e.Message);
            }

            try
            {
                // Listed again after the loop, so the pending count shows the folder as it is now.
                // If the listing fails, the count stays 0.
                iPendingFileCount = ReturnFilesList()!.Count;
            }
            catch (Exception) { }

            Logger.Trace("[DropboxUploadManager:UploadAll] Publish Summary. iSuccessFileCount=" + iSuccessFileCount + ", iPendingFileCount=" + iPendingFileCount);

            Messenger.CloudStorageEventMessage cloudStorageEventMessage = new Messenger.CloudStorageEventMessage
            {
                CloudStorageEvent = Messenger.CloudStorageEvent.UploadComplete,
                Summary = new Messenger.CloudStorageEventMessage.UploadSummary
                {
                    SuccessCount = iSuccessFileCount,
                    PendingCount = iPendingFileCount
                }
            };
            // Published with the success count and pending count whether or not the loop
            // completed.
            cloudStorageEventMessage.PublishAsync();

            await new AppEventModel().Add("Dropbox Upload",
                "Uploaded=" + iSuccessFileCount + ",  Pending=" + iPendingFileCount + ",  Temporary=" +
                iTemporaryFileCount, AppEventCategoryType.CloudStorage,
                AppEventPriorityType.Informative);

            Logger.Trace("[DropboxUploadManager:UploadAll] Success " + bSuccess);
            return bSuccess;
        }
        #endregion
        #region Overrides
        /// <summary>
        /// The parameter only shows up in the log. True is returned whatever UploadAll reports.
        /// </summary>
        protected override async Task<bool> PerformTask(UploadType oParameter, bool bQueueEmpty)
        {
            Logger.Trace("[DropboxUploadManager:PerformTask] Now=" + System.DateTime.Now.ToString("O"));
            Logger.Trace("[DropboxUploadManager:PerformTask] oParameter=" + oParameter);

            // Send data
            bool bUpload = await UploadAll();

            Logger.Trace("[DropboxUploadManager:PerformTask] bUpload=" + bUpload);

            return true;
        }
        #endregion
    }
}
