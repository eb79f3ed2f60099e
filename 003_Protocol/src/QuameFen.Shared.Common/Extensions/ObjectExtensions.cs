/*
 * Turns any object into indented JSON, with enums written as names, or with enum annotations in
 * debug mode.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using QuameFen.Shared.Common.Json;
using System;

namespace QuameFen.Shared.Common.Extensions
{
    public static class ObjectExtensions
    {
        #region Public Static Methods

        public static string ToJson(this Object o, bool debug = false)
        {
            string sRet = null;

            if (o != null)
            {
                JsonSerializerSettings jsSettings = new JsonSerializerSettings();

                // Debug output puts comments after enum values, and strict JSON parsers reject
                // comments, so that text is for people to read.
                if (debug)
                {
                    jsSettings.Converters.Add(new DebugStringEnumConverter());
                }
                else
                {
                    jsSettings.Converters.Add(new StringEnumConverter());
                }

                sRet = JsonConvert.SerializeObject(o, Formatting.Indented, jsSettings);
            }
            else
            {
                // Null input gives a fixed marker string, not null and not JSON null.
                sRet = "NULL!!";
            }
            return sRet;
        }

        #endregion Public Static Methods
    }
}
