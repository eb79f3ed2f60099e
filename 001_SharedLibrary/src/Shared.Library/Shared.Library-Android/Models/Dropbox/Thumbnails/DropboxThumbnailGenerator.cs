/*
 * Collects thumbnail locations for a request's job, violation and temporary photo IDs, from the
 * cloud through DropNetLoader and from files in the local upload folder, and passes the result to
 * the request's completion callback. Load starts the work on a thread-pool thread and returns at
 * once. CreateStateMachine wires a Stateless machine that runs one handler per state in a fixed
 * order. Every handler appends to the generator itself, a List<ThumbnailUrl>, so that list is the
 * state shared by all stages and is what the callback receives on success. Any Failure trigger
 * jumps to Failed, which reports false and null, and both endings pass through Complete back to
 * Ready.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Stateless;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.FileSystem;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.CloudStorage.Dropbox.StorageProvider;
using QuameFen.Shared.Core.FileSystem;
using TinyIoC;



namespace QuameFen.Shared.Core.Models.Dropbox.Thumbnails
{
    /// <summary>
    /// The generator is its own result: stages call Add on this list, and nothing here clears it,
    /// so a second Load on the same instance appends to entries already gathered.
    /// </summary>
    public class DropboxThumbnailGenerator : List<ThumbnailUrl>
    {
        /// <summary>
        /// States of one generation run; the configured path is Ready, Login, JobsPhotos,
        /// LocalJobPhotos, ViolatonPhotos, LocalViolatonPhotos, then Successful or Failed, then
        /// Complete.
        /// </summary>
        protected enum SMState
        {
            Ready,
            Login,
            JobsPhotos,
            LocalJobPhotos,
            ViolatonPhotos,
            LocalViolatonPhotos,
            TemporaryPhotos,

            Successful,
            Failed,
            Complete,
        }

        /// <summary>
        /// Start leaves Ready; every handler returns Success or Failure, and RunHandler also yields
        /// Failure when a handler throws.
        /// </summary>
        protected enum SMTrigger
        {
            Start,
            Success,
            Failure,
        }

        public DropboxThumbnailGenerator()
        {
        }
        /// <summary>
        /// Converts each entry with ThumbnailUrl.ToString, keeping list order: cloud job URLs,
        /// local job files, cloud violation URLs, then local violation and temporary files.
        /// </summary>
        public List<string> ToUrls()
        {
            List<string> oURLs = new List<string>();

            Logger.Trace("[DropboxThumbnailGenerator:ToUrls]");

            foreach (ThumbnailUrl oThumbnailUrl in this)
            {
                oURLs.Add(oThumbnailUrl.ToString());
            }

            return oURLs;
        }
        /// <summary>
        /// Results arrive only through the request's CompletionCallback, so the true returned here
        /// means the work was queued, not that any thumbnail was found.
        /// </summary>
        public bool Load(DropboxThumbnailRequest oDropboxThumbnailRequest)
        {
            Logger.Trace("[DropboxThumbnailGenerator:Load]");

            // The machine is created and started on a pool thread, so the caller is not blocked
            // while cloud lookups and folder scans run.
            ThreadPool.QueueUserWorkItem(async state =>
            {
                Logger.Trace("[DropboxThumbnailGenerator:Load] Creating");

                StateMachine<SMState, SMTrigger> oDropboxThumbGenStateMachine = CreateStateMachine(oDropboxThumbnailRequest);

                Logger.Trace("[DropboxThumbnailGenerator:Load] Starting Now=" + DateTime.Now.ToString("O"));

                // Firing Start moves Ready to Login, whose entry action then drives every later
                // transition itself.
                oDropboxThumbGenStateMachine.Fire(SMTrigger.Start);
            });

            return true;
        }
        /// <summary>
        /// Builds a new machine per call that captures the request in each entry action; each
        /// state's entry action runs its handler and fires the returned trigger, so the chain
        /// advances without any outside caller.
        /// </summary>
        protected StateMachine<SMState, SMTrigger> CreateStateMachine(DropboxThumbnailRequest oDropboxThumbnailRequest)
        {
            Logger.Trace("[DropboxThumbnailGenerator:CreateStateMachine] Now=" + DateTime.Now.ToString("O"));

            // Starting in Ready means only Start is accepted first; any other trigger at this
            // point has no permitted transition.
            StateMachine<SMState, SMTrigger> oStateMachine = new StateMachine<SMState, SMTrigger>(SMState.Ready);

            oStateMachine.Configure(SMState.Ready)
                .Permit(SMTrigger.Start, SMState.Login);

            oStateMachine.Configure(SMState.Login)
                .OnEntry(async t =>
                {
                    // The lambda is awaited only inside itself, so Fire runs after the handler's
                    // task finishes, and RunHandler ensures it gets Success or Failure rather than
                    // an exception.
                    oStateMachine.Fire(await RunHandler(() => HandleLogin(oDropboxThumbnailRequest)));
                })
                .Permit(SMTrigger.Success, SMState.JobsPhotos)
                .Permit(SMTrigger.Failure, SMState.Failed);

            // Cloud job thumbnails are looked up only after Login reports Success; a Failure skips
            // every photo stage and goes straight to Failed.
            oStateMachine.Configure(SMState.JobsPhotos)
                .OnEntry(async t =>
                {
                    oStateMachine.Fire(await RunHandler(() => HandleJobPhotos(oDropboxThumbnailRequest)));
                })
                .Permit(SMTrigger.Success, SMState.LocalJobPhotos)
                .Permit(SMTrigger.Failure, SMState.Failed);

            // Local job files are scanned after the cloud job lookup, so in the list they follow
            // that stage's URLs.
            oStateMachine.Configure(SMState.LocalJobPhotos)
                .OnEntry(async t =>
                {
                    oStateMachine.Fire(await RunHandler(() => HandleLocalJobPhotos(oDropboxThumbnailRequest)));
                })
                .Permit(SMTrigger.Success, SMState.ViolatonPhotos)
                .Permit(SMTrigger.Failure, SMState.Failed);

            // Cloud violation lookup; a Failure here still leaves earlier job entries in the list,
            // but the callback in Failed receives null instead of them.
            oStateMachine.Configure(SMState.ViolatonPhotos)
                .OnEntry(async t =>
                {
                    oStateMachine.Fire(await RunHandler(() => HandleViolationPhotos(oDropboxThumbnailRequest)));
                })
                .Permit(SMTrigger.Success, SMState.LocalViolatonPhotos)
                .Permit(SMTrigger.Failure, SMState.Failed);

            // Last gathering stage, which also scans temporary IDs; its Success is the only way
            // into Successful.
            oStateMachine.Configure(SMState.LocalViolatonPhotos)
                .OnEntry(async t =>
                {
                    oStateMachine.Fire(await RunHandler(() => HandleLocalViolationPhotos(oDropboxThumbnailRequest)));
                })
                .Permit(SMTrigger.Success, SMState.Successful)
                .Permit(SMTrigger.Failure, SMState.Failed);

            // Both triggers lead to Complete, so an exception in the success callback cannot route
            // the run into Failed and report a second time.
            oStateMachine.Configure(SMState.Successful)
                .OnEntry(async t =>
                {
                    oStateMachine.Fire(await RunHandler(() => HandleSuccessful(oDropboxThumbnailRequest)));
                })
                .Permit(SMTrigger.Success, SMState.Complete)
                .Permit(SMTrigger.Failure, SMState.Complete);

            // Entered from any gathering stage's Failure; both triggers lead to Complete, so the
            // failure callback runs once.
            oStateMachine.Configure(SMState.Failed)
                .OnEntry(async t =>
                {
                    oStateMachine.Fire(await RunHandler(() => HandleFailed(oDropboxThumbnailRequest)));
                })
                .Permit(SMTrigger.Success, SMState.Complete)
                .Permit(SMTrigger.Failure, SMState.Complete);

            // Returning to Ready closes the cycle; the machine lives only in Load's work item, so
            // nothing fires Start on it again.
            oStateMachine.Configure(SMState.Complete)
                .OnEntry(async t =>
                {
                    oStateMachine.Fire(await RunHandler(() => HandleComplete(oDropboxThumbnailRequest)));
                })
                .Permit(SMTrigger.Success, SMState.Ready)
                .Permit(SMTrigger.Failure, SMState.Ready);

            return oStateMachine;
        }

        /// <summary>
        /// Catches every exception from the handler, including a null request member dereferenced
        /// while setting up a loader, logs only its message, and turns it into Failure.
        /// </summary>
        protected async Task<SMTrigger> RunHandler(Func<Task<SMTrigger>> oHandler)
        {
            try
            {
                return await oHandler();
            }
            catch (Exception ex)
            {
                Logger.Trace("[DropboxThumbnailGenerator:RunHandler] Exception=" + ex.Message);
                return SMTrigger.Failure;
            }
        }

        /// <summary>
        /// Makes no call and always returns Success, so the Login stage never leads to Failed.
        /// </summary>
        protected async Task<SMTrigger> HandleLogin(DropboxThumbnailRequest oDropboxThumbnailRequest)
        {
            SMTrigger eResult = SMTrigger.Failure;

            Logger.Trace("[DropboxThumbnailGenerator:HandleLogin] Now=" + DateTime.Now.ToString("O"));

            eResult = SMTrigger.Success;

            Logger.Trace("[DropboxThumbnailGenerator:HandleInitialize] eResult=" + eResult.ToString());

            return eResult;
        }

        /// <summary>
        /// Asks DropNetLoader for cloud thumbnail URLs for each job ID and adds them in the order
        /// returned; a null request or null JobIds adds nothing and still returns Success.
        /// </summary>
        protected async Task<SMTrigger> HandleJobPhotos(DropboxThumbnailRequest oDropboxThumbnailRequest)
        {
            SMTrigger eResult = SMTrigger.Failure;

            Logger.Trace("[DropboxThumbnailGenerator:HandleJobPhotos] Now=" + DateTime.Now.ToString("O"));

            if (oDropboxThumbnailRequest != null && oDropboxThumbnailRequest.JobIds != null)
            {
                // Credentials come from the request's DropNetInitializer; if that member is null,
                // the copies below throw and RunHandler turns the stage into Failure.
                DropNetInitializer oInitializer = new DropNetInitializer();

                oInitializer.CompanyID = oDropboxThumbnailRequest.DropNetInitializer.CompanyID;
                oInitializer.SessionID = oDropboxThumbnailRequest.DropNetInitializer.SessionID;
                oInitializer.UserToken = oDropboxThumbnailRequest.DropNetInitializer.UserToken;
                oInitializer.UserSecret = oDropboxThumbnailRequest.DropNetInitializer.UserSecret;
                oInitializer.FileType = CloudFileName.CloudFileNameTypeEnum.Photo;
                oInitializer.Scheme = "dropthumb://";

                foreach (string sJobID in oDropboxThumbnailRequest.JobIds)
                {
                    if (sJobID != null && sJobID.Length > 0)
                    {
                        // Cancellation is checked per ID and only skips the remaining IDs; the
                        // stage still returns Success, so a cancelled run still ends in Successful
                        // with whatever was added.
                        if (!oDropboxThumbnailRequest.CancellationToken.IsCancellationRequested)
                        {
                            Logger.Trace("[DropboxThumbnailGenerator:HandleJobPhotos] sJobID=" + sJobID);

                            // One initializer is reused, and JobID is overwritten before each new
                            // loader is built, so each loader sees only the current ID.
                            oInitializer.JobID = sJobID;

                            DropNetLoader oLoader = new DropNetLoader(oInitializer);

                            // A null result is skipped without failing; an exception from the
                            // loader propagates to RunHandler and fails the whole run.
                            var sURLs = await oLoader.GetThumbnailSchemaURLs();
                            if (sURLs != null)
                            {
                                Logger.Trace("[DropboxThumbnailGenerator:HandleJobPhotos] sURLs.Count=" + sURLs.Count.ToString());

                                foreach (string sURL in sURLs)
                                {
                                    Add(new ThumbnailUrl(sURL));
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                Logger.Trace("[DropboxThumbnailGenerator:HandleJobPhotos] No Violations");
            }
            // Success is returned whether or not any URLs were found.
            eResult = SMTrigger.Success;

            Logger.Trace("[DropboxThumbnailGenerator:HandleJobPhotos] eResult=" + eResult.ToString());

            return eResult;
        }

        /// <summary>
        /// Scans the local upload folder for files whose names match each job ID and adds them as
        /// file entries; a null request or null JobIds adds nothing.
        /// </summary>
        protected async Task<SMTrigger> HandleLocalJobPhotos(DropboxThumbnailRequest oDropboxThumbnailRequest)
        {
            SMTrigger eResult = SMTrigger.Failure;

            Logger.Trace("[DropboxThumbnailGenerator:HandleLocalJobPhotos] Now=" + DateTime.Now.ToString("O"));

            FileSystemManager oFileSystemManager = new FileSystemManager();

            // The folder comes from the ILocalFileSystem registered in TinyIoC; if none is
            // registered, Resolve throws and RunHandler reports Failure.
            string sLocalFilesRootFolder = TinyIoCContainer.Current.Resolve<ILocalFileSystem>().UploadFolderName;

            if (oDropboxThumbnailRequest != null && oDropboxThumbnailRequest.JobIds != null)
            {
                foreach (string sJobID in oDropboxThumbnailRequest.JobIds)
                {
                    if (sJobID != null && sJobID.Length > 0)
                    {
                        if (!oDropboxThumbnailRequest.CancellationToken.IsCancellationRequested)
                        {
                            Logger.Trace("[DropboxThumbnailGenerator:HandleLocalJobPhotos] sJobID=" + sJobID);

                            // For job ID 42 the mask is "*_J42*"; the J prefix keeps these
                            // separate from the V and T masks used for violation and temporary
                            // IDs.
                            string sFileMask = "*_J" + sJobID + "*";

                            // A null list is skipped; each FileInfo found becomes a ThumbnailUrl
                            // of type File holding the full path.
                            List<FileInfo> oSubfolderFiles = oFileSystemManager.GetFolderFileList(sLocalFilesRootFolder, sFileMask);
                            if (oSubfolderFiles != null)
                            {
                                // Local
                                foreach (FileInfo oFileInfo in oSubfolderFiles)
                                {
                                    Add(new ThumbnailUrl(ThumbnailUrlType.File, oFileInfo.FullName));
                                }
                            }
                        }
                    }
                }
            }
            eResult = SMTrigger.Success;

            Logger.Trace("[DropboxThumbnailGenerator:HandleLocalViolationPhotos] eResult=" + eResult.ToString());

            return eResult;
        }
        /// <summary>
        /// Same flow as HandleJobPhotos, but with ViolationIds, the PhotoViolation file type and
        /// ViolationID set per ID; a null request or null ViolationIds adds nothing.
        /// </summary>
        protected async Task<SMTrigger> HandleViolationPhotos(DropboxThumbnailRequest oDropboxThumbnailRequest)
        {
            SMTrigger eResult = SMTrigger.Failure;

            Logger.Trace("[DropboxThumbnailGenerator:HandleViolationPhotos] Now=" + DateTime.Now.ToString("O"));

            if (oDropboxThumbnailRequest != null && oDropboxThumbnailRequest.ViolationIds != null)
            {
                DropNetInitializer oInitializer = new DropNetInitializer();

                oInitializer.CompanyID = oDropboxThumbnailRequest.DropNetInitializer.CompanyID;
                oInitializer.SessionID = oDropboxThumbnailRequest.DropNetInitializer.SessionID;
                oInitializer.UserToken = oDropboxThumbnailRequest.DropNetInitializer.UserToken;
                oInitializer.UserSecret = oDropboxThumbnailRequest.DropNetInitializer.UserSecret;
                oInitializer.FileType = CloudFileName.CloudFileNameTypeEnum.PhotoViolation;
                oInitializer.Scheme = "dropthumb://";

                // Setting for violations.
                foreach (string sViolationID in oDropboxThumbnailRequest.ViolationIds)
                {
                    if (sViolationID != null && sViolationID.Length > 0)
                    {
                        if (!oDropboxThumbnailRequest.CancellationToken.IsCancellationRequested)
                        {
                            Logger.Trace("[DropboxThumbnailGenerator:HandleViolationPhotos] sViolationID=" + sViolationID);

                            // The initializer here is new, so only ViolationID changes between
                            // iterations and JobID keeps its default.
                            oInitializer.ViolationID = sViolationID;

                            DropNetLoader oLoader = new DropNetLoader(oInitializer);

                            var sURLs = await oLoader.GetThumbnailSchemaURLs();
                            if (sURLs != null)
                            {
                                Logger.Trace("[DropboxThumbnailGenerator:HandleViolationPhotos] sURLs.Count=" + sURLs.Count.ToString());

                                // Violations
                                foreach (string sURL in sURLs)
                                {
                                    Add(new ThumbnailUrl(sURL));
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                Logger.Trace("[DropboxThumbnailGenerator:HandleViolationPhotos] No Violations");
            }
            eResult = SMTrigger.Success;

            Logger.Trace("[DropboxThumbnailGenerator:HandleViolationPhotos] eResult=" + eResult.ToString());

            return eResult;
        }

        /// <summary>
        /// Scans the upload folder first for violation IDs, then for temporary IDs, in two
        /// independent blocks, so null ViolationIds does not stop the temporary scan.
        /// </summary>
        protected async Task<SMTrigger> HandleLocalViolationPhotos(DropboxThumbnailRequest oDropboxThumbnailRequest)
        {
            SMTrigger eResult = SMTrigger.Failure;

            Logger.Trace("[DropboxThumbnailGenerator:HandleLocalViolationPhotos] Now=" + DateTime.Now.ToString("O"));

            FileSystemManager oFileSystemManager = new FileSystemManager();

            string sLocalFilesRootFolder = TinyIoCContainer.Current.Resolve<ILocalFileSystem>().UploadFolderName;

            if (oDropboxThumbnailRequest != null && oDropboxThumbnailRequest.ViolationIds != null)
            {
                // Setting for violations.
                foreach (string sViolationID in oDropboxThumbnailRequest.ViolationIds)
                {
                    if (sViolationID != null && sViolationID.Length > 0)
                    {
                        if (!oDropboxThumbnailRequest.CancellationToken.IsCancellationRequested)
                        {
                            Logger.Trace("[DropboxThumbnailGenerator:HandleLocalViolationPhotos] sViolationID=" + sViolationID);

                            // For violation ID 7 the mask is "*_V7*".
                            string sFileMask = "*_V" + sViolationID + "*";

                            List<FileInfo> oSubfolderFiles = oFileSystemManager.GetFolderFileList(sLocalFilesRootFolder, sFileMask);
                            if (oSubfolderFiles != null)
                            {
                                // Local
                                foreach (FileInfo oFileInfo in oSubfolderFiles)
                                {
                                    Add(new ThumbnailUrl(ThumbnailUrlType.File, oFileInfo.FullName));
                                }
                            }
                        }
                    }
                }
            }

            // Temporary IDs are handled only here, after the violation files, with the same null,
            // empty-ID and cancellation checks.
            if (oDropboxThumbnailRequest != null && oDropboxThumbnailRequest.TemporaryIds != null)
            {
                foreach (string sTemporaryID in oDropboxThumbnailRequest.TemporaryIds)
                {
                    if (sTemporaryID != null && sTemporaryID.Length > 0)
                    {
                        if (!oDropboxThumbnailRequest.CancellationToken.IsCancellationRequested)
                        {
                            Logger.Trace("[DropboxThumbnailGenerator:HandleLocalViolationPhotos] sTemporaryID=" + sTemporaryID);

                            // For temporary ID 3 the mask is "*_T3*".
                            string sFileMask = "*_T" + sTemporaryID + "*";

                            List<FileInfo> oSubfolderFiles = oFileSystemManager.GetFolderFileList(sLocalFilesRootFolder, sFileMask);
                            if (oSubfolderFiles != null)
                            {
                                // Local
                                foreach (FileInfo oFileInfo in oSubfolderFiles)
                                {
                                    Add(new ThumbnailUrl(ThumbnailUrlType.File, oFileInfo.FullName));
                                }
                            }
                        }
                    }
                }
            }
            eResult = SMTrigger.Success;

            Logger.Trace("[DropboxThumbnailGenerator:HandleLocalViolationPhotos] eResult=" + eResult.ToString());

            return eResult;
        }

        /// <summary>
        /// Hands the generator itself, with everything added so far, to the callback with true;
        /// without a callback the run still ends in Complete.
        /// </summary>
        protected async Task<SMTrigger> HandleSuccessful(DropboxThumbnailRequest oDropboxThumbnailRequest)
        {
             SMTrigger eResult = SMTrigger.Failure;
           
            Logger.Trace("[DropboxThumbnailGenerator:HandleSuccessful] Now=" + DateTime.Now.ToString("O"));

            if (oDropboxThumbnailRequest != null && oDropboxThumbnailRequest.CompletionCallback != null)
            {
                // The callback runs on the pool thread driving the machine; if it throws,
                // RunHandler returns Failure, which still leads to Complete.
                oDropboxThumbnailRequest.CompletionCallback(true, this);
            }
            eResult = SMTrigger.Success;

            Logger.Trace("[DropboxThumbnailGenerator:HandleSuccessful] eResult=" + eResult.ToString());

            return eResult;
        }

        /// <summary>
        /// Reports failure with a null list, so on failure the callback never sees entries added
        /// before the failing stage.
        /// </summary>
        protected async Task<SMTrigger> HandleFailed(DropboxThumbnailRequest oDropboxThumbnailRequest)
        {
            SMTrigger eResult = SMTrigger.Failure;

            Logger.Trace("[DropboxThumbnailGenerator:HandleFailed] Now=" + DateTime.Now.ToString("O"));

            if (oDropboxThumbnailRequest != null && oDropboxThumbnailRequest.CompletionCallback != null)
            {
                oDropboxThumbnailRequest.CompletionCallback(false, null);
            }

            eResult = SMTrigger.Success;

            Logger.Trace("[DropboxThumbnailGenerator:HandleFailed] eResult=" + eResult.ToString());

            return eResult;
        }

        /// <summary>
        /// Logs each gathered entry and returns Success, which moves the machine back to Ready.
        /// </summary>
        protected async Task<SMTrigger> HandleComplete(DropboxThumbnailRequest oDropboxThumbnailRequest)
        {
            SMTrigger eResult = SMTrigger.Failure;

            Logger.Trace("[DropboxThumbnailGenerator:HandleComplete] Now=" + DateTime.Now.ToString("O"));

            foreach (ThumbnailUrl oThumbnailUrl in this)
            {
                Logger.Trace("[DropboxThumbnailGenerator:HandleComplete] URL=" + oThumbnailUrl);

            }
            eResult = SMTrigger.Success;

            Logger.Trace("[DropboxThumbnailGenerator:HandleComplete] eResult=" + eResult.ToString());


            return eResult;
        }
    }
}
