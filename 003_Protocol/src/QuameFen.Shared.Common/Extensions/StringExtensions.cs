/*
 * Finds the TEnum member whose RangerEnumValue code, or whose name if it has no attribute, equals
 * the given string, using reflection over the enum's fields.
 */
using QuameFen.Shared.Common.Attributes;
using System;

namespace QuameFen.Shared.Common.Extensions
{
    public static class StringExtensions 
    {
        #region Public Static Methods
        public static TEnum GetRangerEnumValueFromCode<TEnum>(this string code)
        {
            Type type = typeof(TEnum);
            // Non-enum types throw. An enum with no match returns default, which is the member
            // with value 0, such as CallType.Unknown.
            if (!type.IsEnum)
            {
                throw new InvalidOperationException();
            }

            foreach (var field in type.GetFields())
            {
                var rev = Attribute.GetCustomAttribute(field, typeof(RangerEnumValueAttribute)) as RangerEnumValueAttribute;

                // A decorated member matches only on its Code, with case counting. For CallType,
                // "TL" gives TransportLite, but "TransportLite" gives Unknown.
                if (rev != null)
                {
                    if (rev.Code.Equals(code))
                    {
                        return (TEnum)field.GetValue(null);
                    }
                }
                else
                {
                    if (field.Name.Equals(code))
                    {
                        return (TEnum)field.GetValue(null);
                    }
                }
            }

            return default(TEnum);
        }
        #endregion Public Static Methods

    }

}
