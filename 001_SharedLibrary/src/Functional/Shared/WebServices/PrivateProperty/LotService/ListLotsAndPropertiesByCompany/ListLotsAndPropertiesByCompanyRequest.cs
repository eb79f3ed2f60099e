/*
 * Builds the request that lists lots and properties by company: a wrapper whose req property
 * returns the inherited payload, and a payload that holds one company id.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesByCompany
{
  public class ListLotsAndPropertiesByCompanyRequest : RangerRequest<ListLotsAndPropertiesByCompanyRequestPayload>
  {
    public ListLotsAndPropertiesByCompanyRequestPayload req => Payload;

    public ListLotsAndPropertiesByCompanyRequest() : base()
		{
			Logger.Trace("[ListLotsAndPropertiesByCompanyRequest:ListLotsAndPropertiesByCompanyRequest]");
		}
	}

  public class ListLotsAndPropertiesByCompanyRequestPayload : RangerRequestPayload
	{
    public long id { get; set; }

    public ListLotsAndPropertiesByCompanyRequestPayload() : base()
		{
			Logger.Trace("[ListLotsAndPropertiesByCompanyRequestPayload:ListLotsAndPropertiesByCompanyRequestPayload]");

      // Sets 0 explicitly, which is the same as the long default, so an untouched payload holds 0.
      id = 0;
		}
	}
}
