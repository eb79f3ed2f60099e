/*
 * Uploads one file through a Stateless state machine that walks Login, Upload and Delete, then
 * Successful or Failed, then Complete, and turns the result into a single boolean. Upload queues
 * the Start trigger on the thread pool and then waits on a cancellable delay. Each state's entry
 * action awaits its handler and fires the trigger that handler returns, so the machine moves on by
 * itself after Start. HandleComplete cancels the shared token source, which ends the wait early.
 * The handlers and Upload share m_bUploadSuccess, which Upload reads once the wait ends.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using Stateless;

// ReSharper disable RedundantDelegateCreation

// ReSharper disable RedundantArgumentDefaultValue
namespace QuameFen.Shared.Core.Models.Dropbox.Upload
{
    public class DropboxFileUpload
    {
        #region Protected Properties
        /// <summary>
        /// Built once in the constructor and reused for every call to Upload. The entry actions
        /// fire into this field rather than into the local being configured, so it must be assigned
        /// before Start is fired.
        /// </summary>
        protected StateMachine<UploadState, UploadTrigger>? m_oStateMachine;
        /// <summary>
        /// Not null only while Upload is waiting. It doubles as a busy flag for Upload and is the
        /// token HandleComplete cancels to wake it.
        /// </summary>
        protected CancellationTokenSource? m_oCancellationTokenSource;
        protected string? m_sFilename;
        protected DropboxBackgroundModel? m_oDropboxModel;

        /// <summary>
        /// Written by HandleLogin, HandleSuccessful and HandleFailed, and read by Upload after its
        /// wait. It is false unless the run got as far as the Successful state.
        /// </summary>
        protected bool m_bUploadSuccess;
        #endregion
        #region Constructors
        /// <summary>
        /// Only stores its arguments and builds the machine; nothing runs until Upload is called.
        /// </summary>
        public DropboxFileUpload(string sFilename, DropboxBackgroundModel oDropboxModel)
        {
            Logger.Trace("[DropboxFileUpload:DropboxFileUpload]");

            m_sFilename = sFilename;
            m_oDropboxModel = oDropboxModel;

            m_oStateMachine = CreateStateMachine();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns false at once if an upload is already waiting or the filename is null. Otherwise
        /// it starts the machine and returns whatever m_bUploadSuccess holds when Complete cancels
        /// the wait or 180 seconds pass, whichever comes first.
        /// </summary>
        public async Task<bool> Upload()
        {
            bool bSuccess = false;
            Logger.Trace("[DropboxFileUpload:Upload] Start Now=" + DateTime.Now.ToLongTimeString());
            if (m_oCancellationTokenSource == null && m_sFilename != null)
            {
                // Created before Start is queued, so HandleComplete always finds a token source to
                // cancel, even if the machine finishes very quickly.
                m_oCancellationTokenSource = new CancellationTokenSource();
                // Firing from a pool thread lets the chain of entry actions run while this method
                // awaits the delay below.
                System.Threading.ThreadPool.QueueUserWorkItem(o =>
                {
                    m_oStateMachine?.Fire(UploadTrigger.Start);
                });

                try
                {
                    // 180000 ms is a 180 second cap. When HandleComplete cancels the token, the
                    // delay throws a cancellation exception, which the empty catch absorbs as the
                    // normal way out.
                    await Task.Delay(180000, m_oCancellationTokenSource.Token);
                }
                catch (Exception)
                {
                    // ignored
                }
                // Clearing the field lets a later Upload on the same instance pass the guard
                // again. By then the machine has returned to Disconnected, where Start is
                // permitted.
                m_oCancellationTokenSource.Dispose();
                m_oCancellationTokenSource = null;

                // For example, if Login, Upload and Delete all report Success, HandleSuccessful
                // sets the flag to true before Complete cancels the wait, so true is returned. If
                // the 180 seconds run out first, the flag's value at that moment is returned.
                bSuccess = m_bUploadSuccess;
            }
            Logger.Trace("[DropboxFileUpload:Upload] Finish Now=" + DateTime.Now.ToLongTimeString());
            Logger.Trace("[DropboxFileUpload:Upload] bSuccess=" + bSuccess);

            
            return bSuccess;
        }
        #endregion

        #region Protected Methods
        // ********************************************************************************************
        protected StateMachine<UploadState, UploadTrigger> CreateStateMachine()
        {
            Logger.Trace("[DropboxFileUpload:CreateStateMachine]");
            StateMachine<UploadState, UploadTrigger> oStateMachine;
            // Create the state machine
            oStateMachine = new StateMachine<UploadState, UploadTrigger>(UploadState.Disconnected);

            // Start is accepted only in Disconnected, so the machine enters Login only from its
            // resting state.
            oStateMachine.Configure(UploadState.Disconnected)
                .Permit(UploadTrigger.Start, UploadState.Login);

            // The pattern for each working state: entering it awaits its handler and fires the
            // returned trigger. Success moves forward, and Failure goes to Failed, which skips the
            // remaining steps.
            oStateMachine.Configure(UploadState.Login)
                .OnEntry(async t => m_oStateMachine!.Fire(await HandleLogin()))
                .Permit(UploadTrigger.Success, UploadState.Upload)
                .Permit(UploadTrigger.Failure, UploadState.Failed);

            oStateMachine.Configure(UploadState.Upload)
                .OnEntry(async t => m_oStateMachine!.Fire(await HandleUpload()))
                .Permit(UploadTrigger.Success, UploadState.Delete)
                .Permit(UploadTrigger.Failure, UploadState.Failed);

            oStateMachine.Configure(UploadState.Delete)
                .OnEntry(async t => m_oStateMachine!.Fire(await HandleDelete()))
                .Permit(UploadTrigger.Success, UploadState.Successful)
                .Permit(UploadTrigger.Failure, UploadState.Failed);

            // Successful and Failed permit both triggers into Complete, so the run reaches
            // Complete whatever their handlers return.
            oStateMachine.Configure(UploadState.Successful)
                .OnEntry(async t => m_oStateMachine!.Fire(await HandleSuccessful()))
                .Permit(UploadTrigger.Success, UploadState.Complete)
                .Permit(UploadTrigger.Failure, UploadState.Complete);

            oStateMachine.Configure(UploadState.Failed)
                .OnEntry(async t => m_oStateMachine!.Fire(await HandleFailed()))
                .Permit(UploadTrigger.Success, UploadState.Complete)
                .Permit(UploadTrigger.Failure, UploadState.Complete);

            // Complete permits only Success, which returns the machine to Disconnected, ready for
            // the next Start.
            oStateMachine.Configure(UploadState.Complete)
                .OnEntry(async t => m_oStateMachine!.Fire(await HandleComplete()))
                .Permit(UploadTrigger.Success, UploadState.Disconnected);

            return oStateMachine;
        }

        /// <summary>
        /// Calls the model's Execute with the bare file name, meaning the path with its folders
        /// stripped by GetFileName. Any exception is logged and reported as false.
        /// </summary>
        protected async Task<bool> CloudSaveExecute()
        {
            bool bCloudSaveSuccess = false;
            Logger.Trace("[DropboxFileUpload:CloudSaveExecute]");
            try
            {
                Logger.Trace("[DropboxFileUpload:CloudSaveExecute] ===============================================================");
                Logger.Trace("[DropboxFileUpload:CloudSaveExecute] Execute Cloud Save...");
                bCloudSaveSuccess = await m_oDropboxModel!.Execute("1", System.IO.Path.GetFileName(m_sFilename), "File Upload", "File Upload");
                Logger.Trace("[DropboxFileUpload:CloudSaveExecute] ...CloudSave Complete!!");
                Logger.Trace("[DropboxFileUpload:CloudSaveExecute] ===============================================================");
            }
            catch (Exception e)
            {
                Logger.Trace("[DropboxFileUpload:CloudSaveExecute] EXCEPTION E= " + e);
            }
            Logger.Trace("[DropboxFileUpload:CloudSaveExecute] bCloudSaveSuccess= " + bCloudSaveSuccess);
            return bCloudSaveSuccess;
        }
        // ********************************************************************************************
        // Safe Async Methods

        protected async Task<UploadTrigger> HandleLogin()
        {
            UploadTrigger oResult = UploadTrigger.Failure;
            Logger.Trace("[DropboxFileUpload:HandleLogin]");
            try
            {
                // Cleared at the start of every run, so a true value left over from an earlier run
                // cannot leak into this one.
                m_bUploadSuccess = false;

                if (await m_oDropboxModel!.Login())
                {
                    oResult = UploadTrigger.Success;
                }
            }
            catch (Exception e)
            {
                Logger.Trace("[DropboxFileUpload:HandleLogin] EXCEPTION E=" + e);
            }
            Logger.Trace("[DropboxFileUpload:HandleLogin] oResult=" + oResult);
            return oResult;
        }

        protected async Task<UploadTrigger> HandleUpload()
        {
            UploadTrigger oResult = UploadTrigger.Failure;
            Logger.Trace("[DropboxFileUpload:HandleUpload]");
            try
            {

                // Any exception from UploadImage is caught, and the Failure trigger that was
                // preset is returned.
                if (await m_oDropboxModel!.UploadImage())
                {
                    oResult = UploadTrigger.Success;
                }
            }
            catch (Exception e)
            {
                Logger.Trace("[DropboxFileUpload:HandleUpload] EXCEPTION E=" + e);
            }
            Logger.Trace("[DropboxFileUpload:HandleUpload] oResult=" + oResult);
            return oResult;
        }

        protected async Task<UploadTrigger> HandleDelete()
        {
            UploadTrigger oResult = UploadTrigger.Failure;
            Logger.Trace("[DropboxFileUpload:HandleDelete]");
            try
            {

                // DeleteImage is called synchronously, so this handler runs to its end without
                // yielding.
                if (m_oDropboxModel!.DeleteImage())
                {
                    oResult = UploadTrigger.Success;
                }
            }
            catch (Exception e)
            {
                Logger.Trace("[DropboxFileUpload:HandleDelete] EXCEPTION E=" + e);
            }
            Logger.Trace("[DropboxFileUpload:HandleDelete] oResult=" + oResult);
            return oResult;
        }
        protected async Task<UploadTrigger> HandleSuccessful()
        {
            UploadTrigger oResult = UploadTrigger.Failure;
            Logger.Trace("[DropboxFileUpload:HandleSuccessful]");
            try
            {
                // The flag is set before the Complete transition cancels Upload's wait, so Upload
                // reads true.
                m_bUploadSuccess = true;
                oResult = UploadTrigger.Success;

                // The cloud save runs on a pool thread and is not awaited. Its result never
                // affects the flag or the trigger returned here.
                System.Threading.ThreadPool.QueueUserWorkItem(o =>
                {
                    CloudSaveExecute();
                });
            }
            catch (Exception e)
            {
                Logger.Trace("[DropboxFileUpload:HandleSuccessful] EXCEPTION E=" + e);
            }
            Logger.Trace("[DropboxFileUpload:HandleSuccessful] oResult=" + oResult);
            return oResult;
        }

        protected async Task<UploadTrigger> HandleFailed()
        {
            UploadTrigger oResult = UploadTrigger.Failure;
            Logger.Trace("[DropboxFileUpload:HandleFailed]");
            try
            {
                m_bUploadSuccess = false;
                // Returns Success only to move the machine on to Complete; the upload result stays
                // false.
                oResult = UploadTrigger.Success;
            }
            catch (Exception e)
            {
                Logger.Trace("[DropboxFileUpload:HandleFailed] EXCEPTION E=" + e);
            }
            Logger.Trace("[DropboxFileUpload:HandleFailed] oResult=" + oResult);
            return oResult;
        }

        protected async Task<UploadTrigger> HandleComplete()
        {
            UploadTrigger oResult = UploadTrigger.Failure;
            Logger.Trace("[DropboxFileUpload:HandleComplete]");
            try
            {
                // Cancelling wakes the Task.Delay in Upload. The null check covers a machine that
                // is still running after Upload has cleared the field.
                m_oCancellationTokenSource?.Cancel();

                oResult = UploadTrigger.Success;
            }
            catch (Exception e)
            {
                Logger.Trace("[DropboxFileUpload:HandleComplete] EXCEPTION E=" + e);
            }
            Logger.Trace("[DropboxFileUpload:HandleComplete] oResult=" + oResult);
            return oResult;
        }
        #endregion
        #region Protected Enums
        /// <summary>
        /// The machine starts in Disconnected and, after Complete, returns to it.
        /// </summary>
        protected enum UploadState
        {
            Disconnected,
            Login,
            Upload,
            Delete,
            Successful,
            Failed,
            Complete
        }

        /// <summary>
        /// The handlers return only Success or Failure; Start is fired only by Upload.
        /// </summary>
        protected enum UploadTrigger
        {
            Start,
            Success,
            Failure
        }
        #endregion
    }
}
