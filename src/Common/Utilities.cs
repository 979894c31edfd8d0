using System;
using System.Globalization;
using System.IO;

namespace GALRANIA.Common
{
    internal static class Utilities
    {
        /// <summary>
        /// Parses a value by a date format of DD, MM, YYYY, HH, mm, ss and ? (any one character).
        /// An empty format stands for the culture's full date/time pattern.
        /// </summary>
        internal static DateTime ToDate(string dateFormat, string value)
        {
            if (string.IsNullOrEmpty(dateFormat))
            {
                return DateTime.ParseExact(value, CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern, CultureInfo.CurrentCulture);
            }
            int[] parts = new int[] { 1, 1, 1, 0, 0, 0 }; // day, month, year, hour, minute, second
            string[] tokens = new string[] { "DD", "MM", "YYYY", "HH", "mm", "ss" };
            int pos = 0;
            int valuePos = 0;
            while (pos < dateFormat.Length)
            {
                if (valuePos >= value.Length)
                {
                    throw new FormatException(string.Format("The value {0} does not fit the date format {1}.", value, dateFormat));
                }
                if ('?' == dateFormat[pos])
                {
                    ++pos;
                    ++valuePos;
                    continue;
                }
                int token = Array.FindIndex(tokens, t => string.CompareOrdinal(dateFormat, pos, t, 0, t.Length) == 0);
                if (-1 == token || valuePos + tokens[token].Length > value.Length)
                {
                    throw new FormatException(string.Format("The value {0} does not fit the date format {1}.", value, dateFormat));
                }
                parts[token] = int.Parse(value.Substring(valuePos, tokens[token].Length), NumberStyles.None, CultureInfo.InvariantCulture);
                pos += tokens[token].Length;
                valuePos += tokens[token].Length;
            }
            if (valuePos != value.Length)
            {
                throw new FormatException(string.Format("The value {0} does not fit the date format {1}.", value, dateFormat));
            }
            return new DateTime(parts[2], parts[1], parts[0], parts[3], parts[4], parts[5]);
        }

        internal static void DeleteFile(string file)
        {
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }
    }
}
