/*
 * Client identity sent with a logged event; the constructor sets all three strings to empty, so
 * none of them is ever null at the start.
 */
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.Common
{
    public class ClientDataObject : BaseJsonObject
    {
        public string ID { get; set; }
        public string IP { get; set; }
        public string HostName { get; set; }

        public ClientDataObject()
        {
			ID = "";
            IP = "";
            HostName = "";
		}
    }
}
