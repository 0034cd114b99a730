/*
 * Lays out the shared explorer: tool strips for navigation, view and address, a split pane whose
 * right side holds a six-column details list, and a status strip. Explore here only copies the
 * path into the address box; derived classes fill the list and keep _CurrentPath. Ghost rows stand
 * for synced items not yet on the device. They carry a GhostItem tag, which is how RemoveGhostItem
 * tells them from real rows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MightySync
{
	/// <summary>
	/// What the desktop and device explorers share: the folder tree pane, the file list with its
	/// six columns, the tool strips and the path link. Drops and folder changes are reported to
	/// whoever sets OnFileDragDrop and OnFolderChange.
	/// </summary>
	public class FileExplorer_Base : UserControl
	{
		public delegate void DragDropDelegate(object sender, EventArgs e);
		public delegate void FolderChangeDelegate(object sender, EventArgs e);

		/// <summary>
		/// These are plain delegate fields rather than events, so assigning one replaces any
		/// earlier handler, and each stays null until it is set.
		/// </summary>
		public DragDropDelegate OnFileDragDrop;
		public FolderChangeDelegate OnFolderChange;

		/// <summary>
		/// Starts empty. CurrentPath returns it, and the base Explore never changes it.
		/// </summary>
		protected string _CurrentPath = "";
		/// <summary>
		/// Together with lastSelectedColumn this is the column-sort state. It starts at column 0
		/// (Name) with the ascending flag off.
		/// </summary>
		protected bool bColSortAscending = false;
		protected int lastSelectedColumn = 0;

		private System.ComponentModel.IContainer components;
		protected ToolStrip toolStrip1;
		protected ToolStripButton toolStripButton3;
		protected ToolStripButton toolStripButton4;
		protected ToolStripButton tsbShowFolders;
		protected ToolStripButton tsbDelete;
		protected ToolStripDropDownButton tsddbView;
		protected ToolStripMenuItem listToolStripMenuItem;
		protected ToolStripMenuItem smallIconsToolStripMenuItem;
		protected ToolStripMenuItem largeIconsToolStripMenuItem;
		protected ToolStripMenuItem detailsToolStripMenuItem;
		protected ToolStripMenuItem tileToolStripMenuItem;
		protected ToolStrip toolStrip2;
		protected ToolStripTextBox tstbAddress;
		protected ToolStripButton tsbGo;
		protected SplitContainer splitContainer1;
		protected ListView listView1;
		private ColumnHeader chName;
		private ColumnHeader chSize;
		private ColumnHeader chCreated;
		private ColumnHeader chModified;
		private ColumnHeader chAge;
		private ColumnHeader chType;
		protected StatusStrip statusStrip1;
		protected ToolStripStatusLabel tsslbPathLink;
		protected ImageList ilSmallIcons;
		protected ImageList ilLargeIcons;

		public FileExplorer_Base()
		{
			InitializeComponent();
		}

		public string CurrentPath
		{
			get { return _CurrentPath; }
		}

		/// <summary>
		/// Shows the folder; the derived explorers fill the list.
		/// </summary>
		public virtual void Explore(string path)
		{
			tstbAddress.Text = path;
		}

		/// <summary>
		/// Shows a row for a synced item that is not in the device folder yet. If a row of that
		/// name is there already it is only dimmed.
		/// </summary>
		public virtual void AddGhostItem(SyncItem item)
		{
			// Any existing row with the same name, real or ghost, is only dimmed and no second row
			// is added. The compare ignores case, so "a.txt" matches "A.txt".
			string name = Path.GetFileName(item.LocationOnDevice);
			foreach (ListViewItem i in listView1.Items)
			{
				if (String.Compare(i.Text, name, true) == 0)
				{
					i.ForeColor = Color.DimGray;
					return;
				}
			}

			// Only two columns are filled, and the note goes in the Size column. Folders get the
			// closed-folder icon, and files get an icon looked up from their name.
			ListViewItem newitem = new ListViewItem(new string[2] { name, "Will be added on sync" },
				Main.GetIconManager().GetIconImageIndex(item.IsFolder ? "Closed Folder" : name));
			newitem.ForeColor = Color.DimGray;
			// RemoveGhostItem checks this tag, so a real row that was only dimmed above is never
			// removed by it.
			newitem.Tag = new GhostItem(item.LocationOnDevice);
			listView1.Items.Add(newitem);
		}

		/// <summary>
		/// Takes out the ghost row of the item with that path on either side; rows are matched
		/// by file name.
		/// </summary>
		public void RemoveGhostItem(string path)
		{
			string name = Path.GetFileName(path);
			// Walks backwards so that RemoveAt does not shift rows still to be visited. Every
			// ghost row with that name is removed, not just the first.
			for (int i = listView1.Items.Count - 1; i >= 0; i--)
			{
				ListViewItem item = listView1.Items[i];
				if (item.Tag is GhostItem && String.Compare(item.Text, name, true) == 0)
					listView1.Items.RemoveAt(i);
			}
		}

		/// <summary>
		/// Marks the sorted column's header with an arrow; SortOrder.None takes the arrow off.
		/// </summary>
		protected void ShowHeaderIcon(ListView list, int column, SortOrder order)
		{
			// If the column index is out of range, the header is left unchanged.
			if (column < 0 || column >= list.Columns.Count)
				return;

			ColumnHeader header = list.Columns[column];
			// Stripping any old arrow first stops arrows from stacking. For example, "Size ▲"
			// becomes "Size" and then "Size ▼" for Descending. Trailing spaces are stripped too.
			string text = header.Text.TrimEnd(' ', '\u25B2', '\u25BC');
			if (order == SortOrder.Ascending)
				text += " \u25B2";
			else if (order == SortOrder.Descending)
				text += " \u25BC";
			header.Text = text;
		}

		protected override void Dispose(bool disposing)
		{
			// components owns only the two image lists that were created with it; base.Dispose
			// disposes the child controls.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
			this.tsbShowFolders = new System.Windows.Forms.ToolStripButton();
			this.tsbDelete = new System.Windows.Forms.ToolStripButton();
			this.tsddbView = new System.Windows.Forms.ToolStripDropDownButton();
			this.listToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.smallIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.largeIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.detailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.tstbAddress = new System.Windows.Forms.ToolStripTextBox();
			this.tsbGo = new System.Windows.Forms.ToolStripButton();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.listView1 = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chSize = new System.Windows.Forms.ColumnHeader();
			this.chCreated = new System.Windows.Forms.ColumnHeader();
			this.chModified = new System.Windows.Forms.ColumnHeader();
			this.chAge = new System.Windows.Forms.ColumnHeader();
			this.chType = new System.Windows.Forms.ColumnHeader();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.tsslbPathLink = new System.Windows.Forms.ToolStripStatusLabel();
			this.ilSmallIcons = new System.Windows.Forms.ImageList(this.components);
			this.ilLargeIcons = new System.Windows.Forms.ImageList(this.components);
			this.toolStrip1.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButton3,
			this.toolStripButton4,
			this.tsbShowFolders,
			this.tsbDelete,
			this.tsddbView});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(400, 25);
			this.toolStrip1.TabIndex = 0;
			// 
			// toolStripButton3
			// 
			this.toolStripButton3.Image = global::MightySync.Properties.Resources.GoToParentFolderHS;
			this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton3.Name = "toolStripButton3";
			this.toolStripButton3.Size = new System.Drawing.Size(42, 22);
			this.toolStripButton3.Text = "Up";
			this.toolStripButton3.ToolTipText = "Go to the parent folder";
			// 
			// toolStripButton4
			// 
			this.toolStripButton4.Image = global::MightySync.Properties.Resources.RefreshDocViewHS;
			this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton4.Name = "toolStripButton4";
			this.toolStripButton4.Size = new System.Drawing.Size(66, 22);
			this.toolStripButton4.Text = "Refresh";
			// 
			// tsbShowFolders
			// 
			this.tsbShowFolders.CheckOnClick = true;
			this.tsbShowFolders.Image = global::MightySync.Properties.Resources.XPfolder_closed;
			this.tsbShowFolders.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbShowFolders.Name = "tsbShowFolders";
			this.tsbShowFolders.Size = new System.Drawing.Size(65, 22);
			this.tsbShowFolders.Text = "Folders";
			this.tsbShowFolders.ToolTipText = "Show/Hide the folder tree";
			// 
			// tsbDelete
			// 
			this.tsbDelete.Image = global::MightySync.Properties.Resources.DeleteHS;
			this.tsbDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbDelete.Name = "tsbDelete";
			this.tsbDelete.Size = new System.Drawing.Size(60, 22);
			this.tsbDelete.Text = "Delete";
			// 
			// tsddbView
			// 
			this.tsddbView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.listToolStripMenuItem,
			this.smallIconsToolStripMenuItem,
			this.largeIconsToolStripMenuItem,
			this.detailsToolStripMenuItem,
			this.tileToolStripMenuItem});
			this.tsddbView.Image = global::MightySync.Properties.Resources.ThumbnailView;
			this.tsddbView.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsddbView.Name = "tsddbView";
			this.tsddbView.Size = new System.Drawing.Size(61, 22);
			this.tsddbView.Text = "View";
			// 
			// listToolStripMenuItem
			// 
			this.listToolStripMenuItem.Name = "listToolStripMenuItem";
			this.listToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
			this.listToolStripMenuItem.Text = "List";
			// 
			// smallIconsToolStripMenuItem
			// 
			this.smallIconsToolStripMenuItem.Name = "smallIconsToolStripMenuItem";
			this.smallIconsToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
			this.smallIconsToolStripMenuItem.Text = "Small Icons";
			// 
			// largeIconsToolStripMenuItem
			// 
			this.largeIconsToolStripMenuItem.Name = "largeIconsToolStripMenuItem";
			this.largeIconsToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
			this.largeIconsToolStripMenuItem.Text = "Large Icons";
			// 
			// detailsToolStripMenuItem
			// 
			this.detailsToolStripMenuItem.Checked = true;
			this.detailsToolStripMenuItem.Name = "detailsToolStripMenuItem";
			this.detailsToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
			this.detailsToolStripMenuItem.Text = "Details";
			// 
			// tileToolStripMenuItem
			// 
			this.tileToolStripMenuItem.Name = "tileToolStripMenuItem";
			this.tileToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
			this.tileToolStripMenuItem.Text = "Tiles";
			// 
			// toolStrip2
			// 
			this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tstbAddress,
			this.tsbGo});
			this.toolStrip2.Location = new System.Drawing.Point(0, 25);
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.Padding = new System.Windows.Forms.Padding(0);
			this.toolStrip2.Size = new System.Drawing.Size(400, 25);
			this.toolStrip2.TabIndex = 1;
			// 
			// tstbAddress
			// 
			this.tstbAddress.AutoSize = false;
			this.tstbAddress.Margin = new System.Windows.Forms.Padding(0);
			this.tstbAddress.Name = "tstbAddress";
			this.tstbAddress.Size = new System.Drawing.Size(300, 25);
			// 
			// tsbGo
			// 
			this.tsbGo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tsbGo.Image = global::MightySync.Properties.Resources.GoLtrHS;
			this.tsbGo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbGo.Margin = new System.Windows.Forms.Padding(0);
			this.tsbGo.Name = "tsbGo";
			this.tsbGo.Size = new System.Drawing.Size(42, 22);
			this.tsbGo.Text = "Go";
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 50);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.listView1);
			this.splitContainer1.Size = new System.Drawing.Size(400, 228);
			this.splitContainer1.SplitterDistance = 124;
			this.splitContainer1.TabIndex = 2;
			// 
			// listView1
			// 
			this.listView1.AllowDrop = true;
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.chName,
			this.chSize,
			this.chCreated,
			this.chModified,
			this.chAge,
			this.chType});
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.FullRowSelect = true;
			this.listView1.Location = new System.Drawing.Point(0, 0);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(272, 228);
			this.listView1.TabIndex = 0;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// chName
			// 
			this.chName.Text = "Name";
			this.chName.Width = 150;
			// 
			// chSize
			// 
			this.chSize.Text = "Size";
			this.chSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.chSize.Width = 70;
			// 
			// chCreated
			// 
			this.chCreated.Text = "Created";
			this.chCreated.Width = 110;
			// 
			// chModified
			// 
			this.chModified.Text = "Modified";
			this.chModified.Width = 110;
			// 
			// chAge
			// 
			this.chAge.Text = "Last Change";
			this.chAge.Width = 90;
			// 
			// chType
			// 
			this.chType.Text = "Type";
			this.chType.Width = 90;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsslbPathLink});
			this.statusStrip1.Location = new System.Drawing.Point(0, 278);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(400, 22);
			this.statusStrip1.SizingGrip = false;
			this.statusStrip1.TabIndex = 3;
			// 
			// tsslbPathLink
			// 
			this.tsslbPathLink.Name = "tsslbPathLink";
			this.tsslbPathLink.Size = new System.Drawing.Size(0, 17);
			// 
			// ilSmallIcons
			// 
			this.ilSmallIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.ilSmallIcons.ImageSize = new System.Drawing.Size(16, 16);
			this.ilSmallIcons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ilLargeIcons
			// 
			this.ilLargeIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.ilLargeIcons.ImageSize = new System.Drawing.Size(32, 32);
			this.ilLargeIcons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// FileExplorer_Base
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.toolStrip2);
			this.Controls.Add(this.toolStrip1);
			this.Name = "FileExplorer_Base";
			this.Size = new System.Drawing.Size(400, 300);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
