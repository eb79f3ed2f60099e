/*
 * Points the session-and-lot device-config call at the lot service. RangerLotService runs first,
 * logging and setting the service segment, and then this constructor logs its own tag and sets the
 * method segment.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigBySessionAndLot
{
  public class ListDeviceConfigBySessionAndLotService : RangerLotService
	{
    protected const string METHOD_URL_SEGMENT = "listDeviceConfigBySessionAndLot";
    
    public ListDeviceConfigBySessionAndLotService() : base()
		{
			Logger.Trace("[ListDeviceConfigBySessionAndLotService:ListDeviceConfigBySessionAndLotService]");

      MethodUrlSegment = METHOD_URL_SEGMENT;
		}
	}
}
