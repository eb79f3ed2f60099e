/*
 * Defines the session lots-and-properties response. It has the same two lists as the company-keyed
 * response, but as a separate payload type bound to its own wrapper.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesBySession
{
  public class ListLotsAndPropertiesBySessionResponse : RangerResponse<ListLotsAndPropertiesBySessionResponsePayload>
	{
    public ListLotsAndPropertiesBySessionResponse() : base()
		{
			Logger.Trace("[ListLotsAndPropertiesBySessionResponse:ListLotsAndPropertiesBySessionResponse]");

		}
	}

  public class ListLotsAndPropertiesBySessionResponsePayload : RangerResponsePayload
	{
    /// <summary>
    /// Both lists stay null after construction; a consumer must check each one separately, since
    /// either can be set without the other.
    /// </summary>
    public List<LotDataObject> Lots { get; set; }
    public List<PropertyDataObject> Properties { get; set; }

    public ListLotsAndPropertiesBySessionResponsePayload() : base()
		{
			Logger.Trace("[ListLotsAndPropertiesBySessionResponsePayload:ListLotsAndPropertiesBySessionResponsePayload]");
		}
	}
}
