/*
 * Holds what a user enters for a vehicle that is to be added to a lot or admitted to it.
 * PendingModel copies these fields into SaveJob requests. The constructor sets every string to "",
 * so Validate's Length checks can run on a new instance. Year is the only property whose setter
 * checks its value.
 */
using System;

using QuameFen.Shared.Core.Models.Types;

using BririDex.Shared.Core.Utilities;

namespace QuameFen.Shared.Core.Models.LotManager
{
    public class PendingVehicle
    {
        #region PROPERTIES

        public string JobID { get; set; }
        public string LotID { get; set; }
        public string Barcode { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Backing field for Year. It is written only through the Year setter, so it always holds
        /// null-free text of length 0, 2 or 4.
        /// </summary>
        protected string m_sYear;
        public string Year 
        { 
            get
            {
                return m_sYear;
            } 
            set
            {
                // Only the length is checked, not the characters. "99" and "1999" are accepted,
                // while "199" or null throws ArgumentException.
                if (value != null && (value.Length == 0 || value.Length == 2 || value.Length == 4))
                {
                    m_sYear = value;
                }
                else
                {
                    throw new ArgumentException("Invalid year.  Must be blank, two digits, or four digits.");
                }
            } 
        }
        public string Color { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string VIN { get; set; }
        public string LicensePlate { get; set; }
        public string LicensePlateState { get; set; }
        public StartTimeType AdmitStartTimeType { get; set; }
        public DateTime AdmitStartTimestamp { get; set; }
        #endregion PROPERTIES

        #region INIT

        /// <summary>
        /// Creates a new <see cref="PendingVehicle"/>
        /// </summary>
        public PendingVehicle()
        {
            JobID = "";
            LotID = "";
            Barcode = "";
            Notes = "";
            // Goes through the Year setter, which accepts "" as blank.
            Year = "";
            Color = "";
            Make = "";
            Model = "";
            VIN = "";
            LicensePlate = "";
            LicensePlateState = "";
            AdmitStartTimeType = StartTimeType.NOW;
            // DateTime.MinValue together with NOW is the default admit start.
            AdmitStartTimestamp = DateTime.MinValue;
        }

        #endregion INIT
 
        #region PUBLIC METHODS

        /// <summary>
        /// Validate
        /// </summary>
        /// <returns></returns>
        public bool Validate()
        {
            // Validate needs every string property to be non-null. It never returns false: it
            // returns true or throws ArgumentException with a message for the user.
            if (LotID.Length == 0)
            {
                throw new ArgumentException("A Lot must be selected.");
            }

            // LotID is counted too, so three filled fields means the lot plus two others. For
            // example, LotID "3" with only Make "X" counts 2 and throws.
            int iNumCount = 0;
            if (LotID.Length > 0) { iNumCount++; }
            if (Barcode.Length > 0) { iNumCount++; }
            if (Notes.Length > 0) { iNumCount++; }
            if (Year.Length > 0) { iNumCount++; }
            if (Color.Length > 0) { iNumCount++; }
            if (Make.Length > 0) { iNumCount++; }
            if (Model.Length > 0) { iNumCount++; }
            if (VIN.Length > 0) { iNumCount++; }
            if (LicensePlate.Length > 0) { iNumCount++; }
            if (LicensePlateState.Length > 0) { iNumCount++; }
            if (iNumCount < 3)
            {
                throw new ArgumentException("Lot and two additional fields must be filled out");
            }
            return iNumCount >= 3;
        }

        #endregion PUBLIC METHODS

        #region BASE CLASS OVERRIDES

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }

        #endregion BASE CLASS OVERRIDES

        /// <summary>
        /// Enumeration of admit start time type
        /// </summary>
        public enum StartTimeType : int { NOW, DROP, CLR };
    }
}
