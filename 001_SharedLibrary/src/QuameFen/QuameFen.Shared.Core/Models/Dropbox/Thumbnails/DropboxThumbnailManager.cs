using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


using QuameFen.Shared.CloudStorage.Dropbox;

using BririDex.Shared.Core.Diagnostics;


namespace QuameFen.Shared.Core.Models.Dropbox.Thumbnails
{

  /// <summary>
  /// A simple Global Singleton blob that can be used anywhere.  Use this
  ///  single instance to load Thumbnail Urls initially or to refresh the
  ///  existing ones.  
  /// </summary>
  public class DropboxThumbnailManager
  {
    // ========================================================
    // Members
    // ========================================================
    protected object       ThreadLock                   { get; set; } = new Object();

    protected TaskCompletionSource<bool>  ThumbnailCompletionSource    { get; set; }
    protected CancellationTokenSource     ThumbnailCancellationSource  { get; set; }

    protected DropboxThumbnailRequest     LastDropboxThumbnailRequest  { get; set; }

    public List<ThumbnailUrl>   ThumbnailUrls   { get; protected set; }


    // ========================================================
    // Constructors
    // ========================================================
    public DropboxThumbnailManager()
    {
      this.ThumbnailUrls = new List<ThumbnailUrl>();
    }


    // ========================================================
    // Methods
    // ========================================================

    public async Task<bool> RefreshThumbnailUrls()
    {
      bool
        bSuccess = false;

      Logger.Trace("[DropboxThumbnailManager:RefreshThumbnailUrls]");

      if (this.LastDropboxThumbnailRequest != null)
      {
        bSuccess = await LoadThumbnailUrls(this.LastDropboxThumbnailRequest.JobIds,
                                           this.LastDropboxThumbnailRequest.ViolationIds,
                                           this.LastDropboxThumbnailRequest.TemporaryIds,
                                           this.LastDropboxThumbnailRequest.DropNetInitializer);
      }


      Logger.Trace("[DropboxThumbnailManager:RefreshThumbnailUrls] " +
                   "bSuccess=" + bSuccess);


      return bSuccess;
    }


    public async Task<bool> LoadThumbnailUrls(List<string>                           oJobIDs,
                                              List<string>                           oViolationIDs,
                                              List<string>                           oTemporaryIDs,
                                              QuameFen.Shared.CloudStorage.Dropbox.StorageProvider.DropNetInitializer     oDropNetInitializer)
    {
      DropboxThumbnailRequest
        oDTR;

      bool
        bSuccess = false;


      Logger.Trace("[DropboxThumbnailManager:LoadThumbnailUrls]");


      if (oDropNetInitializer != null)
      {
        Logger.Trace("[DropboxThumbnailManager:LoadThumbnailUrls] Locking...");
        lock (this.ThreadLock)
        {
          Logger.Trace("[DropboxThumbnailManager:LoadThumbnailUrls] ...Locked");

          // If we still have the previous cancellation token, we must cancel it because
          //  we have to create a new one.  Otherwise, multiple tasks will be running
          //  with this same token and when they are eventually finished, we won't be able
          //  to cancel all of them effectively.
          //    Ensure that cancellation token is being disposed of properly!
          if (ThumbnailCancellationSource != null)
          {
            try
            {
              ThumbnailCancellationSource.Cancel();
              ThumbnailCancellationSource.Dispose();
            }
            catch(Exception e)
            {
              Logger.Trace("[DropboxBackgroundModel:LoadThumbnailUrls] Cancellation Token EXCEPTION E=" + e);
            }
          }

          // Create our new cancellation token:
          ThumbnailCancellationSource = new CancellationTokenSource();


          // Indicate FALSE for any previous completion - regardless:
          if (ThumbnailCompletionSource != null)
          {
            bool
              bTrySetResult;

            bTrySetResult = ThumbnailCompletionSource.TrySetResult(false);

            Logger.Trace("[DropboxThumbnailManager:LoadThumbnailUrls] TO FALSE " +
                          "bTrySetResult=" + bTrySetResult);
          }

          // Create a new thumbnail request:
          ThumbnailCompletionSource = new TaskCompletionSource<bool>();

          Logger.Trace("[DropboxThumbnailManager:LoadThumbnailUrls] Create Request");
          oDTR = new DropboxThumbnailRequest(this.ThumbnailCompletionSource,
                                             this.ThumbnailCancellationSource.Token);

          oDTR.JobIds                 = oJobIDs;
          oDTR.ViolationIds           = oViolationIDs;
          oDTR.TemporaryIds           = oTemporaryIDs;
          oDTR.DropNetInitializer     = oDropNetInitializer;

          oDTR.CompletionCallback     = async (bGeneratorSuccess,
                                               oThumbnailUrls) =>
                                        {
                                          await LoadComplete(oDTR,
                                                             bGeneratorSuccess,
                                                             oThumbnailUrls);
                                        };


          // Start the thumbnail generator:
          Logger.Trace("[DropboxThumbnailManager:LoadThumbnailUrls] Now=" + DateTime.Now.ToString("O"));
          Logger.Trace("[DropboxThumbnailManager:LoadThumbnailUrls] oDTR=" + oDTR.ToString());

          this.LastDropboxThumbnailRequest = new DropboxThumbnailRequest();
          this.LastDropboxThumbnailRequest.JobIds                 = oDTR.JobIds;
          this.LastDropboxThumbnailRequest.ViolationIds           = oDTR.ViolationIds;
          this.LastDropboxThumbnailRequest.TemporaryIds           = oDTR.TemporaryIds;
          this.LastDropboxThumbnailRequest.DropNetInitializer     = oDTR.DropNetInitializer;


          // Fire async request:
          DropboxThumbnailGenerator oDTG = new DropboxThumbnailGenerator();
          oDTG.Load(oDTR);

          bSuccess = true;
        } // Lock
      }  // If Initializer


      Logger.Trace("[DropboxThumbnailManager:LoadThumbnailUrls] bSuccess=" + bSuccess);


      return bSuccess;
    } // End of LoadThumbnailUrls


    /// <summary>
    /// Async callback from the thumbnail loader complete that receives
    ///  a freshly generator List of ThumbnailUrl instances.  
    ///  This function then updates the actual ThumbnailUrls.
    ///  This was complicated, so the DropboxThumbnailRequest class
    ///  was created to wrap it up and provide a context for the
    ///  async callbacks.
    /// </summary>
    protected async Task LoadComplete(DropboxThumbnailRequest oDTR,
                                      bool                    bSuccess,
                                      List<ThumbnailUrl>      oThumbnailUrls)
    {
      Logger.Trace("[DropboxThumbnailManager:LoadComplete] bSuccess=" + bSuccess);
      Logger.Trace("[DropboxThumbnailManager:LoadComplete] Now=" + DateTime.Now.ToString("O"));


      if (oDTR != null)
      {
        Logger.Trace("[DropboxThumbnailManager:LoadComplete] oDTR=" + oDTR.ToString());
        Logger.Trace("[DropboxThumbnailManager:LoadComplete] IsCancellationRequested=" + oDTR.CancellationToken.IsCancellationRequested);
      }


      if (oThumbnailUrls != null)
      {
        for (int d=0; d < oThumbnailUrls.Count; d++)
        {
          if (oThumbnailUrls[d] != null)
          {
            Logger.Trace("[DropboxThumbnailManager:LoadComplete] oThumbnailUrls[" + d + "]=" + oThumbnailUrls[d].ToString());
          }
        }
      }
      else
      {
        Logger.Trace("[DropboxThumbnailManager:LoadComplete] oThumbnailUrls is NULL");
      }


      // Update our instance:
      if (!oDTR.CancellationToken.IsCancellationRequested)
      {
        Logger.Trace("[DropboxThumbnailManager:LoadComplete] Not Cancelled.  Continue.");
        this.ThumbnailUrls.Clear();

        if (bSuccess && oThumbnailUrls != null)
        {
          // Update our Thumbnail list 
          Logger.Trace("[DropboxThumbnailManager:LoadComplete] Update List");
          this.ThumbnailUrls.AddRange(oThumbnailUrls);


          Logger.Trace("[DropboxThumbnailManager:LoadComplete] Global Set");
          Logger.Trace("[DropboxThumbnailManager:LoadComplete] ThumbnailUrls.Count=" + this.ThumbnailUrls.Count);
        }
      }
      else
      {
        Logger.Trace("[DropboxThumbnailManager:LoadComplete] Cancelled.  Do nothing.");
      }


      // Indicate Task completion:
      Logger.Trace("[DropboxThumbnailManager:LoadComplete] Indicate completion");
      oDTR.TaskCompletionSource.TrySetResult(bSuccess);


      Logger.Trace("[DropboxThumbnailManager:LoadComplete] Done");
    } // End of LoadComplete



    /// <summary>
    /// Waits for a previous thumbnail load to complete and then
    ///  returns.
    /// </summary>
    public async Task<bool> WaitForThumbnailUrls()
    {
      bool
        bSuccess = false;

      Logger.Trace("[DropboxThumbnailManager:WaitForThumbnailUrls]");

      if (this.ThumbnailCompletionSource != null)
      {
        Logger.Trace("[DropboxThumbnailManager:WaitForThumbnailUrls] Waiting...");

        try
        {
          bSuccess = await this.ThumbnailCompletionSource.Task;
        }
        catch(Exception e)
        {
          Logger.Trace("[DropboxThumbnailManager:WaitForThumbnailUrls] EXCEPTION E=" + e);
        }

        Logger.Trace("[DropboxThumbnailManager:WaitForThumbnailUrls] ...Complete");
      }


      Logger.Trace("[DropboxThumbnailManager:WaitForThumbnailUrls] bSuccess=" + bSuccess);


      return bSuccess;
    } // End of WaitForThumbnailUrls



    /// <summary>
    /// Builds a strings list from all of the list of Thumbnail
    ///  Url instances via its To String function.  
    /// Mostly used for diagnostics.
    /// </summary>
    public List<string> ThumbnailUrlsToString()
    {
      List<string>
        oReturnList = new List<string>();

      Logger.Trace("[DropboxThumbnailManager:ThumbnailUrlsToString]");

      if (ThumbnailUrls != null)
      {
        foreach (ThumbnailUrl oThumbnailUrl in ThumbnailUrls)
        {
          oReturnList.Add(oThumbnailUrl.ToString());
        }
      }

      return oReturnList;
    }


  } // End of Class

} // End of Namespace
