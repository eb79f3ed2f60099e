/*
 * Sends the device position to the HandleGPS web service while a session is logged in, and passes
 * each position update to a GeofenceMonitor. A login message starts the geolocation manager,
 * attaches the position handler and starts a repeating timer that also fires once right away; a
 * logout message undoes all three. A position is pushed when the timer elapses or when the device
 * has moved DistanceThreshold meters from the baseline. Each push moves the baseline to the latest
 * fix and restarts the timer, so both triggers share one countdown. Each send is also recorded as
 * a Location app event.
 */
using BririDex.Shared.Core.Geolocation;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Messenger;
using QuameFen.Shared.Core.WebServices.Common;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BririDex.Shared.Core.Messenger;
using BririDex.Shared.Core.Utilities;
using System.Timers;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.General.AppSessionService.HandleGPS;
using QuameFen.Shared.Core.Models.AppEvents;
using QuameFen.Shared.Core.Database.Common.AppEvents;
using QuameFen.Shared.Core.Models.Geolocation.Geofencing;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.Geolocation
{
    public class GeolocationBackgroundModel : RangerBackgroundModel
    {
        protected const Int32 DEFAULT_DISTANCE_THRESHOLD = 1609;  // Observed drift at stop light is about 58 meters, 
        // but "accurate" delta changes are for about 1 mile or 1609 meters

        protected const Int32 DEFAULT_TIME_THRESHOLD = 120; // Two (2) minutes

        /// <summary>
        /// Backing field in meters; zero turns the distance trigger off.
        /// </summary>
        protected Int32 m_iDistanceThreshold;
        /// <summary>
        /// Backing field for TimeThreshold; zero means the periodic timer is not started.
        /// </summary>
        protected TimeSpan m_oTimeThreahold;

        /// <summary>
        /// Most recent non-null fix from the geolocation manager. It stays null until the first fix
        /// arrives, and it is what every push sends.
        /// </summary>
        public IGeolocationPosition LastPosition { get; protected set; }
        public Int32 DistanceThreshold 
        { 
            get 
            {
                return (m_iDistanceThreshold);
            }
            set
            {
                // Values under 100 meters become zero, which turns the distance trigger off rather
                // than allowing a very small threshold. For example, 50 becomes 0, while 100 and
                // 1609 are kept.
                if (value < 100)
                {
                    value = 0;
                }
                m_iDistanceThreshold = value; // In Meters
            }
        }

        public TimeSpan TimeThreshold
        {
            get
            {
                return (m_oTimeThreahold);
            }
            set
            {
                // Intervals under 10 seconds become zero, which leaves the timer interval
                // untouched and keeps StartPeriodicTimer from starting it. For example, 5 seconds
                // becomes 0 and 120 seconds is kept.
                if (value.TotalSeconds < 10)
                {
                    value = TimeSpan.FromSeconds(0);
                }
                m_oTimeThreahold = value;
                // Applies the new interval and restarts the countdown, so afterwards the timer
                // runs whenever the threshold is above zero and is stopped when it is zero. During
                // construction PeriodicTimer is still null, so this call does nothing there.
                ResetPeriodicTimer();
            }
        }

        protected System.Timers.Timer PeriodicTimer { get; set; }
        /// <summary>
        /// Position the distance trigger measures from. It is seeded from the first fix and moved
        /// to the latest fix on every push.
        /// </summary>
        protected IGeolocationPosition BaselinePosition { get; set; }
        /// <summary>
        /// Created with the model, so geofence checks have a monitor before any position arrives.
        /// </summary>
        protected GeofenceMonitor GeofenceMonitor = new GeofenceMonitor();


        //--------------------------------------------------------------------------------------------------------
        #region Constructors/Destructors
        //--------------------------------------------------------------------------------------------------------

        public GeolocationBackgroundModel()
        {
            Logger.Trace("[GeolocationBackgroundModel:GeolocationBackgroundModel]");
            // TimeThreshold's setter finds no timer yet, so InitiailizePeriodicTimer has to run
            // after it to pick up the two minute interval.
            DistanceThreshold = DEFAULT_DISTANCE_THRESHOLD;
            TimeThreshold = TimeSpan.FromSeconds(DEFAULT_TIME_THRESHOLD);

            InitiailizePeriodicTimer();
        }

        #endregion Constructors/Destructors

        //--------------------------------------------------------------------------------------------------------
        #region RangerBackgroundModel Overrides
        //--------------------------------------------------------------------------------------------------------

        protected override Boolean SubscribeToMessengerEvents()
        {
            Boolean bSuccess = false;

            // Two subscriptions share one message type and are told apart by their filters. This
            // one reacts only to Login and starts geolocation.
            BaseMessage.Subscribe<SessionEventMessage>(async (d) =>
            {
                Logger.Trace("[GeolocationBackgroundModel:SubscribeToMessengerEvents] Session Login Received!");
                await StartGeolocation();
            },
            (f) =>
            {
                return (f.SessionEvent == SessionEvent.Login);
            });


            // Logout handler; it stops what the login handler started.
            BaseMessage.Subscribe<SessionEventMessage>(async (d) =>
            {
                Logger.Trace("[GeolocationBackgroundModel:SubscribeToMessengerEvents] Session Logout Received!");
                await StopGeolocation();
            },
            (f) =>
            {
                return (f.SessionEvent == SessionEvent.Logout);
            });

            // Reported as true whenever both Subscribe calls return without throwing.
            bSuccess = true;

            Logger.Trace("[GeolocationBackgroundModel:SubscribeToMessengerEvents] bSuccess=" + bSuccess);
            return (bSuccess);
        }

        #endregion RangerBackgroundModel Overrides

        //--------------------------------------------------------------------------------------------------------
        #region Geolocation Manager Helper Methods
        //--------------------------------------------------------------------------------------------------------

        protected void CheckBaselineInitialized()
        {
            // Only the first fix becomes the baseline. Later fixes leave it alone until a push
            // resets it.
            if (
                (BaselinePosition == null) &&
                (LastPosition != null)
               )
            {
                BaselinePosition = LastPosition;
                Logger.Trace("[GeolocationBackgroundModel:CheckBaselineInitialized] INITIALIZED");
            }

        }

        protected Boolean ResetBaseline()
        {
            Logger.Trace("[GeolocationBackgroundModel:ResetBaseline]");
            // Moving the baseline to the latest fix makes the next distance check measure from the
            // position just sent. Restarting the timer means a distance-triggered push also delays
            // the next timed push by a full interval.
            BaselinePosition = LastPosition;
            ResetPeriodicTimer();

            return (true);
        }

        /// <summary>
        /// The order matters: the latest fix is stored, the baseline is seeded from it, the
        /// distance check compares the two, and geofences are checked last. An event without a
        /// position keeps the previous LastPosition.
        /// </summary>
        protected async void GeolocationManager_PositionChanged(object sender, GeolocationPositionChangedEventArgs e)
        {
            if (e != null && e.Position != null)
            {
                LastPosition = e.Position;
            }

            CheckBaselineInitialized();

            if (ExceedsDistanceThreshold())
            {
                // Pushing resets the baseline to this fix, so another push by distance needs
                // another full threshold of movement.
                await PushPosition();
            }


            // Runs after any push. The monitor ignores a null position and otherwise evaluates
            // geofences at most every 30 seconds.
            await GeofenceMonitor.CheckGeofences(e.Position);
        }


        protected Boolean UnregisterWithGeolocationManager()
        {
            Boolean bSuccess = false;

            Logger.Trace("[GeolocationBackgroundModel:UnregisterWithGeolocationManager]");

            try
            {
                // The manager is resolved on each call. A failure to resolve is caught and logged,
                // and the method returns false.
                IGeolocationManager oGeolocationManager = TinyIoCContainer.Current.Resolve<IGeolocationManager>();
                if (oGeolocationManager != null)
                {
                    oGeolocationManager.PositionChanged -= GeolocationManager_PositionChanged;
                    bSuccess = true;
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[GeolocationBackgroundModel:RegisterWithGeolocationManager] EXCEPTION E=" + oException);
            }

            Logger.Trace("[GeolocationBackgroundModel:UnregisterWithGeolocationManager] bSuccess=" + bSuccess);
            return (bSuccess);
        }

        protected Boolean RegisterWithGeolocationManager()
        {
            Boolean bSuccess = false;

            Logger.Trace("[GeolocationBackgroundModel:RegisterWithGeolocationManager]");

            // Detaching first means repeated logins attach the handler once instead of stacking
            // copies that would each process every fix.
            UnregisterWithGeolocationManager();

            try
            {
                IGeolocationManager oGeolocationManager = TinyIoCContainer.Current.Resolve<IGeolocationManager>();
                if (oGeolocationManager != null)
                {
                    oGeolocationManager.PositionChanged += GeolocationManager_PositionChanged;
                    bSuccess = true;
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[GeolocationBackgroundModel:RegisterWithGeolocationManager] EXCEPTION E=" + oException);
            }

            Logger.Trace("[GeolocationBackgroundModel:RegisterWithGeolocationManager] bSuccess=" + bSuccess);
            return (bSuccess);
        }

        //--------------------------------------------------------------------------------------------------------

        protected async Task StartGeolocation()
        {
            Logger.Trace("[GeolocationBackgroundModel:StartGeolocation]");
            // Starts location updates, then attaches the handler, then starts the timer. The timer
            // fires once immediately, so a position is sent at login even before any fix has
            // arrived, in which case SendPosition records "No Fix".
            StartGeolocationManagerListening();
            RegisterWithGeolocationManager();
            StartPeriodicTimer(true);
        }

        protected async Task StopGeolocation()
        {
            Logger.Trace("[GeolocationBackgroundModel:StopGeolocation]");
            // Mirrors StartGeolocation. The timer is only stopped, not disposed, so a later login
            // can start it again.
            StopGeolocationManagerListening();
            UnregisterWithGeolocationManager();
            StopPeriodicTimer();
        }

        /// <summary>
        /// Asks the geolocation manager to begin producing updates. Returns false if the manager
        /// resolves to null or an exception is thrown.
        /// </summary>
        protected Boolean StartGeolocationManagerListening()
        {
            Boolean bSuccess = false;

            Logger.Trace("[GeolocationBackgroundModel:StartGeolocationManagerListening]");

            try
            {
                IGeolocationManager oGeolocationManager = TinyIoCContainer.Current.Resolve<IGeolocationManager>();
                if (oGeolocationManager != null)
                {
                    Logger.Trace("[GeolocationBackgroundModel:StartGeolocationManagerListening] Start Now");
                    oGeolocationManager.StartListening();
                    bSuccess = true;
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[GeolocationBackgroundModel:StartGeolocationManagerListening] EXCEPTION E=" + oException);
            }

            Logger.Trace("[GeolocationBackgroundModel:StartGeolocationManagerListening] bSuccess=" + bSuccess);
            return (bSuccess);
        }

        protected Boolean StopGeolocationManagerListening()
        {
            Boolean bSuccess = false;
            Logger.Trace("[GeolocationBackgroundModel:StopGeolocationManagerListening]");

            try
            {
                IGeolocationManager oGeolocationManager = TinyIoCContainer.Current.Resolve<IGeolocationManager>();
                if (oGeolocationManager != null)
                {
                    Logger.Trace("[GeolocationBackgroundModel:StopGeolocationManagerListening] Stop Now");
                    oGeolocationManager.StopListening();
                    bSuccess = true;
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[GeolocationBackgroundModel:StopGeolocationManagerListening] EXCEPTION E=" + oException);
            }

            Logger.Trace("[GeolocationBackgroundModel:StopGeolocationManagerListening] bSuccess=" + bSuccess);
            return (bSuccess);
        }

        #endregion // Geolocation Manager

        //--------------------------------------------------------------------------------------------------------
        #region Push Position Methods
        //--------------------------------------------------------------------------------------------------------

        protected Boolean ExceedsDistanceThreshold()
        {
            // True when the threshold is on and the latest fix is at least DistanceThreshold
            // meters from the baseline. With 1609, a fix 1700 m away returns true and one 1500 m
            // away returns false. If either position is missing, it returns false.
            Boolean bExceeds = false;

            if (DistanceThreshold > 0)
            {
                if (LastPosition != null && BaselinePosition != null)
                {
                    // Distance is requested in meters to match the threshold's unit.
                    Double dDistance = LastPosition.DistanceTo(BaselinePosition, UnitOfLength.Meters);
                    Logger.Trace("[GeolocationBackgroundModel:ExceedsDistanceThreshold] Distance=" + dDistance);

                    if (dDistance >= DistanceThreshold)
                    {
                        bExceeds = true;
                    }
                }
                else
                {
                    Logger.Trace("[GeolocationBackgroundModel:ExceedsDistanceThreshold] Need Last and Baseline");
                }
            }
            else
            {
                Logger.Trace("[GeolocationBackgroundModel:ExceedsDistanceThreshold] Distance threshold disabled");
            }

            Logger.Trace("[GeolocationBackgroundModel:ExceedsDistanceThreshold] bExceeds=" + bExceeds);
            return (bExceeds);
        }


        /// <summary>
        /// async void because it is an event handler. System.Timers.Timer raises Elapsed on a
        /// thread-pool thread, and StartPeriodicTimer also calls this directly.
        /// </summary>
        protected async void PeriodicTimer_Elapsed(Object sender, ElapsedEventArgs e)
        {
            Logger.Trace("[GeolocationBackgroundModel:PeriodicTimer_Elapsed] Now=" + DateTime.Now);
            await PushPosition();
        }


        protected Boolean InitiailizePeriodicTimer()
        {
            Logger.Trace("[GeolocationBackgroundModel:InitiailizePeriodicTimer]");

            // An existing timer is detached, stopped and disposed before being replaced, so the
            // old instance cannot keep firing into the handler.
            if (PeriodicTimer != null)
            {
                PeriodicTimer.Elapsed -= PeriodicTimer_Elapsed;
                PeriodicTimer.Stop();
                PeriodicTimer.Dispose();
                PeriodicTimer = null;
            }

            // The new timer is not started here; StartGeolocation or a reset starts it later.
            PeriodicTimer = new System.Timers.Timer();
            // A zero threshold leaves the timer's default interval in place. StartPeriodicTimer
            // still will not start the timer in that case, because it checks the threshold.
            if (TimeThreshold.TotalMilliseconds > 0)
            {
                PeriodicTimer.Interval = TimeThreshold.TotalMilliseconds;
            }
            PeriodicTimer.Elapsed += PeriodicTimer_Elapsed;
            // AutoReset keeps the timer firing every interval instead of once.
            PeriodicTimer.AutoReset = true;

            return (true);
        }

        protected Boolean ResetPeriodicTimer()
        {
            Boolean bSuccess = false;

            Logger.Trace("[GeolocationBackgroundModel:ResetPeriodicTimer]");

            if (PeriodicTimer != null)
            {
                // Stopping and starting again restarts the countdown, so the next timed push comes
                // a full interval after the reset. With a zero threshold the timer stays stopped.
                StopPeriodicTimer();
                if (TimeThreshold.TotalMilliseconds > 0)
                {
                    PeriodicTimer.Interval = TimeThreshold.TotalMilliseconds;
                }
                StartPeriodicTimer(false);
                bSuccess = true;
            }
            
            Logger.Trace("[GeolocationBackgroundModel:ResetPeriodicTimer] bSuccess=" + bSuccess);
            return (bSuccess);
        }

        protected Boolean StartPeriodicTimer(Boolean bFireImmediately = false)
        {
            Boolean bSuccess = false;

            Logger.Trace("[GeolocationBackgroundModel:StartPeriodicTimer] bFireImmediately=" + bFireImmediately);

            // A timer that is already running is left alone and the call returns false, so
            // bFireImmediately has no effect then.
            if (!PeriodicTimer.Enabled)
            {
                if (TimeThreshold.TotalSeconds > 0)
                {
                    PeriodicTimer.Start();
                    bSuccess = true;

                    if (bFireImmediately)
                    {
                        // Called directly with null event args, which the handler does not read.
                        PeriodicTimer_Elapsed(PeriodicTimer, null); // Also fire immediately
                    }
                }
            }

            Logger.Trace("[GeolocationBackgroundModel:StartPeriodicTimer] bSuccess=" + bSuccess);
            return (bSuccess);
        }


        protected Boolean StopPeriodicTimer()
        {
            Boolean bSuccess = false;
            Logger.Trace("[GeolocationBackgroundModel:StopPeriodicTimer]");

            if (PeriodicTimer.Enabled)
            {
                PeriodicTimer.Stop();
                bSuccess = true;
            }

            Logger.Trace("[GeolocationBackgroundModel:StopPeriodicTimer] bSuccess=" + bSuccess);
            return (bSuccess);
        }


        protected async Task PushPosition()
        {
            Logger.Trace("[GeolocationBackgroundModel:PushPosition] Now=" + DateTime.Now);

            // Baseline and timer are reset before sending, so they advance even when the service
            // call fails.
            ResetBaseline();
            await SendPosition(LastPosition);
        }

        protected async Task<Boolean> SendPosition(IGeolocationPosition oPosition)
        {
            Boolean bSuccess = false;

            // ForceString is used because the position may be null here.
            Logger.Trace("[GeolocationBackgroundModel:SendPosition] oPosition=" + oPosition.ForceString("NULL!!"));

            var oResult = await ExecuteHandleGPSService(oPosition);
            // A null result from the service call counts as failure.
            if (oResult != null)
            {
                bSuccess = oResult.Success;
            }

            // The app event is written whether or not the send succeeded.
            Logger.Trace("[GeolocationBackgroundModel:SendPosition] Record AppEvent");
            StringBuilder oStringBuilder = new StringBuilder();
            oStringBuilder.Append("Success=").Append(bSuccess);

            if (oPosition != null)
            {
                // Coordinates are written with up to five decimal places, and the fix time is
                // converted to local time before formatting.
                oStringBuilder.Append(", Pos=").Append(oPosition.Latitude.ToString("##.#####"));
                oStringBuilder.Append(",").Append(oPosition.Longitude.ToString("##.#####"));
                oStringBuilder.Append(", Time=").Append(oPosition.Timestamp.ToLocalTime().ToString("ddd, MMM d @ h:mm:ss tt"));
            }
            else
            {
                oStringBuilder.Append(", Pos=No Fix");
            }

           AppEventModel oModel = new AppEventModel();
           await oModel.Add("Location Update", oStringBuilder.ToString(), AppEventCategoryType.Location, AppEventPriorityType.Informative);

           return (bSuccess);
        }


        protected async Task<ExecuteResult<HandleGPSResponsePayload>> ExecuteHandleGPSService(IGeolocationPosition oPosition)
        {
            Logger.Trace("[GeolocationBackgroundModel:ExecuteHandleGPSService:2]");
            // The session id is read from configuration on every send rather than kept in a field.
            var lSessionId = await GetConfigurationValue<Int64>("SessionID");

            return (await ExecuteHandleGPSService(lSessionId, oPosition));
        }

        /// <summary>
        /// Execute the web service to Handle a GPS Update
        /// </summary>
        /// <returns></returns>
        protected async Task<ExecuteResult<HandleGPSResponsePayload>> ExecuteHandleGPSService(Int64 lSessionId, IGeolocationPosition oPosition)
        {
            var oResult = new ExecuteResult<HandleGPSResponsePayload>();
            
            try
            {
                Logger.Trace("[GeolocationBackgroundModel:ExecuteHandleGPSService] lSessionId=" + lSessionId);

                // Create the service payload
                var oPayload = new HandleGPSRequestPayload(oPosition);
                oPayload.SessionID = lSessionId;

                // Execute the service request
                var oServiceInvoker = new ServiceInvoker();
                // The callback handed to the invoker is what sets Success to true. Anything that
                // throws is logged below, and the result is returned in whatever state it reached.
                oResult = await oServiceInvoker.InvokeWebServiceMethod<HandleGPSRequest, HandleGPSRequestPayload,
                        HandleGPSResponse, HandleGPSResponsePayload, HandleGPSService,
                        HandleGPSResponsePayload>(oPayload, oResult,
                        async (oResponsePayload, oExecuteResult) =>
                        {
                            Logger.Trace("[GeolocationBackgroundModel:ExecuteHandleGPSService] Success.");
                            oExecuteResult.Success = true;
                        });

                Logger.Trace("[GeolocationBackgroundModel:ExecuteHandleGPSService] Invoke complete.");

            }
            catch (Exception oException)
            {
                Logger.Trace("[GeolocationBackgroundModel:ExecuteHandleGPSService] EXEPTION E=" + oException);
            }
            
            Logger.Trace("[GeolocationBackgroundModel:ExecuteHandleGPSService] oResult=" + oResult);
            return (oResult);
        }

        #endregion // Push Position Methods

        //--------------------------------------------------------------------------------------------------------
        #region Geofence Management Methods
        //--------------------------------------------------------------------------------------------------------

        public async Task SetGeofence(IGeofence oGeofence)
        {
            Logger.Trace("[GeolocationBackgroundModel:SetGeofence]");
            // Replaces all monitored geofences with this one, or clears them when it is null. The
            // Boolean returned by Set is discarded.
            await GeofenceMonitor.Set(oGeofence);
        }


        #endregion // Geofence Management
    }
}
