/*
 * Defines the company lot-count response, whose payload carries a single list of per-lot count
 * records; the constructors only write trace entries.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsByCompany
{
  public class ListLotCountsByCompanyResponse : RangerResponse<ListLotCountsByCompanyResponsePayload>
	{
    public ListLotCountsByCompanyResponse() : base()
		{
			Logger.Trace("[ListLotCountsByCompanyResponse:ListLotCountsByCompanyResponse]");

		}
	}

  public class ListLotCountsByCompanyResponsePayload : RangerResponsePayload
	{
    /// <summary>
    /// Null until assigned. Each element pairs a lot ID and a description with two long counts.
    /// </summary>
    public List<LotWithWaitingCountDataObject> LotsWithWaitingCounts { get; set; }

    public ListLotCountsByCompanyResponsePayload() : base()
		{
			Logger.Trace("[ListLotCountsByCompanyResponsePayload:ListLotCountsByCompanyResponsePayload]");
		}
	}
}
