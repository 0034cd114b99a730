/*
 * Shows a fixed-size modal dialog for a file that was changed both on the desktop and on the
 * device. Callers fill the public labels with the device name, the file names and details for each
 * side before showing it. Afterwards they read which public radio button is checked. Accept closes
 * with DialogResult.OK and Skip (or Escape) with Cancel. The close box is hidden, so those two
 * buttons are the only way out, and the desktop copy starts preselected.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MightySync
{
	/// <summary>
	/// Summary description for ConflictResolveDlg.
	/// </summary>
	public class ConflictResolveDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		/// <summary>
		/// Public so the caller can read Checked after ShowDialog returns OK; the two radio buttons
		/// share the form as their parent, so exactly one stays checked.
		/// </summary>
		public System.Windows.Forms.RadioButton rbDeviceFile;
		public System.Windows.Forms.RadioButton rbDesktopFile;
		public System.Windows.Forms.Label lbDeviceName;
		public System.Windows.Forms.Label lbDeviceFileInfo;
		public System.Windows.Forms.Label lbDeviceFilename;
		public System.Windows.Forms.Label lbDesktopFileInfo;
		public System.Windows.Forms.Label lbDesktopFilename;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ConflictResolveDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConflictResolveDlg));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lbDeviceName = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.lbDeviceFileInfo = new System.Windows.Forms.Label();
			this.lbDeviceFilename = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this.lbDesktopFileInfo = new System.Windows.Forms.Label();
			this.lbDesktopFilename = new System.Windows.Forms.Label();
			this.rbDeviceFile = new System.Windows.Forms.RadioButton();
			this.rbDesktopFile = new System.Windows.Forms.RadioButton();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(19, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(328, 26);
			this.label1.TabIndex = 0;
			this.label1.Text = "The following file could not be sync\'ed because it has been modified\r\non the deskt" +
				"op and in the device.";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(11, 279);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(343, 26);
			this.label2.TabIndex = 1;
			this.label2.Text = "Please select the file to keep or press \'Skip\' to continue without syncing\r\nthe file.\r\n";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.LightSlateGray;
			this.panel1.Controls.Add(this.lbDeviceName);
			this.panel1.Location = new System.Drawing.Point(28, 63);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(311, 24);
			this.panel1.TabIndex = 2;
			// 
			// lbDeviceName
			// 
			this.lbDeviceName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbDeviceName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbDeviceName.ForeColor = System.Drawing.Color.White;
			this.lbDeviceName.Location = new System.Drawing.Point(0, 0);
			this.lbDeviceName.Name = "lbDeviceName";
			this.lbDeviceName.Size = new System.Drawing.Size(311, 24);
			this.lbDeviceName.TabIndex = 0;
			this.lbDeviceName.Text = "device";
			this.lbDeviceName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.panel2.Controls.Add(this.label4);
			this.panel2.Location = new System.Drawing.Point(28, 167);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(311, 24);
			this.panel2.TabIndex = 3;
			// 
			// label4
			// 
			this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.ForeColor = System.Drawing.Color.White;
			this.label4.Location = new System.Drawing.Point(0, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(311, 24);
			this.label4.TabIndex = 0;
			this.label4.Text = "Desktop";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.Color.White;
			this.panel3.Controls.Add(this.lbDeviceFileInfo);
			this.panel3.Controls.Add(this.lbDeviceFilename);
			this.panel3.Location = new System.Drawing.Point(28, 87);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(311, 54);
			this.panel3.TabIndex = 4;
			// 
			// lbDeviceFileInfo
			// 
			this.lbDeviceFileInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbDeviceFileInfo.Location = new System.Drawing.Point(0, 26);
			this.lbDeviceFileInfo.Name = "lbDeviceFileInfo";
			this.lbDeviceFileInfo.Size = new System.Drawing.Size(311, 28);
			this.lbDeviceFileInfo.TabIndex = 1;
			this.lbDeviceFileInfo.Text = "file information";
			// 
			// lbDeviceFilename
			// 
			this.lbDeviceFilename.Dock = System.Windows.Forms.DockStyle.Top;
			this.lbDeviceFilename.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbDeviceFilename.Location = new System.Drawing.Point(0, 0);
			this.lbDeviceFilename.Name = "lbDeviceFilename";
			this.lbDeviceFilename.Size = new System.Drawing.Size(311, 26);
			this.lbDeviceFilename.TabIndex = 0;
			this.lbDeviceFilename.Text = "filename";
			this.lbDeviceFilename.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel4
			// 
			this.panel4.BackColor = System.Drawing.Color.White;
			this.panel4.Controls.Add(this.lbDesktopFileInfo);
			this.panel4.Controls.Add(this.lbDesktopFilename);
			this.panel4.Location = new System.Drawing.Point(28, 190);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(311, 54);
			this.panel4.TabIndex = 5;
			// 
			// lbDesktopFileInfo
			// 
			this.lbDesktopFileInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbDesktopFileInfo.Location = new System.Drawing.Point(0, 23);
			this.lbDesktopFileInfo.Name = "lbDesktopFileInfo";
			this.lbDesktopFileInfo.Size = new System.Drawing.Size(311, 31);
			this.lbDesktopFileInfo.TabIndex = 1;
			this.lbDesktopFileInfo.Text = "file information";
			// 
			// lbDesktopFilename
			// 
			this.lbDesktopFilename.Dock = System.Windows.Forms.DockStyle.Top;
			this.lbDesktopFilename.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbDesktopFilename.Location = new System.Drawing.Point(0, 0);
			this.lbDesktopFilename.Name = "lbDesktopFilename";
			this.lbDesktopFilename.Size = new System.Drawing.Size(311, 23);
			this.lbDesktopFilename.TabIndex = 0;
			this.lbDesktopFilename.Text = "filename";
			this.lbDesktopFilename.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// rbDeviceFile
			// 
			this.rbDeviceFile.AutoSize = true;
			this.rbDeviceFile.BackColor = System.Drawing.Color.LightSlateGray;
			this.rbDeviceFile.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightSlateGray;
			this.rbDeviceFile.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbDeviceFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rbDeviceFile.ForeColor = System.Drawing.Color.Black;
			this.rbDeviceFile.Location = new System.Drawing.Point(248, 141);
			this.rbDeviceFile.Name = "rbDeviceFile";
			this.rbDeviceFile.Size = new System.Drawing.Size(91, 17);
			this.rbDeviceFile.TabIndex = 6;
			this.rbDeviceFile.Text = "Use this file";
			this.rbDeviceFile.UseVisualStyleBackColor = true;
			// 
			// rbDesktopFile
			// 
			this.rbDesktopFile.AutoSize = true;
			this.rbDesktopFile.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.rbDesktopFile.Checked = true;
			this.rbDesktopFile.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkSeaGreen;
			this.rbDesktopFile.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbDesktopFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rbDesktopFile.ForeColor = System.Drawing.Color.Black;
			this.rbDesktopFile.Location = new System.Drawing.Point(248, 244);
			this.rbDesktopFile.Name = "rbDesktopFile";
			this.rbDesktopFile.Size = new System.Drawing.Size(91, 17);
			this.rbDesktopFile.TabIndex = 7;
			this.rbDesktopFile.TabStop = true;
			this.rbDesktopFile.Text = "Use this file";
			this.rbDesktopFile.UseVisualStyleBackColor = false;
			// 
			// button1
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button1.Location = new System.Drawing.Point(105, 314);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 8;
			this.button1.Text = "Accept";
			this.button1.UseVisualStyleBackColor = true;
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(186, 314);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(75, 23);
			this.button2.TabIndex = 9;
			this.button2.Text = "Skip";
			this.button2.UseVisualStyleBackColor = true;
			// 
			// ConflictResolveDlg
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.button2;
			this.ClientSize = new System.Drawing.Size(366, 348);
			this.ControlBox = false;
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.rbDesktopFile);
			this.Controls.Add(this.rbDeviceFile);
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ConflictResolveDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Resolve Conflict";
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
