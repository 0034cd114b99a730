/*
 * Shows the sync items of the SyncElement held in the control's Tag and lets the user add or
 * remove them. Tag must hold a SyncElement before Load, because population and both toolbar
 * handlers cast it without checks. Adding opens a SyncListManager dialog while Main.PreventSync is
 * set, then rebuilds the rows from the element's list. Removing first deletes matching items from
 * the element and raises OnSyncItemRemoved. It then saves through SyncDataManager and repopulates
 * the rows. A collapsible device information panel sits below the list, and the DisplayInfo
 * setting decides its state on Load.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace MightySync
{
    public class SyncListControl : UserControl
    {
        private System.ComponentModel.IContainer components;

        private ToolStrip toolStrip1;
        private ToolStripButton tsbAddFiles;
        private ListView listView1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsbRemoveFile;
        private SplitContainer splitContainer1;
        private ToolStrip toolStrip2;
        private ToolStripButton tsbCollapseInfo;
        private ToolStripSplitButton tsbView;
        private ToolStripMenuItem largeListToolStripMenuItem;
        private ToolStripMenuItem detailsToolStripMenuItem;
        private ToolStripMenuItem thumbnailsToolStripMenuItem;
        private ToolStripMenuItem smallListToolStripMenuItem;
        private ToolStripLabel toolStripLabel1;
        private Label label1;
        private DeviceInfoPanel infoPanel;

        private DateTime LastSynced;
        /// <summary>
        /// Raised by DelFile with a SyncItemRemoveArgs carrying the removed items. It is invoked
        /// without a null check, so a handler must be attached before the user removes anything.
        /// </summary>
        public EventHandler OnSyncItemRemoved;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncListControl));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbAddFiles = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbRemoveFile = new System.Windows.Forms.ToolStripButton();
            this.tsbView = new System.Windows.Forms.ToolStripSplitButton();
            this.smallListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.largeListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thumbnailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listView1 = new System.Windows.Forms.ListView();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.tsbCollapseInfo = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.infoPanel = new MightySync.DeviceInfoPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.toolStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddFiles,
            this.toolStripSeparator1,
            this.tsbRemoveFile,
            this.tsbView});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(357, 36);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbAddFiles
            // 
            this.tsbAddFiles.Image = global::MightySync.Properties.Resources.NewDocument;
            this.tsbAddFiles.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddFiles.Name = "tsbAddFiles";
            this.tsbAddFiles.Size = new System.Drawing.Size(99, 33);
            this.tsbAddFiles.Text = "Add Files / Folders";
            this.tsbAddFiles.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbAddFiles.ToolTipText = "Add files or folders to this list";
            this.tsbAddFiles.Click += new System.EventHandler(this.tsbAddFiles_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 36);
            // 
            // tsbRemoveFile
            // 
            this.tsbRemoveFile.Image = global::MightySync.Properties.Resources.DeleteHS;
            this.tsbRemoveFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRemoveFile.Name = "tsbRemoveFile";
            this.tsbRemoveFile.Size = new System.Drawing.Size(50, 33);
            this.tsbRemoveFile.Text = "Remove";
            this.tsbRemoveFile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbRemoveFile.ToolTipText = "Remove the selected files";
            this.tsbRemoveFile.Click += new System.EventHandler(this.tsbRemoveFile_Click);
            // 
            // tsbView
            // 
            this.tsbView.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.smallListToolStripMenuItem,
            this.largeListToolStripMenuItem,
            this.detailsToolStripMenuItem,
            this.thumbnailsToolStripMenuItem});
            this.tsbView.Image = global::MightySync.Properties.Resources.ThumbnailView;
            this.tsbView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbView.Name = "tsbView";
            this.tsbView.Size = new System.Drawing.Size(45, 33);
            this.tsbView.Text = "View";
            this.tsbView.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbView.Visible = false;
            // 
            // smallListToolStripMenuItem
            // 
            this.smallListToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.smallListToolStripMenuItem.Name = "smallListToolStripMenuItem";
            this.smallListToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.smallListToolStripMenuItem.Text = "Small List";
            // 
            // largeListToolStripMenuItem
            // 
            this.largeListToolStripMenuItem.Name = "largeListToolStripMenuItem";
            this.largeListToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.largeListToolStripMenuItem.Text = "Large List";
            // 
            // detailsToolStripMenuItem
            // 
            this.detailsToolStripMenuItem.Name = "detailsToolStripMenuItem";
            this.detailsToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.detailsToolStripMenuItem.Text = "Details";
            // 
            // thumbnailsToolStripMenuItem
            // 
            this.thumbnailsToolStripMenuItem.Name = "thumbnailsToolStripMenuItem";
            this.thumbnailsToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.thumbnailsToolStripMenuItem.Text = "Thumbnails";
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(357, 210);
            this.listView1.TabIndex = 1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 36);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listView1);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.infoPanel);
            this.splitContainer1.Panel2MinSize = 60;
            this.splitContainer1.Size = new System.Drawing.Size(357, 382);
            this.splitContainer1.SplitterDistance = 235;
            this.splitContainer1.TabIndex = 2;
            // 
            // toolStrip2
            // 
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCollapseInfo,
            this.toolStripLabel1});
            this.toolStrip2.Location = new System.Drawing.Point(0, 210);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(357, 25);
            this.toolStrip2.TabIndex = 2;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // tsbCollapseInfo
            // 
            this.tsbCollapseInfo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbCollapseInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCollapseInfo.Image = global::MightySync.Properties.Resources.Expand_large;
            this.tsbCollapseInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCollapseInfo.Name = "tsbCollapseInfo";
            this.tsbCollapseInfo.Size = new System.Drawing.Size(23, 22);
            this.tsbCollapseInfo.ToolTipText = "Show/Hide information panel";
            this.tsbCollapseInfo.Click += new System.EventHandler(this.tsbCollapseInfo_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(75, 22);
            this.toolStripLabel1.Text = "Information";
            // 
            // infoPanel
            // 
            this.infoPanel.BackColor = System.Drawing.Color.White;
            this.infoPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("infoPanel.BackgroundImage")));
            this.infoPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.infoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.infoPanel.Location = new System.Drawing.Point(0, 0);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new System.Drawing.Size(357, 143);
            this.infoPanel.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(40, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(249, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "Information pane - last sync time, pocket pc status, \r\nmodel, free space, etc";
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Files";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Notes";
            // 
            // SyncListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "SyncListControl";
            this.Size = new System.Drawing.Size(357, 418);
            this.Load += new System.EventHandler(this.SyncListControl_Load);
            this.Resize += new System.EventHandler(this.SyncListControl_Resize);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion



        public DateTime LastSync
        {
            get { return LastSynced; }
            set { LastSynced = value; }
        }


        /// <summary>
        /// The image lists come from Main's icon manager so that the indexes returned later by
        /// GetIconImageIndex refer to those same lists. The initial widths are 65% and 42.5% of the
        /// client width, for example 130 and 85 for a width of 200. Resize later replaces them with
        /// a 75/25 split.
        /// </summary>
        public SyncListControl()
        {
            InitializeComponent();

            listView1.SmallImageList = Main.GetIconManager().SmallIcons;
            listView1.LargeImageList = Main.GetIconManager().LargeIcons;

            listView1.Columns[0].Width = (int)(listView1.ClientSize.Width * 0.65f);
            listView1.Columns[1].Width = (int)(listView1.ClientSize.Width * 0.425f);
        }

        /// <summary>
        /// The Add button follows the connection state only when a RAPI object exists; otherwise it
        /// keeps its current state. The info panel is refreshed either way.
        /// </summary>
        public void UpdateInfo()
        {
            if (Main.GetRapi() != null)
            {
                this.tsbAddFiles.Enabled = Main.GetRapi().Connected;        
            }
            infoPanel.UpdateInfo();
        }

        /// <summary>
        /// The button image tracks the new state: Collapse_large while the panel is hidden,
        /// Expand_large while it is shown.
        /// </summary>
        private void tsbCollapseInfo_Click(object sender, EventArgs e)
        {
            splitContainer1.Panel2Collapsed = !splitContainer1.Panel2Collapsed;
            if (splitContainer1.Panel2Collapsed == true)
            {
                tsbCollapseInfo.Image = MightySync.Properties.Resources.Collapse_large;
            }
            else
            {
                tsbCollapseInfo.Image = MightySync.Properties.Resources.Expand_large;
            }
        }

        /// <summary>
        /// Public, so other code can trigger the same add flow. The dialog runs only when a device
        /// is present; otherwise an explanatory message box is shown.
        /// </summary>
        public void tsbAddFiles_Click(object sender, EventArgs e)
        {
            //demand a device is connected

            if ((Main.GetRapi() == null) || (Main.GetRapi().DevicePresent == false))
            {
                MessageBox.Show(MightySync.Properties.Resources.NoDeviceConnected, MightySync.Properties.Resources.UnableToAdd, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                SyncListManager add = new SyncListManager((SyncElement)(this.Tag));

                // Sync is held off for as long as the dialog is open and released after it closes,
                // whatever the result.
                Main.PreventSync = true;
                Main.GetRapi().Connect(false);
               

                // Rows are rebuilt from the element's list only when the dialog was not cancelled.
                if (add.ShowDialog() != DialogResult.Cancel)
                {
                    listView1.Items.Clear();
                    SyncElement se = (SyncElement)(this.Tag);
                    foreach(SyncItem i in se.TheList)
                    {
                        AddItemToList(i);
                    }
                }
                Main.PreventSync = false;
                add.Dispose();
            }
            
        }
        private void SyncListControl_Load(object sender, EventArgs e)
        {            
            
            if (MightySync.Properties.Settings.Default.DisplayInfo == false)
            {
                splitContainer1.Panel2Collapsed = true;
            }
            else
            {
                splitContainer1.Panel2Collapsed = false;
            }
            //populate the list from this node's sync list
            PopulateListView();
        }

        /// <summary>
        /// Later checks overwrite the Notes text. A folder syncing subfolders gets the subfolder
        /// note, any direction other than Any replaces it, and a .psw or .pxl extension on either
        /// path replaces everything. For example, a folder with all subfolders set to ToDesktopOnly
        /// shows "Sync to desktop only".
        /// </summary>
        private void AddItemToList(SyncItem item)
        {
            string[] rowValues = new string[2];

            rowValues[0] = Path.GetFileName(item.LocationOnDesktop);
            rowValues[1] = (item.IsFolder == true) && (item.SyncAllSubFolders == true) ? "All files and subfolders" : "";

            if (item.SyncType != SyncItem.eSyncType.Any)
            {
                if (item.SyncType == SyncItem.eSyncType.ToDesktopOnly)
                {
                    rowValues[1] = "Sync to desktop only";
                }
                else
                {
                    rowValues[1] = "Sync to device only";
                }
            }

            
            // The == comparison is case-sensitive, so ".PSW" does not match.
            if (Path.GetExtension(item.LocationOnDesktop) == ".psw" ||
                Path.GetExtension(item.LocationOnDesktop) == ".pxl" ||
                Path.GetExtension(item.LocationOnDevice) == ".psw" ||
                Path.GetExtension(item.LocationOnDevice) == ".pxl")
            {
                rowValues[1] = "No conversion available";
            }
            

            ListViewItem lvItem = new ListViewItem(rowValues);

            //set the item's icon here
            if (item.IsFolder == true)
            {
                lvItem.ImageIndex = Main.GetIconManager().GetIconImageIndex("Closed Folder");
            }
            else
            {
                // lvItem.Text is the file name from the first column, so the icon is looked up by
                // file name.
                lvItem.ImageIndex = Main.GetIconManager().GetIconImageIndex(lvItem.Text);
            }

            // The row keeps its SyncItem so that removal can map selected rows back to items.
            lvItem.Tag = item;
            listView1.Items.Add(lvItem);
        }

        public void Repopulate()
        {
            PopulateListView();
        }

        public void PopulateListView()
        {
            listView1.Items.Clear();
            this.Cursor = Cursors.WaitCursor;

            SyncElement se = (SyncElement)(this.Tag);
            foreach(SyncItem item in se.TheList)
            {
                AddItemToList(item);
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Nothing changes unless the user confirms. After DelFile runs for each selected row, the
        /// element is told to remove items and the data is saved. The rows are then rebuilt because
        /// they no longer match the list.
        /// </summary>
        private void tsbRemoveFile_Click(object sender, EventArgs e)
        {
            string strMessage = MightySync.Properties.Resources.ConfirmFileRemove;
            if (MessageBox.Show(strMessage, MightySync.Properties.Resources.ConfirmDelete, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            else
            {
                foreach (ListViewItem lvi in listView1.SelectedItems)
                {
                    DelFile((SyncItem)(lvi.Tag));
                }

                SyncElement se = (SyncElement)(this.Tag);
                se.RemoveItems();

                SyncDataManager.SaveData();
                //repopulate the listview after the delete
                PopulateListView();
            }
        }


        /// <summary>
        /// Every item in the element's list that SyncItemCompare matches is deleted from the
        /// element and collected. The event is raised even when nothing matched. The list is
        /// cleared right after the handlers return, so a handler must copy ToBeRemoved if it needs
        /// the items later.
        /// </summary>
        private void DelFile(SyncItem itemToDel)
        {
            if (itemToDel == null)
            {
                return;
            }
            List<SyncItem> removedList = new List<SyncItem>();
            SyncElement root = (SyncElement)(this.Tag);
            foreach (SyncItem si in root.TheList)
            {
                if (SyncItemCompare.Compare(si, itemToDel))
                {
                    root.DelSyncItem(si);
                    removedList.Add(si);
                }
            }
            {
                SyncItemRemoveArgs se = new SyncItemRemoveArgs();
                se.ToBeRemoved = removedList;
                OnSyncItemRemoved(this, se);
                removedList.Clear();
            }
        }
        /// <summary>
        /// The columns take 75% and 25% of the list's client width; a width of 300 gives 225 and
        /// 75.
        /// </summary>
        private void SyncListControl_Resize(object sender, EventArgs e)
        {
            int width = this.listView1.ClientRectangle.Width;

            listView1.Columns[0].Width = (int)(width * 0.75f);
            listView1.Columns[1].Width = (int)(width * 0.25f);
        }
    }
}
