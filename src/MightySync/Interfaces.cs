using System;
using System.Windows.Forms;
using OpenNETCF.Desktop.Communication;
using System.Collections.Generic;

// This is used by the sync service to determine what the
// entities managing it require at runtime

namespace MightySync
{
#region Synchronization Interfaces
	/// <summary>
	/// Flags enum: each base value uses its own bit so values can be combined and tested with
	/// bitwise AND.
	/// </summary>
	[Flags]
	public enum NotificationEvents : int
			{
			None = 0x00000000,

			DirectoriesAdded = 0x00000001,
			DirectoriesModified = 0x00000002,
			DirectoriesDeleted = 0x00000004,

			FilesAdded = 0x00000008,
			FilesModified = 0x00000010,
			FilesDeleted = 0x00000020,

			DirectoryEvents = DirectoriesAdded | DirectoriesModified | DirectoriesDeleted,
			FileEvents = FilesAdded | FilesModified | FilesDeleted,

			AddedEvents = DirectoriesAdded | FilesAdded,
			ChangedEvents = DirectoriesModified | FilesModified,
			DeletedEvents = DirectoriesDeleted | FilesDeleted,
			/// <summary>
			/// Covers all six base bits, the same set as DirectoryEvents | FileEvents.
			/// </summary>
			ModifiedEvents = AddedEvents | ChangedEvents | DeletedEvents,
			/// <summary>
			/// unchecked is needed because 0xFFFFFFFF does not fit in int; it sets every bit,
			/// including ones with no named event.
			/// </summary>
			AllEvents = unchecked((int)0xFFFFFFFF),
			};

	public interface IMightySubscriber
	{
		RAPI GetRapi();
		/// <summary>
		/// Lets a subscriber limit which notifications it receives, as a NotificationEvents mask.
		/// </summary>
		NotificationEvents EventsOfInterest { get; }
		void Notify(object sender, EventArgs args);
	}

	// Generic sync file object - to be kept in an array
	public class SyncItem
	{
		public string LocationOnDevice = "";
		public string LocationOnDesktop = "";

		public string DateOnDevice = "";
		public string DateOnDesktop = "";

		public string TemporaryFileOnDesktop = "";
		public string TemporaryFileOnDevice = "";

		public bool bTemporary = false;
		public bool bMarkForDeletion = false;
		public bool bMarkForToDesktop = false;
		public bool bMarkForToDevice = false;

		public enum eSyncType
		{
			Any,
			ToDesktopOnly,
			ToDeviceOnly,
			/// <summary>
			/// What a drop gives without Ctrl held: both directions, the same as Any.
			/// </summary>
			Default = Any
		}

		public bool IsFolder = false;
		public eSyncType SyncType = eSyncType.Any;
		public bool SyncAllSubFolders = false;
		public string TimeStamp = "";
		public Conversions.ConversionType ConversionType = Conversions.ConversionType.NoConversion;

		// Worked out by each sync
		public FileSyncFlags SyncFlag = FileSyncFlags.FL_NotFound;
		public bool bShouldDelete = false;
		/// <summary>
		/// True until the manifest holds the file; a file missing on one side then counts as
		/// deleted rather than new.
		/// </summary>
		public bool NewFile = true;
		public bool bSkipManifestCheck = false;
		/// <summary>
		/// Marks the item to be taken out of its list (sync list or manifest).
		/// </summary>
		public bool bRemoveMe = false;
		public bool bDeleteAfterCopy = false;

		/// <summary>
		/// Returns the text after the last backslash of the desktop path, or of the device path
		/// when the desktop path is empty; a path with no backslash is returned whole.
		/// </summary>
		public string GetFilename()
		{
			if (LocationOnDesktop != "")
			{
			return LocationOnDesktop.Substring(LocationOnDesktop.LastIndexOf('\\') + 1,
							LocationOnDesktop.Length - LocationOnDesktop.LastIndexOf('\\') -
							1);
			}
			else
			{
			return LocationOnDevice.Substring(LocationOnDevice.LastIndexOf('\\') + 1,
							LocationOnDevice.Length - LocationOnDevice.LastIndexOf('\\') - 1);
			}
		}
	}

	public interface IMightySync
	{
		void LocateDevice();

		void SyncTo(NotificationEvents events);
		void SyncFrom(NotificationEvents events);

		List<SyncItem> SyncToList { get; }
		List<SyncItem> SyncFromList { get; }

		void Notify(object sender, EventArgs args);
	}
#endregion
}
