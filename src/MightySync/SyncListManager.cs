using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace MightySync
{
    public class SyncListManager : Form
    {
        #region Member Vars

        private System.ComponentModel.IContainer components;
        private Panel panel3;
        private FileExplorer_Desktop DesktopExplorer;
        private Button btCancel;
        private Button btFinished;
        private FileExplorer_Device DeviceExplorer;
        private SplitContainer splitContainer1;
        private Panel panel1;
        private Button btSyncToPocketPC;
        private Button btBreakSync;
        private Button btSyncToDesktop;
        private Panel panel2;
        private Label lbDeviceName;
        private Panel panel4;
        private Label label2;
        private Panel panel5;
        private TextBox tbLogOutput;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem locateToolStripMenuItem;
        private Button btLocate;
        private ToolTip toolTip1;
        private Button btnHelp;

        SyncElement CurrentElement;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();

            base.Dispose(disposing);
        }


        #region InitializeComponent
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tbLogOutput = new System.Windows.Forms.TextBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.btCancel = new System.Windows.Forms.Button();
            this.btFinished = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.DesktopExplorer = new MightySync.FileExplorer_Desktop();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.locateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.DeviceExplorer = new MightySync.FileExplorer_Device();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lbDeviceName = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btLocate = new System.Windows.Forms.Button();
            this.btBreakSync = new System.Windows.Forms.Button();
            this.btSyncToDesktop = new System.Windows.Forms.Button();
            this.btSyncToPocketPC = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel3.SuspendLayout();
            this.panel5.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.tbLogOutput);
            this.panel3.Controls.Add(this.panel5);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 464);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(894, 54);
            this.panel3.TabIndex = 2;
            // 
            // tbLogOutput
            // 
            this.tbLogOutput.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbLogOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbLogOutput.Location = new System.Drawing.Point(0, 0);
            this.tbLogOutput.Multiline = true;
            this.tbLogOutput.Name = "tbLogOutput";
            this.tbLogOutput.ReadOnly = true;
            this.tbLogOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbLogOutput.Size = new System.Drawing.Size(713, 52);
            this.tbLogOutput.TabIndex = 3;
            this.tbLogOutput.Visible = false;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.btCancel);
            this.panel5.Controls.Add(this.btFinished);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(713, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(179, 52);
            this.panel5.TabIndex = 2;
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.BackColor = System.Drawing.SystemColors.Control;
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(11, 15);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 22);
            this.btCancel.TabIndex = 1;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = false;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btFinished
            // 
            this.btFinished.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btFinished.BackColor = System.Drawing.SystemColors.Control;
            this.btFinished.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btFinished.Location = new System.Drawing.Point(92, 15);
            this.btFinished.Name = "btFinished";
            this.btFinished.Size = new System.Drawing.Size(75, 22);
            this.btFinished.TabIndex = 0;
            this.btFinished.Text = "Finished";
            this.btFinished.UseVisualStyleBackColor = false;
            this.btFinished.Click += new System.EventHandler(this.btFinished_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.DeviceExplorer);
            this.splitContainer1.Panel1.Controls.Add(this.panel2);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel1MinSize = 340;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.DesktopExplorer);
            this.splitContainer1.Panel2.Controls.Add(this.panel4);
            this.splitContainer1.Size = new System.Drawing.Size(894, 464);
            this.splitContainer1.SplitterDistance = 463;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 3;
            // 
            // DesktopExplorer
            // 
            this.DesktopExplorer.ContextMenuStrip = this.contextMenuStrip1;
            this.DesktopExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DesktopExplorer.Location = new System.Drawing.Point(0, 28);
            this.DesktopExplorer.Name = "DesktopExplorer";
            this.DesktopExplorer.Size = new System.Drawing.Size(430, 436);
            this.DesktopExplorer.TabIndex = 0;
            this.toolTip1.SetToolTip(this.DesktopExplorer, "Show/Hide the folder tree.");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.locateToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(118, 26);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // locateToolStripMenuItem
            // 
            this.locateToolStripMenuItem.Image = global::MightySync.Properties.Resources.ZoomHS;
            this.locateToolStripMenuItem.Name = "locateToolStripMenuItem";
            this.locateToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.locateToolStripMenuItem.Text = "Locate";
            this.locateToolStripMenuItem.Click += new System.EventHandler(this.locateToolStripMenuItem_Click);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.panel4.Controls.Add(this.label2);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(430, 28);
            this.panel4.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(430, 28);
            this.label2.TabIndex = 1;
            this.label2.Text = "Desktop";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // DeviceExplorer
            // 
            this.DeviceExplorer.ContextMenuStrip = this.contextMenuStrip1;
            this.DeviceExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DeviceExplorer.Location = new System.Drawing.Point(0, 28);
            this.DeviceExplorer.Name = "DeviceExplorer";
            this.DeviceExplorer.Size = new System.Drawing.Size(410, 436);
            this.DeviceExplorer.TabIndex = 0;
            this.DeviceExplorer.DoubleClick += new System.EventHandler(this.DeviceExplorer_DoubleClick);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.SlateGray;
            this.panel2.Controls.Add(this.lbDeviceName);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(410, 28);
            this.panel2.TabIndex = 2;
            // 
            // lbDeviceName
            // 
            this.lbDeviceName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbDeviceName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDeviceName.ForeColor = System.Drawing.Color.White;
            this.lbDeviceName.Location = new System.Drawing.Point(0, 0);
            this.lbDeviceName.Name = "lbDeviceName";
            this.lbDeviceName.Size = new System.Drawing.Size(410, 28);
            this.lbDeviceName.TabIndex = 0;
            this.lbDeviceName.Text = "Pocket PC";
            this.lbDeviceName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.btnHelp);
            this.panel1.Controls.Add(this.btLocate);
            this.panel1.Controls.Add(this.btBreakSync);
            this.panel1.Controls.Add(this.btSyncToDesktop);
            this.panel1.Controls.Add(this.btSyncToPocketPC);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(410, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(53, 464);
            this.panel1.TabIndex = 1;
            // 
            // btnHelp
            // 
            this.btnHelp.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHelp.Image = global::MightySync.Properties.Resources.Help;
            this.btnHelp.Location = new System.Drawing.Point(1, 320);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(48, 48);
            this.btnHelp.TabIndex = 4;
            this.toolTip1.SetToolTip(this.btnHelp, "Help!");
            this.btnHelp.UseVisualStyleBackColor = false;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btLocate
            // 
            this.btLocate.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btLocate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btLocate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btLocate.Image = global::MightySync.Properties.Resources.ZoomHS;
            this.btLocate.Location = new System.Drawing.Point(1, 263);
            this.btLocate.Name = "btLocate";
            this.btLocate.Size = new System.Drawing.Size(48, 48);
            this.btLocate.TabIndex = 3;
            this.toolTip1.SetToolTip(this.btLocate, "Find the file selected file in its target location.");
            this.btLocate.UseVisualStyleBackColor = false;
            this.btLocate.Click += new System.EventHandler(this.btLocate_Click);
            // 
            // btBreakSync
            // 
            this.btBreakSync.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btBreakSync.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btBreakSync.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btBreakSync.Image = global::MightySync.Properties.Resources.RighsRestrictedHS;
            this.btBreakSync.Location = new System.Drawing.Point(1, 206);
            this.btBreakSync.Name = "btBreakSync";
            this.btBreakSync.Size = new System.Drawing.Size(48, 48);
            this.btBreakSync.TabIndex = 2;
            this.toolTip1.SetToolTip(this.btBreakSync, "Stop the selected files from being sync\'ed");
            this.btBreakSync.UseVisualStyleBackColor = false;
            this.btBreakSync.Click += new System.EventHandler(this.btBreakSync_Click);
            // 
            // btSyncToDesktop
            // 
            this.btSyncToDesktop.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btSyncToDesktop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btSyncToDesktop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btSyncToDesktop.Image = global::MightySync.Properties.Resources.NavForward;
            this.btSyncToDesktop.Location = new System.Drawing.Point(1, 149);
            this.btSyncToDesktop.Name = "btSyncToDesktop";
            this.btSyncToDesktop.Size = new System.Drawing.Size(48, 48);
            this.btSyncToDesktop.TabIndex = 1;
            this.toolTip1.SetToolTip(this.btSyncToDesktop, "Sync selected files to Desktop");
            this.btSyncToDesktop.UseVisualStyleBackColor = false;
            this.btSyncToDesktop.Click += new System.EventHandler(this.btSyncToDesktop_Click);
            // 
            // btSyncToPocketPC
            // 
            this.btSyncToPocketPC.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btSyncToPocketPC.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btSyncToPocketPC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btSyncToPocketPC.Image = global::MightySync.Properties.Resources.NavBack;
            this.btSyncToPocketPC.Location = new System.Drawing.Point(1, 92);
            this.btSyncToPocketPC.Name = "btSyncToPocketPC";
            this.btSyncToPocketPC.Size = new System.Drawing.Size(48, 48);
            this.btSyncToPocketPC.TabIndex = 0;
            this.toolTip1.SetToolTip(this.btSyncToPocketPC, "Sync selected files to Device");
            this.btSyncToPocketPC.UseVisualStyleBackColor = false;
            this.btSyncToPocketPC.Click += new System.EventHandler(this.btSyncToDevice_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // SyncListManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(894, 518);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel3);
            this.MinimizeBox = false;
            this.Name = "SyncListManager";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Manage Sync";
            this.Load += new System.EventHandler(this.SyncListManager_Load);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Constructors
        /// <summary>
        /// The element is kept and edited in place; both browsers report drops and folder changes
        /// back to this form.
        /// </summary>
        public SyncListManager(SyncElement Element)
        {
            InitializeComponent();

            CurrentElement = Element;

            DesktopExplorer.OnFileDragDrop = new FileExplorer_Base.DragDropDelegate(this.OnDragToDesktop);
            DeviceExplorer.OnFileDragDrop = new FileExplorer_Base.DragDropDelegate(this.OnDragToDevice);

            DesktopExplorer.OnFolderChange = new FileExplorer_Base.FolderChangeDelegate(OnFolderChange);
            DeviceExplorer.OnFolderChange = new FileExplorer_Base.FolderChangeDelegate(OnFolderChange);
        }

        private void SyncListManager_Load(object sender, EventArgs e)
        {
            // attempt to get the device name
            OpenNETCF.Desktop.Communication.CERegistryKey key = OpenNETCF.Desktop.Communication.CERegistry.LocalMachine.OpenSubKey("Ident");
            // The name key may be absent when no device answers, so the default label stays.
            if (key != null)
            {
                string DeviceName = (string)key.GetValue("Name");
                this.lbDeviceName.Text = DeviceName;
                key.Close();
            }

            // Set up the desktop explorer
            DesktopExplorer.PopulateLocal(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal));

            HighlightSyncItems();
            AddGhostItems();

            // The window title names the element being edited.
            this.Text = string.Format("Manage Sync: {0}", CurrentElement.SyncElementName);
        }
        #endregion

        #region Ghost Items

        // a file explorer re-loaded
        private void OnFolderChange(object sender, EventArgs e)
        {
            // Ghost entries are added before highlighting so a freshly loaded folder shows both in
            // one pass.
            AddGhostItems();
            HighlightSyncItems();
        }

        /// <summary>
        /// Adds a placeholder entry to each browser for every listed item whose parent folder is
        /// the one that browser is showing, so counterparts not yet present still appear.
        /// </summary>
        private void AddGhostItems()
        {
            string parentFolder;
            foreach (SyncItem item in CurrentElement.TheList)
            {
                // The parent folder is everything before the last separator; a path with no
                // separator makes LastIndexOf return -1 and Substring throw.
                parentFolder = item.LocationOnDesktop.Substring(0, item.LocationOnDesktop.LastIndexOf(System.IO.Path.DirectorySeparatorChar));
                if (parentFolder == DesktopExplorer.CurrentPath)
                {
                    DesktopExplorer.AddGhostItem(item);
                }

                parentFolder = item.LocationOnDevice.Substring(0, item.LocationOnDevice.LastIndexOf('\\'));
                if (parentFolder == DeviceExplorer.CurrentPath)
                {
                    DeviceExplorer.AddGhostItem(item);
                }
            }
        } 
        #endregion

        #region OnDrag
        private void OnDragToDesktop(object sender, EventArgs e)
        {
            FileDropEventArgs args = (FileDropEventArgs)e;

            foreach (string Source in args.Data.FileList)
            {
                SyncItem item = new SyncItem();
                // The source comes from the device browser, so the folder test goes through the
                // device connection rather than the local file system.
                item.IsFolder = RAPIHelpers.IsFolder(Main.GetRapi(), Source);
                item.SyncType = args.SyncType;

                if (item.IsFolder)
                {
                    // folder specific
                    item.LocationOnDesktop = DesktopExplorer.CurrentPath + System.IO.Path.DirectorySeparatorChar + Source.Substring(Source.LastIndexOf('\\') + 1);
                    item.LocationOnDevice = Source;

                    if (MightySync.Properties.Settings.Default.RememberFolderSyncOption == false)
                    {
                        // ask user how to sync this folder
                        ConfirmFolderSyncDlg dlg = new ConfirmFolderSyncDlg();
                        // Cancelling the dialog returns from the handler and skips every remaining
                        // source, and HighlightSyncItems at the end is never reached; items added
                        // earlier in the loop stay in the list.
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            item.SyncAllSubFolders = dlg.rbAllFolders.Checked;
                        }
                        else
                        {
                            // ignore this file and all remaining
                            return;
                        }
                    }
                    else
                    {
                        item.SyncAllSubFolders = MightySync.Properties.Settings.Default.SyncAllSubFolders;
                    }
                }
                else
                {
                    // file specific
                    item.LocationOnDesktop = DesktopExplorer.CurrentPath + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(Source);
                    item.LocationOnDevice = Source;
                    // File timestamps are read from the device side here; folders get no
                    // timestamp.
                    item.TimeStamp = Utils.GenerateTimeStampDevice(Source);
                }

                // Runs after both locations are set, because it rewrites the desktop path's
                // extension for converted files.
                AdjustForConversionToDesktop(item);

                tbLogOutput.AppendText(string.Format("{0} will be synchronized to {1}\r\n", Source,DesktopExplorer.CurrentPath)); 

                CurrentElement.AddSyncItem(item, true);

                DesktopExplorer.AddGhostItem(item);
            }

            HighlightSyncItems();
        }

        private void AdjustForConversionToDesktop(SyncItem item)
        {
            Conversions.ConversionType convtype = Conversions.EvaluateFileForConversion(item.LocationOnDevice);

            switch (convtype)
            {
                case Conversions.ConversionType.RTF_To_DOC:
                    item.ConversionType = convtype;
                    item.LocationOnDesktop = Utils.ReplaceExtension(item.LocationOnDesktop, "doc");
                    break;
                // This conversion is recognised but leaves the item unchanged: no conversion type
                // is set and the path keeps its extension.
                case Conversions.ConversionType.PSW_To_DOC:
                    break;
                default:
                    return;
            }
        }

        private void OnDragToDevice(object sender, EventArgs e)
        {
            FileDropEventArgs args = (FileDropEventArgs)e;

            foreach (string Source in args.Data.FileList)
            {
                SyncItem item = new SyncItem();
                item.IsFolder = System.IO.Directory.Exists(Source);
                item.SyncType = args.SyncType;

                if (item.IsFolder)
                {
                    // folder specific
                    item.LocationOnDesktop = Source;
                    // The folder's name goes under the device folder: CurrentPath "\My Documents"
                    // and Source "C:\Data\Notes" give "\My Documents\Notes".
                    item.LocationOnDevice = DeviceExplorer.CurrentPath + "\\" + System.IO.Path.GetFileName(Source);

                    if (MightySync.Properties.Settings.Default.RememberFolderSyncOption == false)
                    {
                        // ask user how to sync this folder
                        ConfirmFolderSyncDlg dlg = new ConfirmFolderSyncDlg();
                        // Cancelling here returns from the handler, dropping the remaining sources
                        // and skipping the final HighlightSyncItems; items already added stay.
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            item.SyncAllSubFolders = dlg.rbAllFolders.Checked;
                        }
                        else
                        {
                            // ignore this file and all remaining
                            return;
                        }
                    }
                    else
                    {
                        item.SyncAllSubFolders = MightySync.Properties.Settings.Default.SyncAllSubFolders;
                    }
                }
                else
                {
                    // file specific
                    item.LocationOnDesktop = Source;
                    item.LocationOnDevice = DeviceExplorer.CurrentPath + "\\" + System.IO.Path.GetFileName(Source);
                    // Only files get a timestamp, read from the local disk; folders leave it
                    // unset.
                    item.TimeStamp = Utils.GenerateTimeStampLocal(Source);
                }

                // Runs after both locations are set, because it rewrites the device path's
                // extension for converted files.
                AdjustForConversionToDevice(item);

                tbLogOutput.AppendText(string.Format("{0} will be synchronized to {1}\r\n", Source, DeviceExplorer.CurrentPath));

                CurrentElement.AddSyncItem(item, true);

                DeviceExplorer.AddGhostItem(item);
            }

            HighlightSyncItems();
        }

        private void AdjustForConversionToDevice(SyncItem item)
        {
            Conversions.ConversionType convtype = Conversions.EvaluateFileForConversion(item.LocationOnDesktop);

            switch (convtype)
            {
                // Recognised but left unchanged: no conversion type is stored and the device path
                // keeps its extension.
                case Conversions.ConversionType.DOC_To_PSW:
                    break;
                case Conversions.ConversionType.DOC_To_RTF:
                    item.ConversionType = convtype;
                    item.LocationOnDevice = Utils.ReplaceExtension(item.LocationOnDevice, "rtf");
                    break;
                default:
                    return;
            }
        } 
        #endregion

        /// <summary>
        /// Order matters: the list is committed first, then pending removals are applied, then
        /// everything is saved.
        /// </summary>
        private void btFinished_Click(object sender, EventArgs e)
        {
            // commit the sync list
            CurrentElement.Commit();
            
            // remove incidental items
            CurrentElement.RemoveItems();

            // save new list
           SyncDataManager.SaveData();
        }


        /// <summary>
        /// Marks each item's path in both browsers. A browser colours only the rows it lists, so
        /// paths in other folders change nothing.
        /// </summary>
        private void HighlightSyncItems()
        {
            foreach (SyncItem item in CurrentElement.Items)
            {
                DesktopExplorer.HighlightFile(item.LocationOnDesktop);
                DeviceExplorer.HighlightFile(item.LocationOnDevice);
            }
        }

        private void btSyncToDevice_Click(object sender, EventArgs e)
        {
            if (DesktopExplorer.CurrentSelection == null) return;

            FileDropEventArgs args = new FileDropEventArgs();
            args.Data = new DragDropData(this);
            args.Data.FileList = new List<string>();

            foreach (ListViewItem item in DesktopExplorer.CurrentSelection)
            {
                // Ghost entries are already queued, so only the real items are added.
                if (item.Tag.GetType() == typeof(GhostItem)) continue;
                args.Data.FileList.Add((string)item.Tag);
            }

            OnDragToDevice(this,args);

            
        }

        private void btSyncToDesktop_Click(object sender, EventArgs e)
        {
            if (DeviceExplorer.CurrentSelection == null) return;

            FileDropEventArgs args = new FileDropEventArgs();
            args.Data = new DragDropData(this);
            args.Data.FileList = new List<string>();

            foreach (ListViewItem item in DeviceExplorer.CurrentSelection)
            {
                if (item.Tag.GetType() == typeof(GhostItem)) continue;
                args.Data.FileList.Add((string)item.Tag);
            }

            OnDragToDesktop(this, args);
        }

        private void btBreakSync_Click(object sender, EventArgs e)
        {
            if (DesktopExplorer.CurrentSelection != null)
            {
                foreach (ListViewItem item in DesktopExplorer.CurrentSelection)
                {
                    if (item.Tag.GetType() == typeof(GhostItem))
                    {
                        // Ghost entries are removed by their source path, and RemoveItems is
                        // applied at once, unlike real files, which stay pending until Finished or
                        // Cancel.
                        CurrentElement.DelSyncItem(((GhostItem)item.Tag).Source, false);
                        CurrentElement.RemoveItems();

                        DesktopExplorer.RemoveGhostItem(((GhostItem)item.Tag).Source);
                    }
                    else
                    {
                        // Resets the highlight by hand because the entry stays in the view once
                        // unsynced.
                        item.ForeColor = Color.Black;
                        item.BackColor = Color.White;

                        CurrentElement.DelSyncItem((string)item.Tag, false);

                        // The counterpart in the other browser is a ghost, so it is removed from
                        // that side.
                        DeviceExplorer.RemoveGhostItem((string)item.Tag);

                        tbLogOutput.AppendText(string.Format("{0} will no longer be synchronized\r\n", item.Tag));
                    }
                }
            }

            if (DeviceExplorer.CurrentSelection != null)
            {
                foreach (ListViewItem item in DeviceExplorer.CurrentSelection)
                {
                    if (item.Tag.GetType() == typeof(GhostItem))
                    {
                        // The boolean passed to DelSyncItem differs between the two browsers,
                        // telling it which side the path belongs to.
                        CurrentElement.DelSyncItem(((GhostItem)item.Tag).Source, true);
                        CurrentElement.RemoveItems();

                        DeviceExplorer.RemoveGhostItem(((GhostItem)item.Tag).Source);
                    }
                    else
                    {
                        item.ForeColor = Color.Black;
                        item.BackColor = Color.White;

                        CurrentElement.DelSyncItem((string)item.Tag, true);

                        DesktopExplorer.RemoveGhostItem((string)item.Tag);

                        tbLogOutput.AppendText(string.Format("{0} will no longer be synchronized\r\n", item.Tag));                    
                    }
                }
            }
        }

        private void DeviceExplorer_DoubleClick(object sender, EventArgs e)
        {
            HighlightSyncItems();
        }

        /// <summary>
        /// Cancel only discards pending removals; items added during this session are not undone
        /// here.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            // remove all the items we've added to the remove list
            CurrentElement.ClearRemoveItems();
        }

        private void LocateInDesktop()
        {
            foreach (SyncItem item in CurrentElement.TheList)
            {
                // Matching is by file name alone, case-insensitive, so the first listed item with
                // the same name wins even if it lives in another folder.
                if (string.Compare(System.IO.Path.GetFileName(item.LocationOnDevice), DeviceExplorer.CurrentSelection[0].Text, true) == 0)
                {
                    DesktopExplorer.Explore(item.LocationOnDesktop.Substring(0, item.LocationOnDesktop.LastIndexOf(System.IO.Path.DirectorySeparatorChar)));
                    break;
                }
            }
        }

        private void LocateInDevice()
        {
            foreach (SyncItem item in CurrentElement.TheList)
            {
                // Compares names only, ignoring case; with duplicate names in different folders
                // the first list entry is used.
                if (string.Compare(System.IO.Path.GetFileName(item.LocationOnDesktop), DesktopExplorer.CurrentSelection[0].Text, true) == 0)
                {
                    DeviceExplorer.Explore(item.LocationOnDevice.Substring(0, item.LocationOnDevice.LastIndexOf('\\')));
                    break;
                }
            }
        }

        private void locateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (contextMenuStrip1.SourceControl == DeviceExplorer)
            {
                // Locate needs exactly one selected item because it reads element zero of the
                // selection.
                if (DeviceExplorer.CurrentSelection.Count != 1) return;
                LocateInDesktop();
                AddGhostItems();
            }
            else if (contextMenuStrip1.SourceControl == DesktopExplorer)
            {
                if (DesktopExplorer.CurrentSelection.Count != 1) return;
                LocateInDevice();
                AddGhostItems();
            }
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Any source other than the device browser is treated as the desktop browser.
            if (contextMenuStrip1.SourceControl == DeviceExplorer)
            {
                if (DeviceExplorer.CurrentSelection != null && DeviceExplorer.CurrentSelection.Count == 1)
                {
                    locateToolStripMenuItem.Enabled = true;
                }
                else
                {
                    locateToolStripMenuItem.Enabled = false;
                }
            }
            else
            {
                if (DesktopExplorer.CurrentSelection != null && DesktopExplorer.CurrentSelection.Count == 1)
                {
                    locateToolStripMenuItem.Enabled = true;
                }
                else
                {
                    locateToolStripMenuItem.Enabled = false;
                }
            }
        }

        private void btLocate_Click(object sender, EventArgs e)
        {

            // The desktop selection takes precedence when both browsers have something selected.
            if (DesktopExplorer.CurrentSelection != null && DesktopExplorer.CurrentSelection.Count > 0)
            {
                LocateInDevice();
            }
            else if (DeviceExplorer.CurrentSelection != null && DeviceExplorer.CurrentSelection.Count > 0)
            {
                LocateInDesktop();
            }
   
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://vendor-support.example/ms3/mightysync_3_support.htm");
        }
    }
}
