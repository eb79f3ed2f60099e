/*
 * Binds the save-from-session method segment to a service derived from RangerPatrolJobService. The
 * base constructor runs first, and then this one assigns MethodUrlSegment.
 */
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveFromSession
{
  public class SaveFromSessionService : RangerPatrolJobService
	{
    protected const string METHOD_URL_SEGMENT = "saveFromSession";
    
    public SaveFromSessionService() : base()
		{
			Logger.Trace("[SaveFromSessionService:SaveFromSessionService:1]");

      MethodUrlSegment = METHOD_URL_SEGMENT;
		}
	}
}
