using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
    /// <summary>
    /// xUnit builds a new dialog for each test and disposes it afterwards.
    /// </summary>
    public class SetupDialogTests : IDisposable
    {
        private readonly DatabaseSettings m_Settings = new DatabaseSettings();
        private readonly SetupDialog m_Dialog;
        private readonly List<string> m_Messages = new List<string>();
        /// <summary>
        /// A Windows Forms timer ticks inside the modal message box's own loop. It closes each box
        /// within about 50 ms and records its text, so a message never blocks a test.
        /// </summary>
        private readonly Timer m_MessageCloser = new Timer { Interval = 50 };

        public SetupDialogTests()
        {
            m_MessageCloser.Tick += delegate
            {
                // Copied to a list first, because closing a form changes OpenForms.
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
            FakeHost host = new FakeHost();
            ExportConnectorSettings.CreateInstance("Database", host.SerialNumber, host.LicenseLevel);
            m_Dialog = new SetupDialog(m_Settings, "", false, new List<IExporter> { new FakeExporter() }, host, new Dictionary<string, string>(), host);
            m_Dialog.Show();
            // Runs the load handler at once instead of waiting for its tick.
            FakeHost.Call(m_Dialog, "timerLoadConnect_Tick");
            Get<ComboBoxEdit>("lstDsn").Text = TestDb.Dsn;
            Get<TextEdit>("txtUserName").Text = TestDb.User;
            Get<TextEdit>("txtPassword").Text = TestDb.Password;
            // The table list is filled only after connecting, so this must come before lstTable is
            // read.
            Get<SimpleButton>("btnConnect").PerformClick();
            ComboBoxEdit table = Get<ComboBoxEdit>("lstTable");
            table.SelectedItem = table.Properties.Items.Cast<TableName>().Single(name => name.Name == "dlg_docs");
            Get<ComboBoxEdit>("lstExportFolder").Text = Path.GetTempPath();
            // Index 0 is the only exporter given, FakeExporter, as checked at the end of the first
            // test.
            Get<ComboBoxEdit>("lstFileType").SelectedIndex = 0;
        }

        public void Dispose()
        {
            m_MessageCloser.Dispose();
            m_Dialog.Close();
        }

        private T Get<T>(string name, object owner = null)
        {
            return FakeHost.Field<T>(owner ?? m_Dialog, name);
        }

        [Fact]
        public void OkSavesTheTableMappingAndImageFile()
        {
            TreeList mapping = Get<TreeList>("lstMapping");
            TreeListColumn colDB = Get<TreeListColumn>("colDB");
            // The BLOB column scan is not offered for mapping.
            Assert.Equal(new[] { "doc", "name", "created" }, mapping.Nodes.Select(node => ((Field)node.GetValue(colDB)).Name));
            mapping.Nodes.Single(node => ((Field)node.GetValue(colDB)).Name == "name").SetValue(Get<TreeListColumn>("colExpress"), "Customer");
            ComboBoxEdit imageField = Get<ComboBoxEdit>("lstField"); // rebuilds the grid: the mapping made stays
            imageField.SelectedItem = imageField.Properties.Items.Cast<object>().Single(item => item.ToString() == "doc");
            Get<TextEdit>("txtDateFormat").Text = "YYYY?MM?DD";
            Get<SimpleButton>("btnOK").PerformClick();

            Assert.Empty(m_Messages);
            Assert.Equal(DialogResult.OK, m_Dialog.DialogResult);
            Assert.Equal("dlg_docs", m_Settings.Table.Name);
            Assert.Equal(TestDb.Dsn, m_Settings.Dsn);
            // Unmapped columns are still saved, with an empty expression.
            Assert.Equal(new Dictionary<string, string> { { "name", "Customer" }, { "created", "" } }, m_Settings.IndexFieldMapping);
            Assert.Equal("doc", m_Settings.Field);
            Assert.Equal(Path.GetTempPath(), m_Settings.ExportFolder);
            Assert.Equal("YYYY?MM?DD", m_Settings.DateFormat);
            Assert.Equal(FakeExporter.TypeId, m_Settings.FileType);
        }

        [Fact]
        public void OkRefusesADateFormatWithoutTheYear()
        {
            Get<TextEdit>("txtDateFormat").Text = "DD?MM";
            Get<SimpleButton>("btnOK").PerformClick();

            Assert.Equal(new[] { "Unexpected date format: missing the year." }, m_Messages);
            Assert.NotEqual(DialogResult.OK, m_Dialog.DialogResult);
            // A refused OK writes nothing back: Dsn stays empty even though the dialog is
            // connected.
            Assert.Empty(m_Settings.Dsn);
        }
    }
}
