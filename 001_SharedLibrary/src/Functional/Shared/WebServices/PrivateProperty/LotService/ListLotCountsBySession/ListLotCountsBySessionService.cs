/*
 * Selects the session lot-count method on the lot service. A new instance logs the
 * RangerLotService tag before its own, because the base constructor runs before this body.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsBySession
{
  public class ListLotCountsBySessionService : RangerLotService
	{
    protected const string METHOD_URL_SEGMENT = "listLotCountsBySession";
    
    public ListLotCountsBySessionService() : base()
		{
			Logger.Trace("[ListLotCountsBySessionService:ListLotCountsBySessionService]");

      MethodUrlSegment = METHOD_URL_SEGMENT;
		}
	}
}
