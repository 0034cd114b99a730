using System;
using System.Collections;
using System.Windows.Forms;

namespace MightySync
{
	/// <summary>
	/// Sorts list view rows by the text of one column; columns that hold dates sort by date.
	/// </summary>
	public class ListViewItemComparer : IComparer
	{
		private int col;
		private bool bAscending;

		public ListViewItemComparer(int column, bool bAscending)
		{
			col = column;
			this.bAscending = bAscending;
		}

		public int Compare(object x, object y)
		{
			string a = Text((ListViewItem)x);
			string b = Text((ListViewItem)y);
			DateTime dateA, dateB;
			int result;

			if (DateTime.TryParse(a, out dateA) && DateTime.TryParse(b, out dateB))
				result = DateTime.Compare(dateA, dateB);
			else
				result = String.Compare(a, b, true);

			return bAscending ? result : -result;
		}

		private string Text(ListViewItem item)
		{
			return col < item.SubItems.Count ? item.SubItems[col].Text : "";
		}
	}
}
