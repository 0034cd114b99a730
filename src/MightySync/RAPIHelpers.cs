using System;
using OpenNETCF.Desktop.Communication;

namespace MightySync
{
	public class RAPIHelpers
	{
		/// <summary>
		/// False for files and for paths the device does not have.
		/// </summary>
		public static bool IsFolder(RAPI rapi, string path)
		{
			try
			{
				return (rapi.GetDeviceFileAttributes(path) & RAPI.RAPIFileAttributes.Directory) == RAPI.RAPIFileAttributes.Directory;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// The Name value under HKLM\Ident on the device, or "" when there is none.
		/// </summary>
		public static string GetDeviceName()
		{
			CERegistryKey key = CERegistry.LocalMachine.OpenSubKey("Ident");
			if (key == null)
				return "";
			string name = (string)key.GetValue("Name");
			key.Close();
			return name == null ? "" : name;
		}
	}
}
