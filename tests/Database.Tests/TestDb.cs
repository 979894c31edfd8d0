using System;
using System.Data.Odbc;
using System.Globalization;
using System.Threading;

namespace Database.Tests
{
    /// <summary>
    /// The MariaDB test database behind the BackEnd DSN (bash .ci/setup), with the Mono ODBC fix installed.
    /// </summary>
    internal static class TestDb
    {
        /// <summary>
        /// Credentials of the BackEnd DSN created by the setup script.
        /// </summary>
        internal const string Dsn = "BackEnd";
        internal const string User = "backend";
        internal const string Password = "backend";

        internal static void Install()
        {
            MonoOdbcFix.MonoOdbcFix.Install();
        }

        /// <summary>Runs the action with the thread's culture set to the named one.</summary>
        internal static void InCulture(string name, Action action)
        {
            // Restored in the finally block, so an exception in the action does not leave the
            // thread in another culture.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
            try
            {
                action();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Opens a new connection for every call. A SELECT returns the first column of the first
        /// row; any other statement returns the affected row count.
        /// </summary>
        internal static object Execute(string sql)
        {
            using (OdbcConnection connection = new OdbcConnection(string.Format("DSN={0};UID={1};PWD={2}", Dsn, User, Password)))
            {
                connection.Open();
                using (OdbcCommand command = new OdbcCommand(sql, connection))
                {
                    return sql.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase) ? command.ExecuteScalar() : command.ExecuteNonQuery();
                }
            }
        }
    }
}
