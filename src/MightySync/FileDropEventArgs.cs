/*
 * Event data for a file drop, carrying the dropped data and the sync type to use, which starts as
 * the default type.
 */
using System;

namespace MightySync
{
    public class FileDropEventArgs : EventArgs
    {
        public DragDropData Data;
        public SyncItem.eSyncType SyncType;

        public FileDropEventArgs()
            : base()
        {
            SyncType = SyncItem.eSyncType.Default;
        }
    }
}
