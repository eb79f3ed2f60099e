/*
 * Service class for the getConfiguration endpoint. It inherits all request handling from
 * RangerAppSessionService and only supplies its method segment.
 */
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.General.AppSessionService.Common;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.GetConfiguration
{
    /// <summary>
    /// Documentation for class GetConfigurationService.
    /// </summary>
    public class GetConfigurationService : RangerAppSessionService
    {
        #region Constants...
        protected const string METHOD_URL_SEGMENT = @"getConfiguration";
        #endregion

        #region Constructors...
        public GetConfigurationService() : base()
        {
            // The constructor copies the constant into the inherited MethodUrlSegment, which
            // identifies this call to the base service.
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
        #endregion
    }
}
