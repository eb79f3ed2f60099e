using QuameFen.Shared.Common.Attributes;
using System;

namespace QuameFen.Shared.Common.Extensions
{
    public static class RangerEnumValueAttributeExtensions
    {
        /// <summary>
        /// Extension to get the RangerEnumValueAttribute.Description from a particular enumerated value.
        /// FROM: http://stackoverflow.com/questions/13099834/how-to-get-the-display-name-attribute-of-an-enum-member-via-mvc-razor-code/13100245#13100245
        /// <code>
        /// public enum EmbarkedStatusEnum
        /// {
        ///     [RangerEnumValue(Code="IDLE", Description="Avaiable for work.")]
        ///     Idle,
        ///     [RangerEnumValue(Code = "BTYV", Description = "Battery Voltage")]
        ///     BatteryVoltage
        /// }
        ///
        /// USAGE EmbarkedStatusEnum.Idle.GetDescription() would return Avaiable for work. and  EmbarkedStatusEnum.BatteryVoltage.GetDescription() would return Battery Voltage
        /// </code>
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetDescription(this Enum value)
        {
            return value.GetAttributeProperty<RangerEnumValueAttribute>((rev) => rev.Description);
        }

        /// <summary>
        /// Extension to get the RangerEnumValueAttribute.Code from a particular enumerated value.
        /// FROM: http://stackoverflow.com/questions/13099834/how-to-get-the-display-name-attribute-of-an-enum-member-via-mvc-razor-code/13100245#13100245
        /// <code>
        /// public enum EmbarkedStatusEnum
        /// {
        ///     [RangerEnumValue(Code="IDLE", Description="Avaiable for work.")]
        ///     Idle,
        ///     [RangerEnumValue(Code = "BTYV", Description = "Battery Voltage")]
        ///     BatteryVoltage
        /// }
        ///
        /// USAGE EmbarkedStatusEnum.Idle.GetCode() would return IDLE. and  EmbarkedStatusEnum.BatteryVoltage.GetCode() would return BTYV
        /// </code>
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetCode(this Enum value)
        {
            return value.GetAttributeProperty<RangerEnumValueAttribute>((rev) => rev.Code);
        }


    }
}
