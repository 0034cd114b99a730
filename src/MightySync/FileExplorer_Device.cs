/*
 * A file browser control for a connected device, reading the device file system through
 * Main.GetRapi(). Every navigation path goes through StartPopulateDevice: the address box, Go
 * button, folder tree, double-click, up, refresh and path link. StartPopulateDevice starts a
 * thread that shows a progress dialog, fills listView1 through PopulateRemote, and sets
 * DevicePopulateFinished so the dialog closes. Each list item's Tag holds either the item's full
 * device path as a string or a GhostItem, and the handlers skip GhostItems. Dragging out packs the
 * selected paths into DragDropData, and a drop from another control is passed on through
 * OnFileDragDrop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.IO;

using OpenNETCF.Desktop.Communication;

namespace MightySync
{
    public class FileExplorer_Device : FileExplorer_Base
    {
        private System.Windows.Forms.AutoCompleteStringCollection AutoCompleteStrings;
        private Thread GettingInfoFromDevice;
        private ManualResetEvent DevicePopulateFinished = new ManualResetEvent(false);
        private String PopulatePath;
        private System.ComponentModel.IContainer components;
        private ExplorerTreeView_Device tvFolders;

        /// <summary>
        /// Returns null rather than an empty collection when nothing is selected.
        /// </summary>
        public ListView.SelectedListViewItemCollection CurrentSelection
        {
            get
            {
                if (listView1.SelectedItems.Count > 0)
                {
                    return listView1.SelectedItems;
                }
                return null;
            }
        }

        public FileExplorer_Device()
            : base()
        {
            InitializeComponent();

            this.tsbGo.Click += new EventHandler(tsbGo_Click);
            this.tsbShowFolders.CheckedChanged += new EventHandler(tsbShowFolders_CheckedChanged);
            this.tsslbPathLink.Click += new EventHandler(tsslbPathLink_Click);
            this.tstbAddress.KeyUp += new KeyEventHandler(tstbAddress_KeyUp);
            this.tvFolders.AfterSelect += new TreeViewEventHandler(tvFolders_AfterSelect);
            this.listView1.DragDrop += new DragEventHandler(listView1_DragDrop);
            this.listView1.ColumnClick += new ColumnClickEventHandler(listView1_ColumnClick);
            this.listView1.DoubleClick += new EventHandler(listView1_DoubleClick);
            listView1.ItemDrag += new ItemDragEventHandler(listView1_ItemDrag);
            listView1.DragOver += new DragEventHandler(listView1_DragOver);

            this.listToolStripMenuItem.Click += new EventHandler(listToolStripMenuItem_Click);
            this.smallIconsToolStripMenuItem.Click += new EventHandler(smallIconsToolStripMenuItem_Click);
            this.largeIconsToolStripMenuItem.Click += new EventHandler(largeIconsToolStripMenuItem_Click);
            this.detailsToolStripMenuItem.Click += new EventHandler(detailsToolStripMenuItem_Click);
            this.tileToolStripMenuItem.Click += new EventHandler(tileToolStripMenuItem_Click);

            this.toolStripButton3.Click += new EventHandler(toolStripButton3_Click);
            this.toolStripButton4.Click += new EventHandler(toolStripButton4_Click);
            this.tsbDelete.Click += new EventHandler(tsbDelete_Click);   

            // Uses the shared icon manager's lists, so the indices from GetIconImageIndex in
            // PopulateRemote match these images.
            listView1.SmallImageList = Main.GetIconManager().SmallIcons;
            listView1.LargeImageList = Main.GetIconManager().LargeIcons;

            this.Load += new EventHandler(FileExplorer_Device_Load);

            AutoCompleteStrings = new AutoCompleteStringCollection();
            this.tstbAddress.AutoCompleteCustomSource = AutoCompleteStrings;
            this.tstbAddress.AutoCompleteMode = (AutoCompleteMode.Append);
            this.tstbAddress.AutoCompleteSource = (AutoCompleteSource.CustomSource);

            this.tsbShowFolders.Checked = true;
            this.splitContainer1.Panel1Collapsed = false;
        }

        private void tsbDelete_Click(object sender, EventArgs e)
        {
            // The prompt appears only when something is selected.
            if (listView1.SelectedItems.Count > 0 && MessageBox.Show("This will delete the selected files from the device.\nAre you sure?", "File Recycle",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                foreach (ListViewItem item in listView1.SelectedItems)
                {
                    if (item.Tag.GetType() == typeof(GhostItem))
                        continue;
                    Main.GetRapi().DeleteDeviceFile((String)item.Tag);
                }
            }
            // The list is refreshed even when the user answered No or nothing was selected.
            StartPopulateDevice(_CurrentPath, false);
        }

        /// <summary>
        /// Marks every item whose path matches, ignoring case. Colours set by earlier calls are not
        /// reset here.
        /// </summary>
        public void HighlightFile(string file)
        {
            foreach (ListViewItem item in listView1.Items)
            {
                if (item.Tag.GetType() == typeof(GhostItem))
                    continue;

                if (String.Compare(file, (string)item.Tag, true) == 0)
                    item.BackColor = Color.DarkSeaGreen;
            }
        }

        /// <summary>
        /// Runs on the GettingInfoFromDevice thread. Because that is the current thread, IsAlive
        /// stays true, and the loop ends only when DevicePopulateFinished is set.
        /// </summary>
        private void ShowCommunicationDialog()
        {
            CommunicatingDlg dlg = new CommunicatingDlg();

            dlg.Show();
            while (GettingInfoFromDevice.IsAlive)
            {
                // Waits at most 100 ms per pass, then returns true once the event is set. Between
                // waits, DoEvents keeps the dialog painting.
                if (ManualResetEvent.WaitAll(new ManualResetEvent[1] { DevicePopulateFinished }, 100, true) == true)
                    break;

                Application.DoEvents();
            }
            dlg.Hide();
            dlg.Close();
        }

        void FileExplorer_Device_Load(object sender, EventArgs e)
        {
            tstbAddress.Width = toolStrip2.Width - tsbGo.Width;
            // Only this first load passes true, so the folder tree is filled once, from the device
            // root.
            StartPopulateDevice(@"\" + Properties.Resources.MyDocuments, true);
        }

        void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // The direction flips on every click, even on a new column. If the last sort was
            // ascending on column 0, clicking column 2 sorts it descending.
            this.bColSortAscending = !this.bColSortAscending;
            this.listView1.ListViewItemSorter = new ListViewItemComparer(e.Column, this.bColSortAscending);

            // Clears the arrow from the previously sorted column before drawing it on the new one.
            if (e.Column != lastSelectedColumn)
            {
                ShowHeaderIcon(listView1, lastSelectedColumn, SortOrder.None);
                lastSelectedColumn = e.Column;
            }
            ShowHeaderIcon(listView1, e.Column, bColSortAscending ? SortOrder.Ascending : SortOrder.Descending);

            this.listView1.Sort();
        }

        void tsbGo_Click(object sender, EventArgs e)
        {
            // A path is accepted only if the device reports it as a folder; otherwise the click
            // does nothing.
            if (tstbAddress.Text.Length > 0 && RAPIHelpers.IsFolder(Main.GetRapi(), tstbAddress.Text))
            {
                this.AutoCompleteStrings.Add(this.tstbAddress.Text);
                StartPopulateDevice(this.tstbAddress.Text, false);
            }
        }

        void tsslbPathLink_Click(object sender, EventArgs e)
        {
            // Jumps to the folder shown in the status link, which PopulateRemote sets without a
            // trailing backslash.
            this._CurrentPath = this.tsslbPathLink.Text;
            StartPopulateDevice(this._CurrentPath, false);
        }

        void listView1_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DragDropData.Format.Name))
            {
                DragDropData data = (DragDropData)e.Data.GetData(DragDropData.Format.Name);
                // dropping in the same control?
                if (data.Sender == this)
                    return;

                FileDropEventArgs args = new FileDropEventArgs();
                args.Data = data;
                // Bit 8 of KeyState is the Ctrl key, so a Ctrl-drop marks the transfer as one way
                // to the device.
                if ((e.KeyState & 8) == 8)
                    args.SyncType = SyncItem.eSyncType.ToDeviceOnly;

                OnFileDragDrop.Invoke(this, args);
            }
        }

        void listView1_ItemDrag(object sender, ItemDragEventArgs e)
        {
            DragDropData data = new DragDropData(this);
            data.FileList = new List<string>();
            foreach (ListViewItem item in listView1.SelectedItems)
            {
                // If any selected item is a GhostItem, the method returns and no drag starts at
                // all.
                if (item.Tag.GetType() == typeof(GhostItem))
                    return;

                data.FileList.Add((String)item.Tag);
            }

            DataObject obj = new DataObject(DragDropData.Format.Name, data);
            listView1.DoDragDrop(obj, DragDropEffects.All);
        }

        void listView1_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.All;
            // Shows Move while Ctrl is held and the source permits it, matching the Ctrl check on
            // drop.
            if ((e.KeyState & 8) == 8 && (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                e.Effect = DragDropEffects.Move;

        }

        void listView1_DoubleClick(object sender, EventArgs e)
        {
            if (this.listView1.SelectedItems.Count == 0)
                return;

            // Only the first selected item counts. Double-clicking a file does nothing; only
            // folders are opened.
            if (listView1.SelectedItems[0].Tag != null && listView1.SelectedItems[0].Tag.GetType() == typeof(GhostItem))
                return;

            string filename = (string)listView1.SelectedItems[0].Tag;
            if (RAPIHelpers.IsFolder(Main.GetRapi(), filename))
                this.StartPopulateDevice(filename, false);

        }

        void tsbShowFolders_CheckedChanged(object sender, EventArgs e)
        {
            splitContainer1.Panel1Collapsed = !tsbShowFolders.Checked;
        }

        void tvFolders_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Ignores selections made by code, such as during tree population, so that only user
            // clicks or keys navigate.
            if (e.Action != TreeViewAction.ByKeyboard && e.Action != TreeViewAction.ByMouse)
                return;

            ExplorerTreeNode node = (ExplorerTreeNode)this.tvFolders.SelectedNode;
            if (node != null)
            {
                this.StartPopulateDevice(node.AccessPath, false);
            }
        }


        /// <summary>
        /// Goes up one level by cutting the path at its last backslash. "\My Documents\Pics"
        /// becomes "\My Documents", and "\My Documents" becomes "", which PopulateRemote lists as
        /// the root. From "" there is no backslash, so the button does nothing.
        /// </summary>
        void toolStripButton3_Click(object sender, EventArgs e)
        {
            String folder = _CurrentPath;

            if (_CurrentPath.EndsWith("\\"))
                folder = _CurrentPath + "\\";
            if (_CurrentPath.LastIndexOf('\\') < 0)
                return;
           
            folder = _CurrentPath.Substring(0, _CurrentPath.LastIndexOf('\\'));
            this.StartPopulateDevice(folder, false);
        }

        void toolStripButton4_Click(object sender, EventArgs e)
        {
            this.StartPopulateDevice(this._CurrentPath, false);
        }

        /// <summary>
        /// All five view handlers keep exactly one menu item checked, the one matching
        /// listView1.View.
        /// </summary>
        void listToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.detailsToolStripMenuItem.Checked = false;
            this.largeIconsToolStripMenuItem.Checked = false;
            this.smallIconsToolStripMenuItem.Checked = false;
            this.tileToolStripMenuItem.Checked = false;
            this.listToolStripMenuItem.Checked = true;

            this.listView1.View = View.List;
        }

        void smallIconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.listToolStripMenuItem.Checked = false;
            this.detailsToolStripMenuItem.Checked = false;
            this.largeIconsToolStripMenuItem.Checked = false;
            this.tileToolStripMenuItem.Checked = false;
            this.smallIconsToolStripMenuItem.Checked = true;

            this.listView1.View = View.SmallIcon;
        }

        void largeIconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.listToolStripMenuItem.Checked = false;
            this.detailsToolStripMenuItem.Checked = false;
            this.smallIconsToolStripMenuItem.Checked = false;
            this.tileToolStripMenuItem.Checked = false;
            this.largeIconsToolStripMenuItem.Checked = true;

            this.listView1.View = View.LargeIcon;
        }

        void detailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.listToolStripMenuItem.Checked = false;
            this.smallIconsToolStripMenuItem.Checked = false;
            this.largeIconsToolStripMenuItem.Checked = false;
            this.tileToolStripMenuItem.Checked = false;
            this.detailsToolStripMenuItem.Checked = true;

            this.listView1.View = View.Details;
        }

        private void tileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.listToolStripMenuItem.Checked = false;
            this.smallIconsToolStripMenuItem.Checked = false;
            this.largeIconsToolStripMenuItem.Checked = false;
            this.detailsToolStripMenuItem.Checked = false;
            this.tileToolStripMenuItem.Checked = true;

            this.listView1.View = View.Tile;
        }

        void tstbAddress_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter applies the same checks as the Go button.
            if(e.KeyCode == System.Windows.Forms.Keys.Return &&
                this.tstbAddress.Text.Length > 0 && RAPIHelpers.IsFolder(Main.GetRapi(),tstbAddress.Text))
            {
                this.StartPopulateDevice(this.tstbAddress.Text, false);
            }
        }

        /// <summary>
        /// Runs on the UI thread while a second thread shows the progress dialog. The finally block
        /// sets DevicePopulateFinished so the dialog closes even if populating throws.
        /// </summary>
        public void StartPopulateDevice(string path, bool bPopulateFolders)
        {
            this._CurrentPath = path;
            this.PopulatePath = path;

            // Must come before the thread starts; a signal left from the previous run would
            // otherwise end the dialog loop at once.
            this.DevicePopulateFinished.Reset();

            GettingInfoFromDevice = new Thread(new ThreadStart(ShowCommunicationDialog));
            GettingInfoFromDevice.Start();

            try
            {
                if (bPopulateFolders == true)
                    this.tvFolders.Populate(@"\*.*");
                PopulateRemote(path);
            }
            finally
            {
                this.DevicePopulateFinished.Set();
            }

            Win32.SetForegroundWindow(this.Handle);
        }

        /// <summary>
        /// Lets the base class handle the path first, then lists it from the device without
        /// refilling the tree.
        /// </summary>
        public override void Explore(string path)
        {
            base.Explore(path);

            StartPopulateDevice(path, false);
        }   

        public void PopulateRemote(string path)
        {
            // Without a device the method returns before clearing, so the old listing and path
            // stay on screen.
            if (Main.GetRapi() == null || Main.GetRapi().DevicePresent == false)
                return;

            this.listView1.Items.Clear();
            try
            {
                // Removes one trailing backslash, so "\Windows\" becomes "\Windows" and "\"
                // becomes "", giving the pattern "\*.*".
                if (path.EndsWith("\\"))
                    path = path.Substring(0, path.LastIndexOf('\\'));
                AutoCompleteStrings.Add(path);
                this.tstbAddress.AutoCompleteCustomSource = (this.AutoCompleteStrings);

                DateTime createTime, lastWriteTime;
                FileList list = Main.GetRapi().EnumFiles(path + "\\*.*");
                // A null listing leaves the view empty and returns before the path link and
                // OnFolderChange are updated.
                if (list == null)
                {
                    return;
                }

                String[] subitems;
                int fileIconIndex;
                foreach (FileInformation file in list)
                {
                    subitems = new String[6];

                    // The device attribute bits are read as System.IO.FileAttributes flags, so the
                    // Directory bit can be tested directly.
                    FileAttributes fileAttr = (FileAttributes)file.FileAttributes;
                    // The folder icon is the default, replaced by a name-based lookup for files
                    // only.
                    fileIconIndex = Main.GetIconManager().GetIconImageIndex("Closed Folder");
                    if ((fileAttr & FileAttributes.Directory) != FileAttributes.Directory)
                    {
                        fileIconIndex = Main.GetIconManager().GetIconImageIndex(file.FileName);
                    }

                    // Fills six columns: name, size, created, modified, friendly modified date and
                    // type.
                    subitems[0] = file.FileName;
                    subitems[1] = Utils.FormatSize(file.FileSize);

                    createTime = file.CreateTime;
                    lastWriteTime = file.LastWriteTime;

                    subitems[2] = Utils.FormatDate(createTime);
                    subitems[3] = Utils.FormatDate(lastWriteTime);
                    subitems[4] = Utils.FormatFriendlyDate(lastWriteTime);


                    if ((fileAttr & FileAttributes.Directory) != FileAttributes.Directory)
                    {
                        // Gives text such as ".txt file"; a name with no extension gives " file".
                        subitems[5] = String.Format("{0} file", Path.GetExtension(file.FileName));
                    }
                    else
                        subitems[5] = "Folder";

                    ListViewItem it = new ListViewItem(subitems, fileIconIndex);
                    // Builds the full device path. In folder "\My Documents", "a.txt" gets "\My
                    // Documents\a.txt"; at the root, where path is "", it gets "\a.txt".
                    if (path.EndsWith("\\"))
                        it.Tag = path + file.FileName;
                    else
                        it.Tag = path + "\\" + file.FileName;

                    this.listView1.Items.Add(it);
                }
            }
            catch
            {
            }

            if (path.EndsWith("\\"))
                this.tsslbPathLink.Text = path.Substring(0, path.LastIndexOf('\\'));
            else
                this.tsslbPathLink.Text = path;

            this._CurrentPath = path;
            tsslbPathLink.IsLink = true;
 
            // Raised with null event arguments after every listing that got past the null check.
            OnFolderChange.Invoke(this, null);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: puts the device folder tree in the left split panel and loads both icon
        /// lists from the form resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileExplorer_Device));
            this.tvFolders = new ExplorerTreeView_Device(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilSmallIcons
            // 
            this.ilSmallIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSmallIcons.ImageStream")));
            this.ilSmallIcons.Images.SetKeyName(0, "");
            this.ilSmallIcons.Images.SetKeyName(1, "");
            this.ilSmallIcons.Images.SetKeyName(2, "");
            this.ilSmallIcons.Images.SetKeyName(3, "");
            this.ilSmallIcons.Images.SetKeyName(4, "");
            this.ilSmallIcons.Images.SetKeyName(5, "");
            this.ilSmallIcons.Images.SetKeyName(6, "");
            this.ilSmallIcons.Images.SetKeyName(7, "");
            this.ilSmallIcons.Images.SetKeyName(8, "");
            this.ilSmallIcons.Images.SetKeyName(9, "");
            this.ilSmallIcons.Images.SetKeyName(10, "");
            this.ilSmallIcons.Images.SetKeyName(11, "");
            this.ilSmallIcons.Images.SetKeyName(12, "");
            // 
            // ilLargeIcons
            // 
            this.ilLargeIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLargeIcons.ImageStream")));
            this.ilLargeIcons.Images.SetKeyName(0, "");
            this.ilLargeIcons.Images.SetKeyName(1, "");
            this.ilLargeIcons.Images.SetKeyName(2, "");
            this.ilLargeIcons.Images.SetKeyName(3, "");
            this.ilLargeIcons.Images.SetKeyName(4, "");
            this.ilLargeIcons.Images.SetKeyName(5, "");
            this.ilLargeIcons.Images.SetKeyName(6, "");
            this.ilLargeIcons.Images.SetKeyName(7, "");
            this.ilLargeIcons.Images.SetKeyName(8, "");
            this.ilLargeIcons.Images.SetKeyName(9, "");
            this.ilLargeIcons.Images.SetKeyName(10, "");
            this.ilLargeIcons.Images.SetKeyName(11, "");
            this.ilLargeIcons.Images.SetKeyName(12, "");
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tvFolders);
            // 
            // listView1
            // 
            this.listView1.TileSize = new System.Drawing.Size(500, 150);
            // 
            // tvFolders
            // 
            this.tvFolders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvFolders.ImageIndex = 0;
            this.tvFolders.Location = new System.Drawing.Point(0, 0);
            this.tvFolders.Name = "tvFolders";
            this.tvFolders.SelectedImageIndex = 0;
            this.tvFolders.Size = new System.Drawing.Size(124, 100);
            this.tvFolders.TabIndex = 0;
            // 
            // FileExplorer_Device
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "FileExplorer_Device";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
             
    }

} //end of root namespace
