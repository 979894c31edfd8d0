using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DevExpress.XtraEditors;
using GALRANIA.Common;
using Kofax.Eclipse.Base;
using TorteNor;
using TorteNor.Db;
using TorteNor.Dialogs;
using Xunit;

namespace Database.Tests
{
    public class LicenceTests
    {
        private class FakeApplication : IApplication
        {
            public string SerialNumber { get { return "KX-0001"; } }
            public int LicenseLevel { get { return 1; } }
        }

        private class FakeExporter : IExporter, IDocumentOutputConverter
        {
            internal static readonly Guid TypeId = new Guid("0b7c5a4e-6d2f-4c1b-9a8e-3f5d7e9c1a2b");
            public Guid Id { get { return TypeId; } }
            public string Name { get { return "TIFF"; } }
            public string Description { get { return Name; } }
            public string DefaultExtension { get { return "TIF"; } }
            public bool IsCustomizable { get { return false; } }
            public void DeserializeSettings(Stream input) { }
            public void SerializeSettings(Stream output) { }
            public void Setup(IDictionary<string, string> releaseData) { }
            public void Convert(IDocument document, string outputFileName) { }
        }

        private class FakeBatch : IBatch
        {
            public string Name { get { return "Batch001"; } }
            public int DocumentCount { get { return 11; } }
            public IDocument GetDocument(int documentNumber) { throw new NotSupportedException(); }
        }

        private static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void BatchOfElevenDocumentsStopsInDemonstrationMode()
        {
            ExportConnector connector = new ExportConnector();
            typeof(ExportConnector).GetField("m_Settings", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connector,
                new DatabaseSettings { ExportFolder = Path.GetTempPath(), FileType = FakeExporter.TypeId, Table = new TableName("Documents") });
            connector.StartRelease(new List<IExporter> { new FakeExporter() }, new IIndexField[0], new Dictionary<string, string>(), new FakeApplication());
            try
            {
                Exception ex = Assert.Throws<Exception>(() => connector.StartBatch(new FakeBatch()));
                Assert.Contains("demonstration mode, only batches containing up to 10 documents", ex.Message);
            }
            finally
            {
                connector.EndRelease(null, ReleaseResult.Failed);
            }
        }

        [Fact]
        public void StoredCodeIsRefusedByTheLicenceServer()
        {
            int activated = 0;
            EventHandler onActivated = (sender, e) => ++activated;
            ExportConnectorSettings.Activated += onActivated;
            try
            {
                string answer;
                Assert.False(ExportConnectorSettings.CreateInstance("Database.Tests", "KX-0001", 1).Activate("1234-5678", out answer));
                ExportConnectorSettings.Instance.ActivationCode = "1234-5678";

                ExportConnectorSettings settings = ExportConnectorSettings.CreateInstance("Database.Tests", "KX-0001", 1);
                Assert.Equal("1234-5678", settings.ActivationCode);
                Assert.False(settings.CheckActivated());
                Assert.False(settings.IsActivated);
                Assert.Equal(0, activated);
            }
            finally
            {
                ExportConnectorSettings.Activated -= onActivated;
                ExportConnectorSettings.Instance.ActivationCode = string.Empty;
            }
        }

        [Fact]
        public void AccessLinkDialogKeepsUserDefinedText()
        {
            using (AccessLinkSetupDialog dialog = new AccessLinkSetupDialog(new List<string> { "Invoice" }, DateTime.Now, "/export", "/export/42.tif", ".tif"))
            {
                dialog.AccessName = 0;
                dialog.AccessCustomName = string.Empty;
                Get<RadioGroup>(dialog, "radAccessName").SelectedIndex = 3;
                Get<TextEdit>(dialog, "txtAccessCustomName").Text = "Scan {Document Number}{Extension}";
                typeof(AccessLinkSetupDialog).GetMethod("btnOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });

                Assert.Equal(System.Windows.Forms.DialogResult.OK, dialog.DialogResult);
                Assert.Equal(3, dialog.AccessName);
                Assert.Equal("Scan 42.tif", EvaluateAccessName.Instance.Evaluate(dialog.AccessCustomName, "/export", "Batch001", DateTime.Now, 42, 1, DateTime.Now, new List<string>(), string.Empty, ".tif"));
            }
        }
    }
}
