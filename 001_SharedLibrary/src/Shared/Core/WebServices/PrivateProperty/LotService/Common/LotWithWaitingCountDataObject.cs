/*
 * Carries one lot's ID and description with two long counts; unlike its siblings, it does not
 * derive from BaseJsonObject.
 */
using Newtonsoft.Json;

using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common
{
  public class LotWithWaitingCountDataObject
  {
    public long companyLotID { get; set; }
    public string description { get; set; }
    public long opportunityViolations { get; set; }
    public long waitingViolations { get; set; }
  }
}
