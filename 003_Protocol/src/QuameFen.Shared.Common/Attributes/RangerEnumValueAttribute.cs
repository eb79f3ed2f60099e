using System;

namespace QuameFen.Shared.Common.Attributes
{
    /// <summary>
    /// Attribute Decoration used to attach important meta data to an enum value,
    /// Description - Used to give a list of values to display in a view.
    /// Code - Used to give a short 16 value badge like name.
    /// 
    /// An enum level attribute value does nothing
    /// the extension class [RangerEnumValueAttributeExtensions] provides the basic methods
    /// for getting the attribute from an enum value.
    /// <code>
    /// USAGE
    /// If you need a description for a status - EmbarkedStatusEnum.Idle.GetDescription() would return Avaiable for work.
    /// and if you need a status for a status code - EmbarkedStatusEnum.BatteryVoltage.GetCode() would return BTYV
    /// enum EmbarkedStatusEnum
    /// {
    ///     [RangerEnumValue(Code = "IDLE", Description = "Avaiable for work.")]
    ///     Idle,
    ///     [RangerEnumValue(Code = "BTYV", Description = "Battery Voltage")]
    ///     BatteryVoltage
    /// }
    /// </code>
    /// </summary>
    public class RangerEnumValueAttribute : Attribute
    {
        #region Generated Properties
        /// <summary>
        /// Generated Property Description
        /// Used for a more verbose explination of a status value.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Generated Property Code
        /// Used for a short application level code that is limited to 16 chars.
        /// </summary>
        public string Code { get; set; }
        #endregion Generated Properties

        #region Constructor
        /// <summary>
        /// Constructor
        /// Initiazliz the attributes of the RangerEnumValueAttribute
        /// </summary>
        public RangerEnumValueAttribute()
        {
            this.Description = string.Empty;
            this.Code = string.Empty;
        }
        #endregion Constructor
    }

}
