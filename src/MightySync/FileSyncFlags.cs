/*
 * Flags describing where a file was found and which sync action applies to it.
 */
namespace MightySync
{
    /// <summary>
    /// File state
    /// 
    /// </summary>
    public enum FileSyncFlags
    {
        FL_NotFound,
        FL_FromDesktop,
        FL_FromDevice,
        FL_Sync,
        FL_Delete,
        FL_Convert,
        FL_Conflict,
        FL_Unchanged
    }
}
