/*
 * Holds one drive's root path, type label, volume label and file system.
 */
namespace MightySync
{
    public class LogicalDrive
    {
        public string Drive;
        public string DriveType;
        public string VolumeName;
        public string FileSystem;

    }
}
