/*
 * Describes a property record with no behavior of its own: the address and coordinates as strings,
 * plus the names and IDs of the property, business unit and corporation.
 */
using Newtonsoft.Json;

using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common
{
  public class PropertyDataObject : BaseJsonObject
  {
		public string __type { get; set; }

		/// <summary>
		/// Typed as object, so it holds whatever the deserializer produced; check its runtime type
		/// before treating it as a number.
		/// </summary>
		public object companyID { get; set; }
		public string physicalAddress { get; set; }
		public string physicalAddress1 { get; set; }
		public string physicalCity { get; set; }
		public string physicalState { get; set; }
		public string physicalZip { get; set; }
		public string physicalPhone { get; set; }
		public string physicalLatitude { get; set; }
		public string physicalLongitude { get; set; }
		public int propertyID { get; set; }
		public string propertyName { get; set; }
    public int businessUnitID { get; set; }
    public string businessUnitName { get; set; }
    public int corporationID { get; set; }
    public string corporationName { get; set; }
  }
}
