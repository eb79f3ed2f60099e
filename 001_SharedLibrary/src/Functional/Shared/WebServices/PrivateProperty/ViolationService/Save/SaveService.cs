/*
 * Targets the save method of the violation service. The RangerViolationService base constructor
 * logs and sets the service segment first, and then this constructor logs and sets the method
 * segment.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save
{
  public class SaveService : RangerViolationService
	{
    protected const string METHOD_URL_SEGMENT = "save";
    
    public SaveService() : base()
		{
			Logger.Trace("[SaveService:SaveService]");

      MethodUrlSegment = METHOD_URL_SEGMENT;
		}
	}
}
