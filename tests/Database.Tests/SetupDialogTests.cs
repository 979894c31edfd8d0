using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using GALRANIA.Common;
using Kofax.Eclipse.Base;
using TorteNor;
using TorteNor.Db;
using TorteNor.Dialogs;
using Xunit;

namespace Database.Tests
{
    public class SetupDialogTests : IDisposable
    {
        private class IndexField : IIndexField { public string Label { get; set; } }

        private class Host : IJob, IApplication
        {
            public IIndexField[] IndexFields { get { return new IIndexField[] { new IndexField { Label = "Invoice" }, new IndexField { Label = "Customer" } }; } }
            public IBatch GetBatch(string name) { return null; }
            public string SerialNumber { get { return "KX-0001"; } }
            public int LicenseLevel { get { return 1; } }
        }

        private class Exporter : IExporter, IDocumentOutputConverter
        {
            internal static readonly Guid TypeId = Guid.NewGuid();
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

        private readonly DatabaseSettings m_Settings = new DatabaseSettings();
        private readonly SetupDialog m_Dialog;
        private readonly List<string> m_Messages = new List<string>();
        private readonly Timer m_MessageCloser = new Timer { Interval = 50 };

        public SetupDialogTests()
        {
            m_MessageCloser.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                {
                    m_Messages.Add(Get<string>("msgbox_text", box)); // Mono's message box form
                    box.Close();
                }
            };
            m_MessageCloser.Start();
            TestDb.Install();
            TestDb.Execute("DROP TABLE IF EXISTS dlg_docs");
            TestDb.Execute("CREATE TABLE dlg_docs (doc VARCHAR(50), name VARCHAR(100), created DATETIME NULL, scan BLOB)");
            Host host = new Host();
            ExportConnectorSettings.CreateInstance("Database", host.SerialNumber, host.LicenseLevel);
            m_Dialog = new SetupDialog(m_Settings, "", false, new List<IExporter> { new Exporter() }, host, new Dictionary<string, string>(), host);
            m_Dialog.Show();
            typeof(SetupDialog).GetMethod("timerLoadConnect_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_Dialog, new object[] { null, EventArgs.Empty });
            Get<ComboBoxEdit>("lstDsn").Text = TestDb.Dsn;
            Get<TextEdit>("txtUserName").Text = TestDb.User;
            Get<TextEdit>("txtPassword").Text = TestDb.Password;
            Get<SimpleButton>("btnConnect").PerformClick();
            ComboBoxEdit table = Get<ComboBoxEdit>("lstTable");
            table.SelectedItem = table.Properties.Items.Cast<TableName>().Single(name => name.Name == "dlg_docs");
            Get<ComboBoxEdit>("lstExportFolder").Text = Path.GetTempPath();
            Get<ComboBoxEdit>("lstFileType").SelectedIndex = 0;
        }

        public void Dispose()
        {
            m_MessageCloser.Dispose();
            m_Dialog.Close();
        }

        private T Get<T>(string name, object owner = null)
        {
            owner = owner ?? m_Dialog;
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void OkSavesTheTableMappingAndImageFile()
        {
            TreeList mapping = Get<TreeList>("lstMapping");
            TreeListColumn colDB = Get<TreeListColumn>("colDB");
            Assert.Equal(new[] { "doc", "name", "created" }, mapping.Nodes.Select(node => ((Field)node.GetValue(colDB)).Name));
            mapping.Nodes.Single(node => ((Field)node.GetValue(colDB)).Name == "name").SetValue(Get<TreeListColumn>("colExpress"), "Customer");
            Get<TextEdit>("txtDateFormat").Text = "YYYY?MM?DD";
            Get<SimpleButton>("btnOK").PerformClick();

            Assert.Empty(m_Messages);
            Assert.Equal(DialogResult.OK, m_Dialog.DialogResult);
            Assert.Equal("dlg_docs", m_Settings.Table.Name);
            Assert.Equal(TestDb.Dsn, m_Settings.Dsn);
            Assert.Equal(new Dictionary<string, string> { { "doc", "" }, { "name", "Customer" }, { "created", "" } }, m_Settings.IndexFieldMapping);
            Assert.Equal(Path.GetTempPath(), m_Settings.ExportFolder);
            Assert.Equal("YYYY?MM?DD", m_Settings.DateFormat);
            Assert.Equal(Exporter.TypeId, m_Settings.FileType);
        }

        [Fact]
        public void OkRefusesADateFormatWithoutTheYear()
        {
            Get<TextEdit>("txtDateFormat").Text = "DD?MM";
            Get<SimpleButton>("btnOK").PerformClick();

            Assert.Equal(new[] { "Unexpected date format: missing the year." }, m_Messages);
            Assert.NotEqual(DialogResult.OK, m_Dialog.DialogResult);
            Assert.Empty(m_Settings.Dsn);
        }
    }
}
