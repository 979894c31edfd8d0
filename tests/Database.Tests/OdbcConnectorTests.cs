using System;
using System.Collections.Generic;
using System.Linq;
using GALRANIA.Common;
using TorteNor.Db;
using TorteNor.Db.Odbc;
using Xunit;

namespace Database.Tests
{
    public class OdbcConnectorTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with a fresh table
        /// holding the single row A1/old.
        /// </summary>
        public OdbcConnectorTests()
        {
            // Installed before any ODBC call made by the connector.
            TestDb.Install();
            TestDb.Execute("DROP TABLE IF EXISTS odbc_docs");
            // scan is the only binary column, so it alone should be listed as an image field.
            TestDb.Execute("CREATE TABLE odbc_docs (id INT PRIMARY KEY AUTO_INCREMENT, doc VARCHAR(50), name VARCHAR(100), created DATETIME NULL, image VARCHAR(255), line INT NULL, scan BLOB)");
            TestDb.Execute("INSERT INTO odbc_docs (doc, name) VALUES ('A1', 'old')");
        }

        private static OdbcConnector Connect()
        {
            return new OdbcConnector(string.Empty, TestDb.Dsn, TestDb.User, TestDb.Password, 30);
        }

        [Fact]
        public void ListsTheDsnTablesAndFieldsByType()
        {
            Assert.Contains(TestDb.Dsn, OdbcConnector.GetDatabases());
            OdbcConnector db = Connect();
            TableName table = db.GetTables().Single(t => t.Name == "odbc_docs");
            string[] data = db.GetDataFields(table).Select(f => f.Name).ToArray();
            // Data fields come in table order, and the BLOB column is left out.
            Assert.Equal(new[] { "id", "doc", "name", "created", "image", "line" }, data);
            Assert.Equal(new[] { "scan" }, db.GetImageFields(table).Select(f => f.Name).ToArray());
            db.Close();
            // The password holds ';' and '=', both connection-string syntax; building and closing
            // must not throw.
            new OdbcConnector(string.Empty, TestDb.Dsn, "backend2", "back;end=2", 30).Close();
        }

        [Fact]
        public void LookupUpdatesTheMatchingRowAndInsertsWhenNoneMatches()
        {
            OdbcConnector db = Connect();
            TableName table = new TableName("odbc_docs");
            Field[] fields = db.GetDataFields(table);
            // Lookup on doc: A1 already exists and is updated, while B2 and C3 are inserted.
            db.Update(1, ref table, "doc", "A1", fields, false, "image", "", "/export/1.tif", new string[] { "" }, "", "",
                new Dictionary<string, string> { { "name", "first" } }, "");
            db.Update(2, ref table, "doc", "B2", fields, false, "image", "", "/export/2.tif", new string[] { "" }, "", "",
                new Dictionary<string, string> { { "name", "O'Brien" } }, "");
            db.Update(3, ref table, "doc", "C3", fields, false, "", "", "", new string[] { "" }, "", "", new Dictionary<string, string>(), "");
            db.Close();
            Assert.Equal("first /export/1.tif", TestDb.Execute("SELECT CONCAT(name, ' ', image) FROM odbc_docs WHERE doc = 'A1'"));
            Assert.Equal("O'Brien", TestDb.Execute("SELECT name FROM odbc_docs WHERE doc = 'B2'"));
            // The seeded A1 updated in place plus B2 and C3 gives 3; inserting A1 a second time
            // would give 4.
            Assert.Equal(3L, Convert.ToInt64(TestDb.Execute("SELECT COUNT(*) FROM odbc_docs")));
        }

        [Fact]
        public void NoLookupCreatesOneRowPerLineWithItsNumberAndParsesDates()
        {
            OdbcConnector db = Connect();
            TableName table = new TableName("odbc_docs");
            Field[] fields = db.GetDataFields(table);
            // No lookup field, so each of the three lines becomes its own row. The value goes to
            // name and its 1-based number to line. Each '?' in the format stands for one
            // separator, here '.', ' ' and ':'.
            db.Update(3, ref table, "", "", fields, false, "image", "", "/export/3.tif", new string[] { "x", "y", "z" }, "name", "line",
                new Dictionary<string, string> { { "created", "24.12.2025 18:30" } }, "DD?MM?YYYY?HH?mm");
            // MIN(created) must still be 2020, so date parsing must not follow the thread's
            // calendar.
            TestDb.InCulture("th-TH", () => db.Update(4, ref table, "", "", fields, false, "", "", "", new string[] { "" }, "", "", // Buddhist era years
                new Dictionary<string, string> { { "created", "01.01.2020 00:00" } }, "DD?MM?YYYY?HH?mm"));
            db.Close();
            Assert.Equal("x1,y2,z3", TestDb.Execute("SELECT GROUP_CONCAT(CONCAT(name, line) ORDER BY line) FROM odbc_docs WHERE image = '/export/3.tif'"));
            // The seeded row has a NULL created, which MAX and MIN ignore.
            Assert.Equal(new DateTime(2025, 12, 24, 18, 30, 0), TestDb.Execute("SELECT MAX(created) FROM odbc_docs"));
            Assert.Equal(new DateTime(2020, 1, 1), TestDb.Execute("SELECT MIN(created) FROM odbc_docs"));
        }

        [Fact]
        public void WrongTableNameIsRefused()
        {
            OdbcConnector db = Connect();
            TableName table = new TableName("no_such_table");
            Exception e = Assert.Throws<Exception>(() => db.Update(4, ref table, "doc", "A1", new Field[0], false, "", "", "",
                new string[] { "" }, "", "", new Dictionary<string, string>(), ""));
            Assert.Contains("Invalid table name no_such_table", e.Message);
            db.Close();
        }

        [Fact]
        public void DatesFollowTheFormatAndAValueThatDoesNotFitIsRefused()
        {
            // '?' matches the 'T'; 29 February exists in 2024.
            Assert.Equal(new DateTime(2024, 2, 29, 7, 5, 9), Utilities.ToDate("YYYYMMDD?HHmmss", "20240229T070509"));
            // Read as month first: "02/01/2024" is 1 February.
            Assert.Equal(new DateTime(2024, 2, 1), Utilities.ToDate("MM/DD/YYYY".Replace('/', '?'), "02/01/2024"));
            // Without separators every part needs its full width, so single-digit day and month
            // are refused.
            Assert.ThrowsAny<Exception>(() => Utilities.ToDate("DDMMYYYY", "1.2.2024"));
            // One digit more than the format covers is refused, not cut off.
            Assert.ThrowsAny<Exception>(() => Utilities.ToDate("DDMMYYYY", "010220245"));
        }
    }
}
