using System;

namespace QuameFen.Shared.Common.Conversions
{
    public static class ObjectConverter
    {
        #region Public Static Methods

        public static T ConvertToType<T>(this object o, T defaultValue = default(T))
        {
            T tRet = defaultValue;
            if (o != null && o != DBNull.Value && !string.IsNullOrWhiteSpace(o.ToString()))
            {
                Type t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

                try
                {
                    tRet = (T)Convert.ChangeType(o, t);
                }
                catch
                {
                    tRet = defaultValue;
                }
            }

            return tRet;
        }

        public static bool getBoolean(string val, bool defaultValue)
        {
            //From: http://www.w3.org/TR/xforms/slice2.html#boolean
            //If the value of the node is "true", "on" or "1", this function returns true; 
            //if the value of the node is "false", "off" or "0", this function returns false; For all other values, the function returns false.

            return (val.ToLower() == "on" || val.ToLower() == "true" || val == "1");
        }

        #endregion Public Static Methods
    }
}
