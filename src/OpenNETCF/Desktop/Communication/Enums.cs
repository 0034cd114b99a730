/*
 * Numeric constants matching Windows values: device capability indices, the Windows CE platform
 * ID, processor architectures, special folder IDs and registry root handles.
 */
namespace OpenNETCF.Desktop.Communication
{
	public enum DeviceCaps : short
	{
		/// <summary>
		/// These values are the GetDeviceCaps indices for physical size, pixel resolution and
		/// colour depth.
		/// </summary>
		HorizontalSize      = 4,
		VerticalSize        = 6,
		HorizontalResolution= 8,
		VerticalResolution  = 10,
		BitsPerPixel        = 12    
	}

	public enum PlatformType : int
	{
		VER_PLATFORM_WIN32_CE = 3
	}

	public enum ProcessorArchitecture : short
	{
		Intel = 0,
		MIPS = 1,
		Alpha = 2,
		PPC = 3,
		SHX = 4,
		ARM = 5,
		IA64 = 6,
		Alpha64 = 7,
		Unknown = -1
	}

	public enum SystemFolders : int
	{
		/// <summary>
		/// CSIDL folder identifiers; Desktop is 0x0010, the desktop directory ID.
		/// </summary>
		Personal    = 0x0005,
		Programs    = 0x0002,
		Favorites   = 0x0006,
		StartUp     = 0x0007,
		Recent      = 0x0008,
		Desktop     = 0x0010,
		Fonts       = 0x0014
	}
    internal enum RootKeys :uint
	{
		/// <summary>
		/// Predefined registry root handles, starting from HKEY_CLASSES_ROOT at 0x80000000.
		/// </summary>
		ClassesRoot    = 0x80000000,
		CurrentUser    = 0x80000001,
		LocalMachine   = 0x80000002,
		Users          = 0x80000003
	}
}
