/*
 * Response payload for the cloud-document call. It declares no fields of its own, so it carries
 * only what RangerResponsePayload defines.
 */
using Newtonsoft.Json;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.CloudSave
{
	///////////////////////////////////////////////////////////////////////////
	public class CloudSaveResponsePayload : RangerResponsePayload
	{
		public CloudSaveResponsePayload()
		{
			Logger.Trace("[CloudSaveResponsePayload:CloudSaveResponsePayload]");
		}
	}
}
