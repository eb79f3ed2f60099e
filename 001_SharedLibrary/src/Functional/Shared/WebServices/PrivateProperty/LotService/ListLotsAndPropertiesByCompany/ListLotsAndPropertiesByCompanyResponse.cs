/*
 * Shapes the company lots-and-properties response: its payload holds one list of lot records and
 * one of property records, and the constructor creates neither list.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesByCompany
{
  public class ListLotsAndPropertiesByCompanyResponse : RangerResponse<ListLotsAndPropertiesByCompanyResponsePayload>
	{
    public ListLotsAndPropertiesByCompanyResponse() : base()
		{
			Logger.Trace("[ListLotsAndPropertiesByCompanyResponse:ListLotsAndPropertiesByCompanyResponse]");

		}
	}

  public class ListLotsAndPropertiesByCompanyResponsePayload : RangerResponsePayload
	{
    /// <summary>
    /// Lots and Properties are separate lists. Both record types carry a propertyID, so a consumer
    /// can match lots to properties by that field.
    /// </summary>
    public List<LotDataObject> Lots { get; set; }
    public List<PropertyDataObject> Properties { get; set; }

    public ListLotsAndPropertiesByCompanyResponsePayload() : base()
		{
			Logger.Trace("[ListLotsAndPropertiesByCompanyResponsePayload:ListLotsAndPropertiesByCompanyResponsePayload]");
		}
	}
}
