/*
 * Plain data holder for one vehicle condition entry of a job: the damaged section, its damage
 * level, notes, creation times and drivability. Values are set through properties, and the
 * constructor fills in defaults.
 */
namespace QuameFen.Shared.Core.Models.LotManager
{
    public class VehicleConditionModel
    {
        /// <summary>
        /// ID is a string, unlike the long IDs on the hold and note results, and it defaults to
        /// empty.
        /// </summary>
        public string ID { get; set; }
        public long JobID { get; set; }
        public string Section { get; set; }
        public string DamageLevel { get; set; }
        public string Notes { get; set; }
        public string LastModifiedBy { get; set; }
        public string CreatedTime { get; set; }
        public string CreatedTimeFormatted { get; set; }
        public string CreatedTimeFormattedTzAdjusted { get; set; }
        public bool IsDeleted { get; set; }
        public bool DetailedAssessmentCompleteFlag { get; set; }
        public string DrivableType { get; set; }
        public long OverDamageLevel { get; set; }
        public string Comments { get; set; }

        /// <summary>
        /// The numeric fields start at -1, so -1 marks a JobID or OverDamageLevel that is not yet
        /// set. Text fields start empty and both flags start false.
        /// </summary>
        public VehicleConditionModel() 
        {
            ID = "";
            JobID = -1;
            Section = "";
            DamageLevel = "";
            Notes = "";
            LastModifiedBy = "";
            CreatedTime = "";
            CreatedTimeFormatted = "";
            CreatedTimeFormattedTzAdjusted = "";
            IsDeleted = false;
            DetailedAssessmentCompleteFlag = false;
            DrivableType = "";
            OverDamageLevel = -1;
            Comments = "";
        }

        public override string ToString()
        {
            return BririDex.Shared.Core.Utilities.StringUtilities.GetProperties(this);
        }
    }
}
