/*
 * Points the session lots-and-properties call at the lot service. Constructing it runs
 * RangerLotService first, which sets the service segment, and then sets the method segment.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesBySession
{
  public class ListLotsAndPropertiesBySessionService : RangerLotService
	{
    protected const string METHOD_URL_SEGMENT = "listLotsAndPropertiesBySession";
    
    public ListLotsAndPropertiesBySessionService() : base()
		{
			Logger.Trace("[ListLotsAndPropertiesBySessionService:ListLotsAndPropertiesBySessionService]");

      MethodUrlSegment = METHOD_URL_SEGMENT;
		}
	}
}
