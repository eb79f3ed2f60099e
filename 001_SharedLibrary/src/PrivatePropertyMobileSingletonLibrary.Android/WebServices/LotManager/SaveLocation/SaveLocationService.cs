/*
 * Binds a SaveLocationRequest to the saveLocation endpoint by handing the lot-management base
 * segment, this segment and the request to the RangerService base.
 */
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveLocation
{
	public class SaveLocationService : RangerService
	{
		//
		// Class Constants
		//
		protected const string SERVICE_URL_SEGMENT = "saveLocation";

		//
		// Construction
		//
		public SaveLocationService(SaveLocationRequest oRequest) : base(LOT_MANAGEMENT_BASE_URL_SEGMENT, SERVICE_URL_SEGMENT, oRequest)
		{
			Logger.Trace("[SaveLocationService:SaveLocationService]");
		}
	}
}
