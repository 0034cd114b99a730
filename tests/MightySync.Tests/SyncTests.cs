/*
 * Runs whole syncs between a temporary desktop folder and a fresh copy of the sample device,
 * checking direction, change detection after a first sync, conflict and delete prompts, stopping,
 * folders, conversions, picture resizing and logging. Start gives each test its own device and
 * desk, with settings reset through TestApp.Fresh. AddFile puts an item straight into the sync
 * list behind syncListControl1, and Sync clicks tsbSync inside TestApp.Run. Prompts the sync
 * raises are answered by WhenShown or WhenEachShown handlers registered before the click.
 * WhenEachShown handlers are taken off Application.Idle once the sync returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MightySync.Properties;
using Xunit;

namespace MightySync.Tests
{
	public class SyncTests
	{
		/// <summary>
		/// Set by Start: device is the sample device copy returned by TestApp.Fresh, and desk is a
		/// new empty folder. xUnit makes a new instance for each test, so no test sees another's
		/// paths.
		/// </summary>
		string device, desk;

		/// <summary>
		/// Gives the host path of a device file: OnDevice("a.txt") gives device/My Documents/a.txt,
		/// the file the program knows as \My Documents\a.txt.
		/// </summary>
		string OnDevice(string name)
		{
			return Path.Combine(device, "My Documents", name);
		}

		/// <summary>
		/// Adds an item for name in desk and in \My Documents on the device, with the given
		/// direction, straight to the element without the dialog. It returns the item, and tests
		/// set folder properties on it before Sync.
		/// </summary>
		SyncItem AddFile(Main main, string name, SyncItem.eSyncType type)
		{
			SyncItem item = new SyncItem();
			item.LocationOnDesktop = Path.Combine(desk, name);
			item.LocationOnDevice = "\\My Documents\\" + name;
			item.SyncType = type;
			((SyncElement)TestApp.Field<SyncListControl>(main, "syncListControl1").Tag).AddSyncItem(item, false);
			return item;
		}

		/// <summary>
		/// Clicks tsbSync as the user would; the tests read the results right after it.
		/// </summary>
		static void Sync(Main main)
		{
			TestApp.Field<ToolStripButton>(main, "tsbSync").PerformClick();
		}

		void Start()
		{
			device = TestApp.Fresh();
			desk = TestApp.NewFolder();
		}

		/// <summary>
		/// a.txt synced once, then its device copy deleted and the delete option set.
		/// </summary>
		void SyncThenDeleteOnDevice(Main main, int option)
		{
			AddFile(main, "a.txt", SyncItem.eSyncType.Any);
			Sync(main);
			File.Delete(OnDevice("a.txt"));
			// The option is set only after the first sync, so it first applies to the next Sync,
			// which finds the device copy gone.
			Settings.Default.FileDeleteOption = option;
		}

		/// <summary>
		/// Writes the text and moves its write time: secondsAgo 3600 gives an hour before now, and
		/// a negative value such as -60 gives a minute ahead, making that copy the newer one.
		/// </summary>
		static void Write(string path, string text, int secondsAgo)
		{
			File.WriteAllText(path, text);
			File.SetLastWriteTime(path, DateTime.Now.AddSeconds(-secondsAgo));
		}

		[Fact]
		public void FilesGoBothWaysAndASecondSyncCopiesNothing()
		{
			Start();
			// a.txt starts on the desktop only and Notes.txt comes from the sample device, so the
			// first sync must copy each way and write msmfst.xml. The second sync must leave both
			// write times unchanged.
			File.WriteAllText(Path.Combine(desk, "a.txt"), "from the desktop");

			TestApp.Run(new string[0], delegate(Main main)
			{
				AddFile(main, "a.txt", SyncItem.eSyncType.Any);
				AddFile(main, "Notes.txt", SyncItem.eSyncType.Any);
				Sync(main);

				Assert.Equal("from the desktop", File.ReadAllText(OnDevice("a.txt")));
				Assert.Equal(File.ReadAllText(OnDevice("Notes.txt")), File.ReadAllText(Path.Combine(desk, "Notes.txt")));
				Assert.True(File.Exists(Path.Combine(device, "Windows", "msmfst.xml")));
				Assert.True(Settings.Default.HasSynced);

				DateTime deviceTime = File.GetLastWriteTimeUtc(OnDevice("a.txt"));
				DateTime deskTime = File.GetLastWriteTimeUtc(Path.Combine(desk, "Notes.txt"));
				Sync(main);
				Assert.Equal(deviceTime, File.GetLastWriteTimeUtc(OnDevice("a.txt")));
				Assert.Equal(deskTime, File.GetLastWriteTimeUtc(Path.Combine(desk, "Notes.txt")));
			});
		}

		[Fact]
		public void WithTheManifestTheChangedSideWinsAndBothChangedAsks()
		{
			Start();
			// After the first sync, an edit on the device wins although it is an hour older than
			// the desktop copy. Then both sides change (device 7200 s ago, desktop 7000 s ago), so
			// the conflict dialog appears even though the desktop copy is newer, and its device
			// choice is applied.
			File.WriteAllText(Path.Combine(desk, "a.txt"), "first");

			TestApp.Run(new string[0], delegate(Main main)
			{
				AddFile(main, "a.txt", SyncItem.eSyncType.Any);
				Sync(main);

				// The device copy changes, but it is older than the desktop copy.
				Write(OnDevice("a.txt"), "device edit", 3600);
				Sync(main);
				Assert.Equal("device edit", File.ReadAllText(Path.Combine(desk, "a.txt")));

				Write(OnDevice("a.txt"), "device again", 7200);
				Write(Path.Combine(desk, "a.txt"), "desktop again", 7000);
				string shownName = null;
				TestApp.WhenShown("ConflictResolveDlg", delegate(Form form)
				{
					// The handler reads the device name shown by the dialog, picks the device file
					// and closes the dialog with OK.
					ConflictResolveDlg dlg = (ConflictResolveDlg)form;
					shownName = dlg.lbDeviceName.Text;
					dlg.rbDeviceFile.Checked = true;
					dlg.DialogResult = DialogResult.OK;
				});
				Sync(main);
				Assert.Equal("Pocket_PC", shownName);
				Assert.Equal("device again", File.ReadAllText(Path.Combine(desk, "a.txt")));
			});
		}

		[Fact]
		public void WithoutTheManifestTheNewerSideWinsUnlessTheItemIsOneWay()
		{
			Start();
			// The desktop Notes.txt is an hour old and ToDeviceOnly, so the device copy must not
			// come back over it, and being older it must not replace the device copy. Letter.rtf
			// is an hour in the future, so as the newer side it goes to the device.
			Write(Path.Combine(desk, "Notes.txt"), "older desktop copy", 3600);
			Write(Path.Combine(desk, "Letter.rtf"), "newer desktop copy", -3600);

			TestApp.Run(new string[0], delegate(Main main)
			{
				AddFile(main, "Notes.txt", SyncItem.eSyncType.ToDeviceOnly);
				AddFile(main, "Letter.rtf", SyncItem.eSyncType.Any);
				Sync(main);

				Assert.Equal("older desktop copy", File.ReadAllText(Path.Combine(desk, "Notes.txt")));
				Assert.NotEqual("older desktop copy", File.ReadAllText(OnDevice("Notes.txt")));
				Assert.Equal("newer desktop copy", File.ReadAllText(OnDevice("Letter.rtf")));
			});
		}

		[Fact]
		public void StopEndsTheSyncBetweenFiles()
		{
			Start();
			// Twenty files of 100000 bytes each give the copy enough progress events to stop part
			// way.
			Directory.CreateDirectory(Path.Combine(desk, "Many"));
			for (int i = 0; i < 20; i++)
				File.WriteAllBytes(Path.Combine(desk, "Many", string.Format("f{0}.bin", i)), new byte[100000]);

			TestApp.Run(new string[0], delegate(Main main)
			{
				SyncItem folder = AddFile(main, "Many", SyncItem.eSyncType.Any);
				folder.IsFolder = true;
				Form dialog = null;
				bool bStopped = false;
				TestApp.WhenShown("SyncReportDlg", delegate(Form dlg) { dialog = dlg; });
				Main.GetRapi().OnFileCopyProgress += delegate(OpenNETCF.Desktop.Communication.FileCopyProgressArgs args)
				{
					// bStopped lets only the first progress event after the report dialog is seen
					// click btStop.
					if (!bStopped && dialog != null)
					{
						bStopped = true;
						// BeginInvoke posts the click to the dialog's own thread and returns at
						// once, so the copy goes on meanwhile.
						dialog.BeginInvoke(new MethodInvoker(TestApp.Field<Button>(dialog, "btStop").PerformClick));
					}
					// Sleeping 20 ms per event slows the copy so the stop lands while files
					// remain.
					System.Threading.Thread.Sleep(20);
				};
				Sync(main);
			});

			// Stop closes the dialog at once; the sync thread ends after the file it copies.
			for (int i = 0; i < 100 && !File.Exists(Path.Combine(device, "Windows", "msmfst.xml")); i++)
				System.Threading.Thread.Sleep(100);
			// The wait above polls up to 100 times, 100 ms apart, for msmfst.xml. Then at least
			// one, and no more than five, of the twenty files may be on the device.
			Assert.InRange(Directory.GetFiles(OnDevice("Many")).Length, 1, 5);
		}

		[Fact]
		public void FolderContentsAreGatheredOnBothSides()
		{
			Start();
			// idea.txt sits two levels down on the desktop, and the sample device's Projects
			// folder holds Plan.txt. With SyncAllSubFolders set, one sync must copy each way.
			Directory.CreateDirectory(Path.Combine(desk, "Projects", "New"));
			File.WriteAllText(Path.Combine(desk, "Projects", "New", "idea.txt"), "idea");

			TestApp.Run(new string[0], delegate(Main main)
			{
				SyncItem folder = AddFile(main, "Projects", SyncItem.eSyncType.Any);
				folder.IsFolder = true;
				folder.SyncAllSubFolders = true;
				Sync(main);
			});

			Assert.Equal("idea", File.ReadAllText(OnDevice(Path.Combine("Projects", "New", "idea.txt"))));
			Assert.True(File.Exists(Path.Combine(desk, "Projects", "Plan.txt")));
		}

		[Fact]
		public void AFileChangedOnBothSidesOfAFolderAsksOnce()
		{
			Start();
			Directory.CreateDirectory(Path.Combine(desk, "Docs"));
			File.WriteAllText(Path.Combine(desk, "Docs", "inner.txt"), "first");
			// asked counts conflict dialogs. A file inside a folder item that changed on both
			// sides must prompt exactly once, and the device choice must reach the desktop.
			int asked = 0;

			TestApp.Run(new string[0], delegate(Main main)
			{
				SyncItem folder = AddFile(main, "Docs", SyncItem.eSyncType.Any);
				folder.IsFolder = true;
				Sync(main);

				Write(OnDevice(Path.Combine("Docs", "inner.txt")), "device edit", 7200);
				Write(Path.Combine(desk, "Docs", "inner.txt"), "desktop edit", 7000);
				EventHandler answer = TestApp.WhenEachShown("ConflictResolveDlg", delegate(Form form)
				{
					asked++;
					((ConflictResolveDlg)form).rbDeviceFile.Checked = true;
					form.DialogResult = DialogResult.OK;
				});
				Sync(main);
				Application.Idle -= answer;
			});

			Assert.Equal(1, asked);
			Assert.Equal("device edit", File.ReadAllText(Path.Combine(desk, "Docs", "inner.txt")));
		}

		/// <summary>
		/// Each row gives a FileDeleteOption and whether a.txt must then exist on the device and on
		/// the desktop. 0 leaves it gone from the device and keeps the desktop copy, 1 copies it
		/// back to the device, and 2 deletes the desktop copy too.
		/// </summary>
		[Theory]
		[InlineData(0, false, true)]
		[InlineData(1, true, true)]
		[InlineData(2, false, false)]
		public void ADeletedFileIsHandledAsTheSettingSays(int option, bool bOnDevice, bool bOnDesktop)
		{
			Start();
			File.WriteAllText(Path.Combine(desk, "a.txt"), "a");

			TestApp.Run(new string[0], delegate(Main main)
			{
				SyncThenDeleteOnDevice(main, option);
				Sync(main);
			});

			Assert.Equal(bOnDevice, File.Exists(OnDevice("a.txt")));
			Assert.Equal(bOnDesktop, File.Exists(Path.Combine(desk, "a.txt")));
		}

		[Fact]
		public void AFileRestoredAfterADeleteSyncsItsLaterEdits()
		{
			Start();
			// Option 1 restores the file on the device. The desktop copy is then edited with a
			// time a minute ahead, and any conflict dialog is answered with the desktop file, so
			// the edit must reach the device.
			File.WriteAllText(Path.Combine(desk, "a.txt"), "a");

			TestApp.Run(new string[0], delegate(Main main)
			{
				SyncThenDeleteOnDevice(main, 1);
				Sync(main);

				Write(Path.Combine(desk, "a.txt"), "edited", -60);
				EventHandler answer = TestApp.WhenEachShown("ConflictResolveDlg", delegate(Form form)
				{
					((ConflictResolveDlg)form).rbDesktopFile.Checked = true;
					form.DialogResult = DialogResult.OK;
				});
				Sync(main);
				Application.Idle -= answer;
			});

			Assert.Equal("edited", File.ReadAllText(OnDevice("a.txt")));
		}

		[Fact]
		public void AskingAboutADeletedFileAsksOnce()
		{
			Start();
			File.WriteAllText(Path.Combine(desk, "a.txt"), "a");
			// Option 3 asks through FileDeletePrompt. The prompt must appear only once, show just
			// the file name, and its Delete answer must remove the desktop copy.
			List<Form> prompts = new List<Form>();

			TestApp.Run(new string[0], delegate(Main main)
			{
				SyncThenDeleteOnDevice(main, 3);
				EventHandler answer = TestApp.WhenEachShown("FileDeletePrompt", delegate(Form form)
				{
					FileDeletePrompt prompt = (FileDeletePrompt)form;
					prompts.Add(prompt);
					Assert.Equal("a.txt", prompt.lbFilename.Text);
					prompt.rbDelete.Checked = true;
					prompt.DialogResult = DialogResult.OK;
				});
				Sync(main);
				Application.Idle -= answer;
			});

			Assert.Equal(1, prompts.Count);
			Assert.False(File.Exists(Path.Combine(desk, "a.txt")));
		}

		[Fact]
		public void TheSettingsChooseTheConversion()
		{
			// Settings start from defaults, where a .doc gets no conversion.
			Settings.Default.Reset();
			Assert.Equal(Conversions.ConversionType.NoConversion, Conversions.EvaluateFileForConversion("a.doc"));

			Settings.Default.ConvertDocToRTF = true;
			// The extension matches regardless of case, and with ConvertDocToRTF on, .rtf converts
			// the other way.
			Assert.Equal(Conversions.ConversionType.DOC_To_RTF, Conversions.EvaluateFileForConversion("a.DOC"));
			Assert.Equal(Conversions.ConversionType.RTF_To_DOC, Conversions.EvaluateFileForConversion("a.rtf"));

			// With ConvertDocToRTF still on, RequiresPSWConversion takes precedence for .doc, and
			// .psw goes back to DOC.
			Settings.Default.RequiresPSWConversion = true;
			Settings.Default.ShowWordWarning = false;
			Assert.Equal(Conversions.ConversionType.DOC_To_PSW, Conversions.EvaluateFileForConversion("a.doc"));
			Assert.Equal(Conversions.ConversionType.PSW_To_DOC, Conversions.EvaluateFileForConversion("a.psw"));

			string warning = null;
			// A .pxl has no conversion and raises a message box titled No Conversion Available.
			// The handler is registered first because the box blocks EvaluateFileForConversion
			// until it is closed.
			TestApp.WhenShown("MessageBoxForm", delegate(Form box) { warning = box.Text; box.DialogResult = DialogResult.OK; });
			Assert.Equal(Conversions.ConversionType.NoConversion, Conversions.EvaluateFileForConversion("a.pxl"));
			Assert.Equal("No Conversion Available", warning);
			Settings.Default.Reset();
		}

		[Fact]
		public void PicturesAreTurnedAndResizedForTheDeviceAndTheSyncIsLogged()
		{
			Start();
			string log = TestApp.NewFolder();
			Directory.CreateDirectory(Path.Combine(desk, "Pictures"));
			// Beach.png comes from the sample device folder beside the tests. With Portrait
			// rotation it must land on the device as 480 by 640, and logging must write
			// msync_log.html into log.
			File.Copy(Path.Combine(TestApp.SampleDevice, "My Documents", "My Pictures", "Beach.png"), Path.Combine(desk, "Pictures", "Beach.png"));
			Settings.Default.ImageRotation = (int)SyncReportDlg.ImageRotationFlags.Portrait;
			Settings.Default.EnableLogging = true;
			Settings.Default.LogFilePath = log;

			TestApp.Run(new string[0], delegate(Main main)
			{
				SyncItem folder = AddFile(main, "Pictures", SyncItem.eSyncType.Any);
				folder.IsFolder = true;
				Sync(main);
			});
			// Reset after the run, so the rotation and logging settings reach no later test.
			Settings.Default.Reset();

			using (Bitmap picture = new Bitmap(OnDevice(Path.Combine("Pictures", "Beach.png"))))
				Assert.Equal(new Size(480, 640), picture.Size);
			Assert.Contains("Sync Complete", File.ReadAllText(Path.Combine(log, "msync_log.html")));
		}

		[Fact]
		public void DocumentsGoToTheDeviceAsRtfThroughWord()
		{
			Start();
			// The device name and conversion are set by hand as Manage Sync sets them with
			// ConvertDocToRTF on. The sync must turn the plain text into a file that starts with
			// {\rtf1 and still holds the text.
			File.WriteAllText(Path.Combine(desk, "Report.doc"), "Quarterly report");
			Settings.Default.ConvertDocToRTF = true;

			TestApp.Run(new string[0], delegate(Main main)
			{
				SyncItem item = AddFile(main, "Report.doc", SyncItem.eSyncType.Any);
				item.LocationOnDevice = "\\My Documents\\Report.rtf";
				item.ConversionType = Conversions.ConversionType.DOC_To_RTF;
				Sync(main);
			});
			Settings.Default.Reset();

			Assert.StartsWith("{\\rtf1", File.ReadAllText(OnDevice("Report.rtf")));
			Assert.Contains("Quarterly report", File.ReadAllText(OnDevice("Report.rtf")));
		}
	}
}
