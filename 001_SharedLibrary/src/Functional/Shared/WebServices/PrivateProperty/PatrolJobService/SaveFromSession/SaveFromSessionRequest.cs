/*
 * Defines the patrol-job request that saves from a session: a wrapper that exposes the payload as
 * req, and a payload holding a session ID, a lot ID and one flag.
 */
using System;

using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveFromSession
{
  public class SaveFromSessionRequest : RangerRequest<SaveFromSessionRequestPayload>
  {
    public SaveFromSessionRequestPayload req => Payload;

    public SaveFromSessionRequest() : base()
		{
			Logger.Trace("[SaveFromSessionRequest:SaveFromSessionRequest]");
		}
	}

  public class SaveFromSessionRequestPayload : RangerRequestPayload
  {
    public long SessionID { get; set; }
    public long CompanyLotID { get; set; }
    /// <summary>
    /// System.Boolean is the same type as bool; the flag starts false.
    /// </summary>
    public Boolean AllLotsInProperty { get; set; }

    public SaveFromSessionRequestPayload() : base()
		{
			Logger.Trace("[SaveFromSessionRequestPayload:SaveFromSessionRequestPayload]");

      // All three assignments match the type defaults, so an untouched payload has both IDs at 0
      // and the flag off.
      SessionID = 0;
      CompanyLotID = 0;
      AllLotsInProperty = false;
		}
	}
}
