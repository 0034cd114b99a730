/*
 * Offers a three-way choice for one deleted file. The caller puts the name in lbFilename and reads
 * the public radio buttons after OK. "Do nothing" is preselected, and the window has neither a
 * control box nor a Cancel button.
 */
using System;
using System.Windows.Forms;

namespace MightySync
{
	/// <summary>
	/// Asks what to do with a file that was deleted on one side since the last sync.
	/// </summary>
	public class FileDeletePrompt : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.Label lbFilename;
		public System.Windows.Forms.RadioButton rbDelete;
		public System.Windows.Forms.RadioButton rbRestore;
		public System.Windows.Forms.RadioButton rbDoNothing;
		private System.Windows.Forms.Button btOK;

		public FileDeletePrompt()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.lbFilename = new System.Windows.Forms.Label();
			this.rbDelete = new System.Windows.Forms.RadioButton();
			this.rbRestore = new System.Windows.Forms.RadioButton();
			this.rbDoNothing = new System.Windows.Forms.RadioButton();
			this.btOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(300, 26);
			this.label1.TabIndex = 0;
			this.label1.Text = "This file was deleted on the desktop or on the device\r\nsince the last sync:";
			// 
			// lbFilename
			// 
			this.lbFilename.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbFilename.Location = new System.Drawing.Point(12, 44);
			this.lbFilename.Name = "lbFilename";
			this.lbFilename.Size = new System.Drawing.Size(300, 20);
			this.lbFilename.TabIndex = 1;
			this.lbFilename.Text = "filename";
			// 
			// rbDelete
			// 
			this.rbDelete.AutoSize = true;
			this.rbDelete.Location = new System.Drawing.Point(24, 72);
			this.rbDelete.Name = "rbDelete";
			this.rbDelete.Size = new System.Drawing.Size(200, 17);
			this.rbDelete.TabIndex = 2;
			this.rbDelete.Text = "Delete the other copy as well";
			// 
			// rbRestore
			// 
			this.rbRestore.AutoSize = true;
			this.rbRestore.Location = new System.Drawing.Point(24, 95);
			this.rbRestore.Name = "rbRestore";
			this.rbRestore.Size = new System.Drawing.Size(200, 17);
			this.rbRestore.TabIndex = 3;
			this.rbRestore.Text = "Restore the deleted copy";
			// 
			// rbDoNothing
			// 
			this.rbDoNothing.AutoSize = true;
			this.rbDoNothing.Checked = true;
			this.rbDoNothing.Location = new System.Drawing.Point(24, 118);
			this.rbDoNothing.Name = "rbDoNothing";
			this.rbDoNothing.Size = new System.Drawing.Size(200, 17);
			this.rbDoNothing.TabIndex = 4;
			this.rbDoNothing.TabStop = true;
			this.rbDoNothing.Text = "Do nothing";
			// 
			// btOK
			// 
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(125, 148);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 5;
			this.btOK.Text = "OK";
			// 
			// FileDeletePrompt
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(324, 183);
			this.ControlBox = false;
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.rbDoNothing);
			this.Controls.Add(this.rbRestore);
			this.Controls.Add(this.rbDelete);
			this.Controls.Add(this.lbFilename);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FileDeletePrompt";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "File Deleted";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
