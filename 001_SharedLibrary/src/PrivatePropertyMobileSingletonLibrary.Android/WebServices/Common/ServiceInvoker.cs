/*
 * Runs one lot web-service call from start to finish. It wraps the payload in a typed request,
 * creates the service through new(), awaits ExecuteAsync and folds the outcome into an
 * ExecuteResult. Executed means a payload with ErrorInfo came back. Success means ErrorInfo
 * reported zero and either no handler was given or the handler set it. Exceptions are logged and
 * never rethrown, so callers check the returned result instead of catching.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.Extensions;
using QuameFen.Shared.Core.Models.Common;
using System;
using System.Threading.Tasks;

namespace QuameFen.Shared.Core.WebServices.Common
{
    public class ServiceInvoker
    {
        //
        // Construction
        //
        public ServiceInvoker ()
        {
        }

        //
        // Methods
        //
        public async Task<ExecuteResult<TExecuteResult>> InvokeWebServiceMethod<TRequest, TRequestPayload, TResponse, TResponsePayload, TService, TExecuteResult>(TRequestPayload oRequestPayload, ExecuteResult<TExecuteResult> oExecuteResult, Func<TResponsePayload, ExecuteResult<TExecuteResult>, Task> fSuccessHandler)
            where TRequest : RangerRequest<TRequestPayload>, new()
            where TRequestPayload : RangerRequestPayload
            where TResponse : RangerResponse<TResponsePayload>, new()
            where TResponsePayload : RangerResponsePayload
            where TService : RangerService, new()
        {

            Logger.Trace("[ServiceInvoker:Invoke]");
            //
            // Parameter Validation
            //
            if (oExecuteResult == null)
            {
                // A null result object is replaced, so the method always returns a non-null
                // result.
                oExecuteResult = new ExecuteResult<TExecuteResult>();
            }
            //
            // Initialize
            //
            oExecuteResult.Success = false;
            // Both flags start false, so a result returned after an early exception reports
            // neither execution nor success.
            oExecuteResult.Executed = false;

            try
            {
                //
                // Create request
                //
                Logger.Trace("[ServiceInvoker:Invoke] Create request");
                var oRequest = new TRequest
                {
                    Payload = oRequestPayload
                };

                //
                // Create & Initialize service
                //
                Logger.Trace("[ServiceInvoker:Invoke] Create service");
                // The service comes from its parameterless constructor, so its URL segments must
                // already be set there; the request is assigned after construction.
                var oService = new TService
                {
                    Request = oRequest
                };

                //
                // Invoke the web service
                //
                Logger.Trace("[ServiceInvoker:Invoke] Invoke web service method async");
                // Any exception from this call or the steps after it falls to the outer catch,
                // which leaves Executed and Success as they were at that point.
                var oResponse = await oService.ExecuteAsync<TResponse>();
                //
                // Assign transaction meta data
                //
                oExecuteResult.TransactionMetaData = oService.TransactionMetaData;

                //
                // Check for communication success
                //
                if (oResponse != null && oResponse.Payload != null && oResponse.Payload.ErrorInfo != null)
                {
                    // Executed is set only when the response, its payload and its ErrorInfo are
                    // all non-null.
                    oExecuteResult.Executed = true;

                    var oResponsePayload = oResponse.Payload;
                    //
                    // Store the result object before success/fail handling (ErrorInfo may have failed)
                    //
                    if (oResponsePayload is TExecuteResult)
                    {
                        Logger.Trace("[ServiceInvoker:Invoke] Assign Result");
                        // The cast goes through object because one generic type parameter cannot
                        // be converted directly to another. The is check above makes the cast
                        // succeed, and the result is stored even when ErrorInfo reports an error.
                        oExecuteResult.Result = (TExecuteResult) (object) oResponsePayload;
                    } else
                    {
                        Logger.Trace("[ServiceInvoker:Invoke] WARNING - Result not assigned");
                    }

                    //
                    // Check for web service operation success
                    //
                    oExecuteResult.SetErrorDetails(oResponsePayload.ErrorInfo);

                    Logger.Trace("[ServiceInvoker:Invoke] IsSuccess=" + oResponsePayload.ErrorInfo.IsSuccess().ToString());
                    // A non-zero error number leaves Success false and skips the handler; the
                    // error details were already copied above.
                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        if (fSuccessHandler != null)
                        {
                            try
                            {
                                Logger.Trace("[ServiceInvoker:Invoke] Invoke success function async");
                                // With a handler, Success stays false unless the handler sets it.
                                // An exception thrown inside the handler is only logged and is not
                                // reflected in the result.
                                await fSuccessHandler(oResponsePayload, oExecuteResult);
                            }
                            catch (Exception eSuccessHandler)
                            {
                                Logger.Trace("[ServiceInvoker:Invoke] EXCEPTION 2 E=" + eSuccessHandler);
                            }
                        }
                        else
                        {
                            //
                            // In absence of a custom success function, the service operation has succeeded
                            //
                            oExecuteResult.Success = true;
                        }
                    }
                }
                else
                {
                    // Reached when the response, its payload or its ErrorInfo is null; Executed
                    // stays false.
                    oExecuteResult.ErrorMessage = "Communication Failure";
                }
            } catch (Exception eAll)
            {
                Logger.Trace("[ServiceInvoker:Invoke] EXCEPTION E=" + eAll);
            }

            Logger.Trace("[ServiceInvoker:Invoke] oExecuteResult=" + StringUtilities.ForceString(oExecuteResult));
            // Every path reaches this return, including the one after a caught exception.
            return oExecuteResult;
        }
    }
}
