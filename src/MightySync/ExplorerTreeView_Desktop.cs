using System;
using System.IO;
using System.Windows.Forms;

namespace MightySync
{
	/// <summary>
	/// The desktop's folder tree: My Documents, then each drive. Folders are read as they open.
	/// </summary>
	public class ExplorerTreeView_Desktop : ExplorerTreeView_Base
	{
		public ExplorerTreeView_Desktop() : base()
		{
			BeforeExpand += new TreeViewCancelEventHandler(ExplorerTreeView_Desktop_BeforeExpand);
		}

		private void ExplorerTreeView_Desktop_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			PopulateNode((ExplorerTreeNode)e.Node);
		}

		public override void Populate(string StartPath)
		{
			Nodes.Clear();

			AddFolderNode(Nodes, MightySync.Properties.Resources.MyDocuments,
				Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My Documents");

			foreach (LogicalDrive drive in LogicalDriveInfo.GetLogicalDrives())
			{
				string name = drive.VolumeName;
				if (name == null || name.Length == 0)
					name = drive.DriveType;

				AddFolderNode(Nodes, string.Format("{0} ({1})", name, drive.Drive.TrimEnd('\\')), drive.Drive,
					SystemIconsHash.ContainsKey(drive.DriveType) ? drive.DriveType : "Unknown");
			}
		}

		/// <summary>
		/// Replaces the node's children with its subfolders; a folder that can not be read stays
		/// empty.
		/// </summary>
		public override void PopulateNode(ExplorerTreeNode node)
		{
			node.Nodes.Clear();
			try
			{
				string[] folders = Directory.GetDirectories(node.AccessPath);
				Array.Sort(folders, StringComparer.OrdinalIgnoreCase);
				foreach (string folder in folders)
				{
					if ((File.GetAttributes(folder) & FileAttributes.Hidden) != FileAttributes.Hidden)
						AddFolderNode(node.Nodes, Path.GetFileName(folder), folder, "Closed Folder");
				}
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
		}

		/// <summary>
		/// A folder node gets a "dummy" child so that it shows an expand sign until it is read.
		/// </summary>
		private void AddFolderNode(TreeNodeCollection nodes, string text, string path, string icon)
		{
			ExplorerTreeNode node = new ExplorerTreeNode(text);
			node.AccessPath = path;
			node.ImageIndex = (int)SystemIconsHash[icon];
			node.SelectedImageIndex = node.ImageIndex;
			node.Nodes.Add(new ExplorerTreeNode("dummy"));
			nodes.Add(node);
		}
	}
}
