/*
 * Event data reporting whether a connection is up, fixed when the object is constructed.
 */
using System;

namespace MightySync
{
    class StatusArgs : EventArgs
    {
        public bool _Connected = false;

        public StatusArgs(bool bConnected)
        {
            _Connected = bConnected;
        }

        public bool Connected
        {
            get { return _Connected; }
        }

    }
}
