using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using MightySync.Properties;

namespace MightySync
{
	/// <summary>
	/// Loads and saves the sync lists as XML in the user's local application data folder.
	/// </summary>
	public class SyncDataManager
	{
		private static SyncMaster Data;

		public static string DataFile
		{
			get { return Application.LocalUserAppDataPath + "\\" + Settings.Default.DataFilename; }
		}

		/// <summary>
		/// Reads the saved lists; with no saved data (or unreadable data) there is one empty list.
		/// </summary>
		public static SyncMaster LoadData()
		{
			Data = null;
			XmlSerializer serializer = XmlSerializerFactory.Create(typeof(SyncMaster), "SyncMaster");

			if (File.Exists(DataFile))
			{
				try
				{
					using (StreamReader reader = new StreamReader(DataFile))
					{
						Data = (SyncMaster)serializer.Deserialize(reader);
					}
				}
				catch (InvalidOperationException)
				{
					Data = null;
				}
			}

			if (Data == null)
				Data = new SyncMaster();
			if (Data.SyncElements.Count == 0)
				Data.SyncElements.Add(new SyncElement("My Sync List"));

			return Data;
		}

		public static void SaveData()
		{
			if (Data == null)
				return;

			XmlSerializer serializer = XmlSerializerFactory.Create(typeof(SyncMaster), "SyncMaster");
			using (StreamWriter writer = new StreamWriter(DataFile))
			{
				serializer.Serialize(writer, Data);
			}
		}
	}
}
