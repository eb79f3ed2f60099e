/*
 * Holds the data for one thumbnail request: when it was created, an optional task completion
 * source and cancellation token, three lists of IDs, an initializer object and a callback that
 * receives a success flag and a list of ThumbnailUrl results. Only the two-argument constructor
 * sets the completion source and token, since their setters are protected. ToString lists the
 * descriptive fields and leaves out the source, token and callback.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.CloudStorage.Dropbox.StorageProvider;

namespace QuameFen.Shared.Core.Models.Dropbox.Thumbnails
{
    public class DropboxThumbnailRequest
    {
        public long CreatedTicks { get; set; }

        public TaskCompletionSource<bool> TaskCompletionSource { get; protected set; }

        public CancellationToken CancellationToken { get; protected set; }

        public DropNetInitializer DropNetInitializer { get; set; }

        public List<string> JobIds { get; set; }

        public List<string> ViolationIds { get; set; }

        public List<string> TemporaryIds { get; set; }

        public Action<bool, List<ThumbnailUrl>> CompletionCallback { get; set; }

        public DropboxThumbnailRequest()
        {
            Logger.Trace("[DropboxThumbnailRequest:DropboxThumbnailRequest:2]");

            // DateTime.Now gives local time, so the stamp is in local-clock ticks of 100
            // nanoseconds.
            CreatedTicks = DateTime.Now.Ticks;
        }

        /// <summary>
        /// Chaining to this() sets CreatedTicks before the source and token are stored.
        /// </summary>
        public DropboxThumbnailRequest(TaskCompletionSource<bool> oTaskCompletionSource, CancellationToken oCancellationToken) : this()
        {
            Logger.Trace("[DropboxThumbnailRequest:DropboxThumbnailRequest]");

            TaskCompletionSource = oTaskCompletionSource;
            CancellationToken = oCancellationToken;

        }
        public override string ToString()
        {
            // Only these five fields go into the text, so the task source, token and callback
            // never appear in logs.
            Dictionary<string, object> oProperties = new Dictionary<string, object>();

            oProperties.Add("CreatedTicks", CreatedTicks);
            oProperties.Add("DropNetInitializer", DropNetInitializer);
            oProperties.Add("JobIds", JobIds);
            oProperties.Add("ViolationIds", ViolationIds);

            oProperties.Add("TemporaryIds", TemporaryIds);

            return StringUtilities.GetProperties(oProperties);
        }
    }
}
