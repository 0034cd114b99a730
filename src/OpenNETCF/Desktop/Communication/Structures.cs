/*
 * Managed copies of the native Windows CE structures with the same names, used to receive power,
 * version, processor, memory and storage data from the device. Struct fields are laid out
 * sequentially, so their order and sizes must match the native layout exactly. Reserved and size
 * fields are internal, which keeps them out of callers' reach while still holding their place in
 * the layout.
 */
using System;

namespace OpenNETCF.Desktop.Communication
{
    public struct SYSTEM_POWER_STATUS_EX 
    {
        public byte ACLineStatus;
        public byte BatteryFlag;
        public byte BatteryLifePercent;
		/// <summary>
		/// This padding byte keeps BatteryLifeTime at its native offset and must not be removed.
		/// </summary>
		internal byte Reserved1;
		public Int32 BatteryLifeTime;
		public Int32 BatteryFullLifeTime;
		internal byte Reserved2;
        public byte BackupBatteryFlag;
        public byte BackupBatteryLifePercent;
        internal byte Reserved3;
		public Int32 BackupBatteryLifeTime;
        public Int32 BackupBatteryFullLifeTime;
    };
	
	public struct OSVERSIONINFO
	{
		/// <summary>
		/// By Win32 convention this size field is set to the structure size before the native call
		/// fills in the rest.
		/// </summary>
		internal int dwOSVersionInfoSize;
		public int dwMajorVersion;
		public int dwMinorVersion;
		public int dwBuildNumber;
		public PlatformType dwPlatformId;
	}

	public struct SYSTEM_INFO
	{
		public ProcessorArchitecture wProcessorArchitecture;
		internal ushort wReserved;
		public Int32 dwPageSize;
		/// <summary>
		/// Addresses are held as Int32, which matches 32-bit device pointers.
		/// </summary>
		public Int32 lpMinimumApplicationAddress;
		public Int32 lpMaximumApplicationAddress;
		public Int32 dwActiveProcessorMask;
		public Int32 dwNumberOfProcessors;
		public ProcessorType dwProcessorType;
		public Int32 dwAllocationGranularity;
		public Int16 wProcessorLevel;
		public Int16 wProcessorRevision;
	}

	public struct MEMORYSTATUS
	{
		internal UInt32 dwLength;
		public Int32 dwMemoryLoad;
		public Int32 dwTotalPhys;
		public Int32 dwAvailPhys;
		public Int32 dwTotalPageFile;
		public Int32 dwAvailPageFile;
		public Int32 dwTotalVirtual;
		public Int32 dwAvailVirtual;
	}



	public struct STORE_INFORMATION
	{
		/// <summary>
		/// Both store sizes are in bytes as reported by the device.
		/// </summary>
		public Int32 dwStoreSize, dwFreeSize;
	}

}
