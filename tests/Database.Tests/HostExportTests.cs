using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using GALRANIA.Common;
using TorteNor;
using TorteNor.Db;
using Xunit;

namespace Database.Tests
{
    /// <summary>
    /// One export of the sample batch (tests/data/Batch001) by the host stand-in into MariaDB.
    /// </summary>
    public class HostExportTests
    {
        private static readonly string Output = Path.GetDirectoryName(typeof(HostExportTests).Assembly.Location);
        /// <summary>
        /// Four folders up from the build output is where tests/data/Batch001 is looked for.
        /// </summary>
        private static readonly string Batch = Path.GetFullPath(Path.Combine(Output, "../../../../data/Batch001"));

        /// <summary>
        /// Writes the settings under the name "Database" and runs Host.exe under mono on the sample
        /// batch. It returns what the host printed, and the exit code is not checked.
        /// </summary>
        private static string Export(DatabaseSettings settings, string work)
        {
            string settingsFile = Path.Combine(work, "settings");
            using (Stream output = File.Create(settingsFile))
                settings.Serialize("Database", output);
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" export \"{1}\" \"{2}\"", Path.Combine(Output, "Host.exe"), settingsFile, Batch))
                { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process host = Process.Start(start))
            {
                // Standard output is read to the end before WaitForExit, because a full pipe would
                // otherwise leave both processes waiting on each other.
                string printed = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                return printed;
            }
        }

        [Fact]
        public void ExportsStampedTiffsNamedByThePatternAndUpdatesOrInsertsTheRows()
        {
            // The table is rebuilt on every run. Row 4711 exists beforehand with Customer 'old' so
            // that it tests the update, while 4712 does not exist so that it tests the insert.
            TestDb.Execute("DROP TABLE IF EXISTS host_docs");
            TestDb.Execute("CREATE TABLE host_docs (InvoiceNo VARCHAR(20), Customer VARCHAR(50), InvDate DATETIME NULL, Amount DECIMAL(10,2) NULL, Image VARCHAR(255))");
            TestDb.Execute("INSERT INTO host_docs (InvoiceNo, Customer) VALUES ('4711', 'old')");
            string work = Path.Combine(Path.GetTempPath(), "host-export-test");
            // The folder is emptied first so that files from an earlier run cannot satisfy the
            // File.Exists checks.
            Utilities.DeleteDirectory(work);
            Directory.CreateDirectory(work);
            DatabaseSettings settings = new DatabaseSettings
            {
                Dsn = TestDb.Dsn, UserName = TestDb.User, Password = TestDb.Password, Table = new TableName("host_docs"),
                RecordName = "InvoiceNo", RecordValue = "InvoiceNo", Field = "Image", ExportFolder = Path.Combine(work, "export") + Path.DirectorySeparatorChar, BackupFolder = Path.Combine(work, "backup"),
                FileType = new Guid("6a1f3c52-8e47-4b0d-9c21-5d7e0b9a4f13"),
                DocumentName = "<BatchName>\"_\"<IndexValue2>", // {Batch Name}_{@Customer}
                IndexFieldMapping = new Dictionary<string, string> { { "Customer", "Customer" }, { "InvDate", "Date" }, { "Amount", "Amount" } },
            };

            string printed = Export(settings, work);

            Assert.Contains("Document 2: exported", printed);
            string first = Path.Combine(work, "export", "Batch001_Muller AG.TIF");
            // The Image column must hold the full path of the exported file.
            Assert.Equal("Muller AG " + first, TestDb.Execute("SELECT CONCAT(Customer, ' ', Image) FROM host_docs WHERE InvoiceNo = '4711'"));
            Assert.Equal("2026-12-02 12.50", TestDb.Execute("SELECT CONCAT(DATE(InvDate), ' ', Amount) FROM host_docs WHERE InvoiceNo = '4712'"));
            using (Bitmap exported = new Bitmap(first))
            using (Bitmap original = new Bitmap(Path.Combine(Batch, "Document1", "page1.tif")))
            {
                // Document 1's export must hold two pages at the size of its first source page.
                Assert.Equal(2, exported.GetFrameCount(FrameDimension.Page));
                Assert.Equal(original.Size, exported.Size);
                Assert.NotEqual(original.GetPixel(200, 150).ToArgb(), exported.GetPixel(200, 150).ToArgb()); // the stamp
            }
            Assert.True(File.Exists(Path.Combine(work, "export", "Batch001_Smith Ltd.TIF")));
            Assert.True(File.Exists(Path.Combine(work, "backup", "Batch001_Smith Ltd.TIF")));

            // With a table that does not exist, the mapping check fails before any document is
            // exported.
            settings.Table = new TableName("no_such_table");
            Assert.Contains("Document 1: failed\nError: Invalid 'Index Fields' mapping.", Export(settings, work));
        }

        [Fact]
        public void TheTempDirectoryLastsUntilTheLastReleaseOfAllThreadsCloses()
        {
            // This outer Open keeps the directory alive while 8 threads each run 20000 Open/Close
            // pairs, 160000 in all.
            TempDirectory.Open(ExportConnector.StringId, 0);
            Parallel.For(0, 8, thread =>
            {
                for (int release = 0; release < 20000; release++)
                {
                    TempDirectory.Open(ExportConnector.StringId, 0);
                    TempDirectory.Close();
                }
            });
            // Once every pair has closed, only the outer Open remains, so the directory still
            // exists; the final Close then leaves Path empty.
            Assert.True(Directory.Exists(TempDirectory.Path));
            TempDirectory.Close();
            Assert.Empty(TempDirectory.Path);
        }
    }
}
