using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;

namespace BririDex.Shared.Core.WebServices
{
    /// <summary>
    /// The parent of every JSON web service: posts the serialized request to ServiceUrlSegment + MethodUrlSegment and deserializes the reply.
    /// </summary>
    public class BaseService
    {
        #region Constants

        /// <summary>
        /// The environment setting that, when set (e.g. http://127.0.0.1:5080), replaces the scheme, host and port of every service URL.
        /// </summary>
        public const string SERVICE_HOST_SETTING = "RANGER_SERVICE_HOST";
        #endregion

        #region Members

        private static readonly HttpClient s_oHttpClient = new HttpClient();
        #endregion

        #region (Public) Properties

        public string ServiceUrlSegment { get; set; }

        public string MethodUrlSegment { get; set; }

        public BaseRequest Request { get; set; }

        /// <summary>
        /// Gets the request JSON, response JSON and HTTP status of the last execution.
        /// </summary>
        public TransactionMetaData TransactionMetaData { get; protected set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor called to create and initialize an instance of the CLASS.
        /// </summary>
        /// <param name="sServiceUrlSegment">The service root URL, ending with '/'.</param>
        /// <param name="sMethodUrlSegment">The method name appended to the root.</param>
        /// <param name="oRequest">The request to post.</param>
        public BaseService(string sServiceUrlSegment, string sMethodUrlSegment, BaseRequest oRequest)
        {
            ServiceUrlSegment = sServiceUrlSegment;
            MethodUrlSegment = sMethodUrlSegment;
            Request = oRequest;
        }
        #endregion

        #region (Public) Methods

        /// <summary>
        /// Helper method called to point a URL at the host named by the RANGER_SERVICE_HOST setting, when it is set.
        /// </summary>
        /// <param name="sUrl">An absolute URL.</param>
        /// <returns>The URL with the setting's scheme, host and port, or the URL unchanged.</returns>
        public static string ApplyServiceHost(string sUrl)
        {
            string sHost = System.Environment.GetEnvironmentVariable(SERVICE_HOST_SETTING);
            if (!string.IsNullOrWhiteSpace(sHost) && Uri.TryCreate(sUrl, UriKind.Absolute, out Uri oUrl))
            {
                Uri oHost = new Uri(sHost);
                sUrl = new UriBuilder(oUrl) { Scheme = oHost.Scheme, Host = oHost.Host, Port = oHost.Port }.Uri.AbsoluteUri;
            }
            return (sUrl);
        }


        /// <summary>
        /// Helper method called to post the request and deserialize the reply.
        /// </summary>
        /// <typeparam name="T">The response type.</typeparam>
        /// <returns>The deserialized response, or null when the call failed or the server answered an error.</returns>
        public async Task<T> ExecuteAsync<T>() where T : BaseResponse
        {
            T oResponse = null;
            string sUrl = ApplyServiceHost(ServiceUrlSegment + MethodUrlSegment);
            string sRequestJson = JsonConvert.SerializeObject(Request);
            string sResponseJson = null;
            HttpStatusCode eStatusCode = 0;

            Logger.Trace("[BaseService:ExecuteAsync] sUrl=" + sUrl);
            try
            {
                using (StringContent oContent = new StringContent(sRequestJson, Encoding.UTF8, "application/json"))
                using (HttpResponseMessage oHttpResponse = await s_oHttpClient.PostAsync(sUrl, oContent))
                {
                    eStatusCode = oHttpResponse.StatusCode;
                    sResponseJson = await oHttpResponse.Content.ReadAsStringAsync();
                    if (oHttpResponse.IsSuccessStatusCode)
                    {
                        oResponse = JsonConvert.DeserializeObject<T>(sResponseJson, await SetResponseJsonDeserializationSettings());
                    }
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[BaseService:ExecuteAsync] EXCEPTION E=" + oException);
            }

            TransactionMetaData = new TransactionMetaData(sRequestJson, sResponseJson, eStatusCode);
            Logger.Trace("[BaseService:ExecuteAsync] eStatusCode=" + eStatusCode + " sResponseJson=" + sResponseJson);
            return (oResponse);
        }
        #endregion

        #region (Protected) Methods

        /// <summary>
        /// Helper method called to get the settings used to deserialize the response; descendants may loosen them.
        /// </summary>
        /// <returns>The JSON serializer settings.</returns>
        protected virtual async Task<JsonSerializerSettings> SetResponseJsonDeserializationSettings()
        {
            return (new JsonSerializerSettings());
        }
        #endregion
    }
}
