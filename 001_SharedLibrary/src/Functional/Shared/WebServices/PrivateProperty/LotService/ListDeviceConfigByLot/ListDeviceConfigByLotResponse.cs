/*
 * Declares the typed response for the device-config-by-lot call: the wrapper is bound to a payload
 * that holds three lists, two of which share one element type. The payload constructor only logs,
 * so any list that is not filled in stays null.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigByLot
{
  public class ListDeviceConfigByLotResponse : RangerResponse<ListDeviceConfigByLotResponsePayload>
	{
    public ListDeviceConfigByLotResponse() : base()
		{
			Logger.Trace("[ListDeviceConfigByLotResponse:ListDeviceConfigByLotResponse]");

		}
	}

  public class ListDeviceConfigByLotResponsePayload : RangerResponsePayload
	{
    /// <summary>
    /// None of these lists is created by the constructor, so readers should check each one for null
    /// before iterating.
    /// </summary>
    public List<ViolationTypeDataObject> ViolationTypes { get; set; }
    /// <summary>
    /// Violations and Opportunities hold the same element type, so only the list an item sits in
    /// separates the two groups.
    /// </summary>
    public List<ViolationDataObject> Violations { get; set; }
    public List<ViolationDataObject> Opportunities { get; set; }

    public ListDeviceConfigByLotResponsePayload() : base()
		{
			Logger.Trace("[ListDeviceConfigByLotResponsePayload:ListDeviceConfigByLotResponsePayload]");
		}
	}
}
