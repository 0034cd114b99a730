using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MightySync.Tests
{
	public class StartTests
	{
		/// <summary>
		/// Writes the first-use date as yyyy-MM-dd, daysAgo days before today, which is where the
		/// trial countdown starts.
		/// </summary>
		static void SetFirstUse(int daysAgo)
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\MightySync");
			key.SetValue("FirstUse", DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd"));
			key.Close();
		}

		static object FirstUse()
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\MightySync");
			return key == null ? null : key.GetValue("FirstUse");
		}

		/// <summary>
		/// Used as the window callback for switches that must end the program before a main window
		/// opens; reaching it fails the test.
		/// </summary>
		static void NoWindow(Main main)
		{
			throw new Exception("A window was opened");
		}

		[Fact]
		public void AskToDeleteFilesDeletesTheSavedListsOnlyOnYes()
		{
			TestApp.Fresh();
			SyncDataManager.LoadData();
			SyncDataManager.SaveData();

			// The two runs spell the switch in different letter case, so matching must ignore
			// case.
			TestApp.Run(new string[] { "/asktodeletefiles" }, delegate() { TestApp.Answer(DialogResult.No); }, NoWindow);
			Assert.True(File.Exists(SyncDataManager.DataFile));

			TestApp.Run(new string[] { "/AskToDeleteFiles" }, delegate() { TestApp.Answer(DialogResult.Yes); }, NoWindow);
			Assert.False(File.Exists(SyncDataManager.DataFile));
		}

		[Fact]
		public void ResTrialForgetsTheFirstUseWithoutAWindow()
		{
			SetFirstUse(3);
			TestApp.Run(new string[] { "RES_TRIAL" }, NoWindow);
			Assert.Null(FirstUse());
		}

		[Fact]
		public void StopWithNoCopyRunningRecordsTheTrialWithoutAWindow()
		{
			Registration.ResetTrial();
			TestApp.Run(new string[] { "stop" }, NoWindow);
			Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), FirstUse());
			Assert.Equal(7, Registration.DaysLeft);
		}

		[Theory]
		[InlineData(0, "Trial Version 7 Days Left")]
		[InlineData(3, "Trial Version 4 Days Left")]
		[InlineData(8, "Trial Version - Last Day, Buy Me Now!")]
		public void TheTrialCountsDownFromTheFirstUse(int daysAgo, string label)
		{
			TestApp.Fresh();
			SetFirstUse(daysAgo);
			TestApp.Run(new string[0], delegate(Main main)
			{
				DeviceInfoPanel info = TestApp.Field<DeviceInfoPanel>(TestApp.Field<SyncListControl>(main, "syncListControl1"), "infoPanel");
				Assert.Equal(label, TestApp.Field<LinkLabel>(info, "lbTrial").Text);
			});
			// Clears the first-use date so later tests start a new trial.
			Registration.ResetTrial();
		}
	}
}
