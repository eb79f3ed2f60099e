/*
 * Holds the context returned after a violation save, with no logic: an ID, a status string with a
 * nullable time, a tow job ID and two requirement flags.
 */
using System;

using Newtonsoft.Json;

using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common
{
  // Base JSON object: https://newtonsoft.com/json/help/html/ConvertJSONtoDynamicObject.htm

  public class ViolationContextDataObject : BaseJsonObject
	{
		public long ID { get; set; }
    public string Status { get; set; }
    public DateTime? StatusTime { get; set; }
    /// <summary>
    /// An int, while ID is a long, so a value beyond int range cannot be held here.
    /// </summary>
    public int TowJobID { get; set; }
    public bool WarningTagRequiredFlag { get; set; }
    public bool PreapprovalRequiredFlag { get; set; }
  }
}
