using System.Net;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Models
{
    /// <summary>
    /// A container class used to provide details regarding a completed HTTP transaction.
    /// </summary>
    public class TransactionMetaData
    {
        /// <summary>
        /// Gets a string value containing the JSON sent during the transaction.
        /// </summary>
        public string RequestJson { get; }

        /// <summary>
        /// Gets a string value containing the JSON received during the transaction.
        /// </summary>
        public string ResponseJson { get; }

        /// <summary>
        /// Gets an HttpStatusCode value containing the cloud status code received during the transaction.
        /// </summary>
        public HttpStatusCode StatusCode { get; }


        /// <summary>
        /// Constructor called to create and initialize an instance of the CLASS.
        /// </summary>
        /// <param name="sRequestJson">The request JSON.</param>
        /// <param name="sResponseJson">The response JSON.</param>
        /// <param name="eCode">The HTTP status code.</param>
        public TransactionMetaData(string sRequestJson, string sResponseJson, HttpStatusCode eCode)
        {
            // The properties are get-only and set only here, so the metadata cannot change after
            // construction.
            RequestJson = sRequestJson;
            ResponseJson = sResponseJson;
            StatusCode = eCode;
        }
    }
}
