using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MightySync
{
	/// <summary>
	/// All the sync lists; this is what SyncDataManager saves.
	/// </summary>
	public class SyncMaster
	{
		public List<SyncElement> SyncElements = new List<SyncElement>();
	}

	/// <summary>
	/// One named sync list. Items added from Manage Sync stay uncommitted until Commit, and items
	/// taken out are only marked (bRemoveMe) until RemoveItems, so callers may delete while they
	/// walk TheList.
	/// </summary>
	public class SyncElement
	{
		public string SyncElementName = "";
		public List<SyncItem> TheList = new List<SyncItem>();

		private List<SyncItem> UncommittedItems = new List<SyncItem>();

		public SyncElement()
		{
		}

		public SyncElement(string name)
		{
			SyncElementName = name;
		}

		[XmlIgnore]
		public List<SyncItem> Items
		{
			get { return TheList; }
		}

		/// <summary>
		/// Adds the item unless the list holds the same desktop and device paths already.
		/// </summary>
		public bool AddSyncItem(SyncItem item, bool bUncommitted)
		{
			foreach (SyncItem i in TheList)
			{
				if (SyncItemCompare.Compare(i, item))
					return false;
			}

			TheList.Add(item);
			if (bUncommitted)
				UncommittedItems.Add(item);
			return true;
		}

		/// <summary>
		/// Keeps the items added since the last commit.
		/// </summary>
		public void Commit()
		{
			UncommittedItems.Clear();
		}

		public void DelSyncItem(SyncItem item)
		{
			item.bRemoveMe = true;
		}

		/// <summary>
		/// Marks every item whose device path (or desktop path) is the one given, ignoring case.
		/// </summary>
		public void DelSyncItem(string path, bool bDevicePath)
		{
			foreach (SyncItem item in TheList)
			{
				if (String.Compare(bDevicePath ? item.LocationOnDevice : item.LocationOnDesktop, path, true) == 0)
					item.bRemoveMe = true;
			}
		}

		/// <summary>
		/// Takes the marked items out of the list.
		/// </summary>
		public void RemoveItems()
		{
			for (int i = TheList.Count - 1; i >= 0; i--)
			{
				if (TheList[i].bRemoveMe)
					TheList.RemoveAt(i);
			}
		}

		/// <summary>
		/// Undoes what Manage Sync did since the last commit: the marks are cleared and the
		/// uncommitted items are taken out again.
		/// </summary>
		public void ClearRemoveItems()
		{
			foreach (SyncItem item in TheList)
				item.bRemoveMe = false;

			foreach (SyncItem item in UncommittedItems)
				TheList.Remove(item);
			UncommittedItems.Clear();
		}
	}
}
