// Stand-in for the Ranger web services (ASP.NET ASMX "ScriptService" JSON methods), on 127.0.0.1:
//   dotnet run --project stubs/RangerServer --urls http://127.0.0.1:5080
// and point the app at it with RANGER_SERVICE_HOST=http://127.0.0.1:5080.
// Every call is POST /<root>/<service>.asmx/<method> with {"<wrapper>": {payload}} and is answered
// {"d": {"__type": ..., "ErrorInfo": {"Number": 0, "Description": ""}, ...fields}}. The work is done by RangerStore.
// It also serves the SignalR 2 push hub at /signalr/signalr/ and POST /stub/push?session=<id> to make it PING a session (see PushHub).
// POST /stub/offline?seconds=<n> makes the web services answer 503 for n seconds, as a server that is down (the store is kept).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RangerServer
{
    public static class Program
    {
        public const string DEFAULT_URL = "http://127.0.0.1:5080";

        public static void Main(string[] args) => Build(args, RangerStore.Load()).Run();

        /// <summary>
        /// Builds the server on the store; --urls (or ASPNETCORE_URLS) chooses the address, else 127.0.0.1:5080.
        /// </summary>
        public static WebApplication Build(string[] args, RangerStore oStore, bool bQuiet = false)
        {
            WebApplicationBuilder oBuilder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(oBuilder.Configuration["urls"]))
                oBuilder.WebHost.UseUrls(DEFAULT_URL);
            oBuilder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            if (bQuiet)
                oBuilder.Logging.ClearProviders();
            WebApplication oApp = oBuilder.Build();

            Dictionary<string, Func<JObject, JObject>> oMethods = Methods(oStore);
            // Dates in replies go out as ISO 8601 text in UTC, the Newtonsoft default, unlike an
            // ASMX script service, whose serializer writes them as \/Date(milliseconds)\/.
            JsonSerializerSettings oReplySettings = new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc };
            oApp.MapPost("/{**sPath}", async (HttpContext oContext) =>
            {
                string sPath = oContext.Request.Path.Value.TrimEnd('/');
                if (!oMethods.TryGetValue(sPath, out Func<JObject, JObject> fMethod))
                    return Results.NotFound();
                if (DateTime.UtcNow < oStore.RefuseCallsUntil)
                    return Results.StatusCode(503);

                string sMethod = sPath.Substring(sPath.LastIndexOf('/') + 1);
                string sBody = await new StreamReader(oContext.Request.Body).ReadToEndAsync();
                JObject oReply = Invoke(oStore, sMethod, fMethod, sBody);
                oApp.Logger.LogInformation("{Path} -> {Number} {Description}", sPath, (int)oReply["ErrorInfo"]["Number"], (string)oReply["ErrorInfo"]["Description"]);
                return Results.Content(JsonConvert.SerializeObject(new JObject { ["d"] = oReply }, oReplySettings), "application/json");
            });
            oApp.MapPost("/stub/offline", (int seconds) => oStore.RefuseCallsUntil = DateTime.UtcNow.AddSeconds(seconds));
            PushHub.Map(oApp, oStore);
            return oApp;
        }

        /// <summary>
        /// The served paths (the app's hard-coded roots), matched case-insensitively.
        /// </summary>
        private static Dictionary<string, Func<JObject, JObject>> Methods(RangerStore oStore) =>
            new Dictionary<string, Func<JObject, JObject>>(StringComparer.OrdinalIgnoreCase)
            {
                ["/pp/appsessionservice.asmx/login"] = oStore.Login,
                ["/pp/appsessionservice.asmx/getConfiguration"] = oStore.GetConfiguration,
                ["/pp/appsessionservice.asmx/handleGPS"] = oStore.HandleGPS,
                ["/pp/appsessionservice.asmx/logout"] = oStore.Logout,
                ["/pp/eventService.asmx/logRangerEvent"] = oStore.LogRangerEvent,
                ["/pp/lprservice.asmx/saveSupplementalData"] = oStore.SaveSupplementalData,
                ["/pp/lotService.asmx/listLotsAndPropertiesBySession"] = oStore.ListLotsAndPropertiesBySession,
                ["/pp/lotService.asmx/listLotCountsBySession"] = oStore.ListLotCountsBySession,
                ["/pp/lotService.asmx/listDeviceConfigBySessionAndLot"] = oStore.ListDeviceConfigBySessionAndLot,
                ["/pp/lotService.asmx/listDeviceConfigByLot"] = oStore.ListDeviceConfigByLot,
                ["/pp/lotService.asmx/listLotCountsByCompany"] = oStore.ListLotCountsByCompany,
                ["/pp/lotService.asmx/listLotsAndPropertiesByCompany"] = oStore.ListLotsAndPropertiesByCompany,
                ["/pp/violationsService.asmx/save"] = oStore.SaveViolation,
                ["/pp/violationsService.asmx/saveStatus"] = oStore.SaveViolationStatus,
                ["/pp/violationsService.asmx/getViolationByID"] = oStore.GetViolationByID,
                ["/pp/violationsService.asmx/handleTowJobStatus"] = oStore.HandleTowJobStatus,
                ["/pp/violationsService.asmx/update"] = oStore.UpdateViolation,
                ["/pp/violationsService.asmx/saveDocumentReference"] = oStore.SaveDocumentReference,
                ["/pp/patrolJobService.asmx/getByID"] = oStore.GetPatrolJobByID,
                ["/pp/patrolJobService.asmx/saveStatus"] = oStore.SavePatrolStatus,
                ["/pp/patrolJobService.asmx/saveFromSession"] = oStore.SaveFromSession,
                ["/trackerws/lotmasterservice.asmx/login"] = oStore.Login,
                ["/trackerws/lotmasterservice.asmx/logoff"] = oStore.Logout,
                ["/trackerws/lotmasterservice.asmx/listVehicleMakesAndModels"] = oStore.ListVehicleMakesAndModels,
                ["/trackerws/lotmasterservice.asmx/listInventory"] = oStore.ListInventory,
                ["/trackerws/lotmasterservice.asmx/saveJob"] = oStore.SaveJob,
                ["/trackerws/lotmasterservice.asmx/saveLocation"] = oStore.SaveLocation,
                ["/trackerws/lotmasterservice.asmx/getStorageJobTowStatus"] = oStore.GetStorageJobTowStatus,
                ["/trackerws/lotmasterservice.asmx/getTransactionHistory"] = oStore.GetTransactionHistory,
                ["/trackerws/lotmasterservice.asmx/listVehicleConditionItems"] = oStore.ListVehicleConditionItems,
                ["/trackerws/lotmasterservice.asmx/editVehicleConditionItem"] = oStore.EditVehicleConditionItem,
                ["/trackerws/lotmasterservice.asmx/editVehicleConditionSummary"] = oStore.EditVehicleConditionSummary,
                ["/trackerws/lotmasterservice.asmx/getHolds"] = oStore.GetHolds,
                ["/trackerws/lotmasterservice.asmx/getNotes"] = oStore.GetNotes,
                ["/trackerws/lotmasterservice.asmx/saveJobNote"] = oStore.SaveJobNote,
                ["/trackerws/lotmasterservice.asmx/saveCloudDocumentReference"] = oStore.SaveCloudDocumentReference,
                ["/trackerws/lotmasterservice.asmx/handleDischargeFromLot"] = oStore.HandleDischargeFromLot,
                ["/trackerws/lotmasterservice.asmx/listInventoryChecks"] = oStore.ListInventoryChecks,
                ["/trackerws/lotmasterservice.asmx/saveInventoryCheck"] = oStore.SaveInventoryCheck,
                ["/trackerws/lotmasterservice.asmx/saveInventoryCheckVehicle"] = oStore.SaveInventoryCheckVehicle,
                ["/trackerws/lotmasterservice.asmx/listInventoryCheckVehicles"] = oStore.ListInventoryCheckVehicles,
            };

        /// <summary>
        /// Runs one method on the payload inside the request's wrapper, under the store's lock, and builds the reply's "d".
        /// </summary>
        private static JObject Invoke(RangerStore oStore, string sMethod, Func<JObject, JObject> fMethod, string sBody)
        {
            JObject oReply = new JObject { ["__type"] = "Ranger." + sMethod + "Response" };
            JObject oError = new JObject { ["Number"] = 0, ["Description"] = "" };
            try
            {
                // The payload is the first property of the body whose value is an object, whatever
                // its name, unlike ASMX, which binds each method parameter by its name; a body
                // with no such property gives the method an empty object.
                JObject oPayload = JObject.Parse(sBody).Properties().Select(o => o.Value).OfType<JObject>().FirstOrDefault() ?? new JObject();
                lock (oStore)
                {
                    oStore.Calls.Add((sMethod, oPayload));
                    oReply.Merge(fMethod(oPayload));
                }
            }
            catch (RangerError oRangerError)
            {
                if (oRangerError.Extra != null)
                    oReply.Merge(oRangerError.Extra);
                oError = new JObject { ["Number"] = oRangerError.Number, ["Description"] = oRangerError.Message };
            }
            catch (Exception oException)
            {
                // An exception that escapes a method is answered with status 200 and ErrorInfo
                // Number -1, unlike an ASMX script service, which answers an unhandled exception
                // with status 500 and a JSON body of Message, StackTrace and ExceptionType.
                oError = new JObject { ["Number"] = -1, ["Description"] = "Server error: " + oException.Message };
            }
            oReply["ErrorInfo"] = oError;
            return oReply;
        }
    }
}
