/*
 * Gets icons from the Windows shell, both for file types and for stock shell images. GetSmallIcon
 * and GetLargeIcon ask Shell.SHGetFileInfo for the icon associated with a name, using
 * file-attribute mode so the name need not be an existing file. GetShellIcon finds a stock icon by
 * index. It first scans the Explorer "Shell Icons" registry values for an entry whose index
 * matches, then falls back to SHELL32.DLL. Both paths use ExtractIconFromExe, which extracts one
 * icon with ExtractIconEx, clones it into a managed Icon and destroys the native handles.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows.Forms;

namespace MightySync
{
    public class ShellIcon
    {
        #region PrivateEnums
        /// <summary>
        /// Values match the shell's SHGFI flags. LARGEICON is zero, so the large size is simply the
        /// absence of SMALLICON.
        /// </summary>
        [FlagsAttribute]
            private enum EnumFileInfoFlags : uint
        {
            LARGEICON           = 0x000000000,
            SMALLICON           = 0x000000001,
            OPENICON            = 0x000000002,
            SHELLICONSIZE       = 0x000000004,
            PIDL                = 0x000000008,
            USEFILEATTRIBUTES   = 0x000000010,
            ADDOVERLAYS         = 0x000000020,
            OVERLAYINDEX        = 0x000000040,
            ICON                = 0x000000100,
            DISPLAYNAME         = 0x000000200,
            TYPENAME            = 0x000000400,
            ATTRIBUTES          = 0x000000800,
            ICONLOCATION        = 0x000001000,
            EXETYPE             = 0x000002000,
            SYSICONINDEX        = 0x000004000,
            LINKOVERLAY         = 0x000008000,
            SELECTED            = 0x000010000,
            ATTR_SPECIFIED      = 0x000020000
        }

        /// <summary>
        /// Values match the Win32 FILE_ATTRIBUTE bit constants.
        /// </summary>
        [FlagsAttribute]
        private enum EnumFileAttributes : uint
        {
            FILE_ATTRIBUTE_READONLY              = 0x00000001,
            FILE_ATTRIBUTE_HIDDEN                = 0x00000002,
            FILE_ATTRIBUTE_SYSTEM                = 0x00000004,
            FILE_ATTRIBUTE_DIRECTORY             = 0x00000010,
            FILE_ATTRIBUTE_ARCHIVE               = 0x00000020,
            FILE_ATTRIBUTE_DEVICE                = 0x00000040,
            FILE_ATTRIBUTE_NORMAL                = 0x00000080,
            FILE_ATTRIBUTE_TEMPORARY             = 0x00000100,
            FILE_ATTRIBUTE_SPARSE_FILE           = 0x00000200,
            FILE_ATTRIBUTE_REPARSE_POINT         = 0x00000400,
            FILE_ATTRIBUTE_COMPRESSED            = 0x00000800,
            FILE_ATTRIBUTE_OFFLINE               = 0x00001000,
            FILE_ATTRIBUTE_NOT_CONTENT_INDEXED   = 0x00002000,
            FILE_ATTRIBUTE_ENCRYPTED             = 0x00004000,
        }

        #endregion


        /// <summary>
        /// The same two attribute values as the enum members, kept as plain uint.
        /// </summary>
        private const uint conFILE_ATTRIBUTE_NORMAL = 0x80;
        private const uint conFILE_ATTRIBUTE_DIRECTORY = 0x10;

        #region IconTypes
        /// <summary>
        /// Each value is used as an icon index: GetShellIcon compares it with the registry entries
        /// and passes it to ExtractIconEx as the resource index.
        /// </summary>
        public enum IconTypes : int
        {
            UnknownFileType              = 0,
            DefaultDocument              = 1,
            DefaultApplication           = 2,
            FolderClosed                 = 3,
            FolderOpen                   = 4,
            Floppy514                    = 5,
            Floppy35                     = 6,
            Removable                    = 7,
            HDD                          = 8,
            NetworkDrive                 = 9,
            NetworkDriveDisconnected     = 10,
            CDROM                        = 11,
            RamDisk                      = 12,
            EntireNetwork                = 13,
            Unknown14                    = 14,
            MyComputer                   = 15,
            PrintManager                 = 16,
            NetworkNeighborhood          = 17,
            NetworkWorkgroup             = 18,
            StartMenuPrograms            = 19,
            StartMenuDocuments           = 20,
            StartMenuSettings            = 21,
            StartMenuFind                = 22,
            StartMenuHelp                = 23,
            StartMenuRun                 = 24,
            StartMenuSuspend             = 25,
            StartMenuDocking             = 26,
            StartMenuShutdown            = 27,
            Share                        = 28,
            Shortcut                     = 29,
            PrinterDefault               = 30,
            RecycleBinEmpty              = 31,
            RecycleBinFull               = 32,
            DialUpNetwork                = 33,
            Desktop                      = 34,
            ControlPanel                 = 35,
            ProgramGroup                 = 36,
            Printer                      = 37,
            Font                         = 38,
            Taskbar                      = 39,
            AudioCD                      = 40,
            Unknown45                    = 41,
            Unknown46                    = 42,
            Lock                         = 43,
            Hibernate                    = 44,
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Every public method is static, so an instance is never needed to get icons.
        /// </summary>
        public ShellIcon()
        {
        }
        #endregion
        #region Methods

        /// <summary>
        /// Gets an icon from the system IImageList collection
        /// based on a file name or extension (ie. .txt)
        /// </summary>
        /// <param name="fileName">The filename</param>
        /// <returns></returns>
        public static Icon GetSmallIcon(string fileName)
        {
            Shell.SHFILEINFO shfi = new Shell.SHFILEINFO();
            EnumFileInfoFlags flags = new EnumFileInfoFlags();

            // ICON asks for a handle in shfi.hIcon, SMALLICON selects the small size, and
            // ADDOVERLAYS includes overlays such as the shortcut arrow.
            flags = EnumFileInfoFlags.ICON;
            flags |= EnumFileInfoFlags.SMALLICON;
            flags |= EnumFileInfoFlags.ADDOVERLAYS;
            flags |= EnumFileInfoFlags.USEFILEATTRIBUTES; // Use fileName not the file access attribute


            // The return value is ignored here; success is judged only by whether hIcon was
            // filled.
            Shell.SHGetFileInfo(fileName,0,ref shfi,(uint)Marshal.SizeOf(shfi),(uint)flags);           


            if(shfi.hIcon == System.IntPtr.Zero )
                return null;			
            else
                return Icon.FromHandle(shfi.hIcon);

        }

        public static Icon GetLargeIcon(string fileName)
        {
            IntPtr imageListHandle; 
            Shell.SHFILEINFO shfi = new Shell.SHFILEINFO();
            EnumFileInfoFlags flags = new EnumFileInfoFlags();
            
            // SMALLICON is left out, so the large size applies.
            flags = EnumFileInfoFlags.ICON;
            flags = flags | EnumFileInfoFlags.ADDOVERLAYS;
            flags |= EnumFileInfoFlags.USEFILEATTRIBUTES;

            // Unlike GetSmallIcon, success is judged by the SHGetFileInfo return value, where zero
            // means failure.
            imageListHandle = Shell.SHGetFileInfo(fileName,0,ref shfi,(uint)Marshal.SizeOf(shfi),(uint)flags);
 

            if ((int)imageListHandle == 0)
                return null;  
            else
                return Icon.FromHandle(shfi.hIcon);
		
	      }

        #region GetShellIcon
        /// <summary>
        /// Gets a specified system icon based on the file type
        /// </summary>
        /// <param name="iconType">Icon to return</param>
        /// <param name="large">True to return a Large icon, false to return a small icon.</param>
        /// <returns>Icon of specified type and size</returns>
        public static Icon GetShellIcon(IconTypes iconType, bool large)
        {
            // Stays null if neither lookup finds an icon or an exception occurs.
            Icon ico = null;

            try
            {
                // Let's try this approach rather than using SHGetStockIconInfo.

                RegistryKey key = Registry.LocalMachine.OpenSubKey(
                    "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Icons", 
                    false);

                // A missing key gives null and leads straight to the SHELL32.DLL fallback.
                if(key!=null)
                {
                    // Loop through the registry keys looking for one
                    // with a matching icon index.

                    string[] keyNames = key.GetValueNames();
                    foreach(string name in keyNames)
                    {
                        // Each value is expected to look like "file,index".
                        string value = key.GetValue(name).ToString();

                        // The registry value contains the path to the exe, a comma
                        // and the index of the icon.
                        if(value.Length > 0)
                        {
                            // For example, "icons.dll,8" splits into "icons.dll" and "8", which
                            // matches IconTypes.HDD (8). A non-numeric index makes int.Parse throw
                            // into the catch below.
                            string[] split = value.Split(new char[] {','});
                            
                            // Values are matched by the index they contain, not by their names,
                            // and the first match wins because of the break.
                            if(split.Length > 1 &&
                                (int)iconType == int.Parse(split[1]))
                            {
                                // iconType is passed as the index because it equals the parsed
                                // index at this point.
                                ico = ExtractIconFromExe(split[0], (int)iconType, large);
                                break;
                            }
                        }
                    }

                    key.Close();
                }

                // Also runs when a registry entry matched but extraction from its file returned
                // null.
                if(ico == null)
                {
                    // If we didn't find the icon above,
                    // grab it from shell32.dll.
                    ico = ExtractIconFromExe("SHELL32.DLL", (int)iconType, large);
                }
			}
			catch(Exception ex)
			{
                // Any failure, including a registry error, a parse error or the
                // ApplicationException from extraction, is shown to the user. The method then
                // returns whatever ico holds, possibly null.
                MessageBox.Show("Error: " + ex);
			}

			return ico;
        }

        #endregion

        #region ExtractIconFromExe
        /// <summary>
		/// Get's an icon from a dll or exe.
		/// </summary>
		/// <param name="file">Icon file/resource to get icon from (ie. shell32.dll)</param>
		/// <param name="index">Index into the file/resource, if file is a dll.</param>
		/// <param name="large">True to get the large icon, false to get the small icon.</param>
		/// <returns>System.Drawing.Icon</returns>
		public static Icon ExtractIconFromExe(string file, int index, bool large)
		{		
			int readIconCount = 0;
			// ExtractIconEx fills arrays, so one-element arrays are used with a count of 1. The
			// size that wasn't asked for lands in hDummy so it can be destroyed too.
			IntPtr[] hDummy = new IntPtr[]{IntPtr.Zero};
			IntPtr[] hIconEx = new IntPtr[]{IntPtr.Zero};

			// Any exception is rethrown as an ApplicationException wrapping the original, and the
			// finally block releases the handles on every path.
			try
			{
				// The position of hIconEx in the call picks the size: the large slot when large is
				// true, otherwise the small slot.
				if(large)
					readIconCount = Shell.ExtractIconEx(file, index, hIconEx, hDummy, 1);
				else
					readIconCount = Shell.ExtractIconEx(file, index, hDummy, hIconEx, 1);
			
				// A positive count alone isn't enough; the handle of the requested size must also
				// be non-null.
				if(readIconCount > 0 && hIconEx[0] != IntPtr.Zero)
				{	
					// Get first icon.
					Icon extractedIcon = (Icon)Icon.FromHandle(hIconEx[0]).Clone();

					return extractedIcon;
				}
				else // No icons found.
					return null;
			}
	
			catch(Exception ex)
			{
				// Extract icon failed.
				throw new ApplicationException("Could not extract icon", ex);
			}
			finally
			{
				// Release resources.
				foreach(IntPtr ptr in hIconEx)
					if(ptr != IntPtr.Zero)
						Shell.DestroyIcon(ptr);

				// The unwanted size was extracted as well, so its handle is destroyed too.
				foreach(IntPtr ptr in hDummy)
					if(ptr != IntPtr.Zero)
						Shell.DestroyIcon(ptr);
			}
		}
		#endregion
        #endregion
    }
}
