using System;
using System.Collections.Generic;
using System.IO;
using DevExpress.XtraEditors;
using GALRANIA.Common;
using Kofax.Eclipse.Base;
using TorteNor;
using TorteNor.Db;
using TorteNor.Dialogs;
using Xunit;

namespace Database.Tests
{
    /// <summary>
    /// Licensing checks: the demonstration batch limit, refusal of a stored activation code, and
    /// the user-defined access name.
    /// </summary>
    public class LicenceTests
    {
        /// <summary>
        /// Eleven documents is one more than the demonstration limit of 10. GetDocument throws
        /// NotSupportedException, which Assert.Throws&lt;Exception&gt; would not accept, so the
        /// test passes only if StartBatch refuses before reading any document.
        /// </summary>
        private class FakeBatch : IBatch
        {
            public string Name { get { return "Batch001"; } }
            public int DocumentCount { get { return 11; } }
            public IDocument GetDocument(int documentNumber) { throw new NotSupportedException(); }
        }

        [Fact]
        public void BatchOfElevenDocumentsStopsInDemonstrationMode()
        {
            ExportConnector connector = new ExportConnector();
            using (MemoryStream settings = new MemoryStream())
            {
                // FileType names the FakeExporter handed to StartRelease below.
                new DatabaseSettings { ExportFolder = Path.GetTempPath(), FileType = FakeExporter.TypeId, Table = new TableName("Documents") }.Serialize("Database", settings);
                // Rewind so DeserializeSettings reads from the first byte.
                settings.Position = 0;
                connector.DeserializeSettings(settings);
            }
            connector.StartRelease(new List<IExporter> { new FakeExporter() }, new IIndexField[0], new Dictionary<string, string>(), new FakeHost());
            try
            {
                // Assert.Throws matches the exact type, so a derived exception fails the test.
                Exception ex = Assert.Throws<Exception>(() => connector.StartBatch(new FakeBatch()));
                Assert.Contains("demonstration mode, only batches containing up to 10 documents", ex.Message);
            }
            finally
            {
                // Runs even when an assertion fails, so the release begun by StartRelease is
                // always ended.
                connector.EndRelease(null, ReleaseResult.Failed);
            }
        }

        [Fact]
        public void StoredCodeIsRefusedByTheLicenceServer()
        {
            int activated = 0;
            EventHandler onActivated = (sender, e) => ++activated;
            // Activated is static, so the handler is removed in the finally block or later tests
            // would still count into it.
            ExportConnectorSettings.Activated += onActivated;
            try
            {
                string answer;
                Assert.False(ExportConnectorSettings.CreateInstance("Database.Tests", "KX-0001", 1).Activate("1234-5678", out answer));
                // The code is refused by the server but still stored, and the next CreateInstance
                // reads it back.
                ExportConnectorSettings.Instance.ActivationCode = "1234-5678";

                ExportConnectorSettings settings = ExportConnectorSettings.CreateInstance("Database.Tests", "KX-0001", 1);
                Assert.Equal("1234-5678", settings.ActivationCode);
                // A stored code alone does not count as activated; CheckActivated asks again and
                // is refused.
                Assert.False(settings.CheckActivated());
                Assert.False(settings.IsActivated);
                Assert.Equal(0, activated);
            }
            finally
            {
                ExportConnectorSettings.Activated -= onActivated;
                // Clears the stored code so later CreateInstance calls do not read it back.
                ExportConnectorSettings.Instance.ActivationCode = string.Empty;
            }
        }

        [Fact]
        public void AccessLinkDialogKeepsUserDefinedText()
        {
            using (AccessLinkSetupDialog dialog = new AccessLinkSetupDialog(new List<string> { "Invoice" }, DateTime.Now, "/export", "/export/42.tif", ".tif"))
            {
                // Start from values the controls will overwrite, so the assertions prove OK copied
                // them.
                dialog.AccessName = 0;
                dialog.AccessCustomName = string.Empty;
                FakeHost.Field<RadioGroup>(dialog, "radAccessName").SelectedIndex = 3;
                FakeHost.Field<TextEdit>(dialog, "txtAccessCustomName").Text = "Scan {Document Number}{Extension}";
                FakeHost.Call(dialog, "btnOK_Click");

                Assert.Equal(System.Windows.Forms.DialogResult.OK, dialog.DialogResult);
                Assert.Equal(3, dialog.AccessName);
                // "{Document Number}" with 42 and "{Extension}" with ".tif" give "Scan 42.tif".
                Assert.Equal("Scan 42.tif", EvaluateAccessName.Instance.Evaluate(dialog.AccessCustomName, "/export", "Batch001", DateTime.Now, 42, 1, DateTime.Now, new List<string>(), string.Empty, ".tif"));
            }
        }
    }
}
