using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MightySync
{
	/// <summary>
	/// A file as it was at the end of the last sync.
	/// </summary>
	public class ManifestItem : SyncItem
	{
		public string DesktopFileTimeStamp = "";
		public string DeviceFileTimeStamp = "";

		public ManifestItem()
		{
			// The manifest only holds files that were synced before.
			NewFile = false;
		}
	}

	/// <summary>
	/// The files of the last sync with their time stamps. Entries marked bRemoveMe are left out
	/// when it is saved.
	/// </summary>
	public class SyncManifest
	{
		[XmlIgnore]
		public List<ManifestItem> TheList = new List<ManifestItem>();

		[XmlArray("TheList")]
		public ManifestItem[] SavedItems
		{
			get
			{
				List<ManifestItem> kept = new List<ManifestItem>();
				foreach (ManifestItem item in TheList)
				{
					if (!item.bRemoveMe)
						kept.Add(item);
				}
				return kept.ToArray();
			}
			set
			{
				TheList = new List<ManifestItem>(value);
			}
		}

		public void AddItem(ManifestItem item)
		{
			TheList.Add(item);
		}
	}
}
