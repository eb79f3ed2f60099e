/*
 * Wraps the patrol-job status save. The payload bundles a context, a status and a GPS object, and
 * the constructor creates all three.
 */
using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus
{
  public class SaveStatusRequest : RangerRequest<SaveStatusRequestPayload>
  {
    public SaveStatusRequestPayload req => Payload;

    public SaveStatusRequest() : base()
		{
			Logger.Trace("[SaveStatusRequest:SaveStatusRequest]");
		}
	}

  public class SaveStatusRequestPayload : RangerRequestPayload
  {
    public ContextDataObject Context { get; set; }
    public StatusDataObject Status { get; set; }
    public GPSDataObject GPS { get; set; }

    public SaveStatusRequestPayload() : base()
		{
			Logger.Trace("[SaveStatusRequestPayload:SaveStatusRequestPayload]");

      // Because these objects exist from construction on, a caller can set their fields right away
      // without null checks.
      Context = new ContextDataObject();
      Status = new StatusDataObject();
      GPS = new GPSDataObject(true);
		}
	}
}
