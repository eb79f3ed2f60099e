/*
 * Targets the company lot-count method on the lot service by setting the method segment after the
 * base constructor has set the service segment. The constant is protected, so subclasses can read
 * the same value.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsByCompany
{
  public class ListLotCountsByCompanyService : RangerLotService
	{
    protected const string METHOD_URL_SEGMENT = "listLotCountsByCompany";
    
    public ListLotCountsByCompanyService() : base()
		{
			Logger.Trace("[ListLotCountsByCompanyService:ListLotCountsByCompanyService]");

      MethodUrlSegment = METHOD_URL_SEGMENT;
		}
	}
}
