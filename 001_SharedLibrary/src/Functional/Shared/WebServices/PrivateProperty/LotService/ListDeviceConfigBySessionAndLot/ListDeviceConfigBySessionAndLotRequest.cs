/*
 * Holds the request wrapper and body for the device-config call keyed by both a session and a lot.
 * Unlike the single-ID variant, the payload constructor assigns nothing, so both IDs start at the
 * long default of 0.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigBySessionAndLot
{
  public class ListDeviceConfigBySessionAndLotRequest : RangerRequest<ListDeviceConfigBySessionAndLotRequestPayload>
  {
    public ListDeviceConfigBySessionAndLotRequestPayload req => Payload;

    public ListDeviceConfigBySessionAndLotRequest() : base()
		{
			Logger.Trace("[ListDeviceConfigBySessionAndLotRequest:ListDeviceConfigBySessionAndLotRequest]");
		}
	}

  public class ListDeviceConfigBySessionAndLotRequestPayload : RangerRequestPayload
	{
    /// <summary>
    /// Starts with a lowercase letter while SessionID does not; keep both names exactly as written,
    /// because the JSON library in use maps properties by name by default.
    /// </summary>
    public long companyLotID { get; set; }
    public long SessionID { get; set; }

    public ListDeviceConfigBySessionAndLotRequestPayload() : base()
		{
			Logger.Trace("[ListDeviceConfigBySessionAndLotRequestPayload:ListDeviceConfigBySessionAndLotRequestPayload]");
		}
	}
}
