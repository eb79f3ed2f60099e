/*
 * Writes enum values for debug JSON: the value, then two spaces, then a comment naming the enum
 * type and member.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace QuameFen.Shared.Common.Json
{
    public class DebugStringEnumConverter : StringEnumConverter
    {
        #region Methods

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            // The value is taken to be an enum here; any other type fails this cast.
            Enum e = (Enum)value;

            string text;
            // For CallType.Service, text becomes "Service" and the comment reads Enum =
            // CallType.Service.
            if (!TryToString(e.GetType(), value, CamelCaseText, out text))
            {
            
                if (!AllowIntegerValues)
                {
                    throw new JsonSerializationException("[DebugStringEnumConverter:WriteJson] Integer value " + e.ToString("D") + " is not allowed.");
                }

                writer.WriteValue(value);
                writer.WriteRaw("  ");
                writer.WriteComment(" Enum has no name! ");
            }
            else
            {
                // The value object itself is written, not the name string in text, and the comment
                // after it holds the name.
                writer.WriteValue(value);
                writer.WriteRaw("  ");
                writer.WriteComment(" Enum = " + e.GetType().Name + "." + value.ToString() + " ");
            }
        }

        #endregion Methods

        #region Internal Methods

        /// <summary>
        /// Returns true whenever ToString does not throw. For an undefined number such as 99,
        /// ToString gives "99", so this still succeeds.
        /// </summary>
        public static bool TryToString(Type enumType, object value, bool camelCaseText, out string name)
        {
            bool bSuccess = false;
            try
            {
                name = value.ToString();
                bSuccess = true;
            }
            catch (Exception)
            {
                name = null;
                bSuccess = false;
            }

            return bSuccess;
        }
        #endregion Internal Methods
    }
}
