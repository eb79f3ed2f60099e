/*
 * Describes a violation type record. rulesCount and lotCount are strings rather than numbers,
 * order is nullable so an unset order is null, and isDeleted is a plain flag the class does not
 * act on.
 */
using Newtonsoft.Json;

using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common
{
  public class ViolationTypeDataObject : BaseJsonObject
  {
    public long violationTypeID { get; set; }
    public int companyID { get; set; }
    public string description { get; set; }
    public int? order { get; set; }
    public string category { get; set; }
    public string rulesCount { get; set; }
    public string lotCount { get; set; }
    public bool warningTagRequiredPossibly { get; set; }
    public bool isDeleted { get; set; }
  }
}
