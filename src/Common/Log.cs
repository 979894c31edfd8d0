/*
 * Builds the log file path once, from a directory and the current day. Each Write creates the
 * folder if it is missing and appends a timestamp and title line, then the text. The list overload
 * first joins its lines with CRLF.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GALRANIA.Common
{
    /// <summary>
    /// Appends timestamped entries to a log file in the given directory; does nothing without a directory.
    /// </summary>
    internal class Log
    {
        private readonly string m_FileName;

        internal Log(string directory)
        {
            // The name is fixed here as yyyyMMdd.log, so a Log kept past midnight goes on writing
            // to the earlier day's file.
            m_FileName = (string.IsNullOrEmpty(directory) ? string.Empty : Path.Combine(directory, DateTime.Now.ToString("yyyyMMdd") + ".log"));
        }

        internal bool Enabled
        {
            get { return !string.IsNullOrEmpty(m_FileName); }
        }

        internal void Write(string title, string text)
        {
            if (Enabled)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(m_FileName));
                File.AppendAllText(m_FileName, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}\r\n{2}\r\n", DateTime.Now, title, text));
            }
        }

        internal void Write(string title, List<string> lines)
        {
            Write(title, string.Join("\r\n", lines.ToArray()));
        }
    }
}
