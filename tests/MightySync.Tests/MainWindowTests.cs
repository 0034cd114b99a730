using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MightySync.Tests
{
	public class MainWindowTests
	{
		[Fact]
		public void StartShowsTheSampleDeviceAndTheTrial()
		{
			TestApp.NewDevice();
			// With the trial reset, this first start records today as the first use, so the label
			// shows the full seven days.
			Registration.ResetTrial();
			// Deleting the saved lists makes the start load the sample device and its owner, which
			// the asserts expect.
			File.Delete(SyncDataManager.DataFile);

			TestApp.Run(new string[0], delegate(Main main)
			{
				DeviceInfoPanel info = TestApp.Field<DeviceInfoPanel>(TestApp.Field<SyncListControl>(main, "syncListControl1"), "infoPanel");
				Assert.Equal("Pocket_PC", TestApp.Field<Label>(info, "lbDeviceName").Text);
				Assert.Equal("Jane Doe", TestApp.Field<Label>(info, "lbOwner").Text);
				Assert.True(TestApp.Field<Label>(info, "lbOwner").Visible);
				Assert.Equal("Trial Version 7 Days Left", TestApp.Field<LinkLabel>(info, "lbTrial").Text);
			});
		}
	}
}
