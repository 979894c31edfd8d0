/*
 * Lets the user choose how the link text before 'path#' is built and previews the result as it
 * changes. The radio index picks the text: 0 the file name without extension, 1 the file name, 2
 * no text, 3 a user-defined expression evaluated by EvaluateAccessName. Each change of choice or
 * expression reruns the preview, which colours the expression red when evaluation throws. OK keeps
 * the dialog open on a bad expression; otherwise it stores the normalised expression in
 * AccessCustomName.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using GALRANIA.Common;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace TorteNor.Dialogs
{
    ///<summary>
    /// Picks the text of the MS Access link 'text#path#'.
    ///</summary>
    public class AccessLinkSetupDialog : DevExpress.XtraEditors.XtraForm
    {
        #region Controls
        private System.ComponentModel.IContainer components;
        private GroupControl grpAccessName;
        private RadioGroup radAccessName;
        private TextEdit txtAccessCustomName;
        private SimpleButton btnAccessCustomName;
        private LabelControl txtSampleAccessName;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private BarManager barManagerForPopupMenu;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private PopupMenu popupMenuAccessName;
        #endregion Controls

        #region Members
        /// <summary>
        /// The index field names, each prefixed with @, serve as the field values of the preview.
        /// </summary>
        private readonly List<string> m_IndexFieldValues;
        private readonly DateTime m_SetupStart;
        private readonly string m_ExportFolder;
        private readonly string m_SampleFile;
        private readonly string m_Extension;
        private string m_AccessCustomName;
        #endregion Members

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grpAccessName = new DevExpress.XtraEditors.GroupControl();
            this.radAccessName = new DevExpress.XtraEditors.RadioGroup();
            this.txtAccessCustomName = new DevExpress.XtraEditors.TextEdit();
            this.btnAccessCustomName = new DevExpress.XtraEditors.SimpleButton();
            this.txtSampleAccessName = new DevExpress.XtraEditors.LabelControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.barManagerForPopupMenu = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.popupMenuAccessName = new DevExpress.XtraBars.PopupMenu(this.components);
            this.grpAccessName.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpAccessName
            // 
            this.grpAccessName.Controls.Add(this.radAccessName);
            this.grpAccessName.Controls.Add(this.txtAccessCustomName);
            this.grpAccessName.Controls.Add(this.btnAccessCustomName);
            this.grpAccessName.Location = new System.Drawing.Point(6, 6);
            this.grpAccessName.Name = "grpAccessName";
            this.grpAccessName.Size = new System.Drawing.Size(470, 160);
            this.grpAccessName.TabIndex = 0;
            this.grpAccessName.Text = "Link text";
            // 
            // radAccessName
            // 
            this.radAccessName.Location = new System.Drawing.Point(5, 24);
            this.radAccessName.Name = "radAccessName";
            this.radAccessName.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radAccessName.Properties.Appearance.Options.UseBackColor = true;
            this.radAccessName.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radAccessName.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "File name &without extension"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "&File name"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "&No text"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "&User defined:")});
            this.radAccessName.Size = new System.Drawing.Size(200, 100);
            this.radAccessName.TabIndex = 0;
            this.radAccessName.SelectedIndexChanged += new System.EventHandler(this.radAccessName_SelectedIndexChanged);
            // 
            // txtAccessCustomName
            // 
            this.txtAccessCustomName.Location = new System.Drawing.Point(25, 126);
            this.txtAccessCustomName.Name = "txtAccessCustomName";
            this.txtAccessCustomName.Size = new System.Drawing.Size(348, 20);
            this.txtAccessCustomName.TabIndex = 1;
            this.txtAccessCustomName.EditValueChanged += new System.EventHandler(this.txtAccessCustomName_EditValueChanged);
            // 
            // btnAccessCustomName
            // 
            this.btnAccessCustomName.Location = new System.Drawing.Point(379, 125);
            this.btnAccessCustomName.Name = "btnAccessCustomName";
            this.btnAccessCustomName.Size = new System.Drawing.Size(85, 23);
            this.btnAccessCustomName.TabIndex = 2;
            this.btnAccessCustomName.Text = "&Setup...";
            this.btnAccessCustomName.Click += new System.EventHandler(this.btnAccessCustomName_Click);
            // 
            // txtSampleAccessName
            // 
            this.txtSampleAccessName.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.txtSampleAccessName.Location = new System.Drawing.Point(6, 172);
            this.txtSampleAccessName.Name = "txtSampleAccessName";
            this.txtSampleAccessName.Size = new System.Drawing.Size(470, 13);
            this.txtSampleAccessName.TabIndex = 1;
            this.txtSampleAccessName.UseMnemonic = false;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(300, 194);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(391, 194);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // barManagerForPopupMenu
            // 
            this.barManagerForPopupMenu.DockControls.Add(this.barDockControlTop);
            this.barManagerForPopupMenu.DockControls.Add(this.barDockControlBottom);
            this.barManagerForPopupMenu.DockControls.Add(this.barDockControlLeft);
            this.barManagerForPopupMenu.DockControls.Add(this.barDockControlRight);
            this.barManagerForPopupMenu.Form = this;
            // 
            // popupMenuAccessName
            // 
            this.popupMenuAccessName.Manager = this.barManagerForPopupMenu;
            this.popupMenuAccessName.Name = "popupMenuAccessName";
            // 
            // AccessLinkSetupDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(482, 223);
            this.Controls.Add(this.grpAccessName);
            this.Controls.Add(this.txtSampleAccessName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccessLinkSetupDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MS Access Link - Setup";
            this.grpAccessName.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion InitializeComponent

        #region Properties
        public int AccessName
        {
            get { return radAccessName.SelectedIndex; }
            set { radAccessName.SelectedIndex = value; }
        }

        public string AccessCustomName
        {
            get { return m_AccessCustomName; }
            // Keeps the stored form and shows the localized form in the editor; OK converts the
            // editor text back with Normalize.
            set
            {
                m_AccessCustomName = value;
                txtAccessCustomName.Text = EvaluateAccessName.Instance.Localize(value);
            }
        }
        #endregion Properties

        #region Construction
        public AccessLinkSetupDialog(List<string> indexFieldNames, DateTime setupStart, string exportFolder, string sampleFile, string extension)
        {
            InitializeComponent();

            m_SetupStart = setupStart;
            m_ExportFolder = exportFolder;
            m_SampleFile = sampleFile;
            m_Extension = extension;
            m_IndexFieldValues = new List<string>();
            foreach (string name in indexFieldNames)
            {
                m_IndexFieldValues.Add("@" + name);
            }

            barManagerForPopupMenu.ForceLinkCreate();
            EvaluateAccessName.Instance.UpdateMenu(popupMenuAccessName,
                new ItemClickEventHandler(popupMenuAccessName_ItemClick), indexFieldNames);
            // Runs last, once the members and the menu are set, so the first preview reflects the
            // initial radio choice.
            UpdateSampleAccessName();
        }
        #endregion Construction

        #region Events
        private void radAccessName_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateSampleAccessName();
        }

        private void txtAccessCustomName_EditValueChanged(object sender, EventArgs e)
        {
            UpdateSampleAccessName();
        }

        private void btnAccessCustomName_Click(object sender, EventArgs e)
        {
            // The button's location is relative to the group box, so the group box offset is added
            // before converting to screen. Button (379,125), height 23 and group (6,6) give
            // (385,154), just below the button.
            Point point = btnAccessCustomName.Location;
            point.Offset(0, btnAccessCustomName.Height);
            point.Offset(grpAccessName.Location);
            popupMenuAccessName.ShowPopup(PointToScreen(point));
        }

        private void popupMenuAccessName_ItemClick(object sender, ItemClickEventArgs e)
        {
            EvaluateText.UpdateText(txtAccessCustomName, e.Item);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // None first keeps the dialog open if the check fails; only the successful path sets
            // OK.
            DialogResult = DialogResult.None;
            try
            {
                // Choices 0 to 2 need no expression, and m_AccessCustomName keeps its earlier
                // value.
                if (3 == AccessName)
                {
                    // Evaluated only so that an invalid expression throws before it is stored; the
                    // result is discarded.
                    SampleAccessName();
                    m_AccessCustomName = EvaluateAccessName.Instance.Normalize(txtAccessCustomName.Text);
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception)
            {
                txtAccessCustomName.Focus();
                XtraMessageBox.Show("Invalid link text.", this.Text);
            }
        }
        #endregion Events

        #region Methods
        private string SampleAccessName()
        {
            if (3 == AccessName)
            {
                // Evaluates the normalised editor text with the constructor's export folder, setup
                // time, index field values and extension, plus constant batch and number values.
                return EvaluateAccessName.Instance.Evaluate(EvaluateAccessName.Instance.Normalize(txtAccessCustomName.Text),
                    m_ExportFolder, "Batch001", m_SetupStart, 12345, 456, DateTime.Now, m_IndexFieldValues, "Original File Name", m_Extension);
            }
            // Indexes 0 to 2 pick from the array: sample file 0001.tif gives 0001, 0001.tif or an
            // empty string. An index outside 0 to 3 throws, and UpdateSampleAccessName shows that
            // as an empty preview.
            return new string[3] { Path.GetFileNameWithoutExtension(m_SampleFile), Path.GetFileName(m_SampleFile), string.Empty }[AccessName];
        }

        private void UpdateSampleAccessName()
        {
            // The editor and its setup button are enabled only for the user-defined choice.
            txtAccessCustomName.Enabled = btnAccessCustomName.Enabled = (3 == AccessName);
            try
            {
                txtSampleAccessName.Text = string.Format("{0}#{1}#", SampleAccessName(), m_SampleFile);
                txtAccessCustomName.Properties.Appearance.ForeColor = Color.Empty;
            }
            catch (Exception)
            {
                // Any error blanks the preview and colours the expression red; Color.Empty
                // restores the default colour once it evaluates again.
                txtSampleAccessName.Text = string.Empty;
                txtAccessCustomName.Properties.Appearance.ForeColor = Color.Red;
            }
        }
        #endregion Methods
    }
}
