/*
 * Base class for lot-service calls. After RangerService's constructor runs, it logs and stores a
 * fixed service address ending in a slash, and each lot call subclass then sets only its method
 * segment.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common
{
  public class RangerLotService : RangerService
	{
		protected const string SERVICE_URL_SEGMENT = "https://test.example/pp/lotService.asmx/";
		public RangerLotService() : base()
		{
			Logger.Trace("[RangerLotService:RangerLotService]");

      ServiceUrlSegment = SERVICE_URL_SEGMENT;
		}
	}
}
