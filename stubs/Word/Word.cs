// Stand-in for Microsoft Word's interop assembly (Microsoft.Office.Interop.Word), which no package
// serves and which needs Word itself. It opens a document and saves it in the asked format:
// the text is read from a plain text or RTF file (an RTF file may carry a .doc name, as Word
// allows), and written as RTF, plain text or Unicode text. Only the members the program calls
// are here.
using System;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
	public enum WdSaveFormat
	{
		wdFormatDocument = 0,
		wdFormatText = 2,
		wdFormatRTF = 6,
		wdFormatUnicodeText = 7
	}

	public enum WdSaveOptions
	{
		wdDoNotSaveChanges = 0
	}

	public class Application
	{
		private Documents documents = new Documents();

		public Documents Documents
		{
			get { return documents; }
		}

		public void Quit(ref object SaveChanges)
		{
		}
	}

	public class Documents
	{
		public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly)
		{
			return new Document(File.ReadAllText((string)FileName, Encoding.Default));
		}
	}

	public class Document
	{
		private string text;

		internal Document(string content)
		{
			text = content.StartsWith("{\\rtf") ? PlainText(content) : content;
		}

		public void SaveAs(ref object FileName, ref object FileFormat)
		{
			WdSaveFormat format = (WdSaveFormat)FileFormat;
			if (format == WdSaveFormat.wdFormatUnicodeText)
				File.WriteAllText((string)FileName, text, Encoding.Unicode);
			else if (format == WdSaveFormat.wdFormatText)
				File.WriteAllText((string)FileName, text, Encoding.Default);
			else
				File.WriteAllText((string)FileName, Rtf(text), Encoding.ASCII);
		}

		public void Close(ref object SaveChanges)
		{
		}

		/// <summary>
		/// The text of an RTF document: control words and groups of the header are dropped.
		/// </summary>
		private static string PlainText(string rtf)
		{
			StringBuilder sb = new StringBuilder();
			int depth = 0, skipDepth = -1;
			for (int i = 0; i < rtf.Length; i++)
			{
				char c = rtf[i];
				if (c == '{')
					depth++;
				else if (c == '}')
				{
					if (depth == skipDepth)
						skipDepth = -1;
					depth--;
				}
				else if (c == '\\')
				{
					int start = ++i;
					if (i < rtf.Length && (rtf[i] == '\\' || rtf[i] == '{' || rtf[i] == '}'))
					{
						if (skipDepth < 0)
							sb.Append(rtf[i]);
						continue;
					}
					while (i < rtf.Length && char.IsLetter(rtf[i]))
						i++;
					string word = rtf.Substring(start, i - start);
					while (i < rtf.Length && (char.IsDigit(rtf[i]) || rtf[i] == '-'))
						i++;
					if (i >= rtf.Length || rtf[i] != ' ')
						i--;
					if (word == "fonttbl" || word == "colortbl" || word == "stylesheet" || word == "info")
						skipDepth = depth;
					else if ((word == "par" || word == "line") && skipDepth < 0)
						sb.Append("\r\n");
				}
				else if (c != '\r' && c != '\n' && skipDepth < 0)
					sb.Append(c);
			}
			return sb.ToString();
		}

		private static string Rtf(string plain)
		{
			StringBuilder sb = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Times New Roman;}}\\f0\\fs24 ");
			foreach (char c in plain.Replace("\r\n", "\n"))
			{
				if (c == '\n')
					sb.Append("\\par\r\n");
				else if (c == '\\' || c == '{' || c == '}')
					sb.Append('\\').Append(c);
				else if (c > 127)
					sb.AppendFormat("\\u{0}?", (int)(short)c);
				else
					sb.Append(c);
			}
			sb.Append("}");
			return sb.ToString();
		}
	}
}
