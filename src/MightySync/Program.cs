/*
 * Handles the command-line switches, makes sure only one copy of the executable runs, and then
 * starts the main window. Only the first argument is read, and it is matched without regard to
 * case. Exception and exit handlers are attached before anything else runs.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.IO;


namespace MightySync
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] Args)
        {
            bool bExit = false;
            // Registered first so that any exception thrown later, including from the switch
            // handling, reaches the error dialog.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            AppDomain.CurrentDomain.ProcessExit += new EventHandler(CurrentDomain_ProcessExit);

            // The uninstall switch asks whether to delete the data file under the per-user
            // application data path and then always exits without starting the UI.
            if (Args.Length > 0 && String.Compare(Args[0], "/AskToDeleteFiles", true) == 0)
            {
                if (MessageBox.Show("Do you wish to remove all sync information?", "Uninstall", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    File.Delete(Application.LocalUserAppDataPath + "\\" + Properties.Settings.Default.DataFilename);
                }
                return;
            }

            bool bShowGUI = false;
            if (Args.Length > 0 )
            {
                // "d" and "stop" only set flags here; they are acted on after the running-instance
                // check below.
                if (String.Compare(Args[0], "d", true) == 0)
                    bShowGUI = true;

                if (String.Compare(Args[0], "stop", true) == 0)
                    bExit = true;

                   if (String.Compare(Args[0], "res_trial", true) == 0)
                {
                    Registration.ResetTrial();
                    return;
                }

            }

            // When another copy is running, "d" or "stop" asks it to close its main window, and
            // this process exits in every case.
            Process p = Program.RunningInstance();
            if (p != null)
            {
                if (bShowGUI || bExit)
                    p.CloseMainWindow();
                return;
            }

            // With no other copy running, "d" and "stop" have nothing to close, so they return
            // before the UI starts.
            Registration.SkipVerification();

            if (bShowGUI || bExit)
                return;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the Main form closes.
            Application.Run(new Main());

        }

        static void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Verifies if an application is already running
        /// </summary>
        /// <returns> Returns Process if found, null if not</returns>
        public static Process RunningInstance()
        {
            // Finds another process with the same name whose main module path equals this
            // assembly's location after forward slashes become backslashes; the first match is
            // returned. The path comparison is exact and case-sensitive.
            Process current = Process.GetCurrentProcess();

            // http://msdn2.microsoft.com/en-us/library/scb10sk2.aspx
            Process[] processes = Process.GetProcessesByName(current.ProcessName);
            foreach (Process process in processes)
            {
                if (process.Id != current.Id && Assembly.GetExecutingAssembly().Location.Replace("/", "\\") == process.MainModule.FileName)
                {
                    return process;
                }

            }
            return null;
        }



        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Assumes ExceptionObject is an Exception. The message and stack trace are copied to
            // the clipboard before the dialog so the text can be pasted.
            string sErrorMessage = ((Exception)e.ExceptionObject).Message + "\n\n"
               + "STACK TRACE:\n" + ((Exception)e.ExceptionObject).StackTrace + "\n-------------------------\n\n"
               + "THIS MESSAGE WAS COPIED TO THE CLIPBOARD";
            Clipboard.SetText(sErrorMessage, TextDataFormat.Text);
            MessageBox.Show(sErrorMessage, "Unhandled Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        /// <summary>
        /// Returns true when the trial counts as expired: DaysLeft below 0 or above 7, so 8 is
        /// treated as expired just like -1. In that case it offers to open the purchase page in the
        /// default browser.
        /// </summary>
        static bool VerifyRegistration()
        {
            Registration.FirstUse();
            Registration.FindLicense();
            if (Registration.DaysLeft < 0 || Registration.DaysLeft > 7)
            {
                DialogResult dr = MessageBox.Show("Sorry, but your trial version of MightySync has expired.\nWould you like to buy it now?", "Buy MightySync!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if( dr == DialogResult.Yes)
                {
                    Process.Start("http://www.vendor.example/ms3/mightysync_3.htm");
                }
                return true;
            }

            return false;
        }
    }
}
