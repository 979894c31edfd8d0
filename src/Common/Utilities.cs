/*
 * Static helpers shared by the connector. They cover a date parser driven by a small token format,
 * and folder and numbered-file naming under GALRANIA folders. Others count a host batch's pages,
 * read version numbers and select the DevExpress skin. The last pair copies settings through the
 * clipboard as base64 text tagged with their type id. Only the clipboard pair depends on
 * ISerializable, Serializer and Deserializer, and FromClipboard reads data in the order that
 * ToClipboard writes it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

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
            // Tokens missing from the format keep these defaults: day, month and year 1, at
            // midnight. For example, "DDMM" on "0503" gives day 5, month 3, year 1.
            int[] parts = new int[] { 1, 1, 1, 0, 0, 0 }; // day, month, year, hour, minute, second
            string[] tokens = new string[] { "DD", "MM", "YYYY", "HH", "mm", "ss" };
            int pos = 0;
            int valuePos = 0;
            while (pos < dateFormat.Length)
            {
                // This check runs before each format character, so a value shorter than the format
                // raises FormatException rather than an index error.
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
                // Tokens are matched ordinally and case-sensitively at the current position, so MM
                // is month and mm is minute. Any other character, including a literal separator,
                // is rejected, which means separators must be written as ?.
                int token = Array.FindIndex(tokens, t => string.CompareOrdinal(dateFormat, pos, t, 0, t.Length) == 0);
                if (-1 == token || valuePos + tokens[token].Length > value.Length)
                {
                    throw new FormatException(string.Format("The value {0} does not fit the date format {1}.", value, dateFormat));
                }
                // NumberStyles.None accepts digits only, with no sign or spaces. A value such as
                // month 13 passes here but fails in the DateTime constructor with
                // ArgumentOutOfRangeException.
                parts[token] = int.Parse(value.Substring(valuePos, tokens[token].Length), NumberStyles.None, CultureInfo.InvariantCulture);
                pos += tokens[token].Length;
                valuePos += tokens[token].Length;
            }
            // Characters left in the value once the format is used up also count as a mismatch.
            if (valuePos != value.Length)
            {
                throw new FormatException(string.Format("The value {0} does not fit the date format {1}.", value, dateFormat));
            }
            return new DateTime(parts[2], parts[1], parts[0], parts[3], parts[4], parts[5]);
        }

        internal enum SpecialName { ExportTempDirectory, ShortPathName, ExportLogDirectory }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetShortPathName(string longPath, StringBuilder shortPath, int bufferSize);

        /// <summary>
        /// ExportTempDirectory, ExportLogDirectory: the connector's folder (value: connector id), created;
        /// ShortPathName: the short form of the path (value), where the system has one.
        /// </summary>
        internal static string GetSpecialName(SpecialName name, string value)
        {
            switch (name)
            {
                case SpecialName.ShortPathName:
                    StringBuilder shortPath = new StringBuilder(1024);
                    // The system call is tried only on Windows NT platforms. A zero result, for
                    // instance for a path that does not exist, falls back to the given path.
                    if (PlatformID.Win32NT == Environment.OSVersion.Platform && 0 < GetShortPathName(value, shortPath, shortPath.Capacity))
                    {
                        return shortPath.ToString();
                    }
                    return value;
                case SpecialName.ExportTempDirectory:
                    // Directory.CreateDirectory also succeeds when the folder exists and returns
                    // its full path either way.
                    return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "GALRANIA", value)).FullName;
                // The default case serves ExportLogDirectory: a Log folder per connector id under
                // application data.
                default:
                    return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GALRANIA", value, "Log")).FullName;
            }
        }

        internal static string GetTempFileName(string path, ref int number, string extension)
        {
            string fileName;
            do
            {
                // Interlocked.Increment advances the caller's counter atomically, so concurrent
                // callers draw distinct numbers. Numbers whose file exists are skipped: with the
                // counter at 4 and 5.tif present, the result is 6.tif and the counter ends at 6.
                fileName = Path.Combine(path, Interlocked.Increment(ref number).ToString(CultureInfo.InvariantCulture) + extension);
            }
            while (File.Exists(fileName));
            return fileName;
        }

        internal static void DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                // Deletes recursively, contents included; a missing folder is skipped.
                Directory.Delete(path, true);
            }
        }

        internal static string GetValue(IList<string> values, int index)
        {
            // Returns an empty string, never null, for a null list, an index out of range or a
            // null entry.
            return ((null != values) && (0 <= index) && (index < values.Count) && (null != values[index])) ? values[index] : string.Empty;
        }

        internal static int BatchPageCount(Kofax.Eclipse.Base.IBatch batch)
        {
            int pageCount = 0;
            // Host documents are numbered from 1 through DocumentCount.
            for (int documentNumber = 1; documentNumber <= batch.DocumentCount; ++documentNumber)
            {
                pageCount += batch.GetDocument(documentNumber).PageCount;
            }
            return pageCount;
        }

        /// <summary>
        /// The export date that the host hands in as release data "ExportDate" (invariant, e.g. ISO 8601), else now.
        /// </summary>
        internal static DateTime ExportDate(IDictionary<string, string> releaseData)
        {
            string exportDate;
            // The value is parsed with the invariant culture. One that cannot be parsed throws
            // FormatException rather than falling back to now.
            return releaseData.TryGetValue("ExportDate", out exportDate) ? DateTime.Parse(exportDate, CultureInfo.InvariantCulture) : DateTime.Now;
        }

        internal static string GetAssemblyVersion(Type type)
        {
            return type.Assembly.GetName().Version.ToString();
        }

        internal static bool IsExpectedKofaxExpressVersion()
        {
            Version version = typeof(Kofax.Eclipse.Base.IReleaseScript2).Assembly.GetName().Version;
            // Accepts only major version 3 with minor 1 or 2 of the host interface assembly.
            return (3 == version.Major) && ((1 == version.Minor) || (2 == version.Minor));
        }

        internal static void SetThemeName(string themeName)
        {
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(themeName);
        }

        /// <summary>
        /// Puts the settings on the clipboard as text: base64 of their type id and serialized data.
        /// </summary>
        internal static void ToClipboard(ISerializable settings)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The type id comes first so that FromClipboard can reject settings of another
                // type before reading any fields.
                Serializer writer = new Serializer(stream);
                writer.Write(settings.TypeId);
                settings.Serialize(writer);
                Clipboard.SetText(Convert.ToBase64String(stream.ToArray()));
            }
        }

        /// <returns>the clipboard's settings of the prototype's type id, read into the prototype, or null</returns>
        internal static ISerializable FromClipboard(ISerializable prototype)
        {
            // Any failure returns null: text that is not base64, an empty clipboard or a read
            // error.
            try
            {
                using (Deserializer reader = new Deserializer(new MemoryStream(Convert.FromBase64String(Clipboard.GetText()))))
                {
                    // A different type id also yields null; otherwise the result of the
                    // prototype's Deserialize is returned.
                    return (prototype.TypeId == reader.ReadGuid()) ? prototype.Deserialize(reader) : null;
                }
            }
            catch (Exception)
            {
                return null;
            }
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
