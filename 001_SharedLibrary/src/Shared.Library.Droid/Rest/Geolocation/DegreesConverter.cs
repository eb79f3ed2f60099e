/*
 * Converts between signed decimal degrees and text with a direction prefix, such as "N 45.5" or "W
 * 122.25", for latitude and longitude. The four public methods each pick a prefix pair and pass it
 * to one shared formatter or parser. A non-negative value gets the positive prefix; a negative one
 * gets the negative prefix and its absolute value.
 */
using System;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Geolocation
{
    public class DegreesConverter
    {
        #region Constants...
        /// <summary>
        /// Each prefix is exactly two characters, a letter and a space, because FromOTADegrees
        /// splits the first two characters off as the prefix.
        /// </summary>
        protected const string NORTH_PREFIX = "N ";
        protected const string SOUTH_PREFIX = "S ";
        protected const string EAST_PREFIX = "E ";
        protected const string WEST_PREFIX = "W ";
        #endregion

        #region Static Methods...
        public static string ToOTALatitude(double? dLatitude)
        {
            // A null input gives an empty string, not null.
            if (!dLatitude.HasValue)
            {
                return "";
            }

            return ToOTADegrees(dLatitude.Value, NORTH_PREFIX, SOUTH_PREFIX);
        }

        public static string ToOTALongitude(double? dLongitude)
        {
            if (!dLongitude.HasValue)
            {
                return "";
            }

            return ToOTADegrees(dLongitude.Value, EAST_PREFIX, WEST_PREFIX);
        }

        protected static string ToOTADegrees(double dDegrees, string sPositive, string sNegative)
        {
            string sDegrees = "";

            // Zero counts as positive, so 0 becomes "N 0", and -33.9 becomes "S 33.9". ToString()
            // uses the current culture's number format.
            if (dDegrees >= 0)
            {
                sDegrees = sPositive + dDegrees.ToString();
            }
            else
            {
                sDegrees = sNegative + Math.Abs(dDegrees).ToString();
            }

            Logger.Trace($"[{nameof(DegreesConverter)}:{nameof(ToOTADegrees)}] sDegrees=" + (sDegrees ?? "NULL"));
            return sDegrees;
        }

        public static double? FromOTALatitude(string sLatitude)
        {
            return FromOTADegrees(sLatitude, NORTH_PREFIX, SOUTH_PREFIX);
        }

        public static double? FromOTALongitude(string sLongitude)
        {
            return FromOTADegrees(sLongitude, EAST_PREFIX, WEST_PREFIX);
        }

        protected static double? FromOTADegrees(string sDegrees, string sPositive, string sNegative)
        {
            double? dDegrees = null;

            // Fewer than three characters can't hold a two-character prefix plus a digit, so the
            // result stays null.
            if (!string.IsNullOrEmpty(sDegrees) && sDegrees.Length >= 3)
            {
                string sDirectionPrefix = sDegrees.Substring(0, 2);
                string sRawDegrees = sDegrees.Substring(2);
                double dMultiplier = 1.0;

                // Only the negative prefix flips the sign, and the input is upper-cased before
                // comparing, so "s 12.5" gives -12.5. Any other prefix, including "N " or unknown
                // text, is read as positive.
                if (sDirectionPrefix.ToUpper().Equals(sNegative))
                {
                    dMultiplier = -1.0;
                }

                // If the rest doesn't parse as a number in the current culture, the result stays
                // null.
                if (double.TryParse(sRawDegrees, out double dValue))
                {
                    dDegrees = dValue * dMultiplier;
                }
            }

            Logger.Trace($"[{nameof(DegreesConverter)}:{nameof(FromOTADegrees)}] dDegrees=" + (dDegrees.HasValue ? dDegrees.Value.ToString() : "NULL"));
            return dDegrees;
        }
        #endregion
    }

}
