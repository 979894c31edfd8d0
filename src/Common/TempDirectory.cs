/*
 * Shares one temporary directory between callers by reference counting. The first Open resolves
 * the directory and its short-path form and seeds the file counter, and each Open adds a client.
 * The Close that drops the count to zero deletes the directory and resets all state. The file-name
 * helpers draw numbers from one shared counter.
 */
namespace GALRANIA.Common
{
    /// <summary>
    /// A temporary directory that can be shared by many threads, but when the last thread exits
    /// the directory is deleted.
    /// </summary>
    internal class TempDirectory
    {
        internal static string Path
        {
            get { return m_Path; }
        }
        internal static string ShortPath
        {
            get { return m_ShortPath; }
        }
        private static readonly object NewInstanceLock = new object();
        private static int m_Clients = 0;
        private static string m_Path = string.Empty;
        private static string m_ShortPath = string.Empty;
        private static int m_FileNumber = 0;
        /// <summary>
        /// The fileNumber argument only seeds the counter on the first Open; later calls just add a
        /// client.
        /// </summary>
        internal static void Open(string connectorStringId, int fileNumber)
        {
            lock (NewInstanceLock)
            {
                if (string.IsNullOrEmpty(m_Path))
                {
                    m_Clients = 0;
                    m_Path = GALRANIA.Common.Utilities.GetSpecialName(GALRANIA.Common.Utilities.SpecialName.ExportTempDirectory, connectorStringId);
                    m_ShortPath = GALRANIA.Common.Utilities.GetSpecialName(GALRANIA.Common.Utilities.SpecialName.ShortPathName, m_Path);
                    m_FileNumber = fileNumber;
                }
                m_Clients++;
            } // NewInstanceLock
        }
        /// <summary>
        /// Does nothing if no directory is open, so every Open should be matched by exactly one
        /// Close.
        /// </summary>
        internal static void Close()
        {
            lock (NewInstanceLock)
            {
                if (!string.IsNullOrEmpty(m_Path))
                {
                    if (0 == --m_Clients)
                    {
                        GALRANIA.Common.Utilities.DeleteDirectory(m_Path);
                        m_Path = string.Empty;
                        m_ShortPath = string.Empty;
                        m_FileNumber = 0;
                    }
                }
            } // NewInstanceLock
        }
        /// <summary>
        /// Both helpers pass the same counter by reference, so numbers handed out through either
        /// name form come from one sequence.
        /// </summary>
        internal static string NewFileName(string fileExtension)
        {
            return Utilities.GetTempFileName(m_Path, ref m_FileNumber, fileExtension);
        }
        internal static string NewShortFileName(string fileExtension)
        {
            return Utilities.GetTempFileName(m_ShortPath, ref m_FileNumber, fileExtension);
        }
    }
}
