/*
 * Lists the machine's logical drives with Environment.GetLogicalDrives and describes each one
 * using the kernel32 GetDriveType and GetVolumeInformation calls. GetLogicalDrives builds one
 * LogicalDrive per root. It takes the type label from GetDriveTypeInfo, which enumerates the
 * drives again and maps the native type code to a display string. Volume and file system are read
 * only for drives that are neither CD nor removable. GetVolumeName is a standalone lookup that
 * returns an empty string whenever the volume can't be read.
 */
using System;
using System.Text;

namespace MightySync
{
    public class LogicalDriveInfo
    {
        /// <summary>
        /// Values are the GetDriveType return codes 0 to 6 in order, because the DllImport returns
        /// this enum directly and the numbering must line up.
        /// </summary>
        public enum DriveType : uint
        {
            DRIVE_UNKNOWN = 0,
            DRIVE_NO_ROOT_DIR,
            DRIVE_REMOVABLE,
            DRIVE_FIXED,
            DRIVE_REMOTE,
            DRIVE_CDROM,
            DRIVE_RAMDISK            
        }
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        private static extern DriveType GetDriveType(string lpRootPathName); 

        [System.Runtime.InteropServices.DllImport("Kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern bool GetVolumeInformation(
             string RootPathName, 
             System.Text.StringBuilder VolumeNameBuffer, 
             int VolumeNameSize, 
             out uint VolumeSerialNumber, 
             out uint MaximumComponentLength, 
             out uint FileSystemFlags, 
             System.Text.StringBuilder FileSystemNameBuffer, 
             int nFileSystemNameSize);
             

        public static LogicalDrive[] GetLogicalDrives()
        {
            DriveType driType = DriveType.DRIVE_UNKNOWN;
            string[] drives = System.Environment.GetLogicalDrives();
            // One entry per root, filled in the same order the roots were returned.
            LogicalDrive[] drive =  new LogicalDrive[drives.Length];

            int idx=0;

            foreach(string s in drives)
            {
                drive[idx] = new LogicalDrive();
                // This native result is used only to decide whether to query the volume below; the
                // stored label comes from a separate lookup.
                driType = GetDriveType(s);
                drive[idx].Drive = s;
                // GetDriveTypeInfo scans the drive list again and calls GetDriveType a second time
                // for the same root.
                drive[idx].DriveType = GetDriveTypeInfo(s);

                // Buffers hold 256 characters, and their Capacity is passed as the size so the
                // native call cannot write past them.
                System.Text.StringBuilder volumeName = new System.Text.StringBuilder(256);
                System.Text.StringBuilder fileSystemName = new System.Text.StringBuilder(256);
                uint serialNumber;
                uint maxComponentLength;
                uint fileSystemFlags;
                
                // CD and removable drives skip the volume query, so their VolumeName and
                // FileSystem stay null rather than holding text.
                if(driType != DriveType.DRIVE_CDROM && driType != DriveType.DRIVE_REMOVABLE)
                {
                 // A failed query, for example on a drive that is not ready, stores placeholder
                 // text instead of throwing.
                 if(!GetVolumeInformation(s, volumeName, volumeName.Capacity, out serialNumber, out maxComponentLength, out fileSystemFlags, fileSystemName, fileSystemName.Capacity))
                    {
                        drive[idx].VolumeName = "Device not ready";
                        drive[idx].FileSystem = "Unknown";
                    }
                    else
                    {
                        drive[idx].VolumeName = volumeName.ToString();
                        drive[idx].FileSystem = fileSystemName.ToString();
                    }
                }
                    
                idx++;
            }

            return drive;
        }


        public static string GetDriveTypeInfo(string drive)
        {
            string[] drives = System.Environment.GetLogicalDrives();
            string valu = "";

            DriveType driType = DriveType.DRIVE_UNKNOWN;

            foreach(string s in drives)
            {
                // The match ignores case, so a root given as "c:\" still matches "C:\".
                if(String.Compare(s, drive, true) == 0)
                {
                    driType = GetDriveType(s);

                    switch(driType)
                    {
                        case DriveType.DRIVE_CDROM :
                            valu = "CD";
                            break;
                        case DriveType.DRIVE_FIXED :
                            valu = "Local Disk";
                            break;
                        case DriveType.DRIVE_REMOVABLE :
                            valu = "Removable Media";
                            break;
                        case DriveType.DRIVE_REMOTE :
                            valu = "Network Drive";
                            break;
                        case DriveType.DRIVE_RAMDISK :
                            valu = "Ram Disk";
                            break;
                        // DRIVE_UNKNOWN and DRIVE_NO_ROOT_DIR both land here and read "Unknown".
                        default :
                            valu = "Unknown";
                            break;
                    }
                
                    return valu;
                }
            }

            // A drive string that matches no current root gets "Unknown" without any native call.
            return "Unknown";
        }

        public static string GetVolumeName(string drive)
        {
            System.Text.StringBuilder volumeName = new System.Text.StringBuilder(256);
            System.Text.StringBuilder fileSystemName = new System.Text.StringBuilder(256);
            uint serialNumber;
            uint maxComponentLength;
            uint fileSystemFlags;


            try
            {                
                // On failure the last Win32 error is turned into an exception, which the catch
                // below converts into an empty string.
                if(!GetVolumeInformation(drive, volumeName, volumeName.Capacity, out serialNumber, out maxComponentLength, out fileSystemFlags, fileSystemName, fileSystemName.Capacity))
                 {
                    System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(System.Runtime.InteropServices.Marshal.GetHRForLastWin32Error());
                 }
            }
            catch
            {
                return "";
            }

            // On success this is the volume label, which can itself be empty for an unnamed
            // volume.
            return volumeName.ToString();
        }
    }
}
