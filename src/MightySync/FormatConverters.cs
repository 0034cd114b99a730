using System;
using Microsoft.Office.Interop.Word;

namespace MightySync
{
	public class FormatConverters
	{
		/// <summary>
		/// Opens the source in Word and saves it under the target name in targetFormat. The
		/// source is opened read-only and left as it was; Word recognises the source's format
		/// itself, so sourceFormat, which the callers give, is not needed to open it.
		/// </summary>
		public static void ConvertWordDocument(string sourceFile, string targetFile, WdSaveFormat targetFormat, WdSaveFormat sourceFormat)
		{
			object missing = System.Reflection.Missing.Value;
			object source = sourceFile;
			object target = targetFile;
			object format = targetFormat;
			object readOnly = true;
			object doNotSave = WdSaveOptions.wdDoNotSaveChanges;

			Application word = new Application();
			try
			{
				Document doc = word.Documents.Open(ref source, ref missing, ref readOnly);
				doc.SaveAs(ref target, ref format);
				doc.Close(ref doNotSave);
			}
			finally
			{
				word.Quit(ref doNotSave);
			}
		}
	}
}
