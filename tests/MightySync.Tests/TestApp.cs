using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MightySync.Tests
{
	/// <summary>
	/// Runs the program as a user starts it, on a fresh copy of the sample device, and reads the
	/// private parts of its windows.
	/// </summary>
	static class TestApp
	{
		public static string SampleDevice
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device"); }
		}

		/// <summary>
		/// A copy of the sample device in a new temporary folder, named by RAPI_DEVICE_ROOT.
		/// </summary>
		public static string NewDevice()
		{
			string root = Path.Combine(Path.GetTempPath(), "msdev_" + Guid.NewGuid().ToString("N"));
			Copy(SampleDevice, root);
			Environment.SetEnvironmentVariable("RAPI_DEVICE_ROOT", root);
			return root;
		}

		public static string NewFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "msdesk_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			foreach (string dir in Directory.GetDirectories(from))
				Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
		}

		/// <summary>
		/// Starts Program.Main with the arguments on an STA thread; once the main window is idle
		/// the action runs on it, and the window is closed.
		/// </summary>
		public static void Run(string[] args, Action<Main> action)
		{
			Run(args, null, action);
		}

		/// <summary>
		/// As Run, with a setup that runs first on the program's thread (to answer its questions).
		/// </summary>
		public static void Run(string[] args, ThreadStart setup, Action<Main> action)
		{
			Exception error = null;
			Thread thread = new Thread(delegate()
			{
				if (setup != null)
					setup();
				bool bDone = false;
				EventHandler idle = null;
				idle = delegate(object sender, EventArgs e)
				{
					Main main = null;
					foreach (Form form in ToList(Application.OpenForms))
						main = main ?? form as Main;
					if (bDone || main == null)
						return;
					bDone = true;
					try
					{
						action(main);
					}
					catch (Exception ex)
					{
						error = ex;
					}
					main.Close();
				};
				Application.Idle += idle;
				try
				{
					typeof(Main).Assembly.GetType("MightySync.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
				}
				catch (Exception ex)
				{
					error = ex;
				}
				Application.Idle -= idle;
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			thread.Start();
			if (!thread.Join(60000))
				throw new TimeoutException("The program still waits for an answer");
			if (error != null)
				throw new Exception("The program failed", error);
		}

		/// <summary>
		/// Runs the action from the message loop once a form of that type is shown, as a user
		/// would act on it.
		/// </summary>
		public static void WhenShown(string formType, Action<Form> action)
		{
			EventHandler idle = null;
			bool[] bDone = new bool[1];
			idle = delegate(object sender, EventArgs e)
			{
				foreach (Form form in ToList(Application.OpenForms))
				{
					if (form.GetType().Name == formType && form.Visible)
					{
						// The sync thread's dialogs raise Idle on that thread as well.
						lock (bDone)
						{
							if (bDone[0])
								return;
							bDone[0] = true;
						}
						Application.Idle -= idle;
						action(form);
						return;
					}
				}
			};
			Application.Idle += idle;
		}

		/// <summary>
		/// Runs the action once on each form of that type that is shown, until the returned handler
		/// is taken from Application.Idle.
		/// </summary>
		public static EventHandler WhenEachShown(string formType, Action<Form> action)
		{
			List<Form> seen = new List<Form>();
			EventHandler idle = delegate(object sender, EventArgs e)
			{
				// The sync thread's dialogs raise Idle on that thread as well.
				lock (seen)
				{
					foreach (Form form in ToList(Application.OpenForms))
					{
						if (form.GetType().Name == formType && form.Visible && !seen.Contains(form))
						{
							seen.Add(form);
							action(form);
							return;
						}
					}
				}
			};
			Application.Idle += idle;
			return idle;
		}

		/// <summary>
		/// Gives the answer to the next message box.
		/// </summary>
		public static void Answer(DialogResult answer)
		{
			WhenShown("MessageBoxForm", delegate(Form box) { box.DialogResult = answer; });
		}

		static List<Form> ToList(FormCollection forms)
		{
			List<Form> list = new List<Form>();
			foreach (Form form in forms)
				list.Add(form);
			return list;
		}

		/// <summary>
		/// A fresh start: a new device copy, no saved lists, default settings.
		/// </summary>
		public static string Fresh()
		{
			MightySync.Properties.Settings.Default.Reset();
			File.Delete(SyncDataManager.DataFile);
			return NewDevice();
		}

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}
	}
}
