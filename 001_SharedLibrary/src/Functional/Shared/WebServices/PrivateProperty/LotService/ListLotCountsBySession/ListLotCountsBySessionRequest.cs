/*
 * Wraps the session-keyed lot-count request. The body adds only a session ID, and the req property
 * hands back the inherited payload instance.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsBySession
{
  public class ListLotCountsBySessionRequest : RangerRequest<ListLotCountsBySessionRequestPayload>
  {
    public ListLotCountsBySessionRequestPayload req => Payload;

    public ListLotCountsBySessionRequest() : base()
		{
			Logger.Trace("[ListLotCountsBySessionRequest:ListLotCountsBySessionRequest]");
		}
	}

  public class ListLotCountsBySessionRequestPayload : RangerRequestPayload
	{
    /// <summary>
    /// Not assigned in the constructor, so it holds the long default of 0 until a caller sets it.
    /// </summary>
    public long SessionID { get; set; }

    public ListLotCountsBySessionRequestPayload() : base()
		{
			Logger.Trace("[ListLotCountsBySessionRequestPayload:ListLotCountsBySessionRequestPayload]");
		}
	}
}
