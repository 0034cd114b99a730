/*
 * Drives the sync list and its Manage Sync dialog through the running program, and checks the
 * list's data classes directly. Most tests start from TestApp.Fresh and open the program with
 * TestApp.Run. They register a TestApp.WhenShown handler and then call tsbAddFiles_Click; that
 * call does not return until the dialog closes, and its Idle runs the handler, which works the
 * dialog and closes it. Private controls are reached with TestApp.Field by field name, and
 * protected raisers such as OnDragDrop and OnColumnClick are invoked by reflection. The last tests
 * use SyncElement, FileExplorer_Device and ListViewItemComparer without starting the program.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MightySync.Tests
{
	public class SyncListTests
	{
		/// <summary>
		/// Builds a bare SyncItem from a desktop path and a device path, leaving every other
		/// property at its default.
		/// </summary>
		static SyncItem Item(string desktop, string device)
		{
			SyncItem item = new SyncItem();
			item.LocationOnDesktop = desktop;
			item.LocationOnDevice = device;
			return item;
		}

		/// <summary>
		/// Add, then in Manage Sync: the desktop folder, its first file to the device, Finished.
		/// Gives the dialog's title.
		/// </summary>
		static string AddFirstDesktopFile(SyncListControl list, string desk)
		{
			string title = null;
			// The handler is registered before the click because tsbAddFiles_Click does not return
			// while the dialog is open. The handler clicks Finished; without that the call never
			// returns and TestApp.Run gives up after 60 seconds.
			TestApp.WhenShown("SyncListManager", delegate(Form dlg)
			{
				title = dlg.Text;
				FileExplorer_Desktop desktop = TestApp.Field<FileExplorer_Desktop>(dlg, "DesktopExplorer");
				desktop.Explore(desk);
				// Only the first row of the desktop listing is selected, so with one file in the
				// folder that file is what btSyncToPocketPC sends.
				TestApp.Field<ListView>(desktop, "listView1").Items[0].Selected = true;
				TestApp.Field<Button>(dlg, "btSyncToPocketPC").PerformClick();
				TestApp.Field<Button>(dlg, "btFinished").PerformClick();
			});
			// Called directly with a null sender, as the toolbar would call it. title holds the
			// caption read while the dialog was shown.
			list.tsbAddFiles_Click(null, EventArgs.Empty);
			return title;
		}

		static void ClickColumn(ListView list, int column)
		{
			// ListView raises ColumnClick only through the protected OnColumnClick, so reflection
			// calls it as a header click would.
			typeof(ListView).GetMethod("OnColumnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { new ColumnClickEventArgs(column) });
		}

		[Fact]
		public void ManageSyncAddsAnItemThatIsSavedAndShown()
		{
			TestApp.Fresh();
			string desk = TestApp.NewFolder();
			File.WriteAllText(Path.Combine(desk, "a.txt"), "a");

			// First start: a.txt is added through the dialog, and its row is read back from the
			// list.
			TestApp.Run(new string[0], delegate(Main main)
			{
				SyncListControl list = TestApp.Field<SyncListControl>(main, "syncListControl1");
				Assert.Equal("Manage Sync: My Sync List", AddFirstDesktopFile(list, desk));
				Assert.Equal("a.txt", TestApp.Field<ListView>(list, "listView1").Items[0].Text);
			});

			// The program is started again and reads the saved list, so these checks pass only if
			// the item was written out, with its device path under \My Documents.
			TestApp.Run(new string[0], delegate(Main main)
			{
				List<SyncItem> saved = ((SyncElement)TestApp.Field<SyncListControl>(main, "syncListControl1").Tag).TheList;
				Assert.Equal(1, saved.Count);
				Assert.Equal(Path.Combine(desk, "a.txt"), saved[0].LocationOnDesktop);
				Assert.Equal("\\My Documents\\a.txt", saved[0].LocationOnDevice);
				Assert.Equal("a.txt", TestApp.Field<ListView>(TestApp.Field<SyncListControl>(main, "syncListControl1"), "listView1").Items[0].Text);
			});
		}

		[Fact]
		public void ACtrlDropSyncsThatWayOnlyAndTheListSaysSo()
		{
			TestApp.Fresh();
			string desk = TestApp.NewFolder();
			// The drop and a double-click happen inside the dialog; afterwards the list item must
			// point into desk under the device file's name and sync toward the desktop only.
			TestApp.Run(new string[0], delegate(Main main)
			{
				SyncListControl list = TestApp.Field<SyncListControl>(main, "syncListControl1");
				TestApp.WhenShown("SyncListManager", delegate(Form dlg)
				{
					FileExplorer_Desktop desktop = TestApp.Field<FileExplorer_Desktop>(dlg, "DesktopExplorer");
					desktop.Explore(desk);
					DragDropData data = new DragDropData(TestApp.Field<FileExplorer_Device>(dlg, "DeviceExplorer"));
					data.FileList = new List<string>(new string[] { "\\My Documents\\Notes.txt" });
					// Key state 8 is the Ctrl bit of DragEventArgs.KeyState, so dropping the
					// device's Notes.txt on the desktop listing counts as a Ctrl drop. The data
					// names the device explorer as its source.
					DragEventArgs drop = new DragEventArgs(new DataObject(DragDropData.Format.Name, data), 8, 0, 0, DragDropEffects.All, DragDropEffects.Move);
					// OnDragDrop is protected, so reflection raises DragDrop on the desktop list
					// view as a real drop would.
					typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(TestApp.Field<ListView>(desktop, "listView1"), new object[] { drop });
					// Before Finished, the dropped file is listed as a row whose second column
					// reads Will be added on sync.
					Assert.Equal("Will be added on sync", TestApp.Field<ListView>(desktop, "listView1").Items[0].SubItems[1].Text);
					TestApp.Field<ListView>(desktop, "listView1").Items[0].Selected = true;
					typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(TestApp.Field<ListView>(desktop, "listView1"), new object[] { EventArgs.Empty });
					TestApp.Field<Button>(dlg, "btFinished").PerformClick();
				});
				list.tsbAddFiles_Click(null, EventArgs.Empty);

				SyncItem item = ((SyncElement)list.Tag).TheList[0];
				Assert.Equal(SyncItem.eSyncType.ToDesktopOnly, item.SyncType);
				Assert.Equal(Path.Combine(desk, "Notes.txt"), item.LocationOnDesktop);
				Assert.Equal("Sync to desktop only", TestApp.Field<ListView>(list, "listView1").Items[0].SubItems[1].Text);
			});
		}

		[Fact]
		public void TheInfoPanelStartsAsDisplayInfoSaysAndItsButtonShowsIt()
		{
			TestApp.Fresh();
			// With DisplayInfo false, the program should start with the info panel (Panel2 of
			// splitContainer1) collapsed, and tsbCollapseInfo opens it.
			MightySync.Properties.Settings.Default.DisplayInfo = false;
			TestApp.Run(new string[0], delegate(Main main)
			{
				SyncListControl list = TestApp.Field<SyncListControl>(main, "syncListControl1");
				SplitContainer split = TestApp.Field<SplitContainer>(list, "splitContainer1");
				Assert.True(split.Panel2Collapsed);
				TestApp.Field<ToolStripButton>(list, "tsbCollapseInfo").PerformClick();
				Assert.False(split.Panel2Collapsed);
			});
			// Settings.Default is shared by the tests in the process, so it is put back to
			// defaults for the next one.
			MightySync.Properties.Settings.Default.Reset();
		}

		[Fact]
		public void ADocumentToBeConvertedGetsTheTargetName()
		{
			TestApp.Fresh();
			string desk = TestApp.NewFolder();
			File.WriteAllText(Path.Combine(desk, "Report.doc"), "report");
			// With ConvertDocToRTF on, adding Report.doc should store a device name ending in .rtf
			// and the DOC_To_RTF conversion.
			MightySync.Properties.Settings.Default.ConvertDocToRTF = true;
			TestApp.Run(new string[0], delegate(Main main)
			{
				SyncListControl list = TestApp.Field<SyncListControl>(main, "syncListControl1");
				AddFirstDesktopFile(list, desk);

				SyncItem item = ((SyncElement)list.Tag).TheList[0];
				Assert.Equal("\\My Documents\\Report.rtf", item.LocationOnDevice);
				Assert.Equal(Conversions.ConversionType.DOC_To_RTF, item.ConversionType);
			});
			MightySync.Properties.Settings.Default.Reset();
		}

		[Fact]
		public void CancelDropsWhatManageSyncAdded()
		{
			TestApp.Fresh();
			TestApp.Run(new string[0], delegate(Main main)
			{
				SyncListControl list = TestApp.Field<SyncListControl>(main, "syncListControl1");
				TestApp.WhenShown("SyncListManager", delegate(Form dlg)
				{
					// Only Notes.txt of the sample device listing is selected and sent to the
					// desktop, then Cancel is clicked; the list must stay as empty as before the
					// dialog.
					FileExplorer_Device device = TestApp.Field<FileExplorer_Device>(dlg, "DeviceExplorer");
					foreach (ListViewItem row in TestApp.Field<ListView>(device, "listView1").Items)
						row.Selected = row.Text == "Notes.txt";
					TestApp.Field<Button>(dlg, "btSyncToDesktop").PerformClick();
					TestApp.Field<Button>(dlg, "btCancel").PerformClick();
				});
				list.tsbAddFiles_Click(null, EventArgs.Empty);

				Assert.Equal(0, ((SyncElement)list.Tag).TheList.Count);
			});
		}

		[Fact]
		public void RemoveAsksThenTakesTheSelectedItemsOut()
		{
			TestApp.Fresh();
			// Two items go straight into the element and are shown with PopulateListView. Remove
			// is clicked first with the message box answered No, leaving both rows, then with Yes,
			// which takes a.txt out. Each answer is registered before its click because the box
			// blocks PerformClick.
			TestApp.Run(new string[0], delegate(Main main)
			{
				SyncListControl list = TestApp.Field<SyncListControl>(main, "syncListControl1");
				SyncElement element = (SyncElement)list.Tag;
				element.AddSyncItem(Item("/tmp/a.txt", "\\My Documents\\a.txt"), false);
				element.AddSyncItem(Item("/tmp/b.txt", "\\My Documents\\b.txt"), false);
				list.PopulateListView();
				ListView rows = TestApp.Field<ListView>(list, "listView1");
				ToolStripButton remove = TestApp.Field<ToolStripButton>(list, "tsbRemoveFile");
				List<SyncItem> removed = new List<SyncItem>();
				EventHandler programHandler = list.OnSyncItemRemoved;
				list.OnSyncItemRemoved = delegate(object sender, EventArgs e)
				{
					// The removed items are recorded, and then the program's own handler is
					// called, so what the program does on removal still happens for the check
					// after the run.
					removed.AddRange(((SyncItemRemoveArgs)e).ToBeRemoved);
					programHandler(sender, e);
				};

				rows.Items[0].Selected = true;
				TestApp.Answer(DialogResult.No);
				remove.PerformClick();
				Assert.Equal(2, rows.Items.Count);

				rows.Items[0].Selected = true;
				TestApp.Answer(DialogResult.Yes);
				remove.PerformClick();
				Assert.Equal(1, rows.Items.Count);
				Assert.Equal("b.txt", rows.Items[0].Text);
				Assert.Equal("\\My Documents\\a.txt", removed[0].LocationOnDevice);
			});
			// After the program has closed, the data file is loaded again and must hold a single
			// entry.
			Assert.Equal(1, SyncDataManager.LoadData().SyncElements[0].TheList.Count);
		}

		[Fact]
		public void ExplorersNavigateSortAndDelete()
		{
			TestApp.Fresh();
			string desk = TestApp.NewFolder();
			Directory.CreateDirectory(Path.Combine(desk, "Sub"));
			File.WriteAllText(Path.Combine(desk, "b.txt"), "b");
			File.WriteAllText(Path.Combine(desk, "a.txt"), "a");
			// One fixed time is set on the desktop a.txt and on the sample device's
			// Projects\Plan.txt, so both Date columns can be compared with Utils.FormatDate of the
			// same value.
			DateTime winter = new DateTime(2020, 1, 15, 10, 0, 0);
			File.SetLastWriteTime(Path.Combine(desk, "a.txt"), winter);
			// RAPI_DEVICE_ROOT names the device copy made by TestApp.Fresh, so this changes the
			// file the device explorer will list.
			File.SetLastWriteTime(Path.Combine(Environment.GetEnvironmentVariable("RAPI_DEVICE_ROOT"), "My Documents", "Projects", "Plan.txt"), winter);

			TestApp.Run(new string[0], delegate(Main main)
			{
				TestApp.WhenShown("SyncListManager", delegate(Form dlg)
				{
					FileExplorer_Device device = TestApp.Field<FileExplorer_Device>(dlg, "DeviceExplorer");
					ListView deviceRows = TestApp.Field<ListView>(device, "listView1");
					// The device explorer opens in \My Documents. Typing an address and clicking
					// tsbGo moves to it, and toolStripButton3 leads back.
					Assert.Equal("\\My Documents", device.CurrentPath);
					TestApp.Field<ToolStripTextBox>(device, "tstbAddress").Text = "\\My Documents\\Projects";
					TestApp.Field<ToolStripButton>(device, "tsbGo").PerformClick();
					Assert.Equal("Plan.txt", deviceRows.Items[0].Text);
					Assert.Equal(Utils.FormatDate(winter), deviceRows.Items[0].SubItems[3].Text);
					TestApp.Field<ToolStripButton>(device, "toolStripButton3").PerformClick();
					Assert.Equal("\\My Documents", device.CurrentPath);

					// Notes.txt alone is selected and the confirmation is answered Yes before
					// tsbDelete, which must remove the file from the device copy on disk.
					deviceRows.SelectedItems.Clear();
					foreach (ListViewItem row in deviceRows.Items)
						row.Selected = row.Text == "Notes.txt";
					TestApp.Answer(DialogResult.Yes);
					TestApp.Field<ToolStripButton>(device, "tsbDelete").PerformClick();
					Assert.False(File.Exists(Path.Combine(Environment.GetEnvironmentVariable("RAPI_DEVICE_ROOT"), "My Documents", "Notes.txt")));

					TreeView deviceTree = TestApp.Field<TreeView>(device, "tvFolders");
					Assert.Contains("My Documents", new List<string>(Texts(deviceTree.Nodes)));

					FileExplorer_Desktop desktop = TestApp.Field<FileExplorer_Desktop>(dlg, "DesktopExplorer");
					ListView rows = TestApp.Field<ListView>(desktop, "listView1");
					TreeView tree = TestApp.Field<TreeView>(desktop, "tvFolders");
					// The desktop tree starts with the Personal folder, then a drive node whose
					// children, once expanded, include tmp.
					Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ((ExplorerTreeNode)tree.Nodes[0]).AccessPath);
					ExplorerTreeNode drive = (ExplorerTreeNode)tree.Nodes[1];
					drive.Expand();
					Assert.Contains("tmp", new List<string>(Texts(drive.Nodes)));
					TestApp.Field<ToolStripTextBox>(desktop, "tstbAddress").Text = Path.Combine(desk, "Sub");
					TestApp.Field<ToolStripButton>(desktop, "tsbGo").PerformClick();
					Assert.Equal(Path.Combine(desk, "Sub"), desktop.CurrentPath);
					TestApp.Field<ToolStripButton>(desktop, "toolStripButton3").PerformClick();
					Assert.Equal(desk, desktop.CurrentPath);
					// The listing reads Sub, b.txt, a.txt here. The first click on column 0 sorts
					// by name ignoring case, giving a.txt, b.txt, Sub, and the second click
					// reverses that.
					Assert.Equal(new string[] { "Sub", "b.txt", "a.txt" }, Texts(rows));
					// Row 2 is a.txt, the file given the fixed write time.
					Assert.Equal(Utils.FormatDate(winter), rows.Items[2].SubItems[3].Text);

					ClickColumn(rows, 0);
					Assert.Equal(new string[] { "a.txt", "b.txt", "Sub" }, Texts(rows));
					ClickColumn(rows, 0);
					Assert.Equal(new string[] { "Sub", "b.txt", "a.txt" }, Texts(rows));

					TestApp.Field<ToolStripMenuItem>(desktop, "listToolStripMenuItem").PerformClick();
					Assert.Equal(View.List, rows.View);

					TestApp.Field<ToolStripButton>(desktop, "tsbShowFolders").PerformClick();
					// tsbShowFolders hides the folder tree by collapsing Panel1.
					Assert.True(TestApp.Field<SplitContainer>(desktop, "splitContainer1").Panel1Collapsed);

					// The order is still Sub, b.txt, a.txt, so row 2 is a.txt, and the answered
					// delete removes it from desk.
					rows.Items[2].Selected = true;
					TestApp.Answer(DialogResult.Yes);
					TestApp.Field<ToolStripButton>(desktop, "tsbDelete").PerformClick();
					Assert.False(File.Exists(Path.Combine(desk, "a.txt")));

					// Cancel closes the dialog so that tsbAddFiles_Click below can return.
					TestApp.Field<Button>(dlg, "btCancel").PerformClick();
				});
				TestApp.Field<SyncListControl>(main, "syncListControl1").tsbAddFiles_Click(null, EventArgs.Empty);
			});
		}

		/// <summary>
		/// Collects node captions in collection order; the overload below does the same for list
		/// view rows, so a whole listing fits one assertion.
		/// </summary>
		static string[] Texts(TreeNodeCollection nodes)
		{
			List<string> texts = new List<string>();
			foreach (TreeNode node in nodes)
				texts.Add(node.Text);
			return texts.ToArray();
		}

		static string[] Texts(ListView list)
		{
			string[] texts = new string[list.Items.Count];
			for (int i = 0; i < texts.Length; i++)
				texts[i] = list.Items[i].Text;
			return texts;
		}

		[Fact]
		public void ElementKeepsOneOfEachItemAndRemovesOnlyMarkedOnes()
		{
			// AddSyncItem returns true for a new item and false for one whose paths differ from a
			// stored item's only in case, as /D/A.TXT does from /d/a.txt.
			SyncElement element = new SyncElement("list");
			Assert.True(element.AddSyncItem(Item("/d/a.txt", "\\a.txt"), false));
			Assert.False(element.AddSyncItem(Item("/D/A.TXT", "\\A.txt"), true));
			Assert.True(element.AddSyncItem(Item("/d/b.txt", "\\b.txt"), true));

			// Both stored items are marked with DelSyncItem; ClearRemoveItems must then leave one
			// item in TheList.
			foreach (SyncItem item in element.TheList)
				element.DelSyncItem(item);
			element.ClearRemoveItems();
			Assert.Equal(1, element.TheList.Count);

			// b.txt is added with the flag set and committed. Deleting by the device path \A.TXT,
			// in other case than \a.txt, and then RemoveItems must leave b.txt alone in Items.
			element.AddSyncItem(Item("/d/b.txt", "\\b.txt"), true);
			element.Commit();
			element.DelSyncItem("\\A.TXT", true);
			element.RemoveItems();
			Assert.Equal("/d/b.txt", element.Items[0].LocationOnDesktop);
			Assert.Equal(1, element.Items.Count);
		}

		[Fact]
		public void GhostRowsAreAddedOnceAndRemovedByName()
		{
			TestApp.Fresh();
			// The explorer is built without the program, and its list view gets one real row
			// tagged with the device path of Notes.txt.
			FileExplorer_Device device = new FileExplorer_Device();
			ListView rows = TestApp.Field<ListView>(device, "listView1");
			rows.Items.Add(new ListViewItem("Notes.txt")).Tag = "\\My Documents\\Notes.txt";

			// A ghost for a file already listed adds no row; only the second ghost does. The
			// existing row turns DimGray, and the new row is labelled Will be added on sync.
			device.AddGhostItem(Item("/d/Notes.txt", "\\My Documents\\Notes.txt"));
			device.AddGhostItem(Item("/d/a.txt", "\\My Documents\\a.txt"));
			Assert.Equal(2, rows.Items.Count);
			Assert.Equal(Color.DimGray, rows.Items[0].ForeColor);
			Assert.Equal("Will be added on sync", rows.Items[1].SubItems[1].Text);

			// Ghosts are removed by desktop path. Only the a.txt ghost row goes, and the real
			// Notes.txt row stays.
			device.RemoveGhostItem("/d/Notes.txt");
			device.RemoveGhostItem("/d/a.txt");
			Assert.Equal(1, rows.Items.Count);
		}

		[Fact]
		public void ComparerSortsDatesAsDatesAndTextIgnoringCase()
		{
			// As text, the first row's column 1 sorts before the second, since '/' comes before
			// '2'. Read as dates in either day or month order, it is the later value.
			ListViewItem older = new ListViewItem(new string[] { "b", "1/2/2020 10:00" });
			ListViewItem newer = new ListViewItem(new string[] { "A", "12/1/2019 10:00" });

			// Column 1 compared as dates puts the first row after the second. Column 0 ignores
			// case, so b follows A. false as the second argument flips the sign.
			Assert.True(new ListViewItemComparer(1, true).Compare(older, newer) > 0);
			Assert.True(new ListViewItemComparer(0, true).Compare(older, newer) > 0);
			Assert.True(new ListViewItemComparer(0, false).Compare(older, newer) < 0);
		}
	}
}
