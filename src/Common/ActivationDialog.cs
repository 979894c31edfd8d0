/*
 * Shows the host's serial number and takes an activation code. Activate passes the trimmed code to
 * the shared ExportConnectorSettings instance and shows the server's answer. The dialog closes
 * with OK only when the code is accepted. CreateInstance must have run before Activate is pressed,
 * because the handler reads ExportConnectorSettings.Instance.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Kofax.Eclipse.Base;

namespace GALRANIA.Common
{
	///<summary>
	/// Asks the licence server to accept an activation code for the export connector.
	///</summary>
	public class ActivationDialog : DevExpress.XtraEditors.XtraForm
	{
		#region Controls
		private LabelControl lblSerialNumber;
		private LabelControl txtSerialNumber;
		private LabelControl lblActivationCode;
		private TextEdit txtActivationCode;
		private SimpleButton btnActivate;
		private SimpleButton btnCancel;
		#endregion Controls

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.lblSerialNumber = new DevExpress.XtraEditors.LabelControl();
			this.txtSerialNumber = new DevExpress.XtraEditors.LabelControl();
			this.lblActivationCode = new DevExpress.XtraEditors.LabelControl();
			this.txtActivationCode = new DevExpress.XtraEditors.TextEdit();
			this.btnActivate = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// lblSerialNumber
			// 
			this.lblSerialNumber.Location = new System.Drawing.Point(9, 12);
			this.lblSerialNumber.Name = "lblSerialNumber";
			this.lblSerialNumber.Size = new System.Drawing.Size(140, 13);
			this.lblSerialNumber.TabIndex = 0;
			this.lblSerialNumber.Text = "Kofax Express serial number:";
			// 
			// txtSerialNumber
			// 
			this.txtSerialNumber.Location = new System.Drawing.Point(160, 12);
			this.txtSerialNumber.Name = "txtSerialNumber";
			this.txtSerialNumber.Size = new System.Drawing.Size(250, 13);
			this.txtSerialNumber.TabIndex = 1;
			this.txtSerialNumber.UseMnemonic = false;
			// 
			// lblActivationCode
			// 
			this.lblActivationCode.Location = new System.Drawing.Point(9, 38);
			this.lblActivationCode.Name = "lblActivationCode";
			this.lblActivationCode.Size = new System.Drawing.Size(80, 13);
			this.lblActivationCode.TabIndex = 2;
			this.lblActivationCode.Text = "Activation &code:";
			// 
			// txtActivationCode
			// 
			this.txtActivationCode.Location = new System.Drawing.Point(160, 35);
			this.txtActivationCode.Name = "txtActivationCode";
			this.txtActivationCode.Size = new System.Drawing.Size(250, 20);
			this.txtActivationCode.TabIndex = 3;
			// 
			// btnActivate
			// 
			this.btnActivate.Location = new System.Drawing.Point(234, 66);
			this.btnActivate.Name = "btnActivate";
			this.btnActivate.Size = new System.Drawing.Size(85, 23);
			this.btnActivate.TabIndex = 4;
			this.btnActivate.Text = "&Activate";
			this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(325, 66);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(85, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Close";
			// 
			// ActivationDialog
			// 
			this.AcceptButton = this.btnActivate;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(419, 97);
			this.Controls.Add(this.lblSerialNumber);
			this.Controls.Add(this.txtSerialNumber);
			this.Controls.Add(this.lblActivationCode);
			this.Controls.Add(this.txtActivationCode);
			this.Controls.Add(this.btnActivate);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ActivationDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export Connector Activation";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion InitializeComponent

		public ActivationDialog(IApplication licenseData)
		{
			InitializeComponent();
			txtSerialNumber.Text = licenseData.SerialNumber;
		}

		public string ActivationCode
		{
			get { return txtActivationCode.Text.Trim(); }
			set { txtActivationCode.Text = value; }
		}

		private void btnActivate_Click(object sender, EventArgs e)
		{
			string answer;
			bool accepted = ExportConnectorSettings.Instance.Activate(ActivationCode, out answer);
			XtraMessageBox.Show(answer, this.Text);
			// A refused code leaves the dialog open so the user can correct it; Close returns
			// Cancel.
			if (accepted)
			{
				DialogResult = DialogResult.OK;
			}
		}
	}
}
