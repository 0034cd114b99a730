using System;
using System.Collections;
using System.Windows.Forms;

namespace MightySync
{
	/// <summary>
	/// Folder tree of an explorer. The nodes use the program's shared small icons, looked up by
	/// name in SystemIconsHash.
	/// </summary>
	public abstract class ExplorerTreeView_Base : TreeView
	{
		protected Hashtable SystemIconsHash;

		public ExplorerTreeView_Base()
		{
			ImageList = Main.GetIconManager().SmallIcons;
			SystemIconsHash = Main.GetIconManager().SystemIconsHash;
		}

		/// <summary>
		/// Fills the top level of the tree.
		/// </summary>
		public abstract void Populate(string StartPath);

		/// <summary>
		/// Fills the children of a node as it opens.
		/// </summary>
		public abstract void PopulateNode(ExplorerTreeNode node);
	}
}
