/*
 * Defines the request wrapper and body for the lot-service call that takes a single ID. The
 * wrapper's payload type is fixed by the generic argument, and the body adds only that ID.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigByLot
{
  public class ListDeviceConfigByLotRequest : RangerRequest<ListDeviceConfigByLotRequestPayload>
  {
    /// <summary>
    /// Expression-bodied, so each read goes back to the inherited Payload, and a later replacement
    /// of Payload is seen here too.
    /// </summary>
    public ListDeviceConfigByLotRequestPayload req => Payload;

    public ListDeviceConfigByLotRequest() : base()
		{
			Logger.Trace("[ListDeviceConfigByLotRequest:ListDeviceConfigByLotRequest]");
		}
	}

  public class ListDeviceConfigByLotRequestPayload : RangerRequestPayload
	{
		public long ID { get; set; }

    public ListDeviceConfigByLotRequestPayload() : base()
		{
			Logger.Trace("[ListDeviceConfigByLotRequestPayload:ListDeviceConfigByLotRequestPayload]");

      // Matches the default for long, so a payload whose ID is never set holds 0.
      ID = 0;
		}
	}
}
