/*
 * Event data carrying the list of sync items that are to be removed.
 */
using System;
using System.Collections.Generic;

namespace MightySync
{
    class SyncItemRemoveArgs : EventArgs
    {
        public List<SyncItem> ToBeRemoved;

        public SyncItemRemoveArgs()
            : base()
        {

        }
    }
}
