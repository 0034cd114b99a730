/*
 * Desktop-side file browser with a folder tree beside a list of the current folder's subfolders
 * and files. PopulateLocal shows a folder: tree selection, double-click, the up and refresh
 * buttons, the address box and Explore all route to it. It records _CurrentPath and raises
 * OnFolderChange. A real list item's Tag holds its full path as a string, while a pending sync
 * addition placed by AddGhostItem holds a GhostItem, and every handler here checks for ghosts
 * before casting Tag to string. Drags carry a DragDropData listing the selected paths, and drops
 * arriving from another source are passed on through OnFileDragDrop.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using OpenNETCF.Desktop.Communication;
namespace MightySync
{
	public class FileExplorer_Desktop : FileExplorer_Base
	{
		private System.ComponentModel.IContainer components;

		private ExplorerTreeView_Desktop tvFolders;

		/// <summary>
		/// Returns the list's live selection, or null instead of an empty collection when nothing
		/// is selected, so callers must test for null.
		/// </summary>
		public ListView.SelectedListViewItemCollection CurrentSelection
		{
			get
			{
				if (listView1.SelectedItems.Count > 0)
					return this.listView1.SelectedItems;
		
				return null;
			}			
		}

		/// <summary>
		/// The list, toolbar and split container are not declared in this class, so they come from
		/// FileExplorer_Base. Image lists come from the shared icon manager so that indexes from
		/// GetIconImageIndex and GetSystemIconIndex match them.
		/// </summary>
		public FileExplorer_Desktop()
		{
			InitializeComponent();

			listView1.SmallImageList = Main.GetIconManager().SmallIcons;
			listView1.LargeImageList = Main.GetIconManager().LargeIcons;

			tsbGo.Click += new EventHandler(tsbGo_Click);
			tsbShowFolders.CheckedChanged += new EventHandler(tsbShowFolders_CheckedChanged);
			tsslbPathLink.Click += new EventHandler(tsslbPathLink_Click);
			tstbAddress.KeyUp += new KeyEventHandler(tstbAddress_KeyUp);
			tvFolders.AfterSelect += new TreeViewEventHandler(tvFolders_AfterSelect);
			listView1.DragDrop += new DragEventHandler(listView1_DragDrop);
			listView1.ColumnClick += new ColumnClickEventHandler(listView1_ColumnClick);
			listView1.DoubleClick += new EventHandler(listView1_DoubleClick);
			listView1.ItemDrag += new ItemDragEventHandler(listView1_ItemDrag);
			listView1.DragOver += new DragEventHandler(listView1_DragOver);
			listToolStripMenuItem.Click += new EventHandler(listToolStripMenuItem_Click);
			smallIconsToolStripMenuItem.Click += new EventHandler(smallIconsToolStripMenuItem_Click);
			largeIconsToolStripMenuItem.Click += new EventHandler(largeIconsToolStripMenuItem_Click);
			detailsToolStripMenuItem.Click += new EventHandler(detailsToolStripMenuItem_Click);
			tileToolStripMenuItem.Click += new EventHandler(tileToolStripMenuItem_Click);
			toolStripButton3.Click += new EventHandler(toolStripButton3_Click);
			toolStripButton4.Click += new EventHandler(toolStripButton4_Click);
			tsbDelete.Click += new EventHandler(tsbDelete_Click);

			// The collapse flag is also set directly because CheckedChanged fires only when
			// Checked actually changes value.
			tsbShowFolders.Checked = true;
			splitContainer1.Panel1Collapsed = false;
		}

		/// <summary>
		/// Ghost rows are skipped because their Tag is a GhostItem, not a path string. The list is
		/// rebuilt afterwards even when the user answers No or nothing is selected.
		/// </summary>
		void tsbDelete_Click(object sender, EventArgs e)
		{
			if (listView1.SelectedItems.Count > 0 && MessageBox.Show("This will send the selected files to the recycle bin.\nAre you sure?", "File Recycle",
													MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				foreach (ListViewItem i in listView1.SelectedItems)
				{
					if (i.Tag.GetType() != typeof(GhostItem))
						Shell.RecycleFile((string)i.Tag);
				}
			}

			PopulateLocal(_CurrentPath);
		}

		/// <summary>
		/// Compares the full path case-insensitively with each real item's Tag and tints every
		/// match. Tints stay until PopulateLocal rebuilds the list.
		/// </summary>
		public void HighlightFile(string file)
		{
			foreach (ListViewItem i in listView1.Items)
			{
				if (i.Tag.GetType() != typeof(GhostItem) && String.Compare(file, (string)i.Tag, true) == 0)
					i.BackColor = Color.LightBlue;
			}
		}

		/// <summary>
		/// If a row with the same file name is already listed, compared case-insensitively, it is
		/// only greyed and nothing is added. Otherwise a grey placeholder row is appended, for
		/// example "a.txt" with the note "Will be added on sync". Folders take their icon from
		/// LocationOnDevice. The next PopulateLocal clears all placeholders.
		/// </summary>
		public override void AddGhostItem(SyncItem item)
		{
			foreach (ListViewItem i in listView1.Items)
			{
				if (String.Compare(i.Text, Path.GetFileName(item.LocationOnDesktop), true) == 0)
				{
					i.ForeColor = Color.DimGray;
					return;
				}

			}

			string [] row = new string[2] { Path.GetFileName(item.LocationOnDesktop), "Will be added on sync" };

			string name = item.IsFolder ? item.LocationOnDevice : Path.GetFileName(item.LocationOnDesktop);

			ListViewItem newitem = new ListViewItem(row, Main.GetIconManager().GetIconImageIndex(name));
			newitem.ForeColor = System.Drawing.Color.DimGray;
			newitem.Tag = new GhostItem(item.LocationOnDesktop);

			listView1.Items.Add(newitem);

		}

		public void PopulateLocal(string path)
		{
			// Adds a trailing separator to a bare drive name, so "C:" becomes "C:\". Without it,
			// Windows treats "C:" as that drive's current directory.
			if (path.Length <= 2 && !path.EndsWith(Path.DirectorySeparatorChar.ToString()))
				path += Path.DirectorySeparatorChar;

			// For a missing folder, the list and _CurrentPath stay as they were.
			if (!Directory.Exists(path))
				return;

			_CurrentPath = path;
			listView1.Items.Clear();
			DateTime fileCreateTime, fileWriteTime;
			long size = 0;

			// Folders are listed before files. The six columns are name, size (blank for folders),
			// created, modified, friendly modified and type.
			foreach (string subdir in Directory.GetDirectories(path))
			{
				String[] strRow = new String[6];
				// Keeps the text after the last separator, so "C:\Data\Docs" gives "Docs".
				strRow[0] = subdir.Substring(subdir.LastIndexOf(Path.DirectorySeparatorChar) + 1, subdir.Length - subdir.LastIndexOf(Path.DirectorySeparatorChar) - 1);
				strRow[1] = "";
				fileCreateTime = Directory.GetCreationTime(subdir);
				fileWriteTime = Directory.GetLastWriteTime(subdir);
				strRow[2] = Utils.FormatDate(fileCreateTime);
				strRow[3] = Utils.FormatDate(fileWriteTime);
				strRow[4] = Utils.FormatFriendlyDate(fileWriteTime);
				strRow[5] = Win32.GetFileType(subdir);

				ListViewItem newChildItem = new ListViewItem(strRow);
				newChildItem.Tag = subdir;
				newChildItem.ImageIndex = Main.GetIconManager().GetSystemIconIndex("Closed Folder");

				listView1.Items.Add(newChildItem);
			}

			foreach (string file in Directory.GetFiles(path))
			{
				FileInfo FI = new FileInfo(file);
				size = FI.Length;
				String[] strRow = new String[6];
				strRow[0] = Path.GetFileName(file);
				strRow[1] = Utils.FormatSize(size);
				fileCreateTime = Directory.GetCreationTime(file);
				fileWriteTime = Directory.GetLastWriteTime(file);
				strRow[2] = Utils.FormatDate(fileCreateTime);
				strRow[3] = Utils.FormatDate(fileWriteTime);
				strRow[4] = Utils.FormatFriendlyDate(fileWriteTime);
				strRow[5] = Win32.GetFileType(file);

				ListViewItem newChildItem = new ListViewItem(strRow);
				newChildItem.Tag = file;

				newChildItem.ImageIndex = Main.GetIconManager().GetIconImageIndex(file);
				
				listView1.Items.Add(newChildItem);
			}

			// The status link shows the path without a trailing separator, so "C:\Data\" shows as
			// "C:\Data". Clicking it opens that path through the shell.
			if (path.EndsWith(Path.DirectorySeparatorChar.ToString()))
				tsslbPathLink.Text = path.Substring(0, path.Length-1);
			else
				tsslbPathLink.Text = path;

			tsslbPathLink.IsLink = true;

			// Listeners are notified with null event args.
			OnFolderChange(this, null);
		}

		public override void Explore(string path)
		{
			base.Explore(path);
			PopulateLocal(path);
		}

		/// <summary>
		/// Each click flips the single shared direction flag, even on a new column. So after
		/// sorting column 1 ascending, a click on column 3 sorts it descending. The old column's
		/// header arrow is cleared before the new one is drawn.
		/// </summary>
		private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			bColSortAscending = !bColSortAscending;
			this.listView1.ListViewItemSorter = new ListViewItemComparer(e.Column,bColSortAscending);

			if (e.Column != this.lastSelectedColumn)
			{
				ShowHeaderIcon(this.listView1, this.lastSelectedColumn, 
					SortOrder.None);
				this.lastSelectedColumn = e.Column;
			}

			ShowHeaderIcon(this.listView1, e.Column, 
				bColSortAscending ? SortOrder.Ascending :
				SortOrder.Descending);

			listView1.Sort();
		}

		private void tsslbPathLink_Click(object sender, EventArgs e)
		{
			if ( tsslbPathLink.IsLink)
				Process.Start(tsslbPathLink.Text);
		}

		/// <summary>
		/// Handles only DragDropData payloads and ignores drops that started in this same explorer.
		/// KeyState bit 8 is the Ctrl key, which marks the drop ToDesktopOnly; otherwise the args
		/// keep their default sync type. The OnFileDragDrop listeners do the actual transfer.
		/// </summary>
		private void listView1_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DragDropData.Format.Name))
			{
				DragDropData data = (DragDropData)e.Data.GetData(DragDropData.Format.Name);

				if (data.Sender == this)	// dont drop on self
					return;
				FileDropEventArgs fd = new FileDropEventArgs();
				fd.Data = data;
				if ((e.KeyState & 8) == 8) // ctrl key
					fd.SyncType = SyncItem.eSyncType.ToDesktopOnly;
				OnFileDragDrop(this, fd);
			}
		}

		/// <summary>
		/// A ghost anywhere in the selection cancels the whole drag, not just that item.
		/// </summary>
		private void listView1_ItemDrag(object sender, ItemDragEventArgs e)
		{

			DragDropData data = new DragDropData(this);
			data.FileList = new List<string>();

			foreach (ListViewItem i in listView1.SelectedItems)
			{
				if (i.Tag.GetType() == typeof(GhostItem)) // dont drag the ghost items
					return;

				data.FileList.Add((string)i.Tag);
			}
			
				

			DataObject dragData = new DataObject(DragDropData.Format.Name, data);
				
			listView1.DoDragDrop(dragData, DragDropEffects.All);
			
		}

		/// <summary>
		/// Holding Ctrl gives Move when the source allows it; otherwise the effect is All.
		/// </summary>
		private void listView1_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.All;
			if ((e.KeyState & 8) == 8 && (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
			{
				e.Effect = DragDropEffects.Move;
			}

			return;

		}

		/// <summary>
		/// Uses only the first selected item and opens it only if it is an existing directory, so
		/// double-clicking a file does nothing.
		/// </summary>
		private void listView1_DoubleClick(object sender, EventArgs e)
		{
			if (listView1.SelectedItems.Count < 1)
				return;

			if (listView1.SelectedItems[0].Tag != null && listView1.SelectedItems[0].Tag.GetType() == typeof(GhostItem))
				return;

			string dir = (string)listView1.SelectedItems[0].Tag;

			if (Directory.Exists(dir))
				this.PopulateLocal(dir);
		}

		private void tsbShowFolders_CheckedChanged(object sender, EventArgs e)
		{
			splitContainer1.Panel1Collapsed = !tsbShowFolders.Checked;
		}

		private void tvFolders_AfterSelect(object sender, TreeViewEventArgs e)
		{
			ExplorerTreeNode node = (ExplorerTreeNode)tvFolders.SelectedNode;
			if (node != null)
				this.PopulateLocal(node.AccessPath);
		}

		/// <summary>
		/// Cuts at the last separator, so "C:\Data\Docs" gives "C:\Data". From "C:\" it gives "C:",
		/// which PopulateLocal turns back into "C:\".
		/// </summary>
		private void toolStripButton3_Click(object sender, EventArgs e)
		{
			// up
			string parent = this._CurrentPath.Substring(0, this._CurrentPath.LastIndexOf(Path.DirectorySeparatorChar));
			this.PopulateLocal(parent);
		}

		private void toolStripButton4_Click(object sender, EventArgs e)
		{
			// refresh
			this.PopulateLocal(this._CurrentPath);
		}

		/// <summary>
		/// Each view item clears the other four checks and checks itself, so exactly one view is
		/// marked.
		/// </summary>
		private void listToolStripMenuItem_Click(object sender, EventArgs e)
		{
			detailsToolStripMenuItem.Checked = false;
			largeIconsToolStripMenuItem.Checked = false;
			smallIconsToolStripMenuItem.Checked = false;
			tileToolStripMenuItem.Checked = false;
			listToolStripMenuItem.Checked = true;

			this.listView1.View = View.List;
		}

		private void smallIconsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			listToolStripMenuItem.Checked = false;
			detailsToolStripMenuItem.Checked = false;
			largeIconsToolStripMenuItem.Checked = false;
			tileToolStripMenuItem.Checked = false;
			smallIconsToolStripMenuItem.Checked = true;
			this.listView1.View = View.SmallIcon;
		}

		private void largeIconsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			listToolStripMenuItem.Checked = false;
			detailsToolStripMenuItem.Checked = false;
			smallIconsToolStripMenuItem.Checked = false;
			tileToolStripMenuItem.Checked = false;
			largeIconsToolStripMenuItem.Checked = true;
			this.listView1.View = View.LargeIcon;
		}

		private void detailsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			listToolStripMenuItem.Checked = false;
			smallIconsToolStripMenuItem.Checked = false;
			largeIconsToolStripMenuItem.Checked = false;
			tileToolStripMenuItem.Checked = false;
			detailsToolStripMenuItem.Checked = true;
			this.listView1.View = View.Details;
		}

		private void tileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			listToolStripMenuItem.Checked = false;
			smallIconsToolStripMenuItem.Checked = false;
			largeIconsToolStripMenuItem.Checked = false;
			detailsToolStripMenuItem.Checked = false;
			tileToolStripMenuItem.Checked = true;
			this.listView1.View = View.Tile;

		}


		/// <summary>
		/// The address text is used as typed when it is non-empty and names an existing directory.
		/// Enter in the address box does the same below.
		/// </summary>
		private void tsbGo_Click(object sender, EventArgs e)
		{
			if (tstbAddress.Text.Length > 0 && Directory.Exists(tstbAddress.Text))
				this.PopulateLocal(tstbAddress.Text);
		}

		private void tstbAddress_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return && tstbAddress.Text.Length > 0 && Directory.Exists(tstbAddress.Text))
				this.PopulateLocal(tstbAddress.Text);
			
		}
		private void FileExplorer_DragOver(object sender, DragEventArgs e)
		{
			object obj = e.Data.GetDataPresent(DragDropData.Format.Name);
				
			if (obj != null && obj.GetType() == typeof(GhostItem))
				e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Stretches the address box across the toolbar beside the Go button, then fills the tree
		/// starting from an empty root path.
		/// </summary>
		private void FileExplorer_Desktop_Load(object sender, EventArgs e)
		{
			tstbAddress.Width = toolStrip2.Width - tsbGo.Width;

			tvFolders.Populate(string.Empty);
		}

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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileExplorer_Desktop));
			this.tvFolders = new ExplorerTreeView_Desktop();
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
			this.listView1.TileSize = new System.Drawing.Size(350, 100);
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
			// FileExplorer_Desktop
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "FileExplorer_Desktop";
			this.Load += new System.EventHandler(this.FileExplorer_Desktop_Load);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

	#region Extra classes
	/// <summary>
	/// Tree node whose AccessPath is the folder PopulateLocal opens when the node is selected. It
	/// is set apart from the displayed name.
	/// </summary>
	public class ExplorerTreeNode : TreeNode
	{
		public string AccessPath;

		public ExplorerTreeNode(string name) : base(name)
		{
		}

	}
	#endregion

}
