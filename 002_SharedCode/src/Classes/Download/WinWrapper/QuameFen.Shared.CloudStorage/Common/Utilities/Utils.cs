/*
 * Static helpers that turn values into strings without failing on null, pad or cap string lists,
 * and convert DateTime values to and from text in a year, month, day, hour, minute, second layout.
 * Every date conversion builds its pattern through BuildDateTimeFormatString, so formatting and
 * parsing with the same delimiter choices use the same pattern. Parse failures are caught, and the
 * default DateTime is returned instead.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace QuameFen.Shared.CloudStorage.Common.Utilities
{
    public class Utils
    {
        /// <summary>
        /// Same as forceString without a default, so null becomes the empty string.
        /// </summary>
        public static string ToString(object obj)
        {
            return forceString(obj);
        }

        public static string forceString(object oValue, string sDefault)
        {
            if (oValue == null)
            {
                return sDefault;
            }
            else
            {
                return oValue.ToString();
            }
        }

        public static string forceString(object oValue)
        {
            if (oValue == null)
            {
                return "";
            }
            else
            {
                return oValue.ToString();
            }
        }

        /// <summary>
        /// Appends to oList in place and returns the same list, and a null oList comes back as
        /// null. A negative iSize appends every element and adds no padding. Otherwise elements are
        /// added only while Count is at most iSize, and the list is then padded with empty strings
        /// up to iSize + 1 entries. Example: an empty list, elements a, b, c and iSize 1 gives a,
        /// b; element a with iSize 2 gives a, empty, empty.
        /// </summary>
        public static List<string> PopulateList(List<string> oList, string[] sElements, int iSize)
        {
            if (oList != null)
            {
                if (sElements != null)
                {
                    foreach (string sElement in sElements)
                    {
                        if (iSize >= 0)
                        {
                            if (oList.Count <= iSize)
                            {
                                oList.Add(sElement);
                            }
                        }
                        else
                        {
                            oList.Add(sElement);
                        }
                    }
                }

                if (iSize >= 0)
                {
                    while (oList.Count <= iSize)
                    {
                        oList.Add("");
                    }
                }
            }
            return oList;
        }
        #region DateTime
        // start DateTime Stuff
        public static string dateToString(DateTime dConvert)
        {
            // Default layout with the century and no milliseconds, 19 characters long:
            // yyyy-MM-ddTHH:mm:ss.
            return dateToString(dConvert, true, '-', 'T', ':');
        }

        public static string dateToString(DateTime dConvert, bool bIncludeMilliseconds)
        {
            // Passing true gives the 23-character layout yyyy-MM-ddTHH:mm:ss.fff.
            return dateToString(dConvert, true, bIncludeMilliseconds, '-', 'T', ':', '.');
        }

        public static string dateToString(DateTime dConvert, bool bIncludeCentury, char cDateDelimiter, char cDateTimeSeparator, char cTimeDelimiter)
        {
            return dateToString(dConvert, bIncludeCentury, false, cDateDelimiter, cDateTimeSeparator, cTimeDelimiter, '\0');
        }

        /// <summary>
        /// Builds a custom DateTime format string one field at a time, and a '\0' delimiter is left
        /// out, so all-'\0' delimiters give yyyyMMddHHmmss. If building throws, the exception is
        /// traced and the part built so far is returned.
        /// </summary>
        protected static string BuildDateTimeFormatString(bool bIncludeCentury, bool bIncludeMilliseconds, char cDateDelimiter, char cDateTimeSeparator, char cTimeDelimiter, char cMillisecondDelimiter)
        {
            StringBuilder oStringBuilder = new StringBuilder();

            try
            {
                if (bIncludeCentury)
                {
                    oStringBuilder.Append("yyyy");
                }
                else
                {
                    oStringBuilder.Append("yy");
                }

                if (cDateDelimiter != '\0')
                {
                    // Each delimiter is escaped with a backslash so it is copied literally.
                    // Without the escape, ':' would become the culture's time separator, and
                    // letters such as 'K' or 'M' would be read as format specifiers.
                    oStringBuilder.Append('\\').Append(cDateDelimiter);
                }

                oStringBuilder.Append("MM");

                if (cDateDelimiter != '\0')
                {
                    oStringBuilder.Append("\\").Append(cDateDelimiter);
                }

                oStringBuilder.Append("dd");

                if (cDateTimeSeparator != '\0')
                {
                    oStringBuilder.Append("\\").Append(cDateTimeSeparator);
                }

                oStringBuilder.Append("HH");

                if (cTimeDelimiter != '\0')
                {
                    oStringBuilder.Append("\\").Append(cTimeDelimiter);
                }

                oStringBuilder.Append("mm");

                if (cTimeDelimiter != '\0')
                {
                    oStringBuilder.Append("\\").Append(cTimeDelimiter);
                }

                oStringBuilder.Append("ss");

                if (bIncludeMilliseconds)
                {
                    if (cMillisecondDelimiter != '\0')
                    {
                        oStringBuilder.Append("\\").Append(cMillisecondDelimiter);
                    }

                    oStringBuilder.Append("fff");
                }
            }
            catch (Exception oException)
            {
                System.Diagnostics.Trace.WriteLine("[Utils:BuildDateTimeFormatString] E=" + oException);
            }
            return oStringBuilder.ToString();
        }

        public static string dateToString(DateTime dConvert, bool bIncludeCentury, bool bIncludeMilliseconds, char cDateDelimiter, char cDateTimeSeparator, char cTimeDelimiter, char cMillisecondDelimiter)
        {
            string sFormat = "";

            // Build the format string
            sFormat = BuildDateTimeFormatString(bIncludeCentury, bIncludeMilliseconds, cDateDelimiter, cDateTimeSeparator, cTimeDelimiter, cMillisecondDelimiter);

            // Convert the date to the string
            System.Diagnostics.Trace.WriteLine("[Utils:dateToString] sFormat=" + sFormat);
            return dConvert.ToString(sFormat);
        }

        /// <summary>
        /// Returns the default DateTime when sConvert is null, longer than 19 characters, or not an
        /// exact match for the built format. Parse exceptions are caught and traced, not rethrown.
        /// This format never includes milliseconds.
        /// </summary>
        public static DateTime stringToDate(string sConvert, bool bIncludesCentury, char cDateDelimiter, char cDateTimeSeparator, char cTimeDelimiter)
        {
            DateTime dReturn = new DateTime();
            string sFormat = "";

            System.Diagnostics.Trace.WriteLine("[Utils:stringToDate] sConvert=" + Utils.forceString(sConvert, "NULL"));

            // 19 is the length of the full-century layout with one-character delimiters, so any
            // text that carries milliseconds is rejected here before parsing.
            if (sConvert != null && sConvert.Length <= 19)
            {
                try
                {
                    // Build the format string
                    sFormat = BuildDateTimeFormatString(bIncludesCentury, false, cDateDelimiter, cDateTimeSeparator, cTimeDelimiter, '\0');

                    // Convert the date
                    dReturn = DateTime.ParseExact(sConvert, sFormat, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception oException)
                {
                    System.Diagnostics.Trace.WriteLine("[Utils:stringToDate] E=" + oException);
                }
            }

            // Formats the result back with the same settings so the trace shows whether it
            // round-trips.
            System.Diagnostics.Trace.WriteLine("[Utils:stringToDate]     Back=" + dateToString(dReturn, bIncludesCentury, cDateDelimiter, cDateTimeSeparator, cTimeDelimiter));
            System.Diagnostics.Trace.WriteLine("[Utils:stringToDate] dReturn=" + Utils.forceString(dReturn, "NULL!!"));
            return dReturn;
        }

        public static DateTime stringToDate(string sConvert)
        {
            return stringToDate(sConvert, true, '-', 'T', ':');
        }

        /// <summary>
        /// Tries the millisecond layout only when bIncludesMilliseconds is true and the text is
        /// longer than 19 characters; otherwise it falls back to stringToDate(sConvert). Example: a
        /// 23-character yyyy-MM-ddTHH:mm:ss.fff text parses directly, and a 19-character text skips
        /// TryParseExact. A long text that fails TryParseExact also falls back, but the fallback
        /// rejects it as too long and returns the default DateTime.
        /// </summary>
        public static DateTime stringToDate(string sConvert, bool bIncludesMilliseconds)
        {
            DateTime dReturn;
            string sFormat = BuildDateTimeFormatString(true, true, '-', 'T', ':', '.');

            // With milliseconds when asked for and present, else the legacy format without them
            if (!(bIncludesMilliseconds && sConvert != null && sConvert.Length > 19 &&
                DateTime.TryParseExact(sConvert, sFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dReturn)))
            {
                dReturn = stringToDate(sConvert);
            }

            System.Diagnostics.Trace.WriteLine("[Utils:stringToDate] dReturn=" + dateToString(dReturn, bIncludesMilliseconds));
            return dReturn;
        }
        // end DateTime stuff
        #endregion

        #region Test Harness

        public static void TestHarness()
        {
            System.Diagnostics.Trace.WriteLine("[Utils:TestHarness]");
            // begin test dateToString()
            string sDateTime = dateToString(DateTime.Now, true, false, 'K', 'X', 'T', 'M');
            System.Diagnostics.Trace.WriteLine("[Utils:TestHarness] sDateTime=" + sDateTime);

            // The first text uses the century layout with 'K', 'X' and 'T' delimiters and is 19
            // characters long, so parsing it with the same delimiters passes the length check.
            stringToDate(sDateTime, true, 'K', 'X', 'T');

            // Two-digit year with milliseconds after a '.' delimiter; this text is formatted only
            // and is not parsed.
            string sDateTime2 = dateToString(DateTime.Now, false, true, 'K', 'X', 'T', '.');
            System.Diagnostics.Trace.WriteLine("[Utils:TestHarness] sDateTime2=" + sDateTime2);

            string sDateTime3 = dateToString(DateTime.Now);
            System.Diagnostics.Trace.WriteLine("[Utils:TestHarness] sDateTime3=" + sDateTime3);
        }

        #endregion
    }
}
