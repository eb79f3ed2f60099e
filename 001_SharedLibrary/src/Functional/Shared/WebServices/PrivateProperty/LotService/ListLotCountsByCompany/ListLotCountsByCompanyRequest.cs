/*
 * Wraps the company-keyed lot-count request: the wrapper exposes its payload through req, and the
 * payload holds one id that starts at 0.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsByCompany
{
  public class ListLotCountsByCompanyRequest : RangerRequest<ListLotCountsByCompanyRequestPayload>
  {
    public ListLotCountsByCompanyRequestPayload req => Payload;

    public ListLotCountsByCompanyRequest() : base()
		{
			Logger.Trace("[ListLotCountsByCompanyRequest:ListLotCountsByCompanyRequest]");
		}
	}

  public class ListLotCountsByCompanyRequestPayload : RangerRequestPayload
	{
    public long id { get; set; }

    public ListLotCountsByCompanyRequestPayload() : base()
		{
			Logger.Trace("[ListLotCountsByCompanyRequestPayload:ListLotCountsByCompanyRequestPayload]");

      // Matches the long default. The name is lowercase id here but ID in the device-config
      // payload, so code that moves between the two must use each spelling as it stands.
      id = 0;
		}
	}
}
