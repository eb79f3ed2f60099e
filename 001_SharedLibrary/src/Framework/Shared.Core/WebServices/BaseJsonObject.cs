using Newtonsoft.Json;

namespace BririDex.Shared.Core.WebServices
{
    /// <summary>
    /// The parent of every object exchanged with a JSON web service; it adds no serialized members of its own.
    /// </summary>
    public class BaseJsonObject
    {
        #region Constructor

        /// <summary>
        /// Constructor called to create an instance of the CLASS.
        /// </summary>
        public BaseJsonObject()
        {
        }
        #endregion

        #region (Public) Methods

        /// <summary>
        /// Helper method called to produce a string representation of the current object.
        /// </summary>
        /// <returns>The JSON representation of the current object.</returns>
        public override string ToString()
        {
            return (JsonConvert.SerializeObject(this));
        }
        #endregion
    }

    /// <summary>
    /// The parent of every web service request; the serialized request is the body that is posted.
    /// </summary>
    public class BaseRequest : BaseJsonObject
    {
    }

    /// <summary>
    /// The parent of every web service response; the response body is deserialized into it.
    /// </summary>
    public class BaseResponse : BaseJsonObject
    {
    }
}
