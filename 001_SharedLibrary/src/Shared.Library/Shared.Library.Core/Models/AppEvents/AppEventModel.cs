/*
 * Records application events through a local data model and reports events to a remote logging web
 * service. Add clips the subject and description, inserts them through an AppEventDataModel
 * resolved from the TinyIoC container on every call, then calls that data model's Truncate.
 * GetAppEvents reads events back through the same resolved data model, queried by priority.
 * RemoteLog builds a request payload, fills the company ID from configuration and passes it to
 * ExecuteLogRangerEvent, which invokes the web service. RemoteLog then copies the outcome into a
 * plain ExecuteResult.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

using QuameFen.Shared.Core.Database.Common.AppEvents;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.LogRangerEvent;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using TinyIoC;

namespace QuameFen.Shared.Core.Models.AppEvents
{

    /// <summary>
    /// Handles App Event operations independent hosting app.
    /// </summary>
    public class AppEventModel : RangerModel
    {
        /// <summary>
        /// Subjects longer than this keep their first 100 characters and gain "...", so a stored
        /// subject can reach 103 characters.
        /// </summary>
        private const int MAX_SUBJECT_LENGTH = 100;
        private const int MAX_DESCRIPTION_LENGTH = 10000;

        public AppEventModel()
        {
            Logger.Trace("[AppEventModel:AppEventModel]");
        }

        /// <summary>
        /// Returns false if no data model resolves; otherwise returns the insert's result.
        /// </summary>
        public async Task<bool> Add(string sSubject, string sDescription, AppEventCategoryType eCategory, AppEventPriorityType ePriority)
        {
            bool bSuccess = false;
            
            Logger.Trace("[AppEventModel:Add]");

            AppEventDataModel oAppEventDataModel = TinyIoCContainer.Current.Resolve<AppEventDataModel>();
            if (oAppEventDataModel != null)
            {
                // Null or empty strings pass through unchanged. For example, a 150-character
                // subject becomes its first 100 characters plus "...", 103 in all.
                if (!string.IsNullOrEmpty(sSubject) && sSubject.Length > MAX_SUBJECT_LENGTH)
                {
                    sSubject = sSubject.Substring(0, MAX_SUBJECT_LENGTH) + "...";
                }
                if (!string.IsNullOrEmpty(sDescription) && sDescription.Length > MAX_DESCRIPTION_LENGTH)
                {
                    sDescription = sDescription.Substring(0, MAX_DESCRIPTION_LENGTH) + "...";
                }

                bSuccess = await oAppEventDataModel.InsertAppEvent(sSubject, sDescription, eCategory, ePriority);

                // Runs after every insert, even one that reported failure; the returned count is
                // only traced.
                int iTruncated = await oAppEventDataModel.Truncate();
                Logger.Trace("[AppEventModel:Add] iTruncated=" + iTruncated);
            }

            Logger.Trace("[AppEventModel:Add] bSuccess=" + bSuccess);
            
            return bSuccess;
        }

        /// <summary>
        /// Returns null when the data model cannot be resolved, so callers must check before using
        /// the list. With no argument, the query uses Verbose priority.
        /// </summary>
        public async Task<List<AppEvent>> GetAppEvents(AppEventPriorityType ePriority = AppEventPriorityType.Verbose)
        {
            Logger.Trace("[AppEventModel:GetAppEvents]");
            List<AppEvent> oAppEvents = null;

            AppEventDataModel oAppEventDataModel = TinyIoCContainer.Current.Resolve<AppEventDataModel>();
            if (oAppEventDataModel != null)
            {
                oAppEvents = await oAppEventDataModel.QueryByPriority(ePriority, true);
            }
            // Traces each event's ToString, each followed by ", ".
            Logger.Trace("[AppEventModel:GetAppEvents] oAppEvents=" + (oAppEvents != null ? string.Concat(oAppEvents.Select(o => o.ToString() + ", ")) : "NULL!!!"));

            return oAppEvents;
        }

        /// <summary>
        /// The returned result carries only Success, ErrorCode and ErrorMessage from the typed
        /// result; the response payload is dropped.
        /// </summary>
        public async Task<ExecuteResult> RemoteLog(string sSummary, string sDetail)
        {
            Logger.Trace("[AppEventModel:RemoteLog]");

            LogRangerEventRequestPayload oRequest = new LogRangerEventRequestPayload();
            oRequest.EventLog.Code = "PH-BL-05000";
            oRequest.EventLog.Summary = sSummary;
            oRequest.EventLog.Detail = sDetail;
            // The company ID comes from the base model's configuration lookup under the key
            // "CompanyID".
            oRequest.SystemInfo.CompanyID = await GetConfigurationValue<int>("CompanyID");
            
            ExecuteResult<LogRangerEventResponsePayload> oEventResult = await ExecuteLogRangerEvent(oRequest);
            ExecuteResult oResult = new ExecuteResult();
            oResult.Success = oEventResult.Success;
            oResult.ErrorCode = oEventResult.ErrorCode;
            oResult.ErrorMessage = oEventResult.ErrorMessage;

            Logger.Trace("[AppEventModel:RemoteLog] oExecuteResult.Success=" + oEventResult.Success);

            return oResult;
        }

        /// <summary>
        /// Starts from a freshly created result that the invoker fills. If InvokeWebServiceMethod
        /// throws, the exception is only traced, and the method returns the initially created
        /// result unchanged.
        /// </summary>
        protected async Task<ExecuteResult<LogRangerEventResponsePayload>> ExecuteLogRangerEvent(LogRangerEventRequestPayload oRequestPayload)
        {
            ExecuteResult<LogRangerEventResponsePayload> oResult = new ExecuteResult<LogRangerEventResponsePayload>();

            try
            {
                Logger.Trace("[AppEventModel:ExecuteLogRangerEvent]");

                ServiceInvoker oInvoker = new ServiceInvoker();
                oResult = await oInvoker.InvokeWebServiceMethod<LogRangerEventRequest, LogRangerEventRequestPayload, LogRangerEventResponse, LogRangerEventResponsePayload, LogRangerEventService, LogRangerEventResponsePayload>(oRequestPayload, oResult,
                    async delegate (LogRangerEventResponsePayload oResponsePayload, ExecuteResult<LogRangerEventResponsePayload> oExecuteResult)
                    {
                        Logger.Trace("[AppEventModel:ExecuteLogRangerEvent:Success] Success");
                        Logger.Trace("[AppEventModel:ExecuteLogRangerEvent:Success] oResponsePayload=" + StringUtilities.ForceString(oResponsePayload));
                        // This delegate is the only place in this method that sets Success to
                        // true, so Success becomes true only when the invoker calls it.
                        oExecuteResult.Success = true;
                    });

                Logger.Trace("[AppEventModel:ExecuteLogRangerEvent] Invoke complete");
            }
            catch (Exception e)
            {
                Logger.Trace("[AppEventModel:ExecuteLogRangerEvent] EXEPTION E=" + e);
            }

            Logger.Trace("[AppEventModel:ExecuteLogRangerEvent] oResult=" + oResult);
            return oResult;
        }

        /// <summary>
        /// Adds ten General, Informative events one after another, awaiting each so they are
        /// inserted in order. It then traces every event that GetAppEvents returns at the default
        /// priority.
        /// </summary>
        public async Task UnitTest()
        {
            await Add("One", "One Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await Add("Two", "Two Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await Add("Three", "Three Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await Add("Four", "Four Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await Add("Five", "Five Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await Add("Six", "Six Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await Add("Seven", "Seven Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await Add("Eight", "Eight Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await Add("Nine", "Nine Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await Add("Ten", "Ten Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);

            List<AppEvent> oAppEvents = await GetAppEvents();
            Logger.Trace("[AppEventModel:UnitTest] oAppEvents=" + (oAppEvents != null ? string.Concat(oAppEvents.Select(o => o.ToString() + ", ")) : "NULL!!!"));
        }
    }
}
