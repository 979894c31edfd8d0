/*
 * Edits the database export settings in a modal DevExpress form. The constructor fills the pick
 * lists from the job's index fields and the available exporters, Display copies a DatabaseSettings
 * object into the controls, and btnOK_Click validates the controls before Save copies them back
 * into the same object. Connecting is deferred to a timer started on load, which refreshes the
 * ODBC data sources and reconnects when the caller reported an existing connection. A live
 * IDbConnector in m_Db supplies tables and columns; changing the DSN, user name, password or
 * database type closes it and disables the table, mapping, image file and OK controls until
 * Connect succeeds again. The field mapping grid is rebuilt by UpdateIndexFieldMapping whenever
 * the lookup, file name, multi-line or upload choices change, and the user's grid choices are
 * carried across rebuilds in m_IndexFieldMapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Threading;

using GALRANIA;
using GALRANIA.Common;
using Kofax.Eclipse.Base;
using TorteNor.Db;
using TorteNor.Db.Odbc;
using TorteNor.Db.Sql;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace TorteNor.Dialogs
{
    /// <summary>
    /// The dialog edits the DatabaseSettings passed to its constructor in place: btnOK_Click calls
    /// Save on that object before setting DialogResult.OK, while Cancel leaves it untouched.
    /// </summary>
    public class SetupDialog : DevExpress.XtraEditors.XtraForm
    {
        #region Controls
        /// <summary>
        /// Owns the tool tip controller, the timer, the bar manager and the popup menus created
        /// with it, so disposing it in Dispose releases them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupControl grpDatabase;
        private ToolTipController toolTipController;
        #region Controls: Table, Record
        private GroupControl grpTable;
        private ComboBoxEdit lstTable;
        private LabelControl lblTable;
        private XtraTabControl tabControl;
        private XtraTabPage tabLookup;
        private XtraTabPage tabFields;
        private System.Windows.Forms.Panel grpLookup;
        private LabelControl lblRecordName;
        private ComboBoxEdit lstRecordName;
        private ComboBoxEdit lstRecordValue;
        private LabelControl lblRecordValue;
        private System.Windows.Forms.Panel grpFieldMapping;
        private PanelControl panelImage;
        private PanelControl grpImageFileName;
        private CheckEdit chkConvertBackSlash;
        private ComboBoxEdit lstField;
        private RadioGroup radUploadImage;
        private PanelControl grpAccessLink;
        private SimpleButton btnAccessLink;
        private CheckEdit chkAccessLink;
        private PanelControl grpImageData;
        private ComboBoxEdit lstImage;
        private PictureEdit tipMultiCreate;
        private SimpleButton btnDateFormat;
        private TextEdit txtDateFormat;
        private LabelControl lblDateFormat;
        private TreeList lstMapping;
        private TreeListColumn colDB;
        private TreeListColumn colExpress;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox lstExpressIndexField;
        private LabelControl lblIndexFields;
        private PanelControl grpMultiCreate;
        private ComboBoxEdit lstMultiDb;
        private CheckEdit chkMultiCreate;
        private PictureEdit tipLineNumber;
        private LabelControl lblLineNumber;
        private ComboBoxEdit lstLineNumber;
        private ComboBoxEdit lstMultiField;
        #endregion Controls: Table, Record
        #region Controls: Database
        private GroupControl grpConnect;
        private LabelControl lblSeconds;
        private TextEdit txtTimeOut;
        private LabelControl lblTimeOut;
        private SimpleButton btnConnect;
        private CheckEdit chkLog;
        private PanelControl grpSQL;
        private TextEdit txtSQLConnectString;
        private LabelControl lblSQLConnectString;
        private PanelControl grpODBC;
        private LabelControl lblDsnByField;
        private ComboBoxEdit lstDsnByField;
        private ComboBoxEdit lstDsn;
        private LabelControl lblDsn;
        private SimpleButton btnRefreshDsn;
        private LabelControl lblUserName;
        private TextEdit txtPassword;
        private TextEdit txtUserName;
        private LabelControl lblPassword;
        private PictureEdit tipDsnByField;
        private RadioGroup radDBType;
        #endregion Controls: Database
        #region Controls: Image File
        private GroupControl grpImageFile;
        private Panel panelImageFile;
        private Panel grpExportFolder;
        private ComboBoxEdit lstExportFolder;
        private SimpleButton btnExportFolder;
        private LabelControl lblExportFolder;
        private SimpleButton btnFileType;
        private ComboBoxEdit lstFileType;
        private LabelControl lblFileType;
        private Panel grpDocumentName;
        private CheckEdit chkLower;
        private ComboBoxEdit lstImageBackup;
        private SimpleButton btnImageBackup;
        private LabelControl txtSampleDocumentName;
        private LabelControl lblImageBackup;
        private TextEdit txtDocumentName;
        private SimpleButton btnDocumentName;
        private LabelControl lblDocumentName;
        private CheckEdit chkImageFile;
        #endregion Controls: Image File
        #region Controls: Dialog
        private SimpleButton btnOK;
        private SimpleButton btnActivate;
        private SimpleButton btnCancel;
        private System.Windows.Forms.Timer timerLoadConnect;
        private BarManager barManagerForPopupMenu;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private PopupMenu popupMenuDocumentName;
        private SimpleButton btnHelp;
        private PopupMenu popupMenuDateFormat;
        private SimpleButton btnSettings;
        private PopupMenu popupMenuSettings;
        private DevExpress.XtraBars.BarButtonItem mnuCopy;
        private DevExpress.XtraBars.BarButtonItem mnuPaste;
        #endregion Controls: Dialog
        #endregion Controls

        #region Constants
        /// <summary>
        /// Sentinel item shown at the top of the lookup field list; the RecordName getter turns it
        /// into an empty string and its setter turns an empty string back into it.
        /// </summary>
        private const string StrNoLookup = "{No lookup, always add records}";
        #endregion Constants

        #region Members
        /// <summary>
        /// The settings object shown by Display at construction and overwritten by Save when OK
        /// passes validation.
        /// </summary>
        private readonly DatabaseSettings m_Settings;

        /// <summary>
        /// Caption text with {0} and {1} placeholders, captured on load and filled in by
        /// InitExportConnectorSettings.
        /// </summary>
        private string m_CaptionFormat;
        private readonly string m_LogDirectory;

        /// <summary>
        /// Last known mapping from database column name to index field label; it keeps entries for
        /// columns that are currently hidden from the grid, so their choices return when the column
        /// is shown again.
        /// </summary>
        private Dictionary<string, string> m_IndexFieldMapping;
        private readonly List<string> m_IndexFieldNames;
        private readonly List<string> m_IndexFieldValues;
        private readonly List<string> m_IndexFieldValueNames;
        private readonly IApplication m_LicenseData;

        /// <summary>
        /// Current database connector; Disconnect closes it but keeps the reference, and only
        /// mnuPaste_ItemClick sets it back to null.
        /// </summary>
        private IDbConnector m_Db;
        /// <summary>
        /// Whether a connection is wanted or present: set by ShowDialog(bool), by each connect
        /// attempt, by paste and on closing, and written to the settings by Save.
        /// </summary>
        private bool m_Connected;
        /// <summary>
        /// Snapshot of DSN, user name and password from the previous connect attempt;
        /// btnConnect_Click compares against it to decide whether table and column choices can be
        /// kept.
        /// </summary>
        private string m_Connected_Dsn;
        private string m_Connected_UserName;
        private string m_Connected_Password;

        /// <summary>
        /// Fixed date used as sample input when previewing the document file name and in the Access
        /// link dialog.
        /// </summary>
        private readonly DateTime m_SetupStart;

        /// <summary>
        /// One FileType per exporter that converts document output; the FileType setter searches it
        /// by Id.
        /// </summary>
        private readonly List<FileType> m_FileType;
        /// <summary>
        /// Access link naming choices live only in these two fields; AccessLinkSetupDialog edits
        /// them and Save copies them out.
        /// </summary>
        private int m_AccessName;
        private string m_AccessCustomName;
        #endregion Members

        #region Dispose
        /// <summary>
        /// Disposes the designer container when called from Dispose(), then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region InitializeComponent
        /// <summary>
        /// Builds the layout; the database-dependent controls (table list, lookup, mapping, image
        /// file group, OK) start disabled, Enter triggers Connect, and the caption keeps its {0}
        /// and {1} placeholders for later formatting.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupDialog));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            this.grpDatabase = new DevExpress.XtraEditors.GroupControl();
            this.grpTable = new DevExpress.XtraEditors.GroupControl();
            this.lstTable = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblTable = new DevExpress.XtraEditors.LabelControl();
            this.tabControl = new DevExpress.XtraTab.XtraTabControl();
            this.tabLookup = new DevExpress.XtraTab.XtraTabPage();
            this.grpLookup = new System.Windows.Forms.Panel();
            this.lblRecordName = new DevExpress.XtraEditors.LabelControl();
            this.lstRecordName = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lstRecordValue = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblRecordValue = new DevExpress.XtraEditors.LabelControl();
            this.tabFields = new DevExpress.XtraTab.XtraTabPage();
            this.grpFieldMapping = new System.Windows.Forms.Panel();
            this.panelImage = new DevExpress.XtraEditors.PanelControl();
            this.grpImageFileName = new DevExpress.XtraEditors.PanelControl();
            this.chkConvertBackSlash = new DevExpress.XtraEditors.CheckEdit();
            this.lstField = new DevExpress.XtraEditors.ComboBoxEdit();
            this.radUploadImage = new DevExpress.XtraEditors.RadioGroup();
            this.grpAccessLink = new DevExpress.XtraEditors.PanelControl();
            this.btnAccessLink = new DevExpress.XtraEditors.SimpleButton();
            this.chkAccessLink = new DevExpress.XtraEditors.CheckEdit();
            this.grpImageData = new DevExpress.XtraEditors.PanelControl();
            this.lstImage = new DevExpress.XtraEditors.ComboBoxEdit();
            this.tipMultiCreate = new DevExpress.XtraEditors.PictureEdit();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.btnDateFormat = new DevExpress.XtraEditors.SimpleButton();
            this.txtDateFormat = new DevExpress.XtraEditors.TextEdit();
            this.lblDateFormat = new DevExpress.XtraEditors.LabelControl();
            this.lstMapping = new DevExpress.XtraTreeList.TreeList();
            this.colDB = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colExpress = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.lstExpressIndexField = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.lblIndexFields = new DevExpress.XtraEditors.LabelControl();
            this.grpMultiCreate = new DevExpress.XtraEditors.PanelControl();
            this.lstMultiDb = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chkMultiCreate = new DevExpress.XtraEditors.CheckEdit();
            this.tipLineNumber = new DevExpress.XtraEditors.PictureEdit();
            this.lblLineNumber = new DevExpress.XtraEditors.LabelControl();
            this.lstLineNumber = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lstMultiField = new DevExpress.XtraEditors.ComboBoxEdit();
            this.grpConnect = new DevExpress.XtraEditors.GroupControl();
            this.lblSeconds = new DevExpress.XtraEditors.LabelControl();
            this.txtTimeOut = new DevExpress.XtraEditors.TextEdit();
            this.lblTimeOut = new DevExpress.XtraEditors.LabelControl();
            this.btnConnect = new DevExpress.XtraEditors.SimpleButton();
            this.chkLog = new DevExpress.XtraEditors.CheckEdit();
            this.grpSQL = new DevExpress.XtraEditors.PanelControl();
            this.txtSQLConnectString = new DevExpress.XtraEditors.TextEdit();
            this.lblSQLConnectString = new DevExpress.XtraEditors.LabelControl();
            this.grpODBC = new DevExpress.XtraEditors.PanelControl();
            this.lblDsnByField = new DevExpress.XtraEditors.LabelControl();
            this.lstDsnByField = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lstDsn = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblDsn = new DevExpress.XtraEditors.LabelControl();
            this.btnRefreshDsn = new DevExpress.XtraEditors.SimpleButton();
            this.lblUserName = new DevExpress.XtraEditors.LabelControl();
            this.txtPassword = new DevExpress.XtraEditors.TextEdit();
            this.txtUserName = new DevExpress.XtraEditors.TextEdit();
            this.lblPassword = new DevExpress.XtraEditors.LabelControl();
            this.tipDsnByField = new DevExpress.XtraEditors.PictureEdit();
            this.radDBType = new DevExpress.XtraEditors.RadioGroup();
            this.grpImageFile = new DevExpress.XtraEditors.GroupControl();
            this.panelImageFile = new System.Windows.Forms.Panel();
            this.grpExportFolder = new System.Windows.Forms.Panel();
            this.lstExportFolder = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnExportFolder = new DevExpress.XtraEditors.SimpleButton();
            this.lblExportFolder = new DevExpress.XtraEditors.LabelControl();
            this.btnFileType = new DevExpress.XtraEditors.SimpleButton();
            this.lstFileType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblFileType = new DevExpress.XtraEditors.LabelControl();
            this.grpDocumentName = new System.Windows.Forms.Panel();
            this.chkLower = new DevExpress.XtraEditors.CheckEdit();
            this.lstImageBackup = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnImageBackup = new DevExpress.XtraEditors.SimpleButton();
            this.txtSampleDocumentName = new DevExpress.XtraEditors.LabelControl();
            this.lblImageBackup = new DevExpress.XtraEditors.LabelControl();
            this.txtDocumentName = new DevExpress.XtraEditors.TextEdit();
            this.btnDocumentName = new DevExpress.XtraEditors.SimpleButton();
            this.lblDocumentName = new DevExpress.XtraEditors.LabelControl();
            this.chkImageFile = new DevExpress.XtraEditors.CheckEdit();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnActivate = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.timerLoadConnect = new System.Windows.Forms.Timer(this.components);
            this.barManagerForPopupMenu = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.mnuCopy = new DevExpress.XtraBars.BarButtonItem();
            this.mnuPaste = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuDocumentName = new DevExpress.XtraBars.PopupMenu(this.components);
            this.popupMenuDateFormat = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnHelp = new DevExpress.XtraEditors.SimpleButton();
            this.btnSettings = new DevExpress.XtraEditors.SimpleButton();
            this.popupMenuSettings = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grpDatabase)).BeginInit();
            this.grpDatabase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpTable)).BeginInit();
            this.grpTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstTable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabLookup.SuspendLayout();
            this.grpLookup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstRecordName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstRecordValue.Properties)).BeginInit();
            this.tabFields.SuspendLayout();
            this.grpFieldMapping.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelImage)).BeginInit();
            this.panelImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpImageFileName)).BeginInit();
            this.grpImageFileName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkConvertBackSlash.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstField.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radUploadImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpAccessLink)).BeginInit();
            this.grpAccessLink.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkAccessLink.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpImageData)).BeginInit();
            this.grpImageData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tipMultiCreate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDateFormat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstMapping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstExpressIndexField)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpMultiCreate)).BeginInit();
            this.grpMultiCreate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstMultiDb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMultiCreate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tipLineNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstLineNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstMultiField.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpConnect)).BeginInit();
            this.grpConnect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTimeOut.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLog.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpSQL)).BeginInit();
            this.grpSQL.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSQLConnectString.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpODBC)).BeginInit();
            this.grpODBC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstDsnByField.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstDsn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tipDsnByField.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radDBType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpImageFile)).BeginInit();
            this.grpImageFile.SuspendLayout();
            this.panelImageFile.SuspendLayout();
            this.grpExportFolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstExportFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstFileType.Properties)).BeginInit();
            this.grpDocumentName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkLower.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstImageBackup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDocumentName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImageFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerForPopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuDocumentName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuDateFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuSettings)).BeginInit();
            this.SuspendLayout();
            // 
            // grpDatabase
            // 
            this.grpDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDatabase.Controls.Add(this.grpTable);
            this.grpDatabase.Controls.Add(this.grpConnect);
            this.grpDatabase.Location = new System.Drawing.Point(6, 6);
            this.grpDatabase.Name = "grpDatabase";
            this.grpDatabase.Size = new System.Drawing.Size(749, 428);
            this.grpDatabase.TabIndex = 0;
            this.grpDatabase.Text = "Database";
            // 
            // grpTable
            // 
            this.grpTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpTable.Controls.Add(this.lstTable);
            this.grpTable.Controls.Add(this.lblTable);
            this.grpTable.Controls.Add(this.tabControl);
            this.grpTable.Location = new System.Drawing.Point(5, 148);
            this.grpTable.Name = "grpTable";
            this.grpTable.ShowCaption = false;
            this.grpTable.Size = new System.Drawing.Size(739, 275);
            this.grpTable.TabIndex = 1;
            this.grpTable.Text = "groupControl1";
            // 
            // lstTable
            // 
            this.lstTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstTable.Enabled = false;
            this.lstTable.Location = new System.Drawing.Point(187, 5);
            this.lstTable.Name = "lstTable";
            this.lstTable.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lstTable.Properties.DropDownRows = 15;
            this.lstTable.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.lstTable.Size = new System.Drawing.Size(463, 20);
            this.lstTable.TabIndex = 1;
            this.lstTable.SelectedIndexChanged += new System.EventHandler(this.lstTable_SelectedIndexChanged);
            // 
            // lblTable
            // 
            this.lblTable.Enabled = false;
            this.lblTable.Location = new System.Drawing.Point(9, 8);
            this.lblTable.Name = "lblTable";
            this.lblTable.Size = new System.Drawing.Size(30, 13);
            this.lblTable.TabIndex = 0;
            this.lblTable.Text = "&Table:";
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Location = new System.Drawing.Point(5, 28);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedTabPage = this.tabLookup;
            this.tabControl.Size = new System.Drawing.Size(732, 245);
            this.tabControl.TabIndex = 2;
            this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabLookup,
            this.tabFields});
            // 
            // tabLookup
            // 
            this.tabLookup.Controls.Add(this.grpLookup);
            this.tabLookup.Name = "tabLookup";
            this.tabLookup.Size = new System.Drawing.Size(723, 214);
            this.tabLookup.Text = "Loo&kup Information";
            // 
            // grpLookup
            // 
            this.grpLookup.Controls.Add(this.lblRecordName);
            this.grpLookup.Controls.Add(this.lstRecordName);
            this.grpLookup.Controls.Add(this.lstRecordValue);
            this.grpLookup.Controls.Add(this.lblRecordValue);
            this.grpLookup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpLookup.Location = new System.Drawing.Point(0, 0);
            this.grpLookup.Name = "grpLookup";
            this.grpLookup.Size = new System.Drawing.Size(723, 214);
            this.grpLookup.TabIndex = 0;
            // 
            // lblRecordName
            // 
            this.lblRecordName.Location = new System.Drawing.Point(6, 5);
            this.lblRecordName.Name = "lblRecordName";
            this.lblRecordName.Size = new System.Drawing.Size(26, 13);
            this.lblRecordName.TabIndex = 0;
            this.lblRecordName.Text = "Fi&eld:";
            // 
            // lstRecordName
            // 
            this.lstRecordName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstRecordName.Location = new System.Drawing.Point(179, 2);
            this.lstRecordName.Name = "lstRecordName";
            this.lstRecordName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lstRecordName.Properties.DropDownRows = 15;
            this.lstRecordName.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.lstRecordName.Size = new System.Drawing.Size(463, 20);
            this.lstRecordName.TabIndex = 1;
            this.lstRecordName.SelectedIndexChanged += new System.EventHandler(this.lstRecordName_SelectedIndexChanged);
            this.lstRecordName.TextChanged += new System.EventHandler(this.lstRecordName_TextChanged);
            // 
            // lstRecordValue
            // 
            this.lstRecordValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstRecordValue.Enabled = false;
            this.lstRecordValue.Location = new System.Drawing.Point(179, 25);
            this.lstRecordValue.Name = "lstRecordValue";
            this.lstRecordValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lstRecordValue.Properties.DropDownRows = 15;
            this.lstRecordValue.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.lstRecordValue.Size = new System.Drawing.Size(463, 20);
            this.lstRecordValue.TabIndex = 3;
            this.lstRecordValue.SelectedIndexChanged += new System.EventHandler(this.lstRecordValue_SelectedIndexChanged);
            // 
            // lblRecordValue
            // 
            this.lblRecordValue.Enabled = false;
            this.lblRecordValue.Location = new System.Drawing.Point(6, 28);
            this.lblRecordValue.Name = "lblRecordValue";
            this.lblRecordValue.Size = new System.Drawing.Size(102, 13);
            this.lblRecordValue.TabIndex = 2;
            this.lblRecordValue.Text = "Kof&ax Express value:";
            // 
            // tabFields
            // 
            this.tabFields.Controls.Add(this.grpFieldMapping);
            this.tabFields.Name = "tabFields";
            this.tabFields.Size = new System.Drawing.Size(723, 214);
            this.tabFields.Text = "Fie&lds";
            // 
            // grpFieldMapping
            // 
            this.grpFieldMapping.Controls.Add(this.panelImage);
            this.grpFieldMapping.Controls.Add(this.tipMultiCreate);
            this.grpFieldMapping.Controls.Add(this.btnDateFormat);
            this.grpFieldMapping.Controls.Add(this.txtDateFormat);
            this.grpFieldMapping.Controls.Add(this.lblDateFormat);
            this.grpFieldMapping.Controls.Add(this.lstMapping);
            this.grpFieldMapping.Controls.Add(this.lblIndexFields);
            this.grpFieldMapping.Controls.Add(this.grpMultiCreate);
            this.grpFieldMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpFieldMapping.Location = new System.Drawing.Point(0, 0);
            this.grpFieldMapping.Name = "grpFieldMapping";
            this.grpFieldMapping.Size = new System.Drawing.Size(723, 214);
            this.grpFieldMapping.TabIndex = 0;
            // 
            // panelImage
            // 
            this.panelImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelImage.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelImage.Controls.Add(this.grpImageFileName);
            this.panelImage.Controls.Add(this.radUploadImage);
            this.panelImage.Controls.Add(this.grpAccessLink);
            this.panelImage.Controls.Add(this.grpImageData);
            this.panelImage.Enabled = false;
            this.panelImage.Location = new System.Drawing.Point(0, 0);
            this.panelImage.Name = "panelImage";
            this.panelImage.Size = new System.Drawing.Size(723, 47);
            this.panelImage.TabIndex = 4;
            // 
            // grpImageFileName
            // 
            this.grpImageFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpImageFileName.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.grpImageFileName.Controls.Add(this.chkConvertBackSlash);
            this.grpImageFileName.Controls.Add(this.lstField);
            this.grpImageFileName.Enabled = false;
            this.grpImageFileName.Location = new System.Drawing.Point(149, -1);
            this.grpImageFileName.Name = "grpImageFileName";
            this.grpImageFileName.Size = new System.Drawing.Size(574, 25);
            this.grpImageFileName.TabIndex = 1;
            // 
            // chkConvertBackSlash
            // 
            this.chkConvertBackSlash.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkConvertBackSlash.Location = new System.Drawing.Point(278, 4);
            this.chkConvertBackSlash.Name = "chkConvertBackSlash";
            this.chkConvertBackSlash.Properties.Caption = "Conve&rt \\ to /";
            this.chkConvertBackSlash.Size = new System.Drawing.Size(140, 19);
            this.chkConvertBackSlash.TabIndex = 1;
            // 
            // lstField
            // 
            this.lstField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstField.Location = new System.Drawing.Point(30, 3);
            this.lstField.Name = "lstField";
            this.lstField.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lstField.Properties.DropDownRows = 15;
            this.lstField.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.lstField.Size = new System.Drawing.Size(234, 20);
            this.lstField.TabIndex = 0;
            this.lstField.SelectedIndexChanged += new System.EventHandler(this.lstField_SelectedIndexChanged);
            // 
            // radUploadImage
            // 
            this.radUploadImage.Location = new System.Drawing.Point(1, -2);
            this.radUploadImage.Name = "radUploadImage";
            this.radUploadImage.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radUploadImage.Properties.Appearance.Options.UseBackColor = true;
            this.radUploadImage.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radUploadImage.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Set ima&ge file name:"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Upl&oad image:")});
            this.radUploadImage.Size = new System.Drawing.Size(132, 55);
            this.radUploadImage.TabIndex = 0;
            this.radUploadImage.SelectedIndexChanged += new System.EventHandler(this.radUploadImage_SelectedIndexChanged);
            // 
            // grpAccessLink
            // 
            this.grpAccessLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAccessLink.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.grpAccessLink.Controls.Add(this.btnAccessLink);
            this.grpAccessLink.Controls.Add(this.chkAccessLink);
            this.grpAccessLink.Enabled = false;
            this.grpAccessLink.Location = new System.Drawing.Point(426, 23);
            this.grpAccessLink.Name = "grpAccessLink";
            this.grpAccessLink.Size = new System.Drawing.Size(297, 23);
            this.grpAccessLink.TabIndex = 2;
            // 
            // btnAccessLink
            // 
            this.btnAccessLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAccessLink.Enabled = false;
            this.btnAccessLink.Location = new System.Drawing.Point(222, 1);
            this.btnAccessLink.Name = "btnAccessLink";
            this.btnAccessLink.Size = new System.Drawing.Size(75, 23);
            this.btnAccessLink.TabIndex = 1;
            this.btnAccessLink.Text = "Setup...";
            this.btnAccessLink.Click += new System.EventHandler(this.btnAccessLink_Click);
            // 
            // chkAccessLink
            // 
            this.chkAccessLink.Location = new System.Drawing.Point(1, 3);
            this.chkAccessLink.Name = "chkAccessLink";
            this.chkAccessLink.Properties.Caption = "Convert file name to MS Access link";
            this.chkAccessLink.Size = new System.Drawing.Size(208, 19);
            this.chkAccessLink.TabIndex = 0;
            this.chkAccessLink.CheckedChanged += new System.EventHandler(this.chkAccessLink_CheckedChanged);
            // 
            // grpImageData
            // 
            this.grpImageData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpImageData.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.grpImageData.Controls.Add(this.lstImage);
            this.grpImageData.Enabled = false;
            this.grpImageData.Location = new System.Drawing.Point(149, 24);
            this.grpImageData.Name = "grpImageData";
            this.grpImageData.Size = new System.Drawing.Size(274, 23);
            this.grpImageData.TabIndex = 3;
            // 
            // lstImage
            // 
            this.lstImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstImage.Location = new System.Drawing.Point(30, 1);
            this.lstImage.Name = "lstImage";
            this.lstImage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lstImage.Properties.DropDownRows = 15;
            this.lstImage.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.lstImage.Size = new System.Drawing.Size(234, 20);
            this.lstImage.TabIndex = 0;
            // 
            // tipMultiCreate
            // 
            this.tipMultiCreate.EditValue = ((object)(resources.GetObject("tipMultiCreate.EditValue")));
            this.tipMultiCreate.Location = new System.Drawing.Point(120, 46);
            this.tipMultiCreate.Name = "tipMultiCreate";
            this.tipMultiCreate.Properties.AllowFocused = false;
            this.tipMultiCreate.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.tipMultiCreate.Properties.Appearance.Options.UseBackColor = true;
            this.tipMultiCreate.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tipMultiCreate.Size = new System.Drawing.Size(24, 24);
            toolTipItem1.Text = resources.GetString("toolTipItem1.Text");
            superToolTip1.Items.Add(toolTipItem1);
            this.tipMultiCreate.SuperTip = superToolTip1;
            this.tipMultiCreate.TabIndex = 1;
            this.tipMultiCreate.ToolTipController = this.toolTipController;
            // 
            // toolTipController
            // 
            this.toolTipController.AutoPopDelay = 30000;
            // 
            // btnDateFormat
            // 
            this.btnDateFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDateFormat.Location = new System.Drawing.Point(648, 190);
            this.btnDateFormat.Name = "btnDateFormat";
            this.btnDateFormat.Size = new System.Drawing.Size(75, 23);
            this.btnDateFormat.TabIndex = 11;
            this.btnDateFormat.Text = "S&etup...";
            this.btnDateFormat.Click += new System.EventHandler(this.btnDateFormat_Click);
            // 
            // txtDateFormat
            // 
            this.txtDateFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDateFormat.Location = new System.Drawing.Point(179, 192);
            this.txtDateFormat.Name = "txtDateFormat";
            this.txtDateFormat.Size = new System.Drawing.Size(463, 20);
            this.txtDateFormat.TabIndex = 10;
            // 
            // lblDateFormat
            // 
            this.lblDateFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblDateFormat.Location = new System.Drawing.Point(6, 195);
            this.lblDateFormat.Name = "lblDateFormat";
            this.lblDateFormat.Size = new System.Drawing.Size(62, 13);
            this.lblDateFormat.TabIndex = 9;
            this.lblDateFormat.Text = "D&ate format:";
            // 
            // lstMapping
            // 
            this.lstMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstMapping.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colDB,
            this.colExpress});
            this.lstMapping.Location = new System.Drawing.Point(179, 94);
            this.lstMapping.Name = "lstMapping";
            this.lstMapping.OptionsBehavior.AllowIncrementalSearch = true;
            this.lstMapping.OptionsMenu.EnableColumnMenu = false;
            this.lstMapping.OptionsView.ShowFocusedFrame = false;
            this.lstMapping.OptionsView.ShowIndicator = false;
            this.lstMapping.OptionsView.ShowRoot = false;
            this.lstMapping.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.lstExpressIndexField});
            this.lstMapping.Size = new System.Drawing.Size(463, 95);
            this.lstMapping.TabIndex = 8;
            // 
            // colDB
            // 
            this.colDB.Caption = "Database";
            this.colDB.FieldName = "colDB";
            this.colDB.MinWidth = 38;
            this.colDB.Name = "colDB";
            this.colDB.OptionsColumn.AllowEdit = false;
            this.colDB.OptionsColumn.AllowMove = false;
            this.colDB.OptionsColumn.ReadOnly = true;
            this.colDB.Visible = true;
            this.colDB.VisibleIndex = 0;
            this.colDB.Width = 212;
            // 
            // colExpress
            // 
            this.colExpress.Caption = "Kofax Express";
            this.colExpress.ColumnEdit = this.lstExpressIndexField;
            this.colExpress.FieldName = "colExpress";
            this.colExpress.Name = "colExpress";
            this.colExpress.Visible = true;
            this.colExpress.VisibleIndex = 1;
            this.colExpress.Width = 208;
            // 
            // lstExpressIndexField
            // 
            this.lstExpressIndexField.AutoHeight = false;
            this.lstExpressIndexField.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lstExpressIndexField.DropDownRows = 10;
            this.lstExpressIndexField.Name = "lstExpressIndexField";
            this.lstExpressIndexField.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // lblIndexFields
            // 
            this.lblIndexFields.Location = new System.Drawing.Point(6, 99);
            this.lblIndexFields.Name = "lblIndexFields";
            this.lblIndexFields.Size = new System.Drawing.Size(69, 13);
            this.lblIndexFields.TabIndex = 7;
            this.lblIndexFields.Text = "Field &mapping:";
            // 
            // grpMultiCreate
            // 
            this.grpMultiCreate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpMultiCreate.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.grpMultiCreate.Controls.Add(this.lstMultiDb);
            this.grpMultiCreate.Controls.Add(this.chkMultiCreate);
            this.grpMultiCreate.Controls.Add(this.tipLineNumber);
            this.grpMultiCreate.Controls.Add(this.lblLineNumber);
            this.grpMultiCreate.Controls.Add(this.lstLineNumber);
            this.grpMultiCreate.Controls.Add(this.lstMultiField);
            this.grpMultiCreate.Enabled = false;
            this.grpMultiCreate.Location = new System.Drawing.Point(0, 47);
            this.grpMultiCreate.Name = "grpMultiCreate";
            this.grpMultiCreate.Size = new System.Drawing.Size(723, 46);
            this.grpMultiCreate.TabIndex = 6;
            // 
            // lstMultiDb
            // 
            this.lstMultiDb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstMultiDb.Enabled = false;
            this.lstMultiDb.Location = new System.Drawing.Point(179, 1);
            this.lstMultiDb.Name = "lstMultiDb";
            this.lstMultiDb.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lstMultiDb.Properties.DropDownRows = 15;
            this.lstMultiDb.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.lstMultiDb.Size = new System.Drawing.Size(234, 20);
            this.lstMultiDb.TabIndex = 1;
            this.lstMultiDb.SelectedIndexChanged += new System.EventHandler(this.lstMultiDb_SelectedIndexChanged);
            // 
            // chkMultiCreate
            // 
            this.chkMultiCreate.Location = new System.Drawing.Point(3, 2);
            this.chkMultiCreate.Name = "chkMultiCreate";
            this.chkMultiCreate.Properties.Caption = "Multi-line update:";
            this.chkMultiCreate.Size = new System.Drawing.Size(137, 19);
            this.chkMultiCreate.TabIndex = 0;
            this.chkMultiCreate.CheckedChanged += new System.EventHandler(this.chkMultiCreate_CheckedChanged);
            // 
            // tipLineNumber
            // 
            this.tipLineNumber.EditValue = ((object)(resources.GetObject("tipLineNumber.EditValue")));
            this.tipLineNumber.Location = new System.Drawing.Point(120, 22);
            this.tipLineNumber.Name = "tipLineNumber";
            this.tipLineNumber.Properties.AllowFocused = false;
            this.tipLineNumber.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.tipLineNumber.Properties.Appearance.Options.UseBackColor = true;
            this.tipLineNumber.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tipLineNumber.Size = new System.Drawing.Size(24, 24);
            toolTipItem2.Text = "Select the database index field in which you want to store the corresponding line" +
                " number for each of the added multi-line records in the database.";
            superToolTip2.Items.Add(toolTipItem2);
            this.tipLineNumber.SuperTip = superToolTip2;
            this.tipLineNumber.TabIndex = 4;
            this.tipLineNumber.ToolTipController = this.toolTipController;
            // 
            // lblLineNumber
            // 
            this.lblLineNumber.Enabled = false;
            this.lblLineNumber.Location = new System.Drawing.Point(42, 27);
            this.lblLineNumber.Name = "lblLineNumber";
            this.lblLineNumber.Size = new System.Drawing.Size(62, 13);
            this.lblLineNumber.TabIndex = 3;
            this.lblLineNumber.Text = "Line number:";
            // 
            // lstLineNumber
            // 
            this.lstLineNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstLineNumber.Enabled = false;
            this.lstLineNumber.Location = new System.Drawing.Point(179, 24);
            this.lstLineNumber.Name = "lstLineNumber";
            this.lstLineNumber.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lstLineNumber.Properties.DropDownRows = 15;
            this.lstLineNumber.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.lstLineNumber.Size = new System.Drawing.Size(234, 20);
            this.lstLineNumber.TabIndex = 5;
            this.lstLineNumber.SelectedIndexChanged += new System.EventHandler(this.lstLineNumber_SelectedIndexChanged);
            // 
            // lstMultiField
            // 
            this.lstMultiField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lstMultiField.Enabled = false;
            this.lstMultiField.Location = new System.Drawing.Point(429, 1);
            this.lstMultiField.Name = "lstMultiField";
            this.lstMultiField.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lstMultiField.Properties.DropDownRows = 15;
            this.lstMultiField.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.lstMultiField.Size = new System.Drawing.Size(213, 20);
            this.lstMultiField.TabIndex = 2;
            // 
            // grpConnect
            // 
            this.grpConnect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpConnect.Controls.Add(this.lblSeconds);
            this.grpConnect.Controls.Add(this.txtTimeOut);
            this.grpConnect.Controls.Add(this.lblTimeOut);
            this.grpConnect.Controls.Add(this.btnConnect);
            this.grpConnect.Controls.Add(this.chkLog);
            this.grpConnect.Controls.Add(this.grpSQL);
            this.grpConnect.Controls.Add(this.grpODBC);
            this.grpConnect.Controls.Add(this.radDBType);
            this.grpConnect.Location = new System.Drawing.Point(5, 23);
            this.grpConnect.Name = "grpConnect";
            this.grpConnect.ShowCaption = false;
            this.grpConnect.Size = new System.Drawing.Size(739, 121);
            this.grpConnect.TabIndex = 0;
            this.grpConnect.Text = "Connection";
            // 
            // lblSeconds
            // 
            this.lblSeconds.Location = new System.Drawing.Point(243, 100);
            this.lblSeconds.Name = "lblSeconds";
            this.lblSeconds.Size = new System.Drawing.Size(39, 13);
            this.lblSeconds.TabIndex = 5;
            this.lblSeconds.Text = "seconds";
            // 
            // txtTimeOut
            // 
            this.txtTimeOut.Location = new System.Drawing.Point(187, 97);
            this.txtTimeOut.Name = "txtTimeOut";
            this.txtTimeOut.Properties.Appearance.Options.UseTextOptions = true;
            this.txtTimeOut.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtTimeOut.Properties.Mask.EditMask = "#####";
            this.txtTimeOut.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtTimeOut.Size = new System.Drawing.Size(50, 20);
            this.txtTimeOut.TabIndex = 4;
            // 
            // lblTimeOut
            // 
            this.lblTimeOut.Location = new System.Drawing.Point(9, 100);
            this.lblTimeOut.Name = "lblTimeOut";
            this.lblTimeOut.Size = new System.Drawing.Size(42, 13);
            this.lblTimeOut.TabIndex = 3;
            this.lblTimeOut.Text = "T&imeout:";
            // 
            // btnConnect
            // 
            this.btnConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnConnect.Location = new System.Drawing.Point(656, 95);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(80, 23);
            this.btnConnect.TabIndex = 7;
            this.btnConnect.Text = "&Connect";
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // chkLog
            // 
            this.chkLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkLog.Location = new System.Drawing.Point(435, 98);
            this.chkLog.Name = "chkLog";
            this.chkLog.Properties.Caption = "Log commun&ication";
            this.chkLog.Size = new System.Drawing.Size(140, 19);
            this.chkLog.TabIndex = 6;
            // 
            // grpSQL
            // 
            this.grpSQL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSQL.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.grpSQL.Controls.Add(this.txtSQLConnectString);
            this.grpSQL.Controls.Add(this.lblSQLConnectString);
            this.grpSQL.Enabled = false;
            this.grpSQL.Location = new System.Drawing.Point(62, 73);
            this.grpSQL.Name = "grpSQL";
            this.grpSQL.Size = new System.Drawing.Size(676, 24);
            this.grpSQL.TabIndex = 2;
            // 
            // txtSQLConnectString
            // 
            this.txtSQLConnectString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSQLConnectString.Location = new System.Drawing.Point(125, 1);
            this.txtSQLConnectString.Name = "txtSQLConnectString";
            this.txtSQLConnectString.Size = new System.Drawing.Size(463, 20);
            this.txtSQLConnectString.TabIndex = 1;
            // 
            // lblSQLConnectString
            // 
            this.lblSQLConnectString.Location = new System.Drawing.Point(5, 4);
            this.lblSQLConnectString.Name = "lblSQLConnectString";
            this.lblSQLConnectString.Size = new System.Drawing.Size(74, 13);
            this.lblSQLConnectString.TabIndex = 0;
            this.lblSQLConnectString.Text = "Connect string:";
            // 
            // grpODBC
            // 
            this.grpODBC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpODBC.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.grpODBC.Controls.Add(this.lblDsnByField);
            this.grpODBC.Controls.Add(this.lstDsnByField);
            this.grpODBC.Controls.Add(this.lstDsn);
            this.grpODBC.Controls.Add(this.lblDsn);
            this.grpODBC.Controls.Add(this.btnRefreshDsn);
            this.grpODBC.Controls.Add(this.lblUserName);
            this.grpODBC.Controls.Add(this.txtPassword);
            this.grpODBC.Controls.Add(this.txtUserName);
            this.grpODBC.Controls.Add(this.lblPassword);
            this.grpODBC.Controls.Add(this.tipDsnByField);
            this.grpODBC.Enabled = false;
            this.grpODBC.Location = new System.Drawing.Point(62, 3);
            this.grpODBC.Name = "grpODBC";
            this.grpODBC.Size = new System.Drawing.Size(676, 71);
            this.grpODBC.TabIndex = 1;
            // 
            // lblDsnByField
            // 
            this.lblDsnByField.Location = new System.Drawing.Point(5, 28);
            this.lblDsnByField.Name = "lblDsnByField";
            this.lblDsnByField.Size = new System.Drawing.Size(81, 13);
            this.lblDsnByField.TabIndex = 3;
            this.lblDsnByField.Text = "From batch field:";
            // 
            // lstDsnByField
            // 
            this.lstDsnByField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstDsnByField.Location = new System.Drawing.Point(125, 25);
            this.lstDsnByField.Name = "lstDsnByField";
            this.lstDsnByField.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lstDsnByField.Properties.DropDownRows = 15;
            this.lstDsnByField.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.lstDsnByField.Size = new System.Drawing.Size(463, 20);
            this.lstDsnByField.TabIndex = 4;
            // 
            // lstDsn
            // 
            this.lstDsn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstDsn.Location = new System.Drawing.Point(125, 2);
            this.lstDsn.Name = "lstDsn";
            this.lstDsn.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lstDsn.Properties.DropDownRows = 15;
            this.lstDsn.Properties.Sorted = true;
            this.lstDsn.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.lstDsn.Size = new System.Drawing.Size(463, 20);
            this.lstDsn.TabIndex = 1;
            this.lstDsn.SelectedIndexChanged += new System.EventHandler(this.lstDSN_SelectedIndexChanged);
            // 
            // lblDsn
            // 
            this.lblDsn.Location = new System.Drawing.Point(5, 5);
            this.lblDsn.Name = "lblDsn";
            this.lblDsn.Size = new System.Drawing.Size(62, 13);
            this.lblDsn.TabIndex = 0;
            this.lblDsn.Text = "Data source:";
            // 
            // btnRefreshDsn
            // 
            this.btnRefreshDsn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefreshDsn.Location = new System.Drawing.Point(594, 1);
            this.btnRefreshDsn.Name = "btnRefreshDsn";
            this.btnRefreshDsn.Size = new System.Drawing.Size(80, 23);
            this.btnRefreshDsn.TabIndex = 2;
            this.btnRefreshDsn.Text = "Refres&h";
            this.btnRefreshDsn.Click += new System.EventHandler(this.btnRefreshDsn_Click);
            // 
            // lblUserName
            // 
            this.lblUserName.Location = new System.Drawing.Point(5, 51);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(55, 13);
            this.lblUserName.TabIndex = 5;
            this.lblUserName.Text = "User &name:";
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.Location = new System.Drawing.Point(428, 48);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Properties.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(160, 20);
            this.txtPassword.TabIndex = 8;
            this.txtPassword.EditValueChanged += new System.EventHandler(this.txtPassword_EditValueChanged);
            // 
            // txtUserName
            // 
            this.txtUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUserName.Location = new System.Drawing.Point(125, 48);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(160, 20);
            this.txtUserName.TabIndex = 6;
            this.txtUserName.EditValueChanged += new System.EventHandler(this.txtUserName_EditValueChanged);
            // 
            // lblPassword
            // 
            this.lblPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPassword.Location = new System.Drawing.Point(328, 51);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(50, 13);
            this.lblPassword.TabIndex = 7;
            this.lblPassword.Text = "&Password:";
            // 
            // tipDsnByField
            // 
            this.tipDsnByField.EditValue = ((object)(resources.GetObject("tipDsnByField.EditValue")));
            this.tipDsnByField.Location = new System.Drawing.Point(95, 23);
            this.tipDsnByField.Name = "tipDsnByField";
            this.tipDsnByField.Properties.AllowFocused = false;
            this.tipDsnByField.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.tipDsnByField.Properties.Appearance.Options.UseBackColor = true;
            this.tipDsnByField.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tipDsnByField.Size = new System.Drawing.Size(24, 24);
            toolTipItem3.Text = resources.GetString("toolTipItem3.Text");
            superToolTip3.Items.Add(toolTipItem3);
            this.tipDsnByField.SuperTip = superToolTip3;
            this.tipDsnByField.TabIndex = 12;
            this.tipDsnByField.ToolTipController = this.toolTipController;
            // 
            // radDBType
            // 
            this.radDBType.Location = new System.Drawing.Point(4, -23);
            this.radDBType.Name = "radDBType";
            this.radDBType.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radDBType.Properties.Appearance.Options.UseBackColor = true;
            this.radDBType.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radDBType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "OD&BC"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "S&QL")});
            this.radDBType.Size = new System.Drawing.Size(132, 146);
            this.radDBType.TabIndex = 0;
            this.radDBType.SelectedIndexChanged += new System.EventHandler(this.radDBType_SelectedIndexChanged);
            // 
            // grpImageFile
            // 
            this.grpImageFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.grpImageFile.Controls.Add(this.panelImageFile);
            this.grpImageFile.Controls.Add(this.chkImageFile);
            this.grpImageFile.Enabled = false;
            this.grpImageFile.Location = new System.Drawing.Point(6, 440);
            this.grpImageFile.Name = "grpImageFile";
            this.grpImageFile.Size = new System.Drawing.Size(749, 133);
            this.grpImageFile.TabIndex = 1;
            this.grpImageFile.Text = "Image File";
            // 
            // panelImageFile
            // 
            this.panelImageFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelImageFile.Controls.Add(this.grpExportFolder);
            this.panelImageFile.Controls.Add(this.btnFileType);
            this.panelImageFile.Controls.Add(this.lstFileType);
            this.panelImageFile.Controls.Add(this.lblFileType);
            this.panelImageFile.Controls.Add(this.grpDocumentName);
            this.panelImageFile.Enabled = false;
            this.panelImageFile.Location = new System.Drawing.Point(192, 20);
            this.panelImageFile.Name = "panelImageFile";
            this.panelImageFile.Size = new System.Drawing.Size(556, 111);
            this.panelImageFile.TabIndex = 1;
            // 
            // grpExportFolder
            // 
            this.grpExportFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpExportFolder.Controls.Add(this.lstExportFolder);
            this.grpExportFolder.Controls.Add(this.btnExportFolder);
            this.grpExportFolder.Controls.Add(this.lblExportFolder);
            this.grpExportFolder.Location = new System.Drawing.Point(0, 0);
            this.grpExportFolder.Name = "grpExportFolder";
            this.grpExportFolder.Size = new System.Drawing.Size(556, 25);
            this.grpExportFolder.TabIndex = 0;
            // 
            // lstExportFolder
            // 
            this.lstExportFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstExportFolder.EditValue = "";
            this.lstExportFolder.Location = new System.Drawing.Point(170, 3);
            this.lstExportFolder.Name = "lstExportFolder";
            this.lstExportFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lstExportFolder.Properties.DropDownRows = 15;
            this.lstExportFolder.Size = new System.Drawing.Size(293, 20);
            this.lstExportFolder.TabIndex = 1;
            this.lstExportFolder.EditValueChanged += new System.EventHandler(this.lstExportFolder_EditValueChanged);
            // 
            // btnExportFolder
            // 
            this.btnExportFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExportFolder.Location = new System.Drawing.Point(469, 2);
            this.btnExportFolder.Name = "btnExportFolder";
            this.btnExportFolder.Size = new System.Drawing.Size(85, 23);
            this.btnExportFolder.TabIndex = 2;
            this.btnExportFolder.Text = "Bro&wse...";
            this.btnExportFolder.Click += new System.EventHandler(this.btnExportFolder_Click);
            // 
            // lblExportFolder
            // 
            this.lblExportFolder.Location = new System.Drawing.Point(7, 6);
            this.lblExportFolder.Name = "lblExportFolder";
            this.lblExportFolder.Size = new System.Drawing.Size(67, 13);
            this.lblExportFolder.TabIndex = 0;
            this.lblExportFolder.Text = "E&xport folder:";
            // 
            // btnFileType
            // 
            this.btnFileType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFileType.Location = new System.Drawing.Point(469, 25);
            this.btnFileType.Name = "btnFileType";
            this.btnFileType.Size = new System.Drawing.Size(85, 23);
            this.btnFileType.TabIndex = 3;
            this.btnFileType.Text = "Set&up...";
            this.btnFileType.Click += new System.EventHandler(this.btnFileType_Click);
            // 
            // lstFileType
            // 
            this.lstFileType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstFileType.Location = new System.Drawing.Point(170, 26);
            this.lstFileType.Name = "lstFileType";
            this.lstFileType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lstFileType.Properties.DropDownRows = 15;
            this.lstFileType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.lstFileType.Size = new System.Drawing.Size(293, 20);
            this.lstFileType.TabIndex = 2;
            this.lstFileType.EditValueChanged += new System.EventHandler(this.lstFileType_EditValueChanged);
            this.lstFileType.SelectedIndexChanged += new System.EventHandler(this.lstFileType_SelectedIndexChanged);
            // 
            // lblFileType
            // 
            this.lblFileType.Location = new System.Drawing.Point(7, 29);
            this.lblFileType.Name = "lblFileType";
            this.lblFileType.Size = new System.Drawing.Size(45, 13);
            this.lblFileType.TabIndex = 1;
            this.lblFileType.Text = "&File type:";
            // 
            // grpDocumentName
            // 
            this.grpDocumentName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDocumentName.Controls.Add(this.chkLower);
            this.grpDocumentName.Controls.Add(this.lstImageBackup);
            this.grpDocumentName.Controls.Add(this.btnImageBackup);
            this.grpDocumentName.Controls.Add(this.txtSampleDocumentName);
            this.grpDocumentName.Controls.Add(this.lblImageBackup);
            this.grpDocumentName.Controls.Add(this.txtDocumentName);
            this.grpDocumentName.Controls.Add(this.btnDocumentName);
            this.grpDocumentName.Controls.Add(this.lblDocumentName);
            this.grpDocumentName.Location = new System.Drawing.Point(0, 46);
            this.grpDocumentName.Name = "grpDocumentName";
            this.grpDocumentName.Size = new System.Drawing.Size(556, 65);
            this.grpDocumentName.TabIndex = 4;
            // 
            // chkLower
            // 
            this.chkLower.Location = new System.Drawing.Point(5, 23);
            this.chkLower.Name = "chkLower";
            this.chkLower.Properties.Caption = "Lower case file extension";
            this.chkLower.Size = new System.Drawing.Size(155, 19);
            this.chkLower.TabIndex = 3;
            this.chkLower.CheckedChanged += new System.EventHandler(this.chkLower_CheckedChanged);
            // 
            // lstImageBackup
            // 
            this.lstImageBackup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstImageBackup.EditValue = "";
            this.lstImageBackup.Location = new System.Drawing.Point(170, 43);
            this.lstImageBackup.Name = "lstImageBackup";
            this.lstImageBackup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lstImageBackup.Properties.DropDownRows = 15;
            this.lstImageBackup.Size = new System.Drawing.Size(293, 20);
            this.lstImageBackup.TabIndex = 6;
            // 
            // btnImageBackup
            // 
            this.btnImageBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImageBackup.Location = new System.Drawing.Point(469, 42);
            this.btnImageBackup.Name = "btnImageBackup";
            this.btnImageBackup.Size = new System.Drawing.Size(85, 23);
            this.btnImageBackup.TabIndex = 7;
            this.btnImageBackup.Text = "Browse...";
            this.btnImageBackup.Click += new System.EventHandler(this.btnImageBackup_Click);
            // 
            // txtSampleDocumentName
            // 
            this.txtSampleDocumentName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSampleDocumentName.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.txtSampleDocumentName.Location = new System.Drawing.Point(170, 26);
            this.txtSampleDocumentName.Name = "txtSampleDocumentName";
            this.txtSampleDocumentName.Size = new System.Drawing.Size(382, 13);
            this.txtSampleDocumentName.TabIndex = 4;
            this.txtSampleDocumentName.UseMnemonic = false;
            // 
            // lblImageBackup
            // 
            this.lblImageBackup.Location = new System.Drawing.Point(7, 46);
            this.lblImageBackup.Name = "lblImageBackup";
            this.lblImageBackup.Size = new System.Drawing.Size(69, 13);
            this.lblImageBackup.TabIndex = 5;
            this.lblImageBackup.Text = "Backup folder:";
            // 
            // txtDocumentName
            // 
            this.txtDocumentName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDocumentName.Location = new System.Drawing.Point(170, 3);
            this.txtDocumentName.Name = "txtDocumentName";
            this.txtDocumentName.Size = new System.Drawing.Size(293, 20);
            this.txtDocumentName.TabIndex = 1;
            this.txtDocumentName.EditValueChanged += new System.EventHandler(this.txtDocumentName_EditValueChanged);
            // 
            // btnDocumentName
            // 
            this.btnDocumentName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDocumentName.Location = new System.Drawing.Point(469, 2);
            this.btnDocumentName.Name = "btnDocumentName";
            this.btnDocumentName.Size = new System.Drawing.Size(85, 23);
            this.btnDocumentName.TabIndex = 2;
            this.btnDocumentName.Text = "&Setup...";
            this.btnDocumentName.Click += new System.EventHandler(this.btnDocumentName_Click);
            // 
            // lblDocumentName
            // 
            this.lblDocumentName.Location = new System.Drawing.Point(7, 6);
            this.lblDocumentName.Name = "lblDocumentName";
            this.lblDocumentName.Size = new System.Drawing.Size(98, 13);
            this.lblDocumentName.TabIndex = 0;
            this.lblDocumentName.Text = "&Document file name:";
            // 
            // chkImageFile
            // 
            this.chkImageFile.Location = new System.Drawing.Point(5, 24);
            this.chkImageFile.Name = "chkImageFile";
            this.chkImageFile.Properties.Caption = "Create image file";
            this.chkImageFile.Size = new System.Drawing.Size(137, 19);
            this.chkImageFile.TabIndex = 0;
            this.chkImageFile.CheckedChanged += new System.EventHandler(this.chkImageFile_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(576, 579);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnActivate
            // 
            this.btnActivate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnActivate.Enabled = false;
            this.btnActivate.Location = new System.Drawing.Point(372, 579);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new System.Drawing.Size(107, 23);
            this.btnActivate.TabIndex = 3;
            this.btnActivate.Text = "Acti&vate...";
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(667, 579);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            // 
            // timerLoadConnect
            // 
            this.timerLoadConnect.Tick += new System.EventHandler(this.timerLoadConnect_Tick);
            // 
            // barManagerForPopupMenu
            // 
            this.barManagerForPopupMenu.DockControls.Add(this.barDockControlTop);
            this.barManagerForPopupMenu.DockControls.Add(this.barDockControlBottom);
            this.barManagerForPopupMenu.DockControls.Add(this.barDockControlLeft);
            this.barManagerForPopupMenu.DockControls.Add(this.barDockControlRight);
            this.barManagerForPopupMenu.Form = this;
            this.barManagerForPopupMenu.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.mnuCopy,
            this.mnuPaste});
            this.barManagerForPopupMenu.MaxItemId = 2;
            this.barManagerForPopupMenu.ToolTipController = this.toolTipController;
            // 
            // mnuCopy
            // 
            this.mnuCopy.Caption = "Copy";
            this.mnuCopy.Id = 0;
            this.mnuCopy.Name = "mnuCopy";
            this.mnuCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuCopy_ItemClick);
            // 
            // mnuPaste
            // 
            this.mnuPaste.Caption = "Paste";
            this.mnuPaste.Id = 1;
            this.mnuPaste.Name = "mnuPaste";
            this.mnuPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuPaste_ItemClick);
            // 
            // popupMenuDocumentName
            // 
            this.popupMenuDocumentName.Manager = this.barManagerForPopupMenu;
            this.popupMenuDocumentName.Name = "popupMenuDocumentName";
            // 
            // popupMenuDateFormat
            // 
            this.popupMenuDateFormat.Manager = this.barManagerForPopupMenu;
            this.popupMenuDateFormat.Name = "popupMenuDateFormat";
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHelp.Location = new System.Drawing.Point(485, 579);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(85, 23);
            this.btnHelp.TabIndex = 4;
            this.btnHelp.Text = "Help";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSettings.Location = new System.Drawing.Point(6, 579);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(75, 23);
            this.btnSettings.TabIndex = 2;
            this.btnSettings.Text = "Settings...";
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // popupMenuSettings
            // 
            this.popupMenuSettings.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPaste)});
            this.popupMenuSettings.Manager = this.barManagerForPopupMenu;
            this.popupMenuSettings.Name = "popupMenuSettings";
            this.popupMenuSettings.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenuSettings_BeforePopup);
            // 
            // SetupDialog
            // 
            this.AcceptButton = this.btnConnect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(761, 608);
            this.Controls.Add(this.btnSettings);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnActivate);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpDatabase);
            this.Controls.Add(this.grpImageFile);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "SetupDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export to Database - {0} - Setup{1}";
            this.Load += new System.EventHandler(this.SetupDialog_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SetupDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.grpDatabase)).EndInit();
            this.grpDatabase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpTable)).EndInit();
            this.grpTable.ResumeLayout(false);
            this.grpTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstTable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabLookup.ResumeLayout(false);
            this.grpLookup.ResumeLayout(false);
            this.grpLookup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstRecordName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstRecordValue.Properties)).EndInit();
            this.tabFields.ResumeLayout(false);
            this.grpFieldMapping.ResumeLayout(false);
            this.grpFieldMapping.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelImage)).EndInit();
            this.panelImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpImageFileName)).EndInit();
            this.grpImageFileName.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkConvertBackSlash.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstField.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radUploadImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpAccessLink)).EndInit();
            this.grpAccessLink.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkAccessLink.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpImageData)).EndInit();
            this.grpImageData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lstImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tipMultiCreate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDateFormat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstMapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstExpressIndexField)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpMultiCreate)).EndInit();
            this.grpMultiCreate.ResumeLayout(false);
            this.grpMultiCreate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstMultiDb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMultiCreate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tipLineNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstLineNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstMultiField.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpConnect)).EndInit();
            this.grpConnect.ResumeLayout(false);
            this.grpConnect.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTimeOut.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLog.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpSQL)).EndInit();
            this.grpSQL.ResumeLayout(false);
            this.grpSQL.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSQLConnectString.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpODBC)).EndInit();
            this.grpODBC.ResumeLayout(false);
            this.grpODBC.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstDsnByField.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstDsn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tipDsnByField.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radDBType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpImageFile)).EndInit();
            this.grpImageFile.ResumeLayout(false);
            this.panelImageFile.ResumeLayout(false);
            this.panelImageFile.PerformLayout();
            this.grpExportFolder.ResumeLayout(false);
            this.grpExportFolder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstExportFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstFileType.Properties)).EndInit();
            this.grpDocumentName.ResumeLayout(false);
            this.grpDocumentName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkLower.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstImageBackup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDocumentName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImageFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerForPopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuDocumentName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuDateFormat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuSettings)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion InitializeComponent


        #region Properties
        /// <summary>
        /// Index of the database type radio group: 0 is ODBC and 1 is SQL, following the order of
        /// its items.
        /// </summary>
        private int DbType
        {
            get { return radDBType.SelectedIndex; }
            set { radDBType.SelectedIndex = value; }
        }

        /// <summary>
        /// Values are trimmed in both directions, so a saved "  Sales " reads back as "Sales".
        /// </summary>
        private string Dsn
        {
            get { return lstDsn.Text.Trim(); }
            set { lstDsn.Text = value.Trim(); }
        }

        private string DsnByField
        {
            get { return lstDsnByField.Text.Trim(); }
            set { lstDsnByField.Text = value.Trim(); }
        }

        /// <summary>
        /// Read-only view of m_Connected, used only by Save.
        /// </summary>
        private bool Connected
        {
            get { return m_Connected; }
        }

        private string UserName
        {
            get { return txtUserName.Text.Trim(); }
            set { txtUserName.Text = value.Trim(); }
        }

        private string Password
        {
            get { return txtPassword.Text.Trim(); }
            set { txtPassword.Text = value.Trim(); }
        }

        /// <summary>
        /// Reads the masked box through Convert.ToInt32, so an empty box throws FormatException
        /// wherever Timeout is read.
        /// </summary>
        private int Timeout
        {
            get { return Convert.ToInt32(txtTimeOut.Text); }
            set { txtTimeOut.Text = value.ToString(); }
        }

        private bool Log
        {
            get { return chkLog.Checked; }
            set { chkLog.Checked = value; }
        }

        private string SqlConnectString
        {
            get { return txtSQLConnectString.Text.Trim(); }
            set { txtSQLConnectString.Text = value.Trim(); }
        }

        /// <summary>
        /// Returns the loaded TableName whose Name equals the box text, or null when none matches,
        /// as before any connection when the list is empty.
        /// </summary>
        private TableName Table
        {
            get
            {
                foreach (TableName name in lstTable.Properties.Items)
                {
                    if (name.Name == lstTable.Text)
                    {
                        return name;
                    }
                }
                return null;
            }
            // Writing only sets the text; the matching item is selected after connecting, when
            // btnConnect_Click looks the text up among the loaded tables.
            set { lstTable.Text = value.ToString(); }
        }

        private bool ConvertBackSlash
        {
            get { return chkConvertBackSlash.Checked; }
            set { chkConvertBackSlash.Checked = value; }
        }

        private bool UseAccessName
        {
            get { return chkAccessLink.Checked; }
            set { chkAccessLink.Checked = value; }
        }

        private int AccessName
        {
            get { return m_AccessName; }
            set { m_AccessName = value; }
        }

        private string AccessCustomName
        {
            get { return m_AccessCustomName; }
            set { m_AccessCustomName = value; }
        }

        private bool MultiCreate
        {
            get { return chkMultiCreate.Checked; }
            set { chkMultiCreate.Checked = value; }
        }

        private string MultiCreateField
        {
            get { return lstMultiField.Text; }
            set { lstMultiField.Text = value; }
        }

        /// <summary>
        /// The setter calls the line number handler directly, so assigning this rebuilds the
        /// mapping grid even when no selection event fires.
        /// </summary>
        private string MultiLineNumber
        {
            get { return lstLineNumber.Text; }
            set { lstLineNumber.Text = value; lstLineNumber_SelectedIndexChanged(null, null); }
        }

        /// <summary>
        /// Reads StrNoLookup as no lookup (empty string); the setter maps null or empty back to
        /// StrNoLookup and runs the record-name handler directly so dependent controls follow.
        /// </summary>
        private string RecordName
        {
            get
            {
                string recordName = lstRecordName.Text;
                if (StrNoLookup == recordName)
                {
                    return string.Empty;
                }
                return recordName;
            }
            set { lstRecordName.Text = (string.IsNullOrEmpty(value) ? StrNoLookup : value); lstRecordName_SelectedIndexChanged(null, null); }
        }

        private string RecordValue
        {
            get { return lstRecordValue.Text; }
            set { lstRecordValue.Text = value; }
        }

        private bool ImageFileCreate
        {
            get { return chkImageFile.Checked; }
            set { chkImageFile.Checked = value; }
        }

        /// <summary>
        /// The second radio item (index 1) means upload image data; the first means store a file
        /// name.
        /// </summary>
        private bool UploadImage
        {
            get { return (1 == radUploadImage.SelectedIndex); }
            set { radUploadImage.SelectedIndex = (value ? 1 : 0); }
        }

        private string ImageField
        {
            get { return lstImage.Text; }
            set { lstImage.Text = value; }
        }

        private string Field
        {
            get { return lstField.Text; }
            set { lstField.Text = value; }
        }

        private string ExportFolder
        {
            get { return lstExportFolder.Text; }
            set { lstExportFolder.Text = value; }
        }

        /// <summary>
        /// The getter casts the selected item and needs a file type to be selected.
        /// </summary>
        private Guid FileType
        {
            get { return ((FileType)lstFileType.SelectedItem).Id; }
            set
            {
                // Clearing the selection first means an Id that matches no file type leaves
                // nothing selected instead of keeping the previous choice.
                lstFileType.SelectedIndex = -1;
                foreach (FileType type in m_FileType)
                {
                    if (value == type.Id)
                    {
                        lstFileType.SelectedItem = type;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The box shows the localized form of the name pattern, while settings and evaluation use
        /// the normalized form.
        /// </summary>
        private string DocumentName
        {
            get { return EvaluateDocumentName.Instance.Normalize(txtDocumentName.Text); }
            set { txtDocumentName.Text = EvaluateDocumentName.Instance.Localize(value); }
        }

        private string BackupFolder
        {
            get { return lstImageBackup.Text; }
            set { lstImageBackup.Text = value; }
        }

        /// <summary>
        /// Collects one pair per grid row from database column name to chosen index field label
        /// (empty when no label is picked) and adds the multi-line pair when it applies.
        /// </summary>
        private Dictionary<string, string> IndexFieldMapping
        {
            get
            {
                Dictionary<string, string> mapping = new Dictionary<string, string>();
                foreach (TreeListNode node in lstMapping.Nodes)
                {
                    // Rows whose column has an empty name are skipped; UpdateIndexFieldMapping
                    // appends each column only once, so Add never sees a duplicate key from the
                    // grid.
                    if (!string.IsNullOrEmpty(((Field)node.GetValue(colDB)).Name))
                    {
                        mapping.Add(((Field)node.GetValue(colDB)).Name, (string)node.GetValue(colExpress));
                    }
                }
                // The multi-line column is kept out of the grid, so its pair is added here, but
                // only with no lookup, no upload, multi-line checked, both boxes filled and no
                // grid row for that column; e.g. "LineItem" and "Item" give the pair LineItem ->
                // Item.
                if (string.IsNullOrEmpty(RecordName) &&
                    !UploadImage &&
                    chkMultiCreate.Checked &&
                    !string.IsNullOrEmpty(lstMultiDb.Text) &&
                    !string.IsNullOrEmpty(lstMultiField.Text) &&
                    !mapping.ContainsKey(lstMultiDb.Text))
                {
                    mapping.Add(lstMultiDb.Text, lstMultiField.Text);
                }
                return mapping;
            }
            // Only stores the mapping and empties the grid; rows are rebuilt from it later by
            // UpdateIndexFieldMapping once a table is loaded.
            set
            {
                lstMapping.Nodes.Clear();
                m_IndexFieldMapping = value;
                // Restores the multi-line database column from the pair whose value equals the
                // already set multi-line index field, which is why Display sets MultiCreateField
                // first.
                foreach (KeyValuePair<string, string> pair in m_IndexFieldMapping)
                {
                    if (pair.Value == lstMultiField.Text)
                    {
                        lstMultiDb.Text = pair.Key;
                        break;
                    }
                }
            }
        }

        private string DateFormat
        {
            get { return txtDateFormat.Text; }
            set { txtDateFormat.Text = value; }
        }
        #endregion Properties


        #region Setup
        /// <summary>
        /// Copies every setting into the controls; several setters run handlers, so the order of
        /// assignments matters.
        /// </summary>
        private void Display(DatabaseSettings settings)
        {
            DbType = settings.DbType;
            Dsn = settings.Dsn;
            DsnByField = settings.DsnByField;
            UserName = settings.UserName;
            Password = settings.Password;
            SqlConnectString = settings.SqlConnectString;
            Timeout = settings.Timeout;
            Log = settings.Log;
            // Only the table name text is restored here; no tables are loaded until a connection
            // is made.
            Table = settings.Table;
            ConvertBackSlash = settings.ConvertBackSlash;
            UseAccessName = settings.UseAccessName;
            AccessName = settings.AccessName;
            AccessCustomName = settings.AccessCustomName;
            MultiCreate = settings.MultiCreate;
            MultiCreateField = settings.MultiCreateField;
            MultiLineNumber = settings.MultiLineNumberField;
            // The RecordName setter runs the record-name handler, which empties lstRecordValue, so
            // RecordValue has to be assigned after it.
            RecordName = settings.RecordName;
            RecordValue = settings.RecordValue;
            ExportFolder = settings.ExportFolder;
            ImageFileCreate = settings.ImageFileCreate;
            UploadImage = settings.UploadImage;
            ImageField = settings.ImageField;
            Field = settings.Field;
            // A saved file type Id that no available exporter provides leaves the file type list
            // without a selection.
            FileType = settings.FileType;
            DocumentName = settings.DocumentName;
            chkLower.Checked = settings.LowercaseExtension;
            BackupFolder = settings.BackupFolder;
            // Must follow MultiCreateField: the setter finds the multi-line database column by
            // matching mapping values against lstMultiField's text, e.g. {LineItem: Item} with
            // MultiCreateField "Item" selects "LineItem".
            IndexFieldMapping = settings.IndexFieldMapping;
            DateFormat = settings.DateFormat;
        }

        /// <summary>
        /// Mirror of Display, reading each value back from the controls; used on OK and when
        /// copying settings to the clipboard.
        /// </summary>
        private void Save(DatabaseSettings settings)
        {
            settings.DbType = DbType;
            settings.Dsn = Dsn;
            settings.DsnByField = DsnByField;
            // Stores the dialog's own flag from the last connect attempt, not the live state of
            // m_Db.
            settings.Connected = Connected;
            settings.UserName = UserName;
            settings.Password = Password;
            settings.SqlConnectString = SqlConnectString;
            // An empty timeout box makes this line throw; on OK the catch in btnOK_Click shows the
            // message and the dialog stays open.
            settings.Timeout = Timeout;
            settings.Log = Log;
            settings.Table = Table;
            settings.ConvertBackSlash = ConvertBackSlash;
            settings.UseAccessName = UseAccessName;
            settings.AccessName = AccessName;
            settings.AccessCustomName = AccessCustomName;
            settings.MultiCreate = MultiCreate;
            settings.MultiCreateField = MultiCreateField;
            settings.MultiLineNumberField = MultiLineNumber;
            settings.RecordName = RecordName;
            settings.RecordValue = RecordValue;
            settings.ExportFolder = ExportFolder;
            settings.ImageFileCreate = ImageFileCreate;
            settings.UploadImage = UploadImage;
            settings.ImageField = ImageField;
            settings.Field = Field;
            settings.FileType = FileType;
            settings.DocumentName = DocumentName;
            settings.LowercaseExtension = chkLower.Checked;
            settings.BackupFolder = BackupFolder;
            // The getter also adds the multi-line pair, so the saved mapping holds that column
            // even though the grid never shows it.
            settings.IndexFieldMapping = IndexFieldMapping;
            settings.DateFormat = DateFormat;
        }
        #endregion Setup


        #region Construction
        /// <summary>
        /// Builds the per-field lists and menus before Display runs, because Display assigns values
        /// that must already exist among the list items.
        /// </summary>
        internal SetupDialog(DatabaseSettings settings, string logDirectory, bool log, IEnumerable<IExporter> exporters, IJob job,
            IDictionary<string, string> releaseData, IApplication licenseData)
        {
            m_Settings = settings;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();


            #region Init
            m_LogDirectory = logDirectory;

            m_IndexFieldMapping = new Dictionary<string, string>();
            m_IndexFieldNames = new List<string>();
            m_IndexFieldValues = new List<string>();
            m_IndexFieldValueNames = new List<string>();
            // With no index fields all three lists stay empty and the folder boxes get no
            // ready-made entries.
            if (job.IndexFields != null)
            {
                foreach (IIndexField field in job.IndexFields)
                {
                    m_IndexFieldNames.Add(field.Label);
                    // For a field labelled "Invoice" the lists get "Invoice", "@Invoice" and
                    // "{@Invoice}"; the "@" form is the sample index value passed to name
                    // evaluation.
                    m_IndexFieldValues.Add("@" + field.Label);
                    m_IndexFieldValueNames.Add("{@" + field.Label + "}");
                }
                // The braced form is offered as ready-made entries in the export and backup folder
                // drop-downs.
                lstExportFolder.Properties.Items.AddRange(m_IndexFieldValueNames);
                lstImageBackup.Properties.Items.AddRange(m_IndexFieldValueNames);
            }

            // Forces the bar manager to create its links before the evaluators add items to the
            // two popup menus.
            barManagerForPopupMenu.ForceLinkCreate();
            EvaluateDocumentName.Instance.UpdateMenu(popupMenuDocumentName,
                new ItemClickEventHandler(popupMenuDocumentName_ItemClick), m_IndexFieldNames);
            EvaluateDateFormat.Instance.UpdateMenu(popupMenuDateFormat,
                new ItemClickEventHandler(popupMenuDateFormat_ItemClick), m_IndexFieldNames);

            Log = log;

            m_LicenseData = licenseData;
            // Taken once from the release data and reused for every preview, so the sample name
            // does not change between refreshes.
            m_SetupStart = Utilities.ExportDate(releaseData);
            #endregion Init


            #region ODBC
            // Fills the DSN list here; btnRefreshDsn_Click clears and reloads it, and the load
            // timer clicks that button again.
            lstDsn.Properties.Items.AddRange(OdbcConnector.GetDatabases());
            #endregion ODBC


            #region ImageFileCreate
            m_FileType = new List<FileType>();
            foreach (IExporter exporter in exporters)
            {
                // Exporters that do not implement IDocumentOutputConverter are not offered as file
                // types.
                if (exporter is IDocumentOutputConverter)
                {
                    m_FileType.Add(new FileType(exporter, job, releaseData));
                }
            }

            lstFileType.Properties.Items.AddRange(m_FileType);
            #endregion ImageFileCreate


            #region Fields
            List<string> fieldNames = new List<string>(m_IndexFieldNames);
            // A blank first entry lets a mapping cell or the DSN-by-field box be left empty;
            // lstRecordValue and lstMultiField get the list without it, so they offer no blank
            // choice.
            fieldNames.Insert(0, string.Empty);
            lstExpressIndexField.Items.AddRange(fieldNames);
            lstDsnByField.Properties.Items.AddRange(fieldNames);
            lstRecordValue.Properties.Items.AddRange(m_IndexFieldNames);
            lstMultiField.Properties.Items.AddRange(m_IndexFieldNames);
            #endregion Fields


            // Runs with m_Db still null, so handlers fired by the setters only record choices;
            // rows and column lists appear after the load timer reconnects.
            Display(m_Settings);
        }

        /// <summary>
        /// Records whether the caller already had a connection; the load timer reconnects only when
        /// this is true.
        /// </summary>
        public DialogResult ShowDialog(bool connected)
        {
            m_Connected = connected;
            return ShowDialog();
        }
        #endregion Construction


        #region Events
        #region Dialog
        private void SetupDialog_Load(object sender, EventArgs e)
        {
            Screen screen = Screen.FromControl(this);
            // The form may grow to the working area of its screen and may not shrink below its
            // designed size.
            this.MaximumSize = new Size(screen.WorkingArea.Width, screen.WorkingArea.Height);
            this.MinimumSize = new Size(Size.Width, Size.Height);

            // Height is 750 unless the working area is shorter; with a working area 1040 high
            // starting at 0, Top = (1040 - 750) / 2 = 145.
            Height = Math.Min(750, this.MaximumSize.Height);
            Top = screen.WorkingArea.Top + (this.MaximumSize.Height - Height) / 2;

            // Text still holds the designer caption with placeholders here; it must be captured
            // before InitExportConnectorSettings overwrites it.
            m_CaptionFormat = this.Text;
            // These are static events, so they are removed again in SetupDialog_FormClosing.
            ExportConnectorSettings.Activated += OnActivated;
            ExportConnectorSettings.Expired += OnExpired;
            InitExportConnectorSettings();
            // The tick comes after Load returns, so the form is shown before the DSN refresh and
            // any reconnect run.
            timerLoadConnect.Enabled = true;
        }

        private void SetupDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The state is read before Disconnect closes the connector below.
            m_Connected = ((m_Db == null) ? false : m_Db.Connected);
            // Removing with new delegate instances works because delegates compare equal by target
            // and method.
            GALRANIA.Common.ExportConnectorSettings.Activated -= new EventHandler(this.OnActivated);
            GALRANIA.Common.ExportConnectorSettings.Expired -= new EventHandler(this.OnExpired);
            Disconnect();
        }

        /// <summary>
        /// One-shot: refreshes the DSN list and, when a connection was wanted, reconnects with the
        /// restored settings.
        /// </summary>
        private void timerLoadConnect_Tick(object sender, EventArgs e)
        {
            // Disabling first keeps the tick from repeating while the connect below is still
            // running.
            timerLoadConnect.Enabled = false;
            btnRefreshDsn.PerformClick();
            if (m_Connected)
            {
                // Copying the current credentials into the snapshot makes btnConnect_Click see
                // them as unchanged, so the restored table, lookup and mapping choices survive the
                // reconnect.
                m_Connected_Dsn = Dsn;
                m_Connected_UserName = UserName;
                m_Connected_Password = Password;
                btnConnect.PerformClick();
            }
        }
        #endregion Dialog

        #region Database
        /// <summary>
        /// Connect is enabled only for a non-empty DSN; setting it before Disconnect matters
        /// because Disconnect picks the Enter-key button from btnConnect.Enabled.
        /// </summary>
        private void lstDSN_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnConnect.Enabled = (Dsn.Length > 0);
            Disconnect();
        }

        /// <summary>
        /// Any credential edit closes the connection and disables the dependent controls until
        /// Connect is pressed again.
        /// </summary>
        private void txtUserName_EditValueChanged(object sender, EventArgs e)
        {
            Disconnect();
        }

        private void txtPassword_EditValueChanged(object sender, EventArgs e)
        {
            Disconnect();
        }

        /// <summary>
        /// Rebuilds the DSN list from the ODBC sources; the list is sorted, so the order of
        /// GetDatabases does not matter.
        /// </summary>
        private void btnRefreshDsn_Click(object sender, EventArgs e)
        {
            lstDsn.Properties.Items.Clear();
            lstDsn.Properties.Items.AddRange(OdbcConnector.GetDatabases());
        }

        /// <summary>
        /// Closes any connection, validates, optionally confirms logging, creates the connector,
        /// then keeps or clears the table and column choices depending on whether the credentials
        /// match the previous attempt.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            using (GALRANIA.Common.WaitCursor waitCursor = new GALRANIA.Common.WaitCursor(this))
            {
                try
                {
                    // reset variables
                    Disconnect();

                    // Check fields
                    CheckConnectionSettings();

                    Cursor.Current = Cursors.WaitCursor;

                    string logDirectory = string.Empty;
                    // The prompt defaults to No; answering No throws, so the catch shows "Connect
                    // cancelled by user." and no connector is created.
                    if (Log)
                    {
                        if (DialogResult.Yes != XtraMessageBox.Show(string.Format("Logging is enabled.\r\n\r\nThe communication information will " +
                            "be saved in:\r\n{0}\r\n\r\nThis option should only be used temporarily during testing.\r\n\r\nDo you want to continue?", m_LogDirectory),
                            this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                        {
                            throw new Exception("Connect cancelled by user.");
                        }
                        logDirectory = m_LogDirectory;
                    }

                    // DbType 0 builds an ODBC connector from DSN, user name and password; any
                    // other value builds a SQL connector from the connect string. Both get the
                    // timeout and the log directory, which stays empty unless logging was
                    // confirmed.
                    m_Db = (0 != DbType) ? (IDbConnector)new SqlConnector(logDirectory, SqlConnectString, Timeout) :
                        new OdbcConnector(logDirectory, Dsn, UserName, Password, Timeout);
                }
                catch (Exception ex)
                {
                    waitCursor.Close();
                    XtraMessageBox.Show(ex.Message, this.Text);
                }
                // After a failure m_Db was not replaced: it is null or the connector from an
                // earlier attempt, already closed by Disconnect, and the flag is read from that.
                m_Connected = ((m_Db == null) ? false : m_Db.Connected);

                // Clears everything tied to the previous database when not connected or when DSN,
                // user name or password changed; on the first attempt the snapshot is null, so
                // string.Compare differs and the lists are cleared.
                if (!m_Connected || string.Compare(m_Connected_Dsn, Dsn) != 0 ||
                    string.Compare(m_Connected_UserName, UserName) != 0 ||
                    string.Compare(m_Connected_Password, Password) != 0)
                {
                    lstTable.Properties.Items.Clear();
                    lstTable.Text = "";

                    lstRecordName.Properties.Items.Clear();
                    RecordName = "";

                    lstImage.Properties.Items.Clear();
                    lstImage.Text = "";

                    lstField.Properties.Items.Clear();
                    lstField.Text = "";

                    lstMapping.Nodes.Clear();
                }
                // The snapshot is updated after every attempt, successful or not.
                m_Connected_Dsn = Dsn;
                m_Connected_UserName = UserName;
                m_Connected_Password = Password;

                if (m_Connected)
                {
                    // The table text survives when nothing was cleared above; selecting the item
                    // with the same Name raises lstTable_SelectedIndexChanged, which loads its
                    // columns.
                    string tableName = lstTable.Text;
                    lstTable.Properties.Items.Clear();
                    lstTable.Properties.Items.AddRange(m_Db.GetTables());
                    foreach (TableName name in lstTable.Properties.Items)
                    {
                        if (name.Name == tableName)
                        {
                            lstTable.SelectedItem = name;
                            break;
                        }
                    }

                    // OK becomes the Enter-key button while connected; Disconnect switches it back
                    // to Connect or Cancel.
                    this.AcceptButton = this.btnOK;
                    foreach (Control c in new Control[] { lblTable, lstTable, grpLookup,
                        grpFieldMapping, grpImageFile, btnOK })
                    {
                        c.Enabled = true;
                    }
                    // Rebuilds the grid for the reconnected table, then sets the image panels to
                    // match the current upload choice.
                    UpdateIndexFieldMapping();
                    RefreshUpload();
                    txtDocumentName.SelectionStart = txtDocumentName.Text.Length;
                    txtDocumentName.SelectionLength = 0;
                }
            }
        }

        /// <summary>
        /// Reloads every column-based pick list for the selected table and reconciles saved
        /// selections with it; without a live connection nothing changes.
        /// </summary>
        private void lstTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool connected = ((m_Db == null) ? false : m_Db.Connected);
            if (!connected)
            {
                return;
            }

            #region Lookup
            try
            {
                // Image columns feed only the upload list; data columns feed the lookup, file
                // name, multi-line and line number lists.
                Field[] imageFields = m_Db.GetImageFields(Table);
                lstImage.Properties.Items.Clear();
                lstImage.Properties.Items.AddRange(imageFields);

                Field[] dataFields = m_Db.GetDataFields(Table);
                lstRecordName.Properties.Items.Clear();
                lstRecordName.Properties.Items.AddRange(dataFields);

                lstField.Properties.Items.Clear();
                // The empty Field first lets the file name column be left unset.
                lstField.Properties.Items.Add(new Field());
                lstField.Properties.Items.AddRange(lstRecordName.Properties.Items);

                lstMultiDb.Properties.Items.Clear();
                lstMultiDb.Properties.Items.AddRange(lstRecordName.Properties.Items);

                // Runs while lstRecordName holds only data columns, before StrNoLookup is inserted
                // at the end of this block.
                LineNumberIsNotMultiDb();

                if (-1 != lstField.Properties.Items.IndexOf(StrNoLookup))
                {
                    lstField.Properties.Items.Remove(StrNoLookup);
                }

                // The lookup column cannot also be the file name column, so it is removed; if the
                // saved lookup column is not in this table, RecordName = "" switches to no lookup
                // and its handler rebuilds lstField itself.
                bool foundRecord = false;
                foreach (Field field in lstField.Properties.Items)
                {
                    if (field.Name == RecordName)
                    {
                        lstField.Properties.Items.Remove(field);
                        foundRecord = true;
                        break;
                    }
                }
                if (!foundRecord)
                {
                    RecordName = "";
                }

                // Saved image, file name and line number columns are reselected by name; a name
                // missing from this table leaves the index negative and the text is cleared.
                foreach (Field field in lstImage.Properties.Items)
                {
                    if (field.Name == lstImage.Text)
                    {
                        lstImage.SelectedItem = field;
                        break;
                    }
                }
                if (0 > lstImage.SelectedIndex)
                {
                    lstImage.Text = string.Empty;
                }

                foreach (Field field in lstField.Properties.Items)
                {
                    if (field.Name == lstField.Text)
                    {
                        lstField.SelectedItem = field;
                        break;
                    }
                }
                if (0 > lstField.SelectedIndex)
                {
                    lstField.Text = string.Empty;
                }

                foreach (Field field in lstLineNumber.Properties.Items)
                {
                    if (field.Name == lstLineNumber.Text)
                    {
                        lstLineNumber.SelectedItem = field;
                        break;
                    }
                }
                if (0 > lstLineNumber.SelectedIndex)
                {
                    lstLineNumber.Text = string.Empty;
                }

                // Inserted last so the sentinel is not copied into the other lists built above
                // from these items.
                lstRecordName.Properties.Items.Insert(0, StrNoLookup);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, this.Text);
            }
            #endregion Lookup


            #region Fields
            try
            {
                // A separate try lets the grid rebuild run even when loading the pick lists
                // failed, each failure with its own message.
                UpdateIndexFieldMapping();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, this.Text);
            }
            #endregion Fields
        }
        #endregion Database


        #region Image File
        /// <summary>
        /// Every change to folder, file type, name pattern or lowercase option refreshes the
        /// preview.
        /// </summary>
        private void lstExportFolder_EditValueChanged(object sender, EventArgs e)
        {
            UpdateSampleDocumentName();
        }

        /// <summary>
        /// Starts in the current export folder when it exists; a cancelled browse leaves the box
        /// unchanged.
        /// </summary>
        private void btnExportFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (Directory.Exists(ExportFolder))
                {
                    dialog.SelectedPath = ExportFolder;
                }

                if (DialogResult.OK == dialog.ShowDialog())
                {
                    lstExportFolder.Text = dialog.SelectedPath;
                }
            }
        }

        private void lstFileType_EditValueChanged(object sender, EventArgs e)
        {
            UpdateSampleDocumentName();
        }

        /// <summary>
        /// Opens the selected file type's own settings; the button is enabled only for customizable
        /// types.
        /// </summary>
        private void btnFileType_Click(object sender, EventArgs e)
        {
            ((FileType)lstFileType.SelectedItem).Setup();
        }

        private void txtDocumentName_EditValueChanged(object sender, EventArgs e)
        {
            UpdateSampleDocumentName();
        }

        private void chkLower_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSampleDocumentName();
        }

        /// <summary>
        /// Previews the document file name by evaluating the pattern with fixed sample inputs and
        /// appending the file type's extension.
        /// </summary>
        private void UpdateSampleDocumentName()
        {
            try
            {
                // Uses the same fixed sample values as the check in btnOK_Click; with
                // DefaultExtension "PDF" and lowercase checked the preview ends in ".pdf".
                txtSampleDocumentName.Text = EvaluateDocumentName.Instance.Evaluate(
                    EvaluateDocumentName.Instance.Normalize(txtDocumentName.Text),
                    "Batch001", m_SetupStart, 12345, 456, DateTime.Now, m_IndexFieldValues, "Original File Name") + "." +
                    (chkLower.Checked ? ((FileType)lstFileType.SelectedItem).DefaultExtension.ToLower() : ((FileType)lstFileType.SelectedItem).DefaultExtension);
                // lstDsn's text color serves as the normal color, undoing the red set by an
                // earlier failure.
                txtDocumentName.Properties.Appearance.ForeColor = lstDsn.Properties.Appearance.ForeColor;
            }
            catch (Exception)
            {
                // Any exception, including one from having no file type selected, empties the
                // preview and marks the pattern red.
                txtSampleDocumentName.Text = string.Empty;
                txtDocumentName.Properties.Appearance.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Shows the name-pattern popup just below the button, converting from form client
        /// coordinates by adding the offsets of the containers.
        /// </summary>
        private void btnDocumentName_Click(object sender, EventArgs e)
        {
            Point point = btnDocumentName.Location;
            point.Offset(0, btnDocumentName.Height);
            point.Offset(grpImageFile.Location);
            point.Offset(grpDocumentName.Location);
            popupMenuDocumentName.ShowPopup(PointToScreen(point));
        }

        /// <summary>
        /// Inserts the chosen menu item into the name pattern box.
        /// </summary>
        private void popupMenuDocumentName_ItemClick(object sender, ItemClickEventArgs e)
        {
            EvaluateText.UpdateText(txtDocumentName, e.Item);
        }
        #endregion Image File


        #region Dialog
        /// <summary>
        /// Opens the activation dialog only when activation is available here and the license is
        /// not activated or is expiring; the dialog starts with the stored activation code.
        /// </summary>
        private void btnActivate_Click(object sender, EventArgs e)
        {
            if (ExportConnectorSettings.Instance.ExpressActivated)
            {
                if (!ExportConnectorSettings.Instance.IsActivated || ExportConnectorSettings.Instance.IsExpiring)
                {
                    using (ActivationDialog dialog = new ActivationDialog(m_LicenseData)
                    {
                        ActivationCode = ExportConnectorSettings.Instance.ActivationCode
                    })
                    {
                        dialog.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the help page through the shell.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            Process.Start("http://help.example/database/database-help");
        }

        /// <summary>
        /// Validates in a fixed order and saves only when every check passes; each failed check
        /// focuses the offending control and throws, and the catch shows the message.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Resetting to None keeps the modal dialog open when any check below throws; only the
            // last step sets OK, which closes it.
            DialogResult = DialogResult.None;
            try
            {
                // Check fields
                CheckConnectionSettings();

                #region ImageFileCreate
                // With image file creation the export folder must be non-empty (its existence is
                // not checked) and the name pattern must evaluate with the preview's sample
                // values.
                if (ImageFileCreate)
                {
                    if (string.IsNullOrEmpty(ExportFolder))
                    {
                        lstExportFolder.Focus();
                        throw new Exception("Invalid export folder.");
                    }

                    try
                    {
                        EvaluateDocumentName.Instance.Evaluate(EvaluateDocumentName.Instance.Normalize(txtDocumentName.Text),
                            "Batch001", m_SetupStart, 12345, 456, DateTime.Now, m_IndexFieldValues, "Original File Name");
                    }
                    catch (Exception)
                    {
                        txtDocumentName.Focus();
                        throw new Exception("Invalid Document name.");
                    }
                }
                #endregion ImageFileCreate


                #region Lookup
                // Null when the table text matches no loaded table.
                if (Table == null)
                {
                    lstTable.Focus();
                    throw new Exception("Please select a table.");
                }
                // A lookup column requires an index field value to match against.
                if (string.Empty != RecordName && string.Empty == RecordValue)
                {
                    tabControl.SelectedTabPage = tabLookup;
                    lstRecordValue.Focus();
                    throw new Exception("Please select a Kofax Express lookup value.");
                }
                #endregion Lookup


                #region Fields
                // Upload mode needs an image column while image file creation is on; the
                // multi-line rules apply only in file name mode, with the multi-line group enabled
                // and checked.
                if (UploadImage)
                {
                    if (ImageFileCreate && string.Empty == ImageField)
                    {
                        tabControl.SelectedTabPage = tabFields;
                        lstImage.Focus();
                        throw new Exception("Please select the field to hold the image data.");
                    }
                }
                else
                {
                    // Check for Multi-Line Update
                    if (grpMultiCreate.Enabled && MultiCreate)
                    {
                        // The line number column may stay empty, but it may not be the multi-line
                        // column itself.
                        if (string.Empty == lstMultiDb.Text)
                        {
                            tabControl.SelectedTabPage = tabFields;
                            lstMultiDb.Focus();
                            throw new Exception("Please select the Multi-line update field.");
                        }
                        if (string.Empty == MultiCreateField)
                        {
                            tabControl.SelectedTabPage = tabFields;
                            lstMultiField.Focus();
                            throw new Exception("Please select the Multi-line Express field.");
                        }
                        if (string.Empty != MultiLineNumber && MultiLineNumber == lstMultiDb.Text)
                        {
                            tabControl.SelectedTabPage = tabFields;
                            lstLineNumber.Focus();
                            throw new Exception("The Line number field may not be the same as the Multi-line update field.");
                        }
                    }
                }

                #region Date format
                // Enabled also reflects parent containers, so the check runs only while the field
                // mapping panel is enabled, that is, while connected.
                if (txtDateFormat.Enabled)
                {
                    // The Fields tab is shown and focused before parsing so any error appears with
                    // the box in view; this also happens when the format is valid.
                    tabControl.SelectedTabPage = tabFields;
                    txtDateFormat.Focus();

                    // Tokens are case sensitive: "MM" is the month and "mm" the minute.
                    const char commandChar = '?';
                    const string dayChar = "DD";
                    const string monthChar = "MM";
                    const string yearChar = "YYYY";
                    const string hourChar = "HH";
                    const string minuteChar = "mm";
                    const string secondChar = "ss";
                    // -1 marks a token not yet seen and 1 a token already seen.
                    int year = -1;
                    int month = -1;
                    int day = -1;
                    int hour = -1;
                    int minute = -1;
                    int second = -1;
                    int pos = 0;
                    while (pos < DateFormat.Length)
                    {
                        // '?' is the only character allowed between tokens and is skipped.
                        if (commandChar == DateFormat[pos])
                        {
                            ++pos;
                            continue;
                        }
                        else if (pos <= DateFormat.Length - 2 && dayChar == DateFormat.Substring(pos, 2))
                        {
                            // A token may appear once; "DDDD" fails on the second "DD".
                            if (-1 != day)
                            {
                                throw new Exception("Unexpected date format: the day is defined twice.");
                            }
                            day = 1;
                            pos += 2;
                            continue;
                        }
                        else if (pos <= DateFormat.Length - 2 && monthChar == DateFormat.Substring(pos, 2))
                        {
                            if (-1 != month)
                            {
                                throw new Exception("Unexpected date format: the month is defined twice.");
                            }
                            month = 1;
                            pos += 2;
                            continue;
                        }
                        else if (pos <= DateFormat.Length - 4 && yearChar == DateFormat.Substring(pos, 4))
                        {
                            if (-1 != year)
                            {
                                throw new Exception("Unexpected date format: the year is defined twice.");
                            }
                            year = 1;
                            pos += 4;
                            continue;
                        }
                        else if (pos <= DateFormat.Length - 2 && hourChar == DateFormat.Substring(pos, 2))
                        {
                            if (-1 != hour)
                            {
                                throw new Exception("Unexpected date format: the hour is defined twice.");
                            }
                            hour = 1;
                            pos += 2;
                            continue;
                        }
                        else if (pos <= DateFormat.Length - 2 && minuteChar == DateFormat.Substring(pos, 2))
                        {
                            if (-1 != minute)
                            {
                                throw new Exception("Unexpected date format: the minute is defined twice.");
                            }
                            minute = 1;
                            pos += 2;
                            continue;
                        }
                        else if (pos <= DateFormat.Length - 2 && secondChar == DateFormat.Substring(pos, 2))
                        {
                            if (-1 != second)
                            {
                                throw new Exception("Unexpected date format: the second is defined twice.");
                            }
                            second = 1;
                            pos += 2;
                            continue;
                        }
                        else
                        {
                            // Any other character rejects the format: "YYYY?MM?DD" passes,
                            // "DD.MM.YYYY" fails with the remaining text ".MM.YYYY".
                            throw new Exception(string.Format("Unexpected date format: invalid character: {0}.", DateFormat.Substring(pos)));
                        }
                    }
                    // Day, month and year are required; hour, minute and second are optional.
                    if (-1 == day)
                    {
                        throw new Exception("Unexpected date format: missing the day.");
                    }
                    if (-1 == month)
                    {
                        throw new Exception("Unexpected date format: missing the month.");
                    }
                    if (-1 == year)
                    {
                        throw new Exception("Unexpected date format: missing the year.");
                    }
                }
                #endregion Date format
                #endregion Fields


                #region Save
                // Writes into the caller's settings object only after every check has passed.
                Save(m_Settings);

                DialogResult = DialogResult.OK;
                #endregion Save
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, this.Text);
            }
        }

        /// <summary>
        /// Both license events refresh the Activate button and caption.
        /// </summary>
        private void OnActivated(object sender, EventArgs e)
        {
            InitExportConnectorSettings();
        }

        private void OnExpired(object sender, EventArgs e)
        {
            InitExportConnectorSettings();
        }

        private void InitExportConnectorSettings()
        {
            // Activate is visible when not activated or expiring, and clickable only if activation
            // is also available here.
            btnActivate.Visible = (!ExportConnectorSettings.Instance.IsActivated || ExportConnectorSettings.Instance.IsExpiring);
            btnActivate.Enabled = ExportConnectorSettings.Instance.ExpressActivated && btnActivate.Visible;

            // {0} is the assembly version; {1} is " - Trial mode" when expiring (plus " (Expired)"
            // when expired), empty when activated, otherwise " - Demonstration mode".
            Text = string.Format(m_CaptionFormat, Utilities.GetAssemblyVersion(GetType()), ExportConnectorSettings.Instance.IsExpiring ? " - Trial mode" +
                (ExportConnectorSettings.Instance.IsExpired ? " (Expired)" : "") : (ExportConnectorSettings.Instance.IsActivated ? "" : " - Demonstration mode"));
        }
        #endregion Dialog
        #endregion Events


        #region Methods
        /// <summary>
        /// Rebuilds the mapping grid for the selected table while keeping the user's choices,
        /// hiding columns that already have another role.
        /// </summary>
        private void UpdateIndexFieldMapping()
        {
            try
            {
                // keep the user's choices in the grid for the rebuilt grid
                Dictionary<string, string> mapping = new Dictionary<string, string>(m_IndexFieldMapping);
                // Overlaying the grid's current pairs on the stored mapping keeps edits made since
                // the last rebuild; pairs for hidden columns stay in the stored mapping.
                foreach (KeyValuePair<string, string> pair in IndexFieldMapping)
                {
                    mapping[pair.Key] = pair.Value;
                }
                m_IndexFieldMapping = mapping;
                // The grid is always emptied; without a connection and a table it stays empty.
                lstMapping.Nodes.Clear();

                bool connected = ((m_Db == null) ? false : m_Db.Connected);
                if (connected && Table != null)
                {
                    // The multi-line index field follows the stored pair for the chosen multi-line
                    // column; it is cleared first so a column with no pair leaves it blank.
                    if (grpMultiCreate.Enabled && MultiCreate)
                    {
                        lstMultiField.Text = string.Empty;
                        foreach (KeyValuePair<string, string> pair in m_IndexFieldMapping)
                        {
                            if (pair.Key == lstMultiDb.Text)
                            {
                                lstMultiField.Text = pair.Value;
                                break;
                            }
                        }
                    }

                    foreach (Field column in m_Db.GetDataFields(Table))
                    {
                        // A column is hidden when it is the lookup column, the file name column
                        // (in file name mode), or, with multi-line active, the multi-line or line
                        // number column; e.g. lookup "CustNo" hides CustNo from the grid.
                        if (column.Name != RecordName && (column.Name != Field || UploadImage) && 
                            (column.Name != lstMultiDb.Text || !grpMultiCreate.Enabled || !MultiCreate) &&
                            (column.Name != MultiLineNumber || !grpMultiCreate.Enabled || !MultiCreate) &&
                            lstMapping.FindNodeByFieldValue(colDB.FieldName, column) == null)
                        {
                            TreeListNode node = lstMapping.AppendNode(new object[] { column, string.Empty }, -1);
                            // Fills the new row's index field from the stored pair whose key
                            // matches the column name.
                            foreach (KeyValuePair<string, string> pair in m_IndexFieldMapping)
                            {
                                if (string.Compare(column.Name, pair.Key) == 0)
                                {
                                    node.SetValue(colExpress, pair.Value);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, this.Text);
            }
        }

        /// <summary>
        /// Closes the connector but keeps the reference, and disables everything that needs a
        /// connection.
        /// </summary>
        private void Disconnect()
        {
            if (m_Db != null)
            {
                m_Db.Close();
            }
            // Enter goes to Connect when it is enabled, otherwise to Cancel.
            this.AcceptButton = (btnConnect.Enabled ? btnConnect : btnCancel);
            foreach (Control c in new Control[] { lblTable, lstTable, grpLookup,
                grpFieldMapping, grpImageFile, btnOK })
            {
                c.Enabled = false;
            }
        }

        /// <summary>
        /// Trims the connection values in place and requires a DSN for ODBC; the SQL connect string
        /// is not checked here.
        /// </summary>
        private void CheckConnectionSettings()
        {
            // Assigning each property to itself writes the trimmed text back into the box.
            Dsn = Dsn;
            UserName = UserName;
            Password = Password;

            if (DbType == 0 && string.IsNullOrEmpty(Dsn))
            {
                lstDsn.Focus();
                throw new Exception("Please select a Data Source.");
            }
        }
        #endregion Methods


        #region Events ... Settings
        /// <summary>
        /// Sets the index field cell of the row whose column name equals the chosen value to the
        /// lookup field name.
        /// </summary>
        private void lstRecordValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (TreeListNode node in lstMapping.Nodes)
            {
                if (string.Compare(((Field)node.GetValue(colDB)).Name, RecordValue) == 0)
                {
                    node.SetValue(colExpress, RecordName);
                }
            }
        }

        /// <summary>
        /// Runs on selection and directly from the RecordName setter; rebuilds the file name list
        /// and the grid for lookup or no-lookup mode.
        /// </summary>
        private void lstRecordName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(RecordName))
            {
                lblRecordValue.Enabled = lstRecordValue.Enabled = false;
                // Multi-line update is offered only without a lookup and outside upload mode.
                grpMultiCreate.Enabled = !UploadImage;
                lstRecordValue.Text = string.Empty;

                lstField.Properties.Items.Clear();
                lstField.Properties.Items.Add(new Field());
                lstField.Properties.Items.AddRange(lstRecordName.Properties.Items);
                if (-1 != lstField.Properties.Items.IndexOf(StrNoLookup))
                {
                    lstField.Properties.Items.Remove(StrNoLookup);
                }

                UpdateIndexFieldMapping();
            }
            else
            {
                // A lookup enables the value box and rules out multi-line update; the lookup
                // column is also removed from the file name choices.
                lblRecordValue.Enabled = lstRecordValue.Enabled = true;
                grpMultiCreate.Enabled = false;
                lstRecordValue.Text = string.Empty;

                lstField.Properties.Items.Clear();
                lstField.Properties.Items.Add(new Field());
                lstField.Properties.Items.AddRange(lstRecordName.Properties.Items);
                if (-1 != lstField.Properties.Items.IndexOf(StrNoLookup))
                {
                    lstField.Properties.Items.Remove(StrNoLookup);
                }
                if (lstRecordName.Properties.Items.Contains(RecordName))
                {
                    lstField.Properties.Items.Remove(RecordName);
                }

                UpdateIndexFieldMapping();
            }
            // Upload depends on the lookup choice, so availability is rechecked after each change.
            RefreshUploadAvailable();
        }

        /// <summary>
        /// The file name column is hidden from the grid, so changing it rebuilds the grid.
        /// </summary>
        private void lstField_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateIndexFieldMapping();
        }

        /// <summary>
        /// Keeps the value box enabled exactly when a lookup column is named, for typed text as
        /// well as selections.
        /// </summary>
        private void lstRecordName_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(RecordName))
            {
                lblRecordValue.Enabled = false;
                lstRecordValue.Enabled = false;
            }
            else
            {
                lblRecordValue.Enabled = true;
                lstRecordValue.Enabled = true;
            }
            // Any change of lookup column clears the previously chosen value.
            lstRecordValue.Text = string.Empty;
        }

        /// <summary>
        /// Shows the date format popup under its button, adding the offset of each container the
        /// button sits in.
        /// </summary>
        private void btnDateFormat_Click(object sender, EventArgs e)
        {
            Point point = btnDateFormat.Location;
            point.Offset(0, btnDateFormat.Height);
            point.Offset(grpDatabase.Location);
            point.Offset(grpTable.Location);
            point.Offset(tabControl.Location);
            point.Offset(tabFields.Location);
            point.Offset(grpFieldMapping.Location);
            popupMenuDateFormat.ShowPopup(PointToScreen(point));
        }

        /// <summary>
        /// Inserts the chosen date token into the date format box.
        /// </summary>
        private void popupMenuDateFormat_ItemClick(object sender, ItemClickEventArgs e)
        {
            EvaluateText.UpdateText(txtDateFormat, e.Item);
        }

        #region Database
        /// <summary>
        /// ODBC enables the DSN group, SQL the connect string; upload availability depends on this
        /// choice, and the open connection no longer matches it.
        /// </summary>
        private void radDBType_SelectedIndexChanged(object sender, EventArgs e)
        {
            grpODBC.Enabled = (0 == radDBType.SelectedIndex);
            grpSQL.Enabled = !grpODBC.Enabled;
            RefreshUploadAvailable();
            Disconnect();
        }
        #endregion Database


        #region Data
        /// <summary>
        /// The file name column shows in the grid only while uploading, so the grid follows the
        /// mode switch.
        /// </summary>
        private void radUploadImage_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshUpload();
            UpdateIndexFieldMapping();
        }

        /// <summary>
        /// Upload is possible only with image file creation on, SQL selected and a lookup column
        /// chosen; otherwise the radio is forced back to file name mode and the upload item is
        /// disabled.
        /// </summary>
        private void RefreshUploadAvailable()
        {
            bool enabled = (ImageFileCreate && !grpODBC.Enabled && StrNoLookup != lstRecordName.Text);
            if (!enabled && radUploadImage.SelectedIndex != 0)
            {
                radUploadImage.SelectedIndex = 0;
            }
            radUploadImage.Properties.Items[1].Enabled = enabled;
        }

        /// <summary>
        /// File name mode enables the file name, Access link, document name and export folder
        /// controls; upload mode enables only the image column choice.
        /// </summary>
        private void RefreshUpload()
        {
            grpImageFileName.Enabled = grpAccessLink.Enabled = (0 == radUploadImage.SelectedIndex);

            grpDocumentName.Enabled = grpImageFileName.Enabled;
            grpExportFolder.Enabled = grpImageFileName.Enabled;

            grpImageData.Enabled = !grpImageFileName.Enabled;
        }

        /// <summary>
        /// The multi-line column, index field and line number controls follow the checkbox, and the
        /// grid then hides or shows those columns.
        /// </summary>
        private void chkMultiCreate_CheckedChanged(object sender, EventArgs e)
        {
            lstMultiDb.Enabled = lstMultiField.Enabled = lblLineNumber.Enabled = lstLineNumber.Enabled = chkMultiCreate.Checked;
            UpdateIndexFieldMapping();
        }

        private void btnAccessLink_Click(object sender, EventArgs e)
        {
            // The dialog gets the preview path (export folder joined with the sample name) and the
            // extension with its dot, or an empty string when no file type is selected.
            using (AccessLinkSetupDialog dialog = new AccessLinkSetupDialog(m_IndexFieldNames, m_SetupStart, ExportFolder,
                Path.Combine(ExportFolder, txtSampleDocumentName.Text), (null == lstFileType.SelectedItem) ? string.Empty : "." +
                    (chkLower.Checked ? ((FileType)lstFileType.SelectedItem).DefaultExtension.ToLower() : ((FileType)lstFileType.SelectedItem).DefaultExtension)))
            {
                dialog.AccessName = AccessName;
                dialog.AccessCustomName = AccessCustomName;
                // The naming choices are copied back only when the Access link dialog returns OK.
                if (DialogResult.OK == dialog.ShowDialog())
                {
                    AccessName = dialog.AccessName;
                    AccessCustomName = dialog.AccessCustomName;
                }
            }
        }

        /// <summary>
        /// The Setup button is usable only while the Access link option is checked.
        /// </summary>
        private void chkAccessLink_CheckedChanged(object sender, EventArgs e)
        {
            btnAccessLink.Enabled = (chkAccessLink.Checked);
        }

        /// <summary>
        /// Rebuilds the grid first, then removes the new multi-line column from the line number
        /// choices.
        /// </summary>
        private void lstMultiDb_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateIndexFieldMapping();
            LineNumberIsNotMultiDb();
        }

        /// <summary>
        /// Keeps the line number list free of the current multi-line column and of StrNoLookup,
        /// with a blank first entry.
        /// </summary>
        private void LineNumberIsNotMultiDb()
        {
            // A line number equal to the new multi-line column is deselected before the list is
            // rebuilt.
            if (MultiLineNumber == lstMultiDb.Text)
            {
                lstLineNumber.SelectedIndex = -1;
            }
            lstLineNumber.Properties.Items.Clear();
            lstLineNumber.Properties.Items.Add(new Field(string.Empty, string.Empty));
            lstLineNumber.Properties.Items.AddRange(lstRecordName.Properties.Items);
            if (lstLineNumber.Properties.Items.Contains(StrNoLookup))
            {
                lstLineNumber.Properties.Items.Remove(StrNoLookup);
            }
            foreach (Field field in lstLineNumber.Properties.Items)
            {
                if (field.Name == lstMultiDb.Text)
                {
                    lstLineNumber.Properties.Items.Remove(field);
                    break;
                }
            }
        }

        /// <summary>
        /// The line number column is hidden from the grid, so a change rebuilds it.
        /// </summary>
        private void lstLineNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateIndexFieldMapping();
        }
        #endregion Data


        #region Image File
        /// <summary>
        /// Same browse logic as the export folder, applied to the backup folder box.
        /// </summary>
        private void btnImageBackup_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (Directory.Exists(BackupFolder))
                {
                    dialog.SelectedPath = BackupFolder;
                }

                if (DialogResult.OK == dialog.ShowDialog())
                {
                    lstImageBackup.Text = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Setup is available only for a selected, customizable file type.
        /// </summary>
        private void lstFileType_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnFileType.Enabled = (lstFileType.SelectedItem != null && ((FileType)lstFileType.SelectedItem).IsCustomizable);
        }

        /// <summary>
        /// Turning image file creation off forces file name mode and disables both image panels;
        /// upload availability is then rechecked.
        /// </summary>
        private void chkImageFile_CheckedChanged(object sender, EventArgs e)
        {
            if (!chkImageFile.Checked)
            {
                radUploadImage.SelectedIndex = 0;
            }
            panelImage.Enabled = panelImageFile.Enabled = chkImageFile.Checked;
            RefreshUploadAvailable();
        }
        #endregion Image File


        #region Settings
        /// <summary>
        /// Shows the settings popup below the button.
        /// </summary>
        private void btnSettings_Click(object sender, EventArgs e)
        {
            Point point = btnSettings.Location;
            point.Offset(0, btnSettings.Height);
            popupMenuSettings.ShowPopup(PointToScreen(point));
        }

        /// <summary>
        /// Paste is offered only when the clipboard yields a settings object.
        /// </summary>
        private void popupMenuSettings_BeforePopup(object sender, CancelEventArgs e)
        {
            mnuPaste.Enabled = null != Utilities.FromClipboard(new DbSettings());
        }

        /// <summary>
        /// Copies the current controls and the selected file type's serialized converter settings
        /// to the clipboard as one object.
        /// </summary>
        private void mnuCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            DbSettings settings = new DbSettings();
            Save(settings.BaseSettings);
            using (MemoryStream ms = new MemoryStream())
            {
                ((FileType)lstFileType.SelectedItem).SerializeSettings(ms);
                settings.ImageConverterSettings = ms.ToArray();
            }
            Utilities.ToClipboard(settings);
        }

        private void mnuPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            DbSettings settings = (DbSettings)Utilities.FromClipboard(new DbSettings());
            if (settings != null)
            {
                // Takes the pasted connection flag, then closes and drops the connector so
                // handlers run by Display see no connection.
                m_Connected = settings.BaseSettings.Connected;
                Disconnect();
                m_Db = null;

                Display(settings.BaseSettings);

                // Display has selected the pasted file type, so its converter settings are
                // restored onto that type.
                using (MemoryStream ms = new MemoryStream(settings.ImageConverterSettings))
                {
                    ((FileType)lstFileType.SelectedItem).DeserializeSettings(ms);
                }

                // The timer refreshes the DSN list and reconnects if the pasted settings were
                // connected, restoring tables and columns.
                timerLoadConnect.Start();
            }
        }
        #endregion Settings
        #endregion
    }
}
