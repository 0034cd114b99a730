using System;
using System.IO;
using System.Runtime.InteropServices;

namespace MightySync
{
	public class Win32
	{
		[DllImport("user32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// The shell's type name of a file or folder, such as "Text Document" or "File Folder".
		/// </summary>
		public static string GetFileType(string path)
		{
			Shell.SHFILEINFO shfi = new Shell.SHFILEINFO();
			// With SHGFI_USEFILEATTRIBUTES the shell does not open the path. The type comes from
			// these attributes and the name's extension, so folders need the directory flag.
			uint attributes = Directory.Exists(path) ? Shell.FILE_ATTRIBUTE_DIRECTORY : Shell.FILE_ATTRIBUTE_NORMAL;

			Shell.SHGetFileInfo(path, attributes, ref shfi, (uint)Marshal.SizeOf(shfi), Shell.SHGFI_TYPENAME | Shell.SHGFI_USEFILEATTRIBUTES);
			return shfi.szTypeName;
		}
	}

	public class Shell
	{
		public const uint FILE_ATTRIBUTE_DIRECTORY = 0x10;
		public const uint FILE_ATTRIBUTE_NORMAL = 0x80;
		public const uint SHGFI_USEFILEATTRIBUTES = 0x10;
		public const uint SHGFI_TYPENAME = 0x400;

		private const uint FO_DELETE = 3;
		private const ushort FOF_SILENT = 0x0004;
		private const ushort FOF_NOCONFIRMATION = 0x0010;
		private const ushort FOF_ALLOWUNDO = 0x0040;

		/// <summary>
		/// Field order and the 260 and 80 character sizes must match the native structure, or
		/// SHGetFileInfo writes past the fields.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct SHFILEINFO
		{
			public IntPtr hIcon;
			public int iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		private struct SHFILEOPSTRUCT
		{
			public IntPtr hwnd;
			public uint wFunc;
			public string pFrom;
			public string pTo;
			public ushort fFlags;
			public bool fAnyOperationsAborted;
			public IntPtr hNameMappings;
			public string lpszProgressTitle;
		}

		[DllImport("shell32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

		[DllImport("shell32.dll", CharSet = CharSet.Auto)]
		public static extern int ExtractIconEx(string lpszFile, int nIconIndex, IntPtr[] phiconLarge, IntPtr[] phiconSmall, int nIcons);

		[DllImport("user32.dll")]
		public static extern bool DestroyIcon(IntPtr hIcon);

		[DllImport("shell32.dll", CharSet = CharSet.Auto)]
		private static extern int SHFileOperation(ref SHFILEOPSTRUCT lpFileOp);

		/// <summary>
		/// Sends a file to the recycle bin without asking.
		/// </summary>
		public static bool RecycleFile(string path)
		{
			SHFILEOPSTRUCT op = new SHFILEOPSTRUCT();
			op.wFunc = FO_DELETE;
			// The list of names ends with two nulls.
			op.pFrom = path + "\0";
			// ALLOWUNDO sends the file to the recycle bin instead of deleting it outright.
			// NOCONFIRMATION and SILENT suppress the prompt and the progress window.
			op.fFlags = FOF_ALLOWUNDO | FOF_NOCONFIRMATION | FOF_SILENT;
			// SHFileOperation returns zero on success, and any other value gives false.
			return SHFileOperation(ref op) == 0;
		}
	}
}
