/*
 * Gives the patrol-job status response, whose payload returns a list of patrol job records. The
 * wrapper binds that payload type, and neither constructor does more than log.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus
{
  public class SaveStatusResponse : RangerResponse<SaveStatusResponsePayload>
	{
    public SaveStatusResponse() : base()
		{
			Logger.Trace("[SaveStatusResponse:SaveStatusResponse]");

		}
	}

  public class SaveStatusResponsePayload : RangerResponsePayload
  {
    /// <summary>
    /// Null until assigned, so readers should check it before iterating.
    /// </summary>
    public List<PatrolDataObject> PatrolJobs { get; set; }

    public SaveStatusResponsePayload() : base()
		{
			Logger.Trace("[SaveStatusResponsePayload:SaveStatusResponsePayload]");
		}
	}
}
