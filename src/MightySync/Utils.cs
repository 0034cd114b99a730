using System;
using System.IO;
using OpenNETCF.Desktop.Communication;

namespace MightySync
{
	public class Utils
	{
		/// <summary>
		/// The last write time of a desktop file, to the whole second, in a form that
		/// Convert.ToDateTime reads back.
		/// </summary>
		public static string GenerateTimeStampLocal(string path)
		{
			return File.GetLastWriteTime(path).ToString("G");
		}

		/// <summary>
		/// The last write time of a device file in the same form; empty when the device cannot
		/// give it.
		/// </summary>
		public static string GenerateTimeStampDevice(string path)
		{
			try
			{
				return Main.GetRapi().GetDeviceFileTime(path, RAPI.RAPIFileTime.LastModifiedTime).ToString("G");
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// "a.doc" and "rtf" give "a.rtf".
		/// </summary>
		public static string ReplaceExtension(string path, string extension)
		{
			return Path.ChangeExtension(path, extension);
		}

		public static string FormatDate(DateTime date)
		{
			return date.ToString("g");
		}

		/// <summary>
		/// How long ago a time was, as "Today", "1 Day Ago", "3 Weeks Ago" and so on.
		/// </summary>
		public static string FormatFriendlyDate(DateTime date)
		{
			int days = (DateTime.Today - date.Date).Days;

			if (days <= 0)
				return "Today";
			if (days == 1)
				return "1 Day Ago";
			if (days < 14)
				return string.Format("{0} Days Ago", days);
			if (days < 60)
				return string.Format("{0} Weeks Ago", days / 7);
			if (days < 730)
				return string.Format("{0} Months Ago", days / 30);
			return string.Format("{0} Years Ago", days / 365);
		}

		public static string FormatSize(long size)
		{
			if (size < 1024)
				return string.Format("{0} Bytes", size);
			if (size < 1024 * 1024)
				return string.Format("{0:0.#} KB", size / 1024.0);
			if (size < 1024 * 1024 * 1024)
				return string.Format("{0:0.#} MB", size / (1024.0 * 1024.0));
			return string.Format("{0:0.#} GB", size / (1024.0 * 1024.0 * 1024.0));
		}

		/// <summary>
		/// Makes the desktop folder that is to hold the file.
		/// </summary>
		public static void CreateFolderOnDesktop(string filePath)
		{
			string folder = Path.GetDirectoryName(filePath);
			if (folder != null && folder.Length > 0 && !Directory.Exists(folder))
				Directory.CreateDirectory(folder);
		}

		/// <summary>
		/// Makes each missing device folder on the way to the file.
		/// </summary>
		public static void CreateFolderOnDevice(RAPI rapi, string filePath)
		{
			string[] parts = filePath.Split('\\');
			string folder = "";

			for (int i = 0; i < parts.Length - 1; i++)
			{
				if (parts[i].Length == 0)
					continue;
				folder += "\\" + parts[i];
				if (!rapi.DeviceFileExists(folder))
					rapi.CreateDeviceDirectory(folder);
			}
		}
	}
}
