/*
 * Shows only the folders of the connected device as a tree, reading them through the RAPI object
 * from Main.GetRapi. Populate fills the top level from StartPath. Every folder node gets one child
 * named "dummy" so the tree draws an expand button before its contents are known. PopulateNode
 * runs on expand, on select and on double click. It swaps that placeholder for the folder's real
 * subfolders, using each node's AccessPath as the device path to list. Nodes must be
 * ExplorerTreeNode instances, since every handler casts to that type.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using OpenNETCF.Desktop.Communication;
using System.ComponentModel;

namespace MightySync
{
   	public class ExplorerTreeView_Device : ExplorerTreeView_Base
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList ilSystemIcons;

		public ExplorerTreeView_Device() : base()
		{
			// All three events route to PopulateNode, so a node's children are re-read from the
			// device each time any of them fires.
			this.DoubleClick += new EventHandler(ExplorerTreeView_Device_DoubleClick);
			AfterSelect +=new TreeViewEventHandler(ExplorerTreeView_Device_AfterSelect);
			BeforeExpand +=new TreeViewCancelEventHandler(ExplorerTreeView_Device_BeforeExpand);

			InitializeComponent();
		}

		/// <summary>
		/// Registers with the designer container first, then wires the same three handlers as the
		/// parameterless constructor.
		/// </summary>
		public ExplorerTreeView_Device(IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			//
			this.DoubleClick += new EventHandler(ExplorerTreeView_Device_DoubleClick);
			AfterSelect +=new TreeViewEventHandler(ExplorerTreeView_Device_AfterSelect);
			BeforeExpand +=new TreeViewCancelEventHandler(ExplorerTreeView_Device_BeforeExpand);

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void ExplorerTreeView_Device_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			if (e.Node == null)
				return;

			// BeforeExpand fires before the tree draws children, so loading here shows real
			// folders in place of the placeholder.
			ExplorerTreeNode node = (ExplorerTreeNode) e.Node;
			PopulateNode(node);
		}

		private void ExplorerTreeView_Device_AfterSelect(object sender, TreeViewEventArgs e)
		{
			ExplorerTreeNode node = (ExplorerTreeNode) e.Node;
			PopulateNode(node);
		}

		private void ExplorerTreeView_Device_DoubleClick(object sender, EventArgs e)
		{
			if (this.SelectedNode == null)
				return;

			ExplorerTreeNode node = (ExplorerTreeNode) this.SelectedNode;
			PopulateNode(node);
		}

		/// <summary>
		/// Starts by dropping the placeholder, so a node whose path is not a directory ends with no
		/// children rather than a stale "dummy".
		/// </summary>
		public override void PopulateNode(ExplorerTreeNode node)
		{
			string path = node.AccessPath;

			// if there's a dummy node, clear it
			if ((node.Nodes.Count == 1) && (node.Nodes[0].Text == "dummy"))
			{
				node.Nodes.Clear();
			}

			// make sure this is a valid directory
            RAPI rapi = Main.GetRapi();
			RAPI.RAPIFileAttributes attribs = rapi.GetDeviceFileAttributes(path);

			// Stops when the device reports no directory flag for the path; the node then keeps
			// whatever children it had apart from the placeholder.
			if ((attribs & RAPI.RAPIFileAttributes.Directory) != RAPI.RAPIFileAttributes.Directory)
				return ;

			// clear any children nodes
			node.Nodes.Clear();

           // Children are already cleared, so a failed listing leaves the node empty, and the
           // exception is swallowed.
           try
           {
               // The wildcard lists every entry in the folder; only entries with the directory bit
               // become nodes below.
               FileList files = rapi.EnumFiles(path + @"\*.*");
               if (files == null)
                   return;

               string fn;
               ExplorerTreeNode treeNodeChild;
               ExplorerTreeNode treeNodeDummy;

               foreach (FileInformation fi in files)
               {
                   fn = fi.FileName;

                   // directory
                   if ((fi.FileAttributes & (uint)FileAttributes.Directory) == (uint)FileAttributes.Directory)
                   {
                       // Shows only the part after the last backslash; a name with none is shown
                       // whole.
                       treeNodeChild = new ExplorerTreeNode(fn.Substring(fn.LastIndexOf('\\') + 1, fn.Length - fn.LastIndexOf('\\') - 1));
                       treeNodeChild.ImageIndex = (int)SystemIconsHash["Closed Folder"];
                       treeNodeChild.SelectedImageIndex = (int)SystemIconsHash["Closed Folder"];
                       // Builds the child's device path from its parent's; for example, path "\My
                       // Documents" and fn "Work" give "\My Documents\Work".
                       treeNodeChild.AccessPath = path + @"\" + fn;
                       treeNodeDummy = new ExplorerTreeNode("dummy");
                       treeNodeChild.Nodes.Add(treeNodeDummy);

                       treeNodeChild.Collapse();

                       node.Nodes.Add(treeNodeChild);
                   }
               }
           }
           catch
           {

           }
		}

		public override void Populate(string StartPath)
		{
            RAPI rapi = Main.GetRapi();
			// Does nothing without a present device, leaving any existing nodes in place.
			if (rapi == null || !rapi.DevicePresent)
				return ;

			FileList fileList = null;
			ExplorerTreeNode treeNodeChild = null;
			ExplorerTreeNode treeNodeDummy = null;

			try
			{
				fileList = rapi.EnumFiles(StartPath);

				if (fileList == null)
					return ;
			}
			catch
			{
				return ;
			}

			// Clears only after the listing succeeded, so a failed refresh keeps the old tree.
			this.Nodes.Clear();
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

			foreach (FileInformation file in fileList)
			{
				// only process directories
				if ((file.FileAttributes & (uint)FileAttributes.Directory) == (uint)FileAttributes.Directory)
				{
					treeNodeChild = new ExplorerTreeNode(file.FileName);
					treeNodeChild.ImageIndex = (int)SystemIconsHash["Closed Folder"];
					treeNodeChild.SelectedImageIndex = treeNodeChild.ImageIndex;
					// Top-level paths are rooted at a single backslash; for example, a folder
					// named "Windows" gets "\Windows".
					treeNodeChild.AccessPath = @"\" + file.FileName;
					treeNodeDummy = new ExplorerTreeNode("dummy");
					treeNodeChild.Nodes.Add(treeNodeDummy);

					treeNodeChild.Collapse();

					Nodes.Add(treeNodeChild);
				}
			}
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ilSystemIcons = new System.Windows.Forms.ImageList(this.components);
			this.ilSystemIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.ilSystemIcons.ImageSize = new System.Drawing.Size(16, 16);
			this.ilSystemIcons.TransparentColor = System.Drawing.Color.Transparent;
		}
	}
}
