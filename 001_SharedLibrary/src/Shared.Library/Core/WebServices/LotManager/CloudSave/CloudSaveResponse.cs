/*
 * Typed response for the cloud-document call. It binds the base response to
 * CloudSaveResponsePayload and adds only a trace log.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.CloudSave
{
	///////////////////////////////////////////////////////////////////////////
	public class CloudSaveResponse : RangerResponse<CloudSaveResponsePayload>
	{
		public CloudSaveResponse()
		{
			Logger.Trace("[CloudSaveResponse:CloudSaveResponse]");
		}
	}
}
