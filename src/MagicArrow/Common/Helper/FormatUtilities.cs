/*
 * Extension methods that format a second count as a clock string and convert a DateTime to and
 * from a timestamp string without fractions.
 */
using System;
using System.Globalization;

namespace MagicArrow.Common.Helper
{
    public static class FormatUtilities
    {
        public static string IntToTimeFormatted(this int TotalTimeInSeconds)
        {
            // 125 gives 02:05. Hours are dropped, so 3600 gives 00:00.
            return DateTime.MinValue.AddSeconds(TotalTimeInSeconds).ToString("mm:ss");
        }

        public static string ToStringJsonDateTime(this DateTime Date)
        {
            return Date.ToString("yyyy-MM-ddTHH:mm:ss");
        }

        public static DateTime ToDateTimeJsonString(this string FormattedDate)
        {
            // Accepts the timestamp with or without a trailing offset. Any other shape throws
            // FormatException.
            return DateTime.ParseExact(FormattedDate, new string[] { "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:sszzz" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }
    }
}
