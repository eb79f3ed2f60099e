/*
 * Binds the device-config-by-lot call to the lot service. The base constructor sets the service
 * segment first, then this constructor sets the method segment, so a new instance carries both.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigByLot
{
  public class ListDeviceConfigByLotService : RangerLotService
	{
    protected const string METHOD_URL_SEGMENT = "listDeviceConfigByLot";
    
    public ListDeviceConfigByLotService() : base()
		{
			Logger.Trace("[ListDeviceConfigByLotService:ListDeviceConfigByLotService]");

      MethodUrlSegment = METHOD_URL_SEGMENT;
		}
	}
}
