/*
 * Base class for violation-service calls. Its constructor stores a fixed service address, ending
 * in a slash, in ServiceUrlSegment, and derived classes such as SaveService then set only the
 * method segment.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common
{
  public class RangerViolationService : RangerService
	{
		protected const string SERVICE_URL_SEGMENT = "https://test.example/pp/violationsService.asmx/";
		public RangerViolationService() : base()
		{
			Logger.Trace("[RangerViolationService:RangerViolationService]");

      ServiceUrlSegment = SERVICE_URL_SEGMENT;
		}
	}
}
