/*
 * Sets the patrol-job service's method segment to saveStatus. A class with the same name and
 * segment also exists under ViolationService, so code that imports both namespaces needs qualified
 * names.
 */
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus
{
  public class SaveStatusService : RangerPatrolJobService
	{
    protected const string METHOD_URL_SEGMENT = "saveStatus";
    
    public SaveStatusService() : base()
		{
			Logger.Trace("[SaveStatusService:SaveStatusService:1]");

      MethodUrlSegment = METHOD_URL_SEGMENT;
		}
	}
}
