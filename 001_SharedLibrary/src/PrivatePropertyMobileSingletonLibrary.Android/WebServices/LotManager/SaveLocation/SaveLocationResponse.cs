/*
 * Typed response for the location save call. It pairs RangerResponse with
 * SaveLocationResponsePayload so the returned job identifier can be read.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveLocation
{

	public class SaveLocationResponse : RangerResponse<SaveLocationResponsePayload>
	{
		//
		// Construction
		//
		public SaveLocationResponse() : base()
		{
			Logger.Trace("[SaveLocationResponse:SaveLocationResponse]");
		}
	}
}
