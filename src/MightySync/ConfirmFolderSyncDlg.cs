/*
 * Offers one choice between syncing a folder with all its subfolders or on its own. rbAllFolders
 * and rbFolderOnly are public, so the choice can be read after the dialog closes with OK.
 */
using System;
using System.Windows.Forms;

using MightySync.Properties;

namespace MightySync
{
	/// <summary>
	/// Asks whether a folder is synced with all its subfolders or on its own. "Remember my
	/// choice" keeps the answer in the settings, and the question is not asked again.
	/// </summary>
	public class ConfirmFolderSyncDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.RadioButton rbAllFolders;
		public System.Windows.Forms.RadioButton rbFolderOnly;
		private System.Windows.Forms.CheckBox cbRemember;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;

		public ConfirmFolderSyncDlg()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Runs before the form closes with DialogResult.OK, and Cancel saves nothing. All three
		/// settings are written only when Remember is checked, and the two flags copy the radio
		/// buttons, so at most one is true.
		/// </summary>
		private void btOK_Click(object sender, EventArgs e)
		{
			if (cbRemember.Checked)
			{
				Settings.Default.RememberFolderSyncOption = true;
				Settings.Default.SyncAllSubFolders = rbAllFolders.Checked;
				Settings.Default.SyncFolderOnly = rbFolderOnly.Checked;
				Settings.Default.Save();
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.rbAllFolders = new System.Windows.Forms.RadioButton();
			this.rbFolderOnly = new System.Windows.Forms.RadioButton();
			this.cbRemember = new System.Windows.Forms.CheckBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(220, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "How would you like this folder to be synced?";
			// 
			// rbAllFolders
			// 
			this.rbAllFolders.AutoSize = true;
			this.rbAllFolders.Checked = true;
			this.rbAllFolders.Location = new System.Drawing.Point(24, 38);
			this.rbAllFolders.Name = "rbAllFolders";
			this.rbAllFolders.Size = new System.Drawing.Size(180, 17);
			this.rbAllFolders.TabIndex = 1;
			this.rbAllFolders.TabStop = true;
			this.rbAllFolders.Text = "All files and subfolders";
			// 
			// rbFolderOnly
			// 
			this.rbFolderOnly.AutoSize = true;
			this.rbFolderOnly.Location = new System.Drawing.Point(24, 61);
			this.rbFolderOnly.Name = "rbFolderOnly";
			this.rbFolderOnly.Size = new System.Drawing.Size(180, 17);
			this.rbFolderOnly.TabIndex = 2;
			this.rbFolderOnly.Text = "Only the files in this folder";
			// 
			// cbRemember
			// 
			this.cbRemember.AutoSize = true;
			this.cbRemember.Location = new System.Drawing.Point(15, 92);
			this.cbRemember.Name = "cbRemember";
			this.cbRemember.Size = new System.Drawing.Size(180, 17);
			this.cbRemember.TabIndex = 3;
			this.cbRemember.Text = "Remember my choice";
			// 
			// btOK
			// 
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(84, 122);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 4;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(165, 122);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 5;
			this.btCancel.Text = "Cancel";
			// 
			// ConfirmFolderSyncDlg
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(252, 157);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.cbRemember);
			this.Controls.Add(this.rbFolderOnly);
			this.Controls.Add(this.rbAllFolders);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfirmFolderSyncDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Sync Folder";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
