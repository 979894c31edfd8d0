using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using TorteNor.Db;
using TorteNor.Db.Sql;
using Xunit;

namespace Database.Tests
{
    /// <summary>
    /// SqlConnector through the SQL Server stand-in (SqlServer.exe, started on a free port) against MariaDB.
    /// </summary>
    public class SqlConnectorTests : IDisposable
    {
        private readonly Process m_Server;
        private readonly string m_ConnectString;

        public SqlConnectorTests()
        {
            TestDb.Execute("DROP TABLE IF EXISTS sql_docs");
            TestDb.Execute("CREATE TABLE sql_docs (id INT PRIMARY KEY AUTO_INCREMENT, doc VARCHAR(50), name NVARCHAR(100), created DATETIME NULL, line INT NULL, scan VARBINARY(20000))");
            TestDb.Execute("INSERT INTO sql_docs (doc, name) VALUES ('A1', 'old')");
            // Port 0 lets the system choose a free port. The listener is stopped so the server can
            // bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string exe = Path.Combine(Path.GetDirectoryName(typeof(SqlConnectorTests).Assembly.Location), "SqlServer.exe");
            m_Server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"DSN={2};UID={3};PWD={4}\"", exe, port, TestDb.Dsn, TestDb.User, TestDb.Password))
                { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the server prints its first line, so no test connects before it is
            // listening.
            m_Server.StandardOutput.ReadLine(); // listening
            m_ConnectString = string.Format("Server=127.0.0.1,{0};Database=backend;User ID={1};Password={2}", port, TestDb.User, TestDb.Password);
        }

        public void Dispose()
        {
            // Each test gets its own server; WaitForExit makes sure it has ended before the next
            // one starts.
            m_Server.Kill();
            m_Server.WaitForExit();
            m_Server.Dispose();
        }

        [Fact]
        public void ListsTheTablesAndFieldsByType()
        {
            SqlConnector db = new SqlConnector(string.Empty, m_ConnectString, 30);
            TableName table = db.GetTables().Single(t => t.Name == "sql_docs");
            // Sorted, because the listing order is not relied upon here.
            Assert.Equal(new[] { "created", "doc", "id", "line", "name" }, db.GetDataFields(table).Select(f => f.Name).OrderBy(n => n).ToArray());
            Assert.Equal(new[] { "scan" }, db.GetImageFields(table).Select(f => f.Name).ToArray());
            db.Close();
        }

        [Fact]
        public void LookupUpdatesOrInsertsAndUploadsTheImage()
        {
            // 9000 bytes counting 0 to 255 and wrapping, which fits in VARBINARY(20000).
            byte[][] images = { Enumerable.Range(0, 9000).Select(i => (byte)i).ToArray(), new byte[] { 0, 39, 92, 255 } };
            string[] files = images.Select(image => Path.GetTempFileName()).ToArray();
            SqlConnector db = new SqlConnector(string.Empty, m_ConnectString, 30);
            TableName table = new TableName("sql_docs");
            Field[] fields = db.GetDataFields(table);
            for (int i = 0; i < 2; i++)
            {
                File.WriteAllBytes(files[i], images[i]);
                db.Update(i + 1, ref table, "doc", new[] { "A1", "B2" }[i], fields, true, "scan", files[i], "", new string[] { "" }, "", "",
                    new Dictionary<string, string> { { "name", new[] { "first", "O'Brien \\" }[i] } }, "");
            }
            db.Update(3, ref table, "doc", "C3", fields, false, "", "", "", new string[] { "" }, "", "", new Dictionary<string, string>(), "");
            db.Close();
            Assert.Equal(images[0], TestDb.Execute("SELECT scan FROM sql_docs WHERE doc = 'A1' AND name = 'first'"));
            // In MariaDB's string syntax '' and \\ each stand for one character, matching the
            // stored name exactly.
            Assert.Equal(images[1], TestDb.Execute("SELECT scan FROM sql_docs WHERE doc = 'B2' AND name = 'O''Brien \\\\'"));
            Assert.Equal(3L, Convert.ToInt64(TestDb.Execute("SELECT COUNT(*) FROM sql_docs")));
            Array.ForEach(files, File.Delete);
        }

        [Fact]
        public void NoLookupCreatesOneRowPerLineWithItsNumberAndParsesDates()
        {
            SqlConnector db = new SqlConnector(string.Empty, m_ConnectString, 30);
            TableName table = new TableName("sql_docs");
            Field[] fields = db.GetDataFields(table);
            // The image path goes to doc, so the check below finds the three line rows by it.
            db.Update(3, ref table, "", "", fields, false, "doc", "", "/export/3.tif", new string[] { "x", "y", "z" }, "name", "line",
                new Dictionary<string, string> { { "created", "24.12.2025 18:30" } }, "DD?MM?YYYY?HH?mm");
            TestDb.InCulture("th-TH", () => db.Update(4, ref table, "", "", fields, false, "", "", "", new string[] { "" }, "", "", // Buddhist era years
                new Dictionary<string, string> { { "created", "01.01.2020 00:00" } }, "DD?MM?YYYY?HH?mm"));
            db.Close();
            Assert.Equal("x1,y2,z3", TestDb.Execute("SELECT GROUP_CONCAT(CONCAT(name, line) ORDER BY line) FROM sql_docs WHERE doc = '/export/3.tif'"));
            Assert.Equal(new DateTime(2025, 12, 24, 18, 30, 0), TestDb.Execute("SELECT MAX(created) FROM sql_docs"));
            Assert.Equal(new DateTime(2020, 1, 1), TestDb.Execute("SELECT MIN(created) FROM sql_docs"));
        }

        [Fact]
        public void AFailingStatementIsReported()
        {
            SqlConnector db = new SqlConnector(string.Empty, m_ConnectString, 30);
            TableName table = new TableName("sql_docs");
            // Update with an unknown column does not throw; the failure is reported by Close.
            db.Update(4, ref table, "doc", "A1", new Field[0], false, "", "", "", new string[] { "" }, "", "",
                new Dictionary<string, string> { { "no_such_field", "x" } }, "");
            Exception e = Assert.Throws<Exception>(() => db.Close());
            Assert.Contains("Unknown column", e.Message);
        }
    }
}
