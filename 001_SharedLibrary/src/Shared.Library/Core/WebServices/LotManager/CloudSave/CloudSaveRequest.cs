/*
 * Wraps a CloudSaveRequestPayload. saveCloudDocumentReferenceRequest only re-exposes the inherited
 * Payload, so serialization by property name puts the payload under that key.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.CloudSave
{
	///////////////////////////////////////////////////////////////////////////
	public class CloudSaveRequest : RangerRequest<CloudSaveRequestPayload>
	{
		public CloudSaveRequestPayload saveCloudDocumentReferenceRequest { get => Payload; }

		public CloudSaveRequest()
		{
			Logger.Trace("[CloudSaveRequestPayloadRequest:CloudSaveRequestPayloadRequest]");
		}
	}
}
