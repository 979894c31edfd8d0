using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace TorteNor.Db.Odbc
{
    class OdbcWrapper
    {
        [DllImport("odbc32.dll", EntryPoint = "SQLAllocEnv")]
        static extern SqlReturn SqlAllocEnv(ref IntPtr envHandle);

        [DllImport("odbc32.dll", EntryPoint = "SQLFreeEnv")] 
        static extern SqlReturn SqlFreeEnv(IntPtr envHandle);

        [DllImport("odbc32.dll", EntryPoint = "SQLDataSources")]
        static extern SqlReturn SqlDataSources(IntPtr envHandle, SqlFetch direction, StringBuilder serverName, int serverNameBufferLengthIn, ref int serverNameBufferLengthOut, StringBuilder description, int descriptionBufferLengthIn, ref int descriptionBufferLengthOut);

        /// <summary>
        /// Lists the ODBC data sources, in the order the driver manager reports them.
        /// </summary>
        internal static DataSource[] GetDataSources()
        {
            List<DataSource> dataSources = new List<DataSource>();

            IntPtr envHandle = IntPtr.Zero;
            // When allocation fails, nothing is freed and an empty array is returned.
            if (SqlReturn.Error != SqlAllocEnv(ref envHandle))
            {
                // 32 characters plus one for the terminating null.
                StringBuilder serverName = new StringBuilder(32 + 1);
                int serverNameLength = 0;
                StringBuilder desc = new StringBuilder(300);
                int descLength = 0;

                SqlReturn ret;
                while (true)
                {
                    ret = SqlDataSources(envHandle, SqlFetch.Next, serverName, serverName.Capacity, ref serverNameLength, desc, desc.Capacity, ref descLength);
                    // Only Error and NoData end the scan; any other return code is read as a row,
                    // so a truncated name or description is still listed.
                    if ((SqlReturn.Error == ret) || (SqlReturn.NoData == ret))
                        break;

                    string name = serverName.ToString();
                    string driverName = desc.ToString();

                    // Duplicates are judged on the name and driver pair together, so one name
                    // under two drivers yields two entries.
                    if (AlreadyListed(dataSources, name, driverName))
                        continue;

                    dataSources.Add(new DataSource(name, driverName));
                }

                SqlFreeEnv(envHandle);
            }

            return dataSources.ToArray();
        }

        private static bool AlreadyListed(IEnumerable<DataSource> dataSources, string dataSourceName, string driverName)
        {
            foreach (DataSource d in dataSources)
            {
                if (d.Name == dataSourceName && d.DriverName == driverName)
                    return true;
            }

            return false;
        }

        enum SqlFetch
        {
            Next = 1,
        }

        enum SqlReturn
        {
            Error = -1,
            NoData = 100,
        }
    }
}
