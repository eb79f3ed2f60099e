/*
 * Payload returned by the location save call. JobID starts at -1 and stays there if the response
 * omits the field.
 */
using System.Net.Mime;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveLocation
{
	public class SaveLocationResponsePayload : RangerResponsePayload
	{
		//
		// Construction
		//
		public SaveLocationResponsePayload() : base()
		{
			Logger.Trace("[SaveLocationResponsePayload:SaveLocationResponsePayload]");
			//
			// Initialize
			//
            JobID = -1;
		}

        //
        // Properties
        //
        public long JobID { get; set; }
	}
}
