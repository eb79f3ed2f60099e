/*
 * Company context sent with a logged event; CompanyID starts at 0 until the caller sets it.
 */
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.Common
{
    public class SystemInfoDataObject : BaseJsonObject
    {
        public long CompanyID { get; set; }

        public SystemInfoDataObject()
        {
			CompanyID = 0;
		}
    }
}
