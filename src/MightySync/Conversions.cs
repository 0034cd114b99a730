/*
 * Picks, from a file's extension and the application settings, which conversion a sync item needs,
 * and performs four of those conversions. Each Convert method builds a temporary copy under the
 * per-user application data folder through FormatConverters.ConvertWordDocument. It then records
 * that path on the SyncItem and sets bTemporary. Any exception during the path work or the
 * conversion is swallowed and reported as false, and the item's fields stay unchanged, because
 * they are assigned only after the conversion call returns.
 */
using System;
using System.Windows.Forms;
using System.IO;

using Word = Microsoft.Office.Interop.Word;

namespace MightySync
{
	public class Conversions
	{
		public enum ConversionType
		{
			NoConversion,
			PSW_To_DOC,
			DOC_To_PSW,
			DOC_To_RTF,
			RTF_To_DOC
		}

		#region File Conversion

		public static ConversionType EvaluateFileForConversion(string file_path)
		{
			string extension = Path.GetExtension(file_path);

			// Path.GetExtension keeps the leading dot, so an empty extension or one such as ".c"
			// (length 2) stops here, while ".rtf" (length 4) goes on.
			if (extension.Length < 3)
				return ConversionType.NoConversion;

            // Compares ignoring case. When the warning setting is off, a .pxl file still matches
            // none of the later checks and ends as NoConversion.
            if (string.Compare(extension, ".pxl", true) == 0 && Properties.Settings.Default.ShowExcelWarning)
			{
				MessageBox.Show("MightySync is unable to convert Pocket Excel (PXL) files.\nPlease save your file using the Excel 5.0/95 format or above (XLS).",
					"No Conversion Available",
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return ConversionType.NoConversion;
			}

            // This check runs before the PSW_To_DOC check further down. So while ShowWordWarning
            // is on, a .psw file returns NoConversion even if RequiresPSWConversion is set.
            if (string.Compare(extension, ".psw", true) == 0 && Properties.Settings.Default.ShowWordWarning)
			{
				MessageBox.Show("MightySync is unable to convert Pocket Word (PSW) files.\nPlease save your file using the RTF format.",
					"No Conversion Available",
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return ConversionType.NoConversion;
			}

            // An .rtf file becomes RTF_To_DOC whenever ConvertDocToRTF is set, whatever
            // RequiresPSWConversion holds.
            if (Properties.Settings.Default.ConvertDocToRTF && (string.Compare(extension, ".rtf", true) == 0))
				return ConversionType.RTF_To_DOC;

            // A .doc file goes to RTF only when PSW conversion is off. With both settings on, it
            // falls through to DOC_To_PSW below.
            if (Properties.Settings.Default.ConvertDocToRTF && !Properties.Settings.Default.RequiresPSWConversion && (string.Compare(extension, ".doc", true) == 0))
				return ConversionType.DOC_To_RTF;

            if (Properties.Settings.Default.RequiresPSWConversion && (string.Compare(extension, ".doc", true) == 0))
				return ConversionType.DOC_To_PSW;

            if (Properties.Settings.Default.RequiresPSWConversion && (string.Compare(extension, ".psw", true) == 0))
				return ConversionType.PSW_To_DOC;

			// None of this apply
			return ConversionType.NoConversion;
		}

		public static bool ConvertDOCToRTF(SyncItem item)
		{
			try
			{
				string file_path = item.LocationOnDesktop;
				// Keeps the part after the last separator and puts it under the application data
				// folder. For example, C:\Docs\report.doc becomes <UserAppDataPath>\report.doc,
				// and the next two lines turn that into <UserAppDataPath>\report.rtf.
				string tmp_path = Application.UserAppDataPath + Path.DirectorySeparatorChar + file_path.Substring(file_path.LastIndexOf(Path.DirectorySeparatorChar) + 1, file_path.Length - file_path.LastIndexOf(Path.DirectorySeparatorChar) - 1);
				// Cuts at the last dot to drop the old extension; a path with no dot at all makes
				// Substring throw, which ends in the false return.
				tmp_path = tmp_path.Substring(0, tmp_path.LastIndexOf('.'));
				tmp_path += ".rtf";

				FormatConverters.ConvertWordDocument(file_path, tmp_path,
				Word.WdSaveFormat.wdFormatRTF,
				Word.WdSaveFormat.wdFormatDocument);

				item.TemporaryFileOnDesktop = tmp_path;
				item.bTemporary = true;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool ConvertRTFToDOC(SyncItem item)
		{
			try
			{
				string file_path = item.LocationOnDevice;
				// The device path is split at backslashes; if it has none, LastIndexOf gives -1
				// and the whole string is used as the file name.
				string tmp_path = Application.UserAppDataPath + Path.DirectorySeparatorChar + file_path.Substring(file_path.LastIndexOf('\\') + 1, file_path.Length - file_path.LastIndexOf('\\') - 1);
				tmp_path = tmp_path.Substring(0, tmp_path.LastIndexOf('.'));
				tmp_path += ".doc";

				FormatConverters.ConvertWordDocument(file_path, tmp_path,
				Word.WdSaveFormat.wdFormatDocument,
				Word.WdSaveFormat.wdFormatRTF);

				item.TemporaryFileOnDevice = tmp_path;
				// Marks the item as holding a generated file, alongside the path stored on the
				// line above.
				item.bTemporary = true;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool ConvertPSWToDOC(SyncItem item)
		{
			try
			{
				string file_path = item.LocationOnDevice;
				string tmp_path = Application.UserAppDataPath + Path.DirectorySeparatorChar + file_path.Substring(file_path.LastIndexOf('\\') + 1, file_path.Length - file_path.LastIndexOf('\\') - 1);
				tmp_path = tmp_path.Substring(0, tmp_path.LastIndexOf('.'));
				tmp_path += ".doc";

				FormatConverters.ConvertWordDocument(file_path, tmp_path,
				Word.WdSaveFormat.wdFormatRTF,
				Word.WdSaveFormat.wdFormatUnicodeText);

				item.TemporaryFileOnDesktop = tmp_path;
				item.bTemporary = true;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool ConvertDOCToPSW(SyncItem item)
		{
			try
			{
				string file_path = item.LocationOnDesktop;
				// Same temporary-path scheme as ConvertDOCToRTF, but ending in ".psw"; for
				// example, C:\Docs\memo.doc becomes <UserAppDataPath>\memo.psw.
				string tmp_path = Application.UserAppDataPath + Path.DirectorySeparatorChar + file_path.Substring(file_path.LastIndexOf(Path.DirectorySeparatorChar) + 1, file_path.Length - file_path.LastIndexOf(Path.DirectorySeparatorChar) - 1);
				tmp_path = tmp_path.Substring(0, tmp_path.LastIndexOf('.'));
				tmp_path += ".psw";

				FormatConverters.ConvertWordDocument(file_path, tmp_path,
				Word.WdSaveFormat.wdFormatRTF,
				Word.WdSaveFormat.wdFormatDocument);

				item.TemporaryFileOnDesktop = tmp_path;
				item.bTemporary = true;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		#endregion

	}
}
