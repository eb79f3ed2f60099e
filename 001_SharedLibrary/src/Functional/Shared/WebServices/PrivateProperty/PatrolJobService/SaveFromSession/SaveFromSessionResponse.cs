/*
 * Declares the save-from-session response. Its payload adds no members, so only the fields
 * inherited from RangerResponsePayload carry information, and both constructors just log a trace
 * entry.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveFromSession
{
  public class SaveFromSessionResponse : RangerResponse<SaveFromSessionResponsePayload>
	{
    public SaveFromSessionResponse() : base()
		{
			Logger.Trace("[SaveFromSessionResponse:SaveFromSessionResponse]");

		}
	}

  public class SaveFromSessionResponsePayload : RangerResponsePayload
  {
    public SaveFromSessionResponsePayload() : base()
		{
			Logger.Trace("[SaveFromSessionResponsePayload:SaveFromSessionResponsePayload]");
		}
	}
}
