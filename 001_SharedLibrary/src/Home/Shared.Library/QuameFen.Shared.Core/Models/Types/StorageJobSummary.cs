/*
 * A flat, display-ready record of one storage job from a ListInventory response. The lot list is
 * used to look up the lot's name. SearchModel builds one per returned job, and the chosen one is
 * kept in the configuration store as the selected vehicle. The GetFormatted methods turn the
 * copied fields into labelled strings for display.
 */
using System;
using System.Text;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Core.WebServices.LotManager.ListInventory;

namespace QuameFen.Shared.Core.Models.Types
{
    /// <summary>
    /// Class for StorageJobSummary (based on StorageJobDataObject)
    /// </summary>
    public class StorageJobSummary
    {
        public long JobID { get; set; }
        public long MasterJobID { get; set; }
        public long TowJobID { get; set; }
        public string ReqdByCode { get; set; }
        public string ReqdBy { get; set; }
        public string BillToCode { get; set; }
        public string BillTo { get; set; }
        public string Status { get; set; }
        public string CreatedTime { get; set; }
        public string LotName { get; set; }
        public int LotID { get; set; }
        public string LotRow { get; set; }
        public string LotSlot { get; set; }
        public string VehicleDescription { get; set; }
        public int VehicleYear { get; set; }
        /// <summary>
        /// Treats a year of 0 or less as unknown. For example, 2004 gives "2004" and 0 gives "".
        /// </summary>
        public string VehicleYearFormatted
        {
            get
            {
                string sYear = "";
                if (VehicleYear > 0) { sYear = VehicleYear.ToString(); }
                return sYear;
            }
        }
        public string VehicleColor { get; set; }
        public string VehicleMake { get; set; }
        public string VehicleModel { get; set; }
        public string VehicleVIN { get; set; }
        public string VehicleLicense { get; set; }
        public string VehicleLicenseState { get; set; }
        public bool DetailedAssessmentCompleteFlag { get; set; }
        public string DrivableType { get; set; }
        public long OverallDamageLevel { get; set; }
        public string ProcessingPlan { get; set; }
        public decimal StorageElapsedDays { get; set; }
        public string StorageStartedTime { get; set; }
        public string StoragePendingFlag { get; set; }
        public string Barcode { get; set; }
        public bool DocumentsAvailableFlag { get; set; }

        /// <summary>
        /// Creates a new <see cref="StorageJobSummary"/>
        /// </summary>
        public StorageJobSummary()
        {
        }

        /// <summary>
        /// Creates a new <see cref="StorageJobSummary"/>
        /// </summary>
        /// <param name="oStorageJobDataObject"></param>
        public StorageJobSummary(StorageJobDataObject oStorageJobDataObject, Lots oLots)
        {
            Barcode = oStorageJobDataObject.Barcode;
            BillTo = oStorageJobDataObject.BillTo;
            BillToCode = oStorageJobDataObject.BillToCode;
            CreatedTime = oStorageJobDataObject.CreatedTime;
            DetailedAssessmentCompleteFlag = oStorageJobDataObject.DetailedAssessmentCompleteFlag;
            DocumentsAvailableFlag = oStorageJobDataObject.DocumentsAvailableFlag;
            DrivableType = oStorageJobDataObject.DrivableType;
            JobID = oStorageJobDataObject.JobID;
            // Defaults to "" so that, when no lot matches, GetFormattedLot prints "None".
            LotName = "";
            if (oLots != null)
            {
                Lot oMatch = oLots.Match(oStorageJobDataObject.LotID);
                if (oMatch != null)
                {
                    Logger.Trace("[SearchResult:SearchResult] oMatch=" + oMatch.ToString());
                    LotName = oMatch.Description;
                }
            }
            LotID = oStorageJobDataObject.LotID;
            LotRow = oStorageJobDataObject.LotRow;
            LotSlot = oStorageJobDataObject.LotSlot;
            MasterJobID = oStorageJobDataObject.MasterJobID;
            OverallDamageLevel = oStorageJobDataObject.OverallDamageLevel;
            ProcessingPlan = oStorageJobDataObject.ProcessingPlan;
            ReqdBy = oStorageJobDataObject.ReqdBy;
            ReqdByCode = oStorageJobDataObject.ReqdByCode;
            Status = oStorageJobDataObject.Status;
            StorageElapsedDays = oStorageJobDataObject.StorageElapsedDays;
            StoragePendingFlag = oStorageJobDataObject.StoragePendingFlag;
            StorageStartedTime = oStorageJobDataObject.StorageStartedTime;
            TowJobID = oStorageJobDataObject.TowJobID;
            VehicleColor = oStorageJobDataObject.VehicleColor;
            VehicleDescription = oStorageJobDataObject.VehicleDescription;
            VehicleLicense = oStorageJobDataObject.VehicleLicense;
            // This is the only field that is trimmed, and the source value must not be null.
            VehicleLicenseState = oStorageJobDataObject.VehicleLicenseState.Trim();
            VehicleMake = oStorageJobDataObject.VehicleMake;
            VehicleModel = oStorageJobDataObject.VehicleModel;
            VehicleVIN = oStorageJobDataObject.VehicleVIN;
            VehicleYear = oStorageJobDataObject.VehicleYear;
        }

        /// <summary>
        /// Returns formatted description 
        /// </summary>
        /// <returns></returns>
        public string GetFormattedDescription()
        {
            // A null or empty description becomes "Unknown Vehicle".
            StringBuilder sbResponse = new StringBuilder();
            if (VehicleDescription != null && VehicleDescription.Length > 0)
            {
                sbResponse.Append(VehicleDescription);
            }
            else
            {
                sbResponse.Append("Unknown Vehicle");
            }
            return sbResponse.ToString();
        }

        /// <summary>
        /// Returns formatted detail
        /// </summary>
        /// <returns></returns>
        public string GetFormattedDetail()
        {
            // Joins the license and the VIN with ", ", skipping each one that is null or empty.
            // License "ABC123" in state "TX" with VIN "V1" gives "License: ABC123 (TX), VIN: V1".
            // With neither present the result is "".
            StringBuilder sbResponse = new StringBuilder();
            if (VehicleLicense != null && VehicleLicense.Length > 0)
            {
                sbResponse.Append(sbResponse.Length > 0 ? ", " : "");
                sbResponse.Append("License: ").Append(VehicleLicense);
                // The state is added whenever it is not null, even when it is empty.
                if (VehicleLicenseState != null)
                {
                    sbResponse.Append(" (").Append(VehicleLicenseState).Append(")");
                }
            }
            if (VehicleVIN != null && VehicleVIN.Length > 0)
            {
                sbResponse.Append(sbResponse.Length > 0 ? ", " : "");
                sbResponse.Append("VIN: ").Append(VehicleVIN);
            }
            return sbResponse.ToString();
        }

        /// <summary>
        /// Returns formatted lot
        /// </summary>
        /// <returns></returns>
        public string GetFormattedLot()
        {
            // Lot name "North" with LotID 7, row "B" and an empty slot gives "Lot: North (7), Row:
            // B". When there is no lot name the result is "Lot: None", whatever the LotID.
            StringBuilder sbResponse = new StringBuilder("Lot: ");
            if (LotName != null && LotName.Length > 0)
            {
                sbResponse.Append(LotName).Append(" (").Append(LotID).Append(")");
                if (LotRow != null && LotRow.Length > 0)
                {
                    sbResponse.Append(", Row: ").Append(LotRow);
                }
                if (LotSlot != null && LotSlot.Length > 0)
                {
                    sbResponse.Append(", Slot: ").Append(LotSlot);
                }
            }
            else
            {
                sbResponse.Append("None");
            }
            return sbResponse.ToString();
        }

        #region BASE CLASS OVERRIDES

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The trace calls rely on this to log the property values.
            return StringUtilities.GetProperties(this);
        }

        #endregion BASE CLASS OVERRIDES
    }
}
