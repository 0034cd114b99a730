/*
 * Two sync items match when their desktop and device locations are both equal, ignoring case, so
 * "C:\A.txt" matches "c:\a.txt".
 */
using System;

namespace MightySync
{
    class SyncItemCompare
    {
        public static bool Compare(SyncItem a, SyncItem b)
        {
            if (String.Compare(a.LocationOnDesktop, b.LocationOnDesktop, true) == 0 &&
                String.Compare(a.LocationOnDevice, b.LocationOnDevice, true) == 0)
            {
                return true;
            }
            return false;
        }
    }
}
