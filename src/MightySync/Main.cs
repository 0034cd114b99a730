/*
 * The main window loads the saved sync data, shows the first sync list and tries once, at startup,
 * to connect a device. GetRapi and GetIconManager share static state with other classes. The
 * connection stays null if no device was present, and the icon manager is built on the first call
 * from anywhere. Sync checks PreventSync and the connection, runs SyncReportDlg over one list or
 * all of them, and then stamps the settings that the info panel reads.
 */
using System;
using System.Windows.Forms;
using OpenNETCF.Desktop.Communication;

using MightySync.Properties;

namespace MightySync
{
	/// <summary>
	/// The main window: the current sync list with its information panel, and the Sync and Sync
	/// All buttons. It holds the program's one device connection and icon manager.
	/// </summary>
	public class Main : System.Windows.Forms.Form
	{
		/// <summary>
		/// Only ConnectDevice sets this, and only the constructor calls ConnectDevice, so nothing
		/// here reconnects a device that was absent at startup.
		/// </summary>
		private static RAPI Rapi;
		private static IconManager Icons;

		/// <summary>
		/// Set while Manage Sync is open; no sync starts then.
		/// </summary>
		public static bool PreventSync = false;

		private SyncMaster SyncData;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton tsbSync;
		private System.Windows.Forms.ToolStripButton tsbSyncAll;
		private MightySync.SyncListControl syncListControl1;

		/// <summary>
		/// Null until a device has been connected.
		/// </summary>
		public static RAPI GetRapi()
		{
			return Rapi;
		}

		/// <summary>
		/// The first caller builds the icons and runs InitSystemIcons; every later call returns the
		/// same instance.
		/// </summary>
		public static IconManager GetIconManager()
		{
			if (Icons == null)
			{
				Icons = new IconManager();
				Icons.InitSystemIcons();
			}
			return Icons;
		}

		public Main()
		{
			InitializeComponent();

			// Expects LoadData to return at least one sync element. Element 0 is the list shown at
			// start, and it is kept in the control's Tag where Sync reads it.
			SyncData = SyncDataManager.LoadData();
			syncListControl1.Tag = SyncData.SyncElements[0];
			syncListControl1.OnSyncItemRemoved = new EventHandler(syncListControl1_OnSyncItemRemoved);

			// This runs after the form is built, so a missing device only leaves Rapi null, and
			// Sync then shows the no-device message.
			ConnectDevice();
		}

		private static void ConnectDevice()
		{
			RAPI rapi = new RAPI();
			if (rapi.DevicePresent)
			{
				rapi.Connect(false);
				Rapi = rapi;
			}
			else
				Rapi = null;
		}

		public void UpdateInfo()
		{
			syncListControl1.UpdateInfo();
		}

		private void Main_Load(object sender, EventArgs e)
		{
			UpdateInfo();
		}

		private void syncListControl1_OnSyncItemRemoved(object sender, EventArgs e)
		{
			// Only logs the desktop path of each removed item; nothing else happens here.
			foreach (SyncItem item in ((SyncItemRemoveArgs)e).ToBeRemoved)
			{
				DebugLogger.Log.Write(string.Format("{0} removed from the sync list", item.LocationOnDesktop), DebugLog.LogMessageType.Log_Default);
			}
		}

		private void tsbSync_Click(object sender, EventArgs e)
		{
			Sync(false);
		}

		private void tsbSyncAll_Click(object sender, EventArgs e)
		{
			Sync(true);
		}

		/// <summary>
		/// Syncs the current list, or every list, then records the sync for the info panel.
		/// </summary>
		private void Sync(bool bAll)
		{
			if (PreventSync)
				return;

			// Checked on every sync, because a device present at startup may have been unplugged
			// since.
			if (GetRapi() == null || !GetRapi().DevicePresent)
			{
				MessageBox.Show(Resources.NoDeviceConnected, Resources.Disconnected, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			// Tag holds the list the control currently shows. It is passed even when bAll is true.
			SyncElement element = (SyncElement)syncListControl1.Tag;
			new SyncReportDlg(SyncData).Sync(bAll, element);

			// These are written after every run of the sync dialog, without checking its outcome.
			// LastSyncList is "All" or the list's name, and UpdateInfo shows it.
			Settings.Default.HasSynced = true;
			Settings.Default.LastSync = DateTime.Now;
			Settings.Default.LastSyncList = bAll ? "All" : element.SyncElementName;
			Settings.Default.Save();

			UpdateInfo();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tsbSync = new System.Windows.Forms.ToolStripButton();
			this.tsbSyncAll = new System.Windows.Forms.ToolStripButton();
			this.syncListControl1 = new MightySync.SyncListControl();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsbSync,
			this.tsbSyncAll});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(380, 25);
			this.toolStrip1.TabIndex = 0;
			// 
			// tsbSync
			// 
			this.tsbSync.Image = global::MightySync.Properties.Resources.SychronizeListHS;
			this.tsbSync.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbSync.Name = "tsbSync";
			this.tsbSync.Size = new System.Drawing.Size(52, 22);
			this.tsbSync.Text = "Sync";
			this.tsbSync.ToolTipText = "Sync the files of this list";
			this.tsbSync.Click += new System.EventHandler(this.tsbSync_Click);
			// 
			// tsbSyncAll
			// 
			this.tsbSyncAll.Image = global::MightySync.Properties.Resources.update2_00;
			this.tsbSyncAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbSyncAll.Name = "tsbSyncAll";
			this.tsbSyncAll.Size = new System.Drawing.Size(66, 22);
			this.tsbSyncAll.Text = "Sync All";
			this.tsbSyncAll.ToolTipText = "Sync the files of every list";
			this.tsbSyncAll.Click += new System.EventHandler(this.tsbSyncAll_Click);
			// 
			// syncListControl1
			// 
			this.syncListControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.syncListControl1.Location = new System.Drawing.Point(0, 25);
			this.syncListControl1.Name = "syncListControl1";
			this.syncListControl1.Size = new System.Drawing.Size(380, 445);
			this.syncListControl1.TabIndex = 1;
			// 
			// Main
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(380, 470);
			this.Controls.Add(this.syncListControl1);
			this.Controls.Add(this.toolStrip1);
			this.Icon = global::MightySync.Properties.Resources.MightySync3;
			this.Name = "Main";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MightySync";
			this.Load += new System.EventHandler(this.Main_Load);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
