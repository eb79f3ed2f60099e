/*
 * Runs a repeating loop on the thread pool that drains a queue of T parameters, hands each to an
 * overridable task method, then waits a delay before the next round. Start launches the loop,
 * Tickle queues parameters and cancels the current wait so they are handled at once, and
 * PleaseStop sets a stop flag and cancels the wait so the loop ends after its current round. When
 * a wait runs its full length, the delay parameter is queued so the next round has work. The loop,
 * Start and Tickle share the queue, the flags and one cancellation token source, which is replaced
 * after each cancellation.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.Threading
{
  public class BaseBackgroundTask<T>
  {
    #region Members

    /// <summary>
    /// 1000 * 30 * 4 = 120000 ms, the wait between rounds unless DelayInterval is changed.
    /// </summary>
    protected const int DEFAULT_DELAY = 1000 * 30 * 4;   // ms (2 minutes)
    /// <summary>
    /// Zero or negative values are ignored, so the wait keeps its previous length.
    /// </summary>
    protected long DelayInterval { get { return m_lDelayInterval; } set { if ( value > 0 ) { m_lDelayInterval = value; } } }
    protected CancellationTokenSource m_oCancellationTokenSource;
    protected readonly object m_oLock = new object();
    protected ConcurrentQueue<T> m_oTaskParameters = new ConcurrentQueue<T>();
    protected long m_lDelayInterval = DEFAULT_DELAY;
    /// <summary>
    /// Set by Start and cleared only when the loop exits with the stop flag set; Tickle drops its
    /// parameters while this is false.
    /// </summary>
    protected bool m_bRunning;
    protected bool m_bPleaseStop;
    /// <summary>
    /// Queued when a wait expires and, by default, when Start runs, so rounds without a tickle
    /// still call PerformTask with this value.
    /// </summary>
    protected T m_oDelayParameter;
    protected T DelayParameter
    {
      get
      {
        return m_oDelayParameter;
      }
      set
      {
        m_oDelayParameter = value;
      }
    }

    #endregion

    #region Life Cycle

    protected string m_sFriendlyName = "Unknown";

    public BaseBackgroundTask (string sFriendlyName)
    {
      if ( sFriendlyName != null )
      {
        m_sFriendlyName = sFriendlyName;
      }

      Logger.Trace ("[BaseBackgroundTask:BaseBackgroundTask:" + m_sFriendlyName + "]");
    }

    protected bool Start (bool bImmediateDelayExpiration = true)
    {
      bool bSuccess = false;

      Logger.Trace ("[BaseBackgroundTask:Start:" + m_sFriendlyName + "]");

      lock ( m_oLock )
      {
        // A loop that was asked to stop but has not yet exited is resumed rather than started
        // twice: bLoopActive records that it is still alive, so only the flag is cleared and no
        // second loop or forced token source is created.
        if ( !m_bRunning || m_bPleaseStop )
        {
          bool bLoopActive = m_bRunning;

          Logger.Trace ("[BaseBackgroundTask:Start:" + m_sFriendlyName + "] Starting...");

          m_bRunning = true;
          m_bPleaseStop = false;
          if ( !bLoopActive )
          {
            CheckTokenSource (true);
          }

          T oTemp;
          // Parameters left over from before this start are discarded.
          while ( m_oTaskParameters.TryDequeue (out oTemp ) ) { }

          if ( bImmediateDelayExpiration )
          {
            Logger.Trace ("[BaseBackgroundTask:Start:" + m_sFriendlyName + "] Immediate Delay Expiration");
            // Queued so the first round handles the delay parameter straight away instead of after
            // a full wait.
            m_oTaskParameters.Enqueue (DelayParameter);
          }

          if ( !bLoopActive )
          {
            // The task returned by BackgroundAsync is discarded.
            ThreadPool.QueueUserWorkItem (o => { BackgroundAsync (); });
          }
          Logger.Trace ("[BaseBackgroundTask:Start:" + m_sFriendlyName + "] ...Started.  Now=" + DateTime.Now.ToLongTimeString ());
          bSuccess = true;
        }
        else
        {
          Logger.Trace ("[BaseBackgroundTask:Start:" + m_sFriendlyName + "] Already Running");
        }
      }

      Logger.Trace ("[BaseBackgroundTask:Start:" + m_sFriendlyName + "] bSuccess=" + bSuccess.ToString ());
      return bSuccess;
    }

    protected bool PleaseStop ()
    {
      bool bSuccess = false;

      Logger.Trace ("[BaseBackgroundTask:PleaseStop:" + m_sFriendlyName + "]");

      try
      {
        // The loop reads this flag at the top and after each wait; cancelling the token ends a
        // pending wait so the stop takes effect without waiting out DelayInterval.
        m_bPleaseStop = true;
        CancelToken ();
        bSuccess = true;
      }
      catch ( Exception )
      {
      }

      Logger.Trace ("[BaseBackgroundTask:PleaseStop:" + m_sFriendlyName + "] bSuccess=" + bSuccess.ToString ());
      return bSuccess;
    }

    protected virtual bool Tickle ()
    {
      // Queues default(T), which is null for reference types; the base PerformTask catches the
      // resulting ToString exception.
      return Tickle (new List<T> { default ( T ) });
    }

    protected virtual bool Tickle (T oParameter)
    {
      return Tickle (new List<T> { oParameter });
    }

    protected virtual bool Tickle (List<T> oParameters)
    {
      bool bSuccess = false;

      Logger.Trace ("[BaseBackgroundTask:Tickle:" + m_sFriendlyName + "]");

      // While not running, the parameters are dropped and false is returned.
      if ( m_bRunning )
      {
        try
        {
          foreach ( T p in oParameters )
          {
            m_oTaskParameters.Enqueue (p);
          }

          // Cancelling ends the loop's current wait early; the loop then skips the delay parameter
          // and processes the tickled items on its next round.
          CancelToken ();
          bSuccess = true;
        }
        catch ( Exception )
      {
        }
      }

      Logger.Trace ("[BaseBackgroundTask:Tickle:" + m_sFriendlyName + "] bSuccess=" + bSuccess.ToString ());
      return bSuccess;
    }

    #endregion

    #region CancellationTokenSource

    protected bool CheckTokenSource (bool bForceNew = false)
    {
      bool bGenerateToken = false;

      Logger.Trace ("[BaseBackgroundTask:CheckToken:" + m_sFriendlyName + "]");

      // A new source is needed when forced, absent or already cancelled, since a cancelled
      // source's token would end every later wait at once.
      if ( bForceNew )
      {
        bGenerateToken = true;
      }
      else if ( m_oCancellationTokenSource == null )
      {
        bGenerateToken = true;
      }
      else if ( m_oCancellationTokenSource.IsCancellationRequested )
      {
        bGenerateToken = true;
      }

      if ( bGenerateToken )
      {
        if ( m_oCancellationTokenSource != null )
        {
          m_oCancellationTokenSource.Dispose ();
          m_oCancellationTokenSource = null;
        }

        m_oCancellationTokenSource = new CancellationTokenSource ();
      }

      Logger.Trace ("[BaseBackgroundTask:CheckToken:" + m_sFriendlyName + "] bGenerateToken=" + bGenerateToken.ToString ());
      return bGenerateToken;
    }

    protected CancellationToken GetToken ()
    {
      Logger.Trace ("[BaseBackgroundTask:GetToken:" + m_sFriendlyName + "]");

      // With no source the wait cannot be cancelled, so Tickle and PleaseStop cannot shorten it.
      if ( m_oCancellationTokenSource == null )
      {
        return CancellationToken.None;
      }
      else
      {
        return m_oCancellationTokenSource.Token;
      }
    }

    protected bool CancelToken ()
    {
      bool bSuccess = false;

      Logger.Trace ("[BaseBackgroundTask:CancelToken:" + m_sFriendlyName + "]");

      if ( m_oCancellationTokenSource != null )
      {
        m_oCancellationTokenSource.Cancel ();
        bSuccess = true;
      }

      Logger.Trace ("[BaseBackgroundTask:CancelToken:" + m_sFriendlyName + "] bSuccess=" + bSuccess.ToString ());
      return bSuccess;
    }

    #endregion

    #region Background Task Processing

    protected async Task BackgroundAsync ()
    {
      Logger.Trace ("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "]");

      while ( !m_bPleaseStop )
      {
        try
        {
          Logger.Trace ("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "] CheckTasks");
          bool bSuccess = await CheckTasks ();
          Logger.Trace ("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "] bSuccess=" + bSuccess.ToString ());
        }
        catch ( Exception e )
        {
          // Any exception from a round is logged and the loop still goes on to the wait.
          Logger.Trace ("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "] EXCEPTION E=" + e.ToString ());
        }

        CancellationToken oToken = GetToken ();

        Logger.Trace ("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "] Wait...");
        try
        {
          await Task.Delay (TimeSpan.FromMilliseconds (DelayInterval), oToken);   // If Not Cancelled, Call Again
          // Reached only when the wait ran its full length; a cancelled wait throws first, so
          // tickled items are not joined by an extra delay parameter.
          m_oTaskParameters.Enqueue (DelayParameter);
        }
        catch ( Exception e )
        {
          if ( e is TaskCanceledException )
          {
            Logger.Trace ("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "] DELAY CANCELLED");
          }
          else
          {
            Logger.Trace ("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "] DELAY CANCELLED E=" + e.ToString ());
          }
        }

        Logger.Trace ("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "] ...Wait Complete");

        // While stopping, the cancelled source is left as is; Start forces a new one when it
        // launches a fresh loop.
        if ( !m_bPleaseStop )
        {
          CheckTokenSource (false);             // Reset - if needed
        }
      }

      lock ( m_oLock )
      {
        // Start may clear the stop flag after the loop exits but before this lock; it then saw the
        // loop as still running and queued none, so a new loop is queued here to keep the task
        // alive.
        if ( m_bPleaseStop )
        {
          m_bRunning = false;
        }
        else
        {
          ThreadPool.QueueUserWorkItem (o => { BackgroundAsync (); });
        }
      }

      Logger.Trace ("[BaseBackgroundTask:BackgroundAsync:" + m_sFriendlyName + "] Complete");
    }

    protected virtual async Task<bool> CheckTasks ()
    {
      bool bSuccess = true;

      Logger.Trace ("[BaseBackgroundTask:CheckTasks:" + m_sFriendlyName + "] Now=" + DateTime.Now.ToString ("O"));
      Logger.Trace ("[BaseBackgroundTask:CheckTasks:" + m_sFriendlyName + "] m_oTaskParameters.Count=" + m_oTaskParameters.Count.ToString ());

      T oParameters;
      // Items queued during this round, for example by Tickle, are also processed, since dequeuing
      // continues until the queue is empty.
      while ( m_oTaskParameters.TryDequeue (out oParameters) )
      {
        // A false result marks the round as failed but the remaining items are still handled; the
        // second argument tells the task whether it is, for now, the last queued item.
        if ( !await PerformTask (oParameters, m_oTaskParameters.IsEmpty) )    // Process "Tickle" Request
        {
          bSuccess = false;
        }
      }

      Logger.Trace ("[BaseBackgroundTask:CheckTasks:" + m_sFriendlyName + "] bSuccess=" + bSuccess.ToString ());
      return bSuccess;
    }

    /// <summary>
    /// Virtual so overrides can supply the work; this version only logs and returns true.
    /// </summary>
    protected virtual async Task<bool> PerformTask (T oParameter, bool bQueueEmpty)
    {
      Logger.Trace ("[BaseBackgroundTask:PerformTask:" + m_sFriendlyName + "] bQueueEmpty=" + bQueueEmpty.ToString ());

      try
      {
        // A null parameter makes ToString throw; the catch logs it and the method still returns
        // true.
        Logger.Trace ("[BaseBackgroundTask:PerformTask:" + m_sFriendlyName + "] oParameter=" + oParameter.ToString ());
      }
      catch ( Exception e )
      {
        Logger.Trace ("[BaseBackgroundTask:PerformTask:" + m_sFriendlyName + "] EXCEPTION E=" + e.ToString ());
      }

      return true;
    }

    #endregion
  }
}
