/*
 * Defines the violation save response. The payload returns a violation context object and a list
 * of display strings, and the constructor leaves both null until they are filled in.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save
{
  public class SaveResponse : RangerResponse<SaveResponsePayload>
	{
    public SaveResponse() : base()
		{
			Logger.Trace("[SaveResponse:SaveResponse]");

		}
	}

  public class SaveResponsePayload : RangerResponsePayload
	{
    public ViolationContextDataObject Context { get; set; }
    /// <summary>
    /// Null when not supplied, so check it before joining or iterating the strings.
    /// </summary>
    public List<string> Display { get; set; }

    public SaveResponsePayload() : base()
		{
			Logger.Trace("[SaveResponsePayload:SaveResponsePayload]");

		}
	}
}
