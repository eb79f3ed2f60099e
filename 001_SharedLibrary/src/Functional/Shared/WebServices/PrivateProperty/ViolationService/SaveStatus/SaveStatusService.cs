/*
 * Points the violation service at its saveStatus method. It shares its method segment and class
 * name with the patrol-job SaveStatusService but has a different namespace and base service.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus
{
  public class SaveStatusService : RangerViolationService
	{
    protected const string METHOD_URL_SEGMENT = "saveStatus";
    
    public SaveStatusService() : base()
		{
			Logger.Trace("[SaveStatusService:SaveStatusService]");

      MethodUrlSegment = METHOD_URL_SEGMENT;
		}
	}
}
