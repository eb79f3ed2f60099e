/*
 * Reads an attribute from the field behind an enum value and takes one string property from it,
 * falling back to the member name.
 */
using System;
using System.Reflection;

namespace QuameFen.Shared.Common.Extensions
{
    public static class EnumExtensions
    {
        #region Public Static Methods

        public static TAttribute GetAttribute<TAttribute>(this Enum value)
            where TAttribute : Attribute
        {
            var type = value.GetType();
            // GetName returns null for a value with no defined member, such as (CallType)99, and
            // GetField(null) then throws.
            var name = Enum.GetName(type, value);
            var v = type.GetField(name).GetCustomAttribute<TAttribute>();
            return v;
        }

        public static string GetAttributeProperty<TAttribute>(this Enum value, Func<TAttribute, string> func) where TAttribute : Attribute
        {
            string sRet = null;
            var attribute = value.GetAttribute<TAttribute>();

            // A member without the attribute throws here. A null func, or a decorated member whose
            // property is null or empty, gives the member name, so CallType.Unknown gives
            // "Unknown".
            if (attribute==null)
            {
                throw new Exception($"[EnumExtensions:GetAttributeProperty] ENUM IS NOT DECORATED WITH THIS ATTRIBUTE! TAttribute={typeof(TAttribute).ToString()}, Enum={value.GetType().ToString()}, Value={value}");
            }

            if (attribute != null && func != null)
            {
                sRet = func(attribute);
            }

            if (string.IsNullOrEmpty(sRet))
            {
                sRet = value.ToString();
            }

            return sRet;
        }

        #endregion Public Static Methods
    }
}
