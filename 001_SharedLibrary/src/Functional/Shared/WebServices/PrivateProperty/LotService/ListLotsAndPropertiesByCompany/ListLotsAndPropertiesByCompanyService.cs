/*
 * Routes the company lots-and-properties call to the lot service. METHOD_URL_SEGMENT is a
 * compile-time constant, and the constructor copies it into MethodUrlSegment after the base has
 * set the service segment.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesByCompany
{
  public class ListLotsAndPropertiesByCompanyService : RangerLotService
	{
    protected const string METHOD_URL_SEGMENT = "listLotsAndPropertiesByCompany";
    
    public ListLotsAndPropertiesByCompanyService() : base()
		{
			Logger.Trace("[ListLotsAndPropertiesByCompanyService:ListLotsAndPropertiesByCompanyService]");

      MethodUrlSegment = METHOD_URL_SEGMENT;
		}
	}
}
