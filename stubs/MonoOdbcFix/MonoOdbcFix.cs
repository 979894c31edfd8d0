// Stand-in for what Mono lacks of .NET Framework's System.Data: the embedded resource
// System.Data.Odbc.OdbcMetaData.xml that OdbcConnection.GetSchema reads. It is taken from the
// System.Data.Odbc package's assembly (copied beside the program), found through ResourceResolve.
using System;
using System.IO;
using System.Reflection;

namespace MonoOdbcFix
{
    public static class MonoOdbcFix
    {
        private static bool m_Installed;

        public static void Install()
        {
            if (m_Installed || null == Type.GetType("Mono.Runtime"))
                return;
            m_Installed = true;
            string path = Path.Combine(Path.GetDirectoryName(typeof(MonoOdbcFix).Assembly.Location), "System.Data.Odbc.dll");
            Assembly odbc = Assembly.LoadFile(path);
            AppDomain.CurrentDomain.ResourceResolve += (sender, e) => ("System.Data.Odbc.OdbcMetaData.xml" == e.Name) ? odbc : null;
        }
    }
}
