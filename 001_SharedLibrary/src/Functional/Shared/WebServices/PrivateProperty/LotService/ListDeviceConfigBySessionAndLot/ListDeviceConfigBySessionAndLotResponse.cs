/*
 * Gives the response shape for the session-and-lot device-config call. Its payload matches the
 * by-lot response member for member, but the two payload types are separate classes and cannot
 * stand in for each other.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigBySessionAndLot
{
  public class ListDeviceConfigBySessionAndLotResponse : RangerResponse<ListDeviceConfigBySessionAndLotResponsePayload>
	{
    public ListDeviceConfigBySessionAndLotResponse() : base()
		{
			Logger.Trace("[ListDeviceConfigBySessionAndLotResponse:ListDeviceConfigBySessionAndLotResponse]");

		}
	}

  public class ListDeviceConfigBySessionAndLotResponsePayload : RangerResponsePayload
	{
    /// <summary>
    /// None of the three lists is created here, so each stays null unless it is filled in after
    /// construction.
    /// </summary>
    public List<ViolationTypeDataObject> ViolationTypes { get; set; }
    public List<ViolationDataObject> Violations { get; set; }
    /// <summary>
    /// Shares its element type with Violations; list membership is the only thing that tells the
    /// two apart.
    /// </summary>
    public List<ViolationDataObject> Opportunities { get; set; }

    public ListDeviceConfigBySessionAndLotResponsePayload() : base()
		{
			Logger.Trace("[ListDeviceConfigBySessionAndLotResponsePayload:ListDeviceConfigBySessionAndLotResponsePayload]");
		}
	}
}
