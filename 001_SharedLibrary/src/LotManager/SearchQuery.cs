/*
 * Holds the filter values for a lot search: three flags for which states to show, plus text
 * criteria for the vehicle and job. All of them start as false or empty.
 */
namespace QuameFen.Shared.Core.Models.LotManager
{
    public class SearchQuery
    {
        public bool ShowPending { get; set; }
        public bool ShowActive { get; set; }
        public bool ShowDischargeableOnly { get; set; }
        public string VehicleBarcode { get; set; }
        public string VehicleDescription { get; set; }
        public string VehicleLicense { get; set; }
        public string VehicleVINLast4 { get; set; }        
        public string VehicleVIN { get; set; }
        /// <summary>
        /// JobID is a string here, unlike the long JobID on the request and result types.
        /// </summary>
        public string JobID { get; set; }

        public SearchQuery() 
        {
            this.ShowPending = false;
            this.ShowActive = false;
            this.ShowDischargeableOnly = false;
            this.VehicleBarcode = "";
            this.VehicleDescription = "";
            this.VehicleLicense = "";
            this.VehicleVINLast4 = "";
            this.VehicleVIN = "";
            this.JobID = "";
        }

        /// <summary>
        /// ToString delegates to StringUtilities.GetProperties.
        /// </summary>
        public override string ToString()
        {
            return BririDex.Shared.Core.Utilities.StringUtilities.GetProperties(this);
        }
    }
}
