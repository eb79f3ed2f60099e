/*
 * Declares the session lots-and-properties request. The body carries only a session ID, and the
 * wrapper's req property reads back the inherited payload each time it is accessed.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesBySession
{
  public class ListLotsAndPropertiesBySessionRequest : RangerRequest<ListLotsAndPropertiesBySessionRequestPayload>
  {
    public ListLotsAndPropertiesBySessionRequestPayload req => Payload;

    public ListLotsAndPropertiesBySessionRequest() : base()
		{
			Logger.Trace("[ListLotsAndPropertiesBySessionRequest:ListLotsAndPropertiesBySessionRequest]");
		}
	}

  public class ListLotsAndPropertiesBySessionRequestPayload : RangerRequestPayload
	{
    /// <summary>
    /// Not assigned in the constructor, so it starts at 0; the company variant instead sets its id
    /// explicitly to that same value.
    /// </summary>
    public long SessionID { get; set; }

    public ListLotsAndPropertiesBySessionRequestPayload() : base()
		{
			Logger.Trace("[ListLotsAndPropertiesBySessionRequestPayload:ListLotsAndPropertiesBySessionRequestPayload]");
		}
	}
}
