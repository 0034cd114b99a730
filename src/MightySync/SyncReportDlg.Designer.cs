namespace MightySync
{
    partial class SyncReportDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelGather = new System.Windows.Forms.Panel();
            this.lvSyncList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbWaitMessage = new System.Windows.Forms.Label();
            this.panelSync = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.pbTotalProgress = new System.Windows.Forms.ProgressBar();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lbDeviceFile = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.pbFileProgress = new System.Windows.Forms.ProgressBar();
            this.panel4 = new System.Windows.Forms.Panel();
            this.lbDesktopFile = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.btStop = new System.Windows.Forms.Button();
            this.panelGather.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelSync.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelGather
            // 
            this.panelGather.Controls.Add(this.lvSyncList);
            this.panelGather.Controls.Add(this.panel1);
            this.panelGather.Location = new System.Drawing.Point(0, 0);
            this.panelGather.Name = "panelGather";
            this.panelGather.Size = new System.Drawing.Size(414, 189);
            this.panelGather.TabIndex = 0;
            // 
            // lvSyncList
            // 
            this.lvSyncList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvSyncList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvSyncList.Location = new System.Drawing.Point(0, 90);
            this.lvSyncList.Name = "lvSyncList";
            this.lvSyncList.Size = new System.Drawing.Size(414, 99);
            this.lvSyncList.TabIndex = 2;
            this.lvSyncList.UseCompatibleStateImageBehavior = false;
            this.lvSyncList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "File";
            this.columnHeader1.Width = 280;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Status";
            this.columnHeader2.Width = 120;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.lbWaitMessage);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(414, 90);
            this.panel1.TabIndex = 3;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::MightySync.Properties.Resources.SEARCH_00;
            this.pictureBox1.Location = new System.Drawing.Point(167, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(80, 50);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // lbWaitMessage
            // 
            this.lbWaitMessage.Location = new System.Drawing.Point(15, 61);
            this.lbWaitMessage.Name = "lbWaitMessage";
            this.lbWaitMessage.Size = new System.Drawing.Size(382, 26);
            this.lbWaitMessage.TabIndex = 1;
            this.lbWaitMessage.Text = "Please wait while MightySync gathers the files to sync.";
            this.lbWaitMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panelSync
            // 
            this.panelSync.Controls.Add(this.label7);
            this.panelSync.Controls.Add(this.label6);
            this.panelSync.Controls.Add(this.pbTotalProgress);
            this.panelSync.Controls.Add(this.panel3);
            this.panelSync.Controls.Add(this.pbFileProgress);
            this.panelSync.Controls.Add(this.panel4);
            this.panelSync.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSync.Location = new System.Drawing.Point(0, 0);
            this.panelSync.Name = "panelSync";
            this.panelSync.Size = new System.Drawing.Size(414, 291);
            this.panelSync.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 167);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(61, 13);
            this.label7.TabIndex = 14;
            this.label7.Text = "Copying file";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 226);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(74, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "Sync progress";
            // 
            // pbTotalProgress
            // 
            this.pbTotalProgress.ForeColor = System.Drawing.Color.SteelBlue;
            this.pbTotalProgress.Location = new System.Drawing.Point(12, 242);
            this.pbTotalProgress.Name = "pbTotalProgress";
            this.pbTotalProgress.Size = new System.Drawing.Size(388, 31);
            this.pbTotalProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pbTotalProgress.TabIndex = 12;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Controls.Add(this.lbDeviceFile);
            this.panel3.Controls.Add(this.label4);
            this.panel3.Location = new System.Drawing.Point(12, 6);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(388, 62);
            this.panel3.TabIndex = 11;
            // 
            // lbDeviceFile
            // 
            this.lbDeviceFile.AutoEllipsis = true;
            this.lbDeviceFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbDeviceFile.Location = new System.Drawing.Point(0, 21);
            this.lbDeviceFile.Name = "lbDeviceFile";
            this.lbDeviceFile.Size = new System.Drawing.Size(388, 41);
            this.lbDeviceFile.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.LightSlateGray;
            this.label4.Dock = System.Windows.Forms.DockStyle.Top;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(388, 21);
            this.label4.TabIndex = 6;
            this.label4.Text = "Device";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbFileProgress
            // 
            this.pbFileProgress.ForeColor = System.Drawing.Color.LightSlateGray;
            this.pbFileProgress.Location = new System.Drawing.Point(12, 183);
            this.pbFileProgress.Name = "pbFileProgress";
            this.pbFileProgress.Size = new System.Drawing.Size(388, 31);
            this.pbFileProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pbFileProgress.TabIndex = 9;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.White;
            this.panel4.Controls.Add(this.lbDesktopFile);
            this.panel4.Controls.Add(this.label5);
            this.panel4.Location = new System.Drawing.Point(12, 91);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(388, 56);
            this.panel4.TabIndex = 10;
            // 
            // lbDesktopFile
            // 
            this.lbDesktopFile.AutoEllipsis = true;
            this.lbDesktopFile.BackColor = System.Drawing.Color.White;
            this.lbDesktopFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbDesktopFile.Location = new System.Drawing.Point(0, 17);
            this.lbDesktopFile.Name = "lbDesktopFile";
            this.lbDesktopFile.Size = new System.Drawing.Size(388, 39);
            this.lbDesktopFile.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.label5.Dock = System.Windows.Forms.DockStyle.Top;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(388, 17);
            this.label5.TabIndex = 5;
            this.label5.Text = "Desktop";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btStop
            // 
            this.btStop.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btStop.Location = new System.Drawing.Point(170, 312);
            this.btStop.Name = "btStop";
            this.btStop.Size = new System.Drawing.Size(75, 23);
            this.btStop.TabIndex = 2;
            this.btStop.Text = "Stop";
            this.btStop.UseVisualStyleBackColor = true;
            this.btStop.Click += new System.EventHandler(this.btStop_Click);
            // 
            // SyncReportDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 344);
            this.ControlBox = false;
            this.Controls.Add(this.btStop);
            this.Controls.Add(this.panelSync);
            this.Controls.Add(this.panelGather);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SyncReportDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Sync...";
            this.panelGather.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelSync.ResumeLayout(false);
            this.panelSync.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelGather;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbWaitMessage;
        private System.Windows.Forms.Panel panelSync;
        private System.Windows.Forms.Panel panel3;
        public System.Windows.Forms.Label lbDeviceFile;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.ProgressBar pbFileProgress;
        private System.Windows.Forms.Panel panel4;
        public System.Windows.Forms.Label lbDesktopFile;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.ProgressBar pbTotalProgress;
        private System.Windows.Forms.Button btStop;
        private System.Windows.Forms.ListView lvSyncList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Panel panel1;
    }
}
