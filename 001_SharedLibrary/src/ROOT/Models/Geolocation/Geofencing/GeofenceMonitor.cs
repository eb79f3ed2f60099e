/*
 * Keeps a list of active geofences and passes position updates to them, dropping any geofence that
 * reports it is complete. Set replaces the list with at most one geofence and clears the
 * last-check time. CheckGeofences limits evaluation to one run per MinimumInterval, and
 * AnalyzeGeofences walks the list. One SemaphoreSlim guards the list in both Set and
 * AnalyzeGeofences. TestMode drives the same path on its own 15 second clock and seeds an alert
 * geofence around the first position it processes.
 */
using BririDex.Shared.Core.Geolocation;
using BririDex.Shared.Core.Diagnostics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QuameFen.Shared.Core.Models.Geolocation.Geofencing
{
    public class GeofenceMonitor
    {
        /// <summary>
        /// With a count of one this acts as a mutual-exclusion lock. WaitAsync lets callers wait
        /// without blocking a thread, and each acquire is paired with a Release in a finally block.
        /// </summary>
        protected SemaphoreSlim Mutex { get; set; } = new SemaphoreSlim(1);
        protected List<IGeofence> Geofences { get; set; } = new List<IGeofence>();
        /// <summary>
        /// Time of the last geofence evaluation. DateTime.MinValue means never checked, which lets
        /// the next CheckGeofences run at once.
        /// </summary>
        protected DateTime LastChecked { get; set; }
        protected TimeSpan MinimumInterval { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Clock for TestMode, kept apart from LastChecked. Starting at MinValue means the first
        /// TestMode call always passes its 15 second gate.
        /// </summary>
        protected DateTime LastTest = DateTime.MinValue;

        //-------------------------------------------------------------------------------------------------------------
        #region Constructors/Destructors
        //-------------------------------------------------------------------------------------------------------------

        public GeofenceMonitor()
        {
            Logger.Trace("[GeofenceMonitor:GeofenceMonitor]");
            ResetLastChecked();
        }

        #endregion Constructors/Destructors
        //-------------------------------------------------------------------------------------------------------------
        #region Helper Methods
        //-------------------------------------------------------------------------------------------------------------

        protected void ResetLastChecked()
        {
            LastChecked = DateTime.MinValue;
        }

        #endregion Helper Methods

        //-------------------------------------------------------------------------------------------------------------
        #region Set/Check Geofence
        //-------------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Sets the INITIAL active geofence.  Since we are before a job starts
        /// we can ASSUME this is a one-time (single) execution, and can replace
        /// any preivous geofence
        /// </summary>
        /// <param name="oGeofence"></param>
        /// <returns></returns>
        public async Task<Boolean> Set(IGeofence oGeofence)
        {
            Boolean bAdded = false;

            Logger.Trace("[GeofenceMonitor:Set]");

            await Mutex.WaitAsync().ConfigureAwait(false);
            try
            {
                // The list is emptied before adding, so afterwards it holds either the given
                // geofence or nothing. Passing null clears every geofence and returns false.
                Geofences.Clear();
                if (oGeofence != null)
                {
                    Geofences.Add(oGeofence);
                    bAdded = true;
                }

                // Clearing the check time makes the next CheckGeofences evaluate the new geofence
                // immediately instead of waiting out the 30 second interval.
                ResetLastChecked();

                Logger.Trace("[GeofenceMonitor:Set] Geofences.Count=" + Geofences.Count);
            }
            finally
            {
                Mutex.Release();
            }

            Logger.Trace("[GeofenceMonitor:Set] bAdded=" + bAdded);
            return (bAdded);
        }


        /// <summary>
        /// Evaluates the geofences against a position no more often than MinimumInterval. Calls
        /// with a null position, or that arrive too soon, do nothing. With the 30 second default, a
        /// call 12 seconds after the last check is skipped and one 31 seconds after runs.
        /// </summary>
        public async Task CheckGeofences(IGeolocationPosition oPosition)
        {
            Logger.Trace("[GeofenceMonitor:CheckGeofences]");

            if (oPosition != null)
            {
                // Tick difference between two local times. When LastChecked is MinValue (zero
                // ticks), the span is the whole current time, so the first check always runs.
                TimeSpan tsSinceLastCheck = new TimeSpan(DateTime.Now.Ticks - LastChecked.Ticks);
                Logger.Trace("[GeofenceMonitor:CheckGeofences] tsSinceLastCheck=" + tsSinceLastCheck.TotalSeconds);

                if (tsSinceLastCheck >= MinimumInterval)
                {
                    Logger.Trace("[GeofenceMonitor:CheckGeofences] Check now");
                    await AnalyzeGeofences(oPosition);
                    // Stamped after the analysis finishes, so the interval counts from the end of
                    // the last evaluation.
                    LastChecked = DateTime.Now;
                }
            }

        }

        protected async Task AnalyzeGeofences(IGeolocationPosition oPosition)
        {
            Logger.Trace("[GeofenceMonitor:AnalyzeGeofences] oPosition=" + oPosition);

            await Mutex.WaitAsync().ConfigureAwait(false);
            try
            {
                // The generic Enumerable.Reverse is used rather than List.Reverse, which would
                // reorder the list in place. The LINQ version buffers a copy when enumeration
                // begins, so removing a geofence inside the loop does not disturb the iteration.
                // Geofences are visited newest first.
                var oReverse = Geofences.Reverse<IGeofence>();

                foreach (var oGeofence in oReverse)
                {
                    if (oGeofence != null)
                    {
                        GeofenceActivityStatusType eMonitorStatus = await oGeofence.CheckPosition(oPosition);
                        Logger.Trace("[GeofenceMonitor:AnalyzeGeofences] eMonitorStatus=" + eMonitorStatus);
                        // A geofence whose check returns Complete is removed and receives no
                        // further positions.
                        if (eMonitorStatus == GeofenceActivityStatusType.Complete)
                        {
                            Geofences.Remove(oGeofence);
                        }
                    }
                }
            }
            finally
            {
                Mutex.Release();
            }

            Logger.Trace("[GeofenceMonitor:AnalyzeGeofences] Complete");
        }

        /// <summary>
        /// Test driver that processes at most one position every 15 seconds. With no geofence
        /// present it creates an AlertGeofence centred on that position. Later positions go through
        /// CheckGeofences, which adds its own 30 second limit on top.
        /// </summary>
        public async Task TestMode(IGeolocationPosition oPosition)
        {
            Logger.Trace("[GeofenceMonitor:TestMode]");

            if (oPosition != null)
            {
                var Now = DateTime.Now;
                var tsSinceLast = new TimeSpan(Now.Ticks - LastTest.Ticks);

                if (tsSinceLast.TotalSeconds >= 15)
                {
                    Logger.Trace("[GeofenceMonitor:TestMode] Process this position");
                    LastTest = Now;

                    if (Geofences.Count == 0)
                    {
                        // If the alert geofence later completes and is removed, the list is empty
                        // again, and the next processed position starts a new geofence at the
                        // current location.
                        await Set(new AlertGeofence(oPosition));
                    }
                    else
                    {
                        await CheckGeofences(oPosition);
                    }
                }
            }
        }



        #endregion Set/Check Geofence    



    }
}
