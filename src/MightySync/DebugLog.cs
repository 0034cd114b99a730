/*
 * Writes an HTML log file with one line per message. Reset closes any open writer and builds the
 * file name from the logging settings, optionally with a timestamp in front. It then creates the
 * folder if needed and writes the opening tag. Write wraps each message in markup chosen by its
 * type and flushes it at once. Both do nothing when the instance is disabled or the EnableLogging
 * setting is off, and Write also waits until Reset has opened a writer. DebugLogger holds one
 * shared instance, reached through its static Log property.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

using MightySync.Properties;

namespace MightySync
{
    public class DebugLog
    {
        /// <summary>
        /// Selects the prefix and colour that Write puts around a message; Log_Default adds no
        /// markup.
        /// </summary>
        public enum LogMessageType
        {
            Log_Default = 0,
            Log_Success,
            Log_Warning,
            Log_Error,
            Log_CriticalError
        };

        private String LogFilePath;
        private String LogFileName;

        private FileStream LogFileStream = null;
        private StreamWriter LogFileWriter = null;

        private bool bEnabled = true;
        public DebugLog()
        {
        }

        public DebugLog(String path, String filename)
        {
            LogFilePath = path;
            LogFileName = filename;
        }

        /// <summary>
        /// With bReuseFile true every Reset writes to the fixed &lt;path&gt;\&lt;name&gt;.html.
        /// With false, a timestamp in front of the name gives each Reset its own file.
        /// </summary>
        public void Reset(bool bReuseFile)
        {
            if (bEnabled == false || Settings.Default.EnableLogging == false)
                return;

            LogFilePath = Settings.Default.LogFilePath;
            LogFileName = Settings.Default.LogFileName;

            if (LogFileWriter != null)
                LogFileWriter.Close();
            if (LogFileStream != null)
                LogFileStream.Close();

            String fileName = LogFilePath + "\\" + LogFileName + ".html";
            if (bReuseFile == false)
            {
                // The prefix is day, abbreviated month, two-digit year, then 12-hour clock hour,
                // minutes and seconds joined by underscores, followed by the configured name.
                fileName = LogFilePath + "\\" + DateTime.Now.ToString("ddMMMyy_h_mm_ss_") + LogFileName + ".html";
            }

            if (Directory.Exists(LogFilePath) == false)
                Directory.CreateDirectory(LogFilePath);

            // FileMode.Create empties an existing file of that name, and FileShare.ReadWrite lets
            // the log be opened elsewhere while it is still being written.
            LogFileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            LogFileWriter = new StreamWriter(LogFileStream);

            WriteHeader();
        }

        void WriteHeader()
        {
            if (bEnabled == false || Settings.Default.EnableLogging == false)
                return;

            if (LogFileStream == null)
                throw new Exception("Log file could not be created");

            LogFileWriter.WriteLine("<html><br/>");
            LogFileWriter.Flush();
        }

        /// <summary>
        /// Checks only bEnabled, not the EnableLogging setting, and throws if no stream was ever
        /// opened.
        /// </summary>
        void Close()
        {
            if (bEnabled == false)
                return;

            if (LogFileStream == null)
                throw new Exception("Log file could not be created");

            LogFileWriter.WriteLine("</html>");
            LogFileWriter.Flush();
            LogFileWriter.Close();
        }

        public void Write(String message, LogMessageType type)
        {
            if (bEnabled == false || Settings.Default.EnableLogging == false)
                return;

            // Messages sent before the first Reset, or while logging was off during it, are
            // dropped here.
            if (LogFileWriter == null)
                return;
            
            StringBuilder messageToLog = new StringBuilder();
            switch (type)
            {
                case LogMessageType.Log_Default:
                    {
                        messageToLog.Append(message);
                        break;
                    }

                case LogMessageType.Log_Success:
                    {
                        messageToLog.Append("<font color='#00aa00'>Success: ");
                        messageToLog.Append(message);
                        messageToLog.Append("</font>");
                        break;
                    }

                case LogMessageType.Log_Warning:
                    {
                        messageToLog.Append("<font color='#aaaa00'><i>Warning: ");
                        messageToLog.Append(message);
                        messageToLog.Append("</i></font>");
                        break;
                    }

                case LogMessageType.Log_Error:
                    {
                        messageToLog.Append("<font color='#990000'>Error: ");
                        messageToLog.Append(message);
                        messageToLog.Append("</font>");
                        break;
                    }

                case LogMessageType.Log_CriticalError:
                    {
                        messageToLog.Append("<font color='#FF0000'><b>CRITICAL ERROR: ");
                        messageToLog.Append(message);
                        messageToLog.Append("</b></font>");
                        break;
                    }
            }

            // The text is empty only for a Log_Default message with empty text or a type outside
            // the enum; then nothing is written, not even the line break.
            if (messageToLog.Length > 0)
            {
                messageToLog.Append("<br/>");
                LogFileWriter.WriteLine(messageToLog.ToString());
                LogFileWriter.Flush();
            }
        }
    }

    public class DebugLogger
    {
        public static DebugLog Log
        {
            get
            {
                return _Log;
            }
        }

        /// <summary>
        /// Created with the parameterless constructor, so it has no path until Reset reads one from
        /// settings.
        /// </summary>
        public static DebugLog _Log = new DebugLog();
        public DebugLogger()
        {
        }
    }
}
