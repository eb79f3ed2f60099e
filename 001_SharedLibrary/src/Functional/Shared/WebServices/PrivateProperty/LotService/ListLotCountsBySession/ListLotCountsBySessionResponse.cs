/*
 * Declares the session lot-count response. Its payload has the same single list of per-lot counts
 * as the company variant, but it is a distinct type bound to its own wrapper.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsBySession
{
  public class ListLotCountsBySessionResponse : RangerResponse<ListLotCountsBySessionResponsePayload>
	{
    public ListLotCountsBySessionResponse() : base()
		{
			Logger.Trace("[ListLotCountsBySessionResponse:ListLotCountsBySessionResponse]");

		}
	}

  public class ListLotCountsBySessionResponsePayload : RangerResponsePayload
	{
    /// <summary>
    /// Left null by the constructor, so readers must tell null apart from an empty list.
    /// </summary>
    public List<LotWithWaitingCountDataObject> LotsWithWaitingCounts { get; set; }

    public ListLotCountsBySessionResponsePayload() : base()
		{
			Logger.Trace("[ListLotCountsBySessionResponsePayload:ListLotCountsBySessionResponsePayload]");
		}
	}
}
