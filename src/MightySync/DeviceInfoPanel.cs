/*
 * Shows details of the connected handheld device, the last sync and a trial notice. The device
 * name and owner are read from the device registry over RAPI, and the last-sync summary comes from
 * application settings. The constructor and Load handler only set last-sync visibility from the
 * HasSynced setting. UpdateInfo does the full refresh, and nothing in this control calls it, so
 * the host must call it whenever connection state or settings change. With no device present, the
 * device labels are hidden and a faded watermark is drawn instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using OpenNETCF.Desktop.Communication;
using System.Diagnostics;

using MightySync.Properties;
namespace MightySync
{
	public class DeviceInfoPanel : System.Windows.Forms.UserControl
	{

		#region Component designer generated code

		private System.ComponentModel.IContainer components;

		private Label lbDeviceName;
		private Label lbOwnerTitle;
		private Label lbOwner;
		private Label lbLastSyncTitle;
		private Label lbLastSync;
		private LinkLabel lbTrial;
		private Label lbFreeSpaceTitle;
		private Label lbFreeSpace;


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lbDeviceName = new System.Windows.Forms.Label();
            this.lbOwnerTitle = new System.Windows.Forms.Label();
            this.lbOwner = new System.Windows.Forms.Label();
            this.lbLastSyncTitle = new System.Windows.Forms.Label();
            this.lbLastSync = new System.Windows.Forms.Label();
            this.lbTrial = new System.Windows.Forms.LinkLabel();
            this.lbFreeSpaceTitle = new System.Windows.Forms.Label();
            this.lbFreeSpace = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbDeviceName
            // 
            this.lbDeviceName.AutoSize = true;
            this.lbDeviceName.BackColor = System.Drawing.Color.Transparent;
            this.lbDeviceName.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDeviceName.ForeColor = System.Drawing.Color.LightSlateGray;
            this.lbDeviceName.Location = new System.Drawing.Point(4, 4);
            this.lbDeviceName.Name = "lbDeviceName";
            this.lbDeviceName.Size = new System.Drawing.Size(134, 23);
            this.lbDeviceName.TabIndex = 1;
            this.lbDeviceName.Text = "Device Name";
            this.lbDeviceName.Click += new System.EventHandler(this.lbDeviceName_Click);
            // 
            // lbOwnerTitle
            // 
            this.lbOwnerTitle.AutoSize = true;
            this.lbOwnerTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbOwnerTitle.Font = new System.Drawing.Font("Tahoma", 9.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbOwnerTitle.Location = new System.Drawing.Point(4, 91);
            this.lbOwnerTitle.Name = "lbOwnerTitle";
            this.lbOwnerTitle.Size = new System.Drawing.Size(55, 16);
            this.lbOwnerTitle.TabIndex = 2;
            this.lbOwnerTitle.Text = "Owner:";
            this.lbOwnerTitle.Click += new System.EventHandler(this.lbOwnerTitle_Click);
            // 
            // lbOwner
            // 
            this.lbOwner.AutoSize = true;
            this.lbOwner.BackColor = System.Drawing.Color.Transparent;
            this.lbOwner.Font = new System.Drawing.Font("Tahoma", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbOwner.Location = new System.Drawing.Point(90, 91);
            this.lbOwner.Name = "lbOwner";
            this.lbOwner.Size = new System.Drawing.Size(46, 16);
            this.lbOwner.TabIndex = 3;
            this.lbOwner.Text = "Owner";
            this.lbOwner.Click += new System.EventHandler(this.lbOwner_Click);
            // 
            // lbLastSyncTitle
            // 
            this.lbLastSyncTitle.AutoSize = true;
            this.lbLastSyncTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbLastSyncTitle.Font = new System.Drawing.Font("Tahoma", 9.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbLastSyncTitle.Location = new System.Drawing.Point(4, 40);
            this.lbLastSyncTitle.Name = "lbLastSyncTitle";
            this.lbLastSyncTitle.Size = new System.Drawing.Size(76, 16);
            this.lbLastSyncTitle.TabIndex = 4;
            this.lbLastSyncTitle.Text = "Last Sync:";
            this.lbLastSyncTitle.Click += new System.EventHandler(this.label1_Click);
            // 
            // lbLastSync
            // 
            this.lbLastSync.AutoSize = true;
            this.lbLastSync.BackColor = System.Drawing.Color.Transparent;
            this.lbLastSync.Font = new System.Drawing.Font("Tahoma", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbLastSync.Location = new System.Drawing.Point(90, 40);
            this.lbLastSync.Name = "lbLastSync";
            this.lbLastSync.Size = new System.Drawing.Size(92, 48);
            this.lbLastSync.TabIndex = 5;
            this.lbLastSync.Text = "All\r\nLast Sync Data\r\n1 Day Ago\r\n";
            // 
            // lbTrial
            // 
            this.lbTrial.BackColor = System.Drawing.Color.Transparent;
            this.lbTrial.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbTrial.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lbTrial.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTrial.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.lbTrial.Location = new System.Drawing.Point(0, 127);
            this.lbTrial.Name = "lbTrial";
            this.lbTrial.Size = new System.Drawing.Size(298, 24);
            this.lbTrial.TabIndex = 7;
            this.lbTrial.TabStop = true;
            this.lbTrial.Text = "Trial Version # Days Left";
            this.lbTrial.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lbTrial.Visible = false;
            this.lbTrial.VisitedLinkColor = System.Drawing.Color.Teal;
            this.lbTrial.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lbTrial_LinkClicked);
            // 
            // lbFreeSpaceTitle
            // 
            this.lbFreeSpaceTitle.AutoSize = true;
            this.lbFreeSpaceTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbFreeSpaceTitle.Font = new System.Drawing.Font("Tahoma", 9.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbFreeSpaceTitle.Location = new System.Drawing.Point(5, 111);
            this.lbFreeSpaceTitle.Name = "lbFreeSpaceTitle";
            this.lbFreeSpaceTitle.Size = new System.Drawing.Size(115, 16);
            this.lbFreeSpaceTitle.TabIndex = 8;
            this.lbFreeSpaceTitle.Text = "Available Space:";
            // 
            // lbFreeSpace
            // 
            this.lbFreeSpace.AutoSize = true;
            this.lbFreeSpace.BackColor = System.Drawing.Color.Transparent;
            this.lbFreeSpace.Font = new System.Drawing.Font("Tahoma", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbFreeSpace.Location = new System.Drawing.Point(120, 111);
            this.lbFreeSpace.Name = "lbFreeSpace";
            this.lbFreeSpace.Size = new System.Drawing.Size(43, 16);
            this.lbFreeSpace.TabIndex = 9;
            this.lbFreeSpace.Text = "Space";
            // 
            // DeviceInfoPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::MightySync.Properties.Resources.watermark_faded;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Controls.Add(this.lbFreeSpace);
            this.Controls.Add(this.lbFreeSpaceTitle);
            this.Controls.Add(this.lbTrial);
            this.Controls.Add(this.lbLastSync);
            this.Controls.Add(this.lbLastSyncTitle);
            this.Controls.Add(this.lbOwner);
            this.Controls.Add(this.lbOwnerTitle);
            this.Controls.Add(this.lbDeviceName);
            this.Name = "DeviceInfoPanel";
            this.Size = new System.Drawing.Size(298, 151);
            this.Load += new System.EventHandler(this.DeviceInfoPanel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public DeviceInfoPanel()
		{
			InitializeComponent();

			this.lbFreeSpace.Visible = false;
			this.lbFreeSpaceTitle.Visible = false;

			if (Settings.Default.HasSynced)
			{
				lbLastSync.Visible = true;
			}
			else
			{
				lbLastSync.Visible = false;
			}

		}

		public void UpdateInfo()
		{
			// attempt to connect
			RAPI rapi = Main.GetRapi();

			// A null RAPI from Main.GetRapi and an attached RAPI with no device both take the
			// disconnected branch.
			if (rapi != null && rapi.DevicePresent)
			{
				BackgroundImage = MightySync.Properties.Resources.watermark;

				// The device name is the Name value under HKLM\Ident. If the key is missing, the
				// label keeps whatever text it held before.
				CERegistryKey keyIdent = CERegistry.LocalMachine.OpenSubKey("Ident");

				if (keyIdent != null)
				{
					string DeviceName;
					DeviceName = (string)keyIdent.GetValue("Name");
					this.lbDeviceName.Text = DeviceName;
					keyIdent.Close();
				}

				keyIdent = CERegistry.CurrentUser.OpenSubKey("ControlPanel");

				if (keyIdent != null)
				{
					// The owner is the Name value under HKCU\ControlPanel\Owner. The inner key is
					// closed before its parent.
					CERegistryKey keyOwner = keyIdent.OpenSubKey("Owner");

					if (keyOwner != null)
					{
						string Owner;

						Owner = (string)keyOwner.GetValue("Name");

						this.lbOwner.Text = Owner;
						keyOwner.Close();
					}
					keyIdent.Close();

				}

				// These labels are shown even when a registry read found nothing, so they can
				// display stale or designer text.
				lbDeviceName.Visible = true;
				lbOwner.Visible = true;
				lbOwnerTitle.Visible = true;
				lbFreeSpace.Visible = false;
				lbFreeSpaceTitle.Visible = false;

			}
			else
			{
				BackgroundImage = MightySync.Properties.Resources.watermark_faded;

				lbDeviceName.Visible = false;
				lbOwner.Visible = false;
				lbOwnerTitle.Visible = false;
				lbFreeSpace.Visible = false;
				lbFreeSpaceTitle.Visible = false;

			}

			if (Settings.Default.HasSynced)
			{
				lbLastSync.Visible = true;
			}
			else
			{
				lbLastSync.Visible = false;
			}

			DateTime d = Settings.Default.LastSync;

			// Builds three lines: the LastSyncList setting, LastSync in the full date/time pattern
			// "F", and the relative form from Utils.FormatFriendlyDate.
			this.lbLastSync.Text = String.Format("{0}\r\n{1}\r\n{2}",
				Settings.Default.LastSyncList, d.ToString("F"), Utils.FormatFriendlyDate(d));
			
			// A DaysLeft of 65261 hides the trial link, and every other value shows it. Values 1
			// to 7 show the count, for example 3 gives "Trial Version 3 Days Left". Anything else,
			// including 0, negatives or 30, shows the last-day text.
			if (Registration.DaysLeft != 65261)
			{
				this.lbTrial.Visible = true;

				if (Registration.DaysLeft > 0 && Registration.DaysLeft <= 7)
                    lbTrial.Text = string.Format("Trial Version {0} Days Left", Registration.DaysLeft);
				else
					lbTrial.Text = string.Format("Trial Version - Last Day, Buy Me Now!", Registration.DaysLeft);
			}
			else
				lbTrial.Visible = false;

        }

		private void lbOwner_Click(object sender, EventArgs e)
		{

		}

		private void lbOwnerTitle_Click(object sender, EventArgs e)
		{

		}

		private void label1_Click(object sender, EventArgs e)
		{

		}

		private void lbDeviceName_Click(object sender, EventArgs e)
		{

		}

		private void DeviceInfoPanel_Load(object sender, EventArgs e)
		{
			if (!Settings.Default.HasSynced)
			{
				lbLastSync.Visible = false;
			}
			else
			{
				lbLastSync.Visible = true;
			}

		}

		/// <summary>
		/// Opens a fixed web address through the shell, which hands it to the default browser.
		/// </summary>
		private void lbTrial_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(@"http://vendor.example/ms3/mightysync_3.htm");
		}
	}
}
