using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using OpenNETCF.Desktop.Communication;
using System.Threading;
using WdSaveFormat = Microsoft.Office.Interop.Word.WdSaveFormat;

namespace MightySync
{
    public partial class SyncReportDlg : Form
    {
        /// <summary>
        /// These values are stored as ints in the settings and compared by their int value, so
        /// reordering them changes what saved settings mean.
        /// </summary>
        public enum ImageConvertFlags
        {
            NeverConvert,
            AlwaysConvert,
            ConvertIfLarger
        }

        public enum ImageRotationFlags
        {
            None,
            Portrait,
            Landscape
        }

        public enum ImageConvertFormat
        {
            VGA,
            QVGA,
            DeviceDefault
        }

        SyncMaster SyncData;

        /// <summary>
        /// Handle the users pressing of the "Stop" button.
        /// </summary>
        private EventHandler StopHandler;

        bool bForceStopSync;

        /// <summary>
        /// Worked on by the sync thread.
        /// </summary>
        System.Threading.Thread SyncThread;

        /// <summary>
        /// Stores ufully qualified files fron last sync.
        /// </summary> 
        SyncManifest CurrentManifest;

        bool bSyncAll;

        SyncElement CurrentElement;

        /// <summary>
        /// This list will contain all the files to sync (flattened list).
        /// </summary>
        List<SyncItem> FlatSyncList = new List<SyncItem>();

        public SyncReportDlg(SyncMaster SyncMstr)
        {
            InitializeComponent();
            SyncData = SyncMstr;

            //subscribe to the file transfer event
            Main.GetRapi().OnFileCopyProgress += new RAPIFileCopyProgress(SyncReportDlg_OnFileCopyProgress);
		}

        // The helpers below are called from the sync thread. Once Stop has closed the dialog its
        // window is gone, and the controls are then set directly, as Windows' InvokeRequired
        // (false without a window) has it.
        private delegate void DisplayMessageLabelDelegate(string text);
        private void OnDisplayMessageLabel(string text)
        {
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                DisplayMessageLabelDelegate d = new DisplayMessageLabelDelegate(OnDisplayMessageLabel);
                this.BeginInvoke(d, new object[] { text });
            }
            else
            {
                lbWaitMessage.Text = text;
            }
        }

        private delegate void ToggleGatheringPanelDelegate(bool bShowGatheringPanel);
        private void OnToggleGatheringPanel(bool bShowGatheringPanel)
        {
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                ToggleGatheringPanelDelegate d = new ToggleGatheringPanelDelegate(OnToggleGatheringPanel);
                this.BeginInvoke(d, new object[] { bShowGatheringPanel });
            }
            else
            {
                panelGather.Visible = bShowGatheringPanel;
                panelSync.Visible = !bShowGatheringPanel;

                if (panelGather.Visible)
                {
                    // Only the height changes, to 80% of the form height. Location and width are
                    // left as they are.
                    panelGather.SetBounds(0, 0, 0, (int)(this.Size.Height * 0.8), BoundsSpecified.Height);
                }
                else
                {
                    panelSync.SetBounds(0, 0, 0, (int)(this.Size.Height * 0.8), BoundsSpecified.Height);
                }
            }
        }

        private void SyncReportDlg_OnFileCopyProgress(FileCopyProgressArgs args)
        {
            OnShowFileProgress(args.BytesCopied, args.FileSize);
        }

        private delegate void AddFileToGatherListBoxDelegate(SyncItem item);
        private void OnAddFileToGatherListBox(SyncItem item)
        {
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                AddFileToGatherListBoxDelegate d = new AddFileToGatherListBoxDelegate(OnAddFileToGatherListBox);
                this.BeginInvoke(d, new object[] { item });
            }
            else
            {
                string[] rowValues = new string[2];


                rowValues[0] = System.IO.Path.GetFileName(item.LocationOnDesktop);

                switch (item.SyncFlag)
                {
                    case FileSyncFlags.FL_NotFound:
                        rowValues[1] = "Not Found";
                        break;
                    case FileSyncFlags.FL_FromDesktop:
                        rowValues[1] = "Desktop file is newer";
                        break;
                    case FileSyncFlags.FL_FromDevice:
                        rowValues[1] = "Device file is newer";
                        break;
                    case FileSyncFlags.FL_Conflict:
                        rowValues[1] = "Conflict";
                        break;
                    case FileSyncFlags.FL_Unchanged:
                        rowValues[1] = "Up to date";
                        break;
                    default:
                        rowValues[1] = "";
                        break;
                }

                // A pending deletion overrides whatever direction status was set above.
                if (item.bShouldDelete)
                {
                    rowValues[1] = "Deleted";
                }

                ListViewItem lvItem = new ListViewItem(rowValues);
                // Inserting at the top keeps the most recently gathered file visible.
                lvSyncList.Items.Insert(0,lvItem);
            }
        }


        public void Sync(bool bAll, SyncElement currElm)
        {
            DebugLogger.Log.Reset(Properties.Settings.Default.ReuseLogFile);

            bSyncAll = bAll;
            CurrentElement = currElm;

            bForceStopSync = false;

            //start the sync, which will be processed on another thread once the dialog is shown,
            //so that its closing call always finds the dialog up
            SyncThread = new Thread(new ThreadStart(PerformSync));
            this.Shown += new EventHandler(SyncReportDlg_Shown);

            panelGather.Visible = true;
            panelSync.Visible = false;

            this.ShowDialog();
        }

        private void SyncReportDlg_Shown(object sender, EventArgs e)
        {
            SyncThread.Start();
        }

        private void GatherFilesFromElement(SyncElement e)
        {
            foreach (SyncItem item in e.Items)
            {
                //did the user press the "STOP" button?
                if (bForceStopSync)
                {
                    return;
                }

                if (item.IsFolder)
                {
                    //get folder content from the device
                    List<string> lstFiles = new List<string>();
                    Main.GetRapi().EnumFilesRecursive(item.LocationOnDevice, ref lstFiles);

                    //create a sync directly for the device files
                    foreach (string dev_file in lstFiles)
                    {
                        SyncItem newItem = new SyncItem();
                        newItem.LocationOnDevice = dev_file;

                        //build a path for the desktop by taking the last dir from the device path
                        string deviceFolder = item.LocationOnDevice.Substring(item.LocationOnDevice.LastIndexOf('\\'), item.LocationOnDevice.Length - item.LocationOnDevice.LastIndexOf('\\'));
                        string thisFolder = dev_file.Substring(dev_file.LastIndexOf(deviceFolder), dev_file.Length - dev_file.LastIndexOf(deviceFolder));
                        newItem.LocationOnDesktop = item.LocationOnDesktop.Substring(0, item.LocationOnDesktop.LastIndexOf(deviceFolder.Replace('\\', Path.DirectorySeparatorChar))) + thisFolder.Replace('\\', Path.DirectorySeparatorChar);

                        newItem.TimeStamp = Utils.GenerateTimeStampDevice(newItem.LocationOnDevice);
                        newItem.IsFolder = false;
                        // Files that already have a manifest entry were examined here, so the
                        // final manifest pass does not look at them again.
                        newItem.NewFile = (FindInManifest(newItem) != null ? false : true);
                        newItem.bSkipManifestCheck = (!newItem.NewFile);

                        FileSyncFlags fsf = DetermineSyncDirection(newItem);
                        newItem.SyncFlag = fsf;

                        // Unchanged files are still shown in the list but are not queued for
                        // copying.
                        if (fsf != FileSyncFlags.FL_Unchanged)
                            FlatSyncList.Add(newItem);

                        OnAddFileToGatherListBox(newItem);
                    }

                    //now enumerate the desktop directory and look for new files.
                    if (System.IO.Directory.Exists(item.LocationOnDesktop))
                    {
                        string[] lstDeskFiles;
                        
                        try
                        {
                            lstDeskFiles = System.IO.Directory.GetFiles(item.LocationOnDesktop, "*.*", (item.SyncAllSubFolders ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly));
                        }
                        catch
                        {
                            // If the desktop folder cannot be enumerated, its new files are
                            // skipped. Device files already gathered for this item stay in the
                            // list.
                            continue;
                        }
                        
                        foreach (string desk_file in lstDeskFiles)
                        {
                            SyncItem newItem = new SyncItem();
                            newItem.LocationOnDesktop = desk_file;

                            //build a path for the device by taking the last dir from the desktop path
                            string deskFolder = item.LocationOnDevice.Substring(item.LocationOnDevice.LastIndexOf('\\'), item.LocationOnDevice.Length - item.LocationOnDevice.LastIndexOf('\\'));
                            string thisFolder = desk_file.Substring(desk_file.LastIndexOf(deskFolder.Replace('\\', Path.DirectorySeparatorChar)), desk_file.Length - desk_file.LastIndexOf(deskFolder.Replace('\\', Path.DirectorySeparatorChar)));
                            newItem.LocationOnDevice = item.LocationOnDevice.Substring(0, item.LocationOnDevice.LastIndexOf(deskFolder)) + thisFolder.Replace(Path.DirectorySeparatorChar, '\\');

                            //files that are on the device too were gathered by the device pass
                            bool bOnDevice = false;
                            foreach (string dev_file in lstFiles)
                            {
                                if (String.Compare(dev_file, newItem.LocationOnDevice, true) == 0)
                                    bOnDevice = true;
                            }
                            if (bOnDevice)
                                continue;

                            newItem.TimeStamp = Utils.GenerateTimeStampLocal(desk_file);
                            newItem.IsFolder = false;
                            newItem.NewFile = (FindInManifest(newItem) != null ? false : true);

                            //new files will not have a manifest entry, we must skip the manifest check if they do not exist.
                            if (!newItem.NewFile)
                            {
                                newItem.bSkipManifestCheck = true;
                            }

                            FileSyncFlags fsf = DetermineSyncDirection(newItem);
                            newItem.SyncFlag = fsf;

                            if (fsf != FileSyncFlags.FL_Unchanged)
                                FlatSyncList.Add(newItem);

                            if (!newItem.IsFolder)
                            {
                                OnAddFileToGatherListBox(newItem);
                            }
                        }
                    }
                }
                else
                {
                    FileSyncFlags fsf = DetermineSyncDirection(item);
                    item.SyncFlag = fsf;

                    if (fsf != FileSyncFlags.FL_Unchanged)
                        FlatSyncList.Add(item);

                    OnAddFileToGatherListBox(item);
                }
            }
        }

        private void GatherFilesToSync()
        {
            //main gather loop
            if (bSyncAll)
            {
                //iterate through all elements.
                foreach (SyncElement e in SyncData.SyncElements)
                {
                    //did the user press the "STOP" button?
                    if (bForceStopSync)
                    {
                        break;
                    }

                    GatherFilesFromElement(e);
                }
            }
            else
            {
                if (CurrentElement != null)
                {
                    GatherFilesFromElement(CurrentElement);
                }
            }
            
            //we need to make sure every entry in the manifest existings still or we need
            //to sync it from the desktop to the device. Or if it does not exist on the device, but still exists on
            //the desktop we need to flag it as to be deleted.
            OnDisplayMessageLabel("Finalizing list, please wait...");

            // This pass catches manifest entries that no folder enumeration touched, such as files
            // deleted on both sides or no longer under a sync folder.
            foreach (ManifestItem mi in CurrentManifest.TheList)
            {
                if (!mi.IsFolder && !mi.bSkipManifestCheck)
                {
                    mi.SyncFlag = DetermineSyncDirection(mi);

                    //does this item need to be synced?
                    if (mi.SyncFlag != FileSyncFlags.FL_Unchanged && mi.SyncFlag != FileSyncFlags.FL_NotFound)
                    {
                        FlatSyncList.Add(mi);
                        OnAddFileToGatherListBox(mi);
                    }

                    //mark for removal in the manifest (it no longer exists)
                    if (mi.SyncFlag == FileSyncFlags.FL_NotFound)
                    {
                        mi.bRemoveMe = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread, so every UI change goes through the BeginInvoke helpers. The
        /// order is fixed: the manifest must be loaded before gathering, and it is saved only after
        /// all copies, so each successful copy's stamps are recorded.
        /// </summary>
        private void PerformSync()
        {
            // Frees memory left from an earlier run before a new sync starts.
            GC.Collect();//in case of the reuse log file setting enabled

            //attach the stop hander
            StopHandler = new EventHandler(OnStop);

            //load the file manifest
            LoadManifest();

            //switch to the gather panel
            OnToggleGatheringPanel(true);

            //gather files to sync
            GatherFilesToSync();

            // With an empty list the gather panel stays visible until the dialog closes.
            if (FlatSyncList.Count > 0)
            {
                //we need to see the files to be synced.
                OnToggleGatheringPanel(false);

                //iterate the flatlist and do the syncing
                foreach (SyncItem item in FlatSyncList)
                {
                    //did the user press the "STOP" button?
                    if (bForceStopSync)
                    {
                        break;
                    }

                    // The labels are shown before the copy, and the total bar advances only after
                    // the item is done.
                    OnShowTotalProgress(item.LocationOnDevice, item.LocationOnDesktop, false);

                    //sync this item
                    SyncThisItem(item);

                    OnShowTotalProgress(item.LocationOnDevice, item.LocationOnDesktop, true);

                }
            }
            else
            {
                //there were not files to sync.
                DebugLogger.Log.Write(string.Format("<br/>{0}: Sync Complete (Up to date, no files to sync)", System.DateTime.Now.ToString("T")), DebugLog.LogMessageType.Log_Default);
            }

            //save the files last sync date
            SyncDataManager.SaveData();

            //save the sync manifest
            SaveManifest();

            //done.
            DebugLogger.Log.Write(string.Format("<br/>{0}: Sync Complete -----------", System.DateTime.Now.ToString("T")), DebugLog.LogMessageType.Log_Default);

            //callback into the UI thread
            OnSyncComplete();
        }

        /// <summary>
        /// Deletion is checked before direction, because a deleted item still carries the flags it
        /// had when it was gathered.
        /// </summary>
        private void SyncThisItem(SyncItem item)
        {
            //reset the progress bar for each sync'd file.
            OnShowFileProgress(0,0);

            DebugLogger.Log.Write(string.Format("Syncing file: {0}", System.IO.Path.GetFileName(item.LocationOnDesktop)), DebugLog.LogMessageType.Log_Default);

            //did the user decide to delete the file?
            if (item.bShouldDelete)
            {
                PerformDeleteIfRequired(item);
                return;
            }

            //which way do we need to sync this file?
            
            //to device
            if (item.SyncFlag == FileSyncFlags.FL_FromDesktop)
            {
                SyncItemToDevice(item);
                return;
            }
            else if (item.SyncFlag == FileSyncFlags.FL_FromDevice)
            {
                //to desktop
                SyncItemToDesktop(item);
                return;
            }
            else if (item.SyncFlag == FileSyncFlags.FL_Conflict)
            {
                ResolveConflict(item);
                return;
            }

            //no sync required (equal)
        }

        private void SyncItemToDesktop(SyncItem item)
        {
            //will creat ethe destination folder if required
            Utils.CreateFolderOnDesktop(item.LocationOnDesktop);

            //do we need to convert this item?
            if (item.ConversionType != Conversions.ConversionType.NoConversion)
            {
                ConvertThisItem(item);
            }

            //do we need to move the old version to the recycle bin?
            if ((Properties.Settings.Default.RecycleBeforeOverwrite) && (System.IO.File.Exists(item.LocationOnDesktop)))
            {
                //move it to the recycle bin
                Shell.RecycleFile(item.LocationOnDesktop);
            }

            //this loop will keep trying if we get an exception, the user may simply need to shut
            //down a program and the file will be copied.
            while (true)
            {
                bool bContinue = true;

                try
                {
                    // copy it down from the phone
                    Main.GetRapi().CopyFileFromDevice(item.LocationOnDesktop, item.LocationOnDevice, true, true);
                }
                catch (Exception)
                {
                    if (!Properties.Settings.Default.SilentSync)
                    {
                        String msg = String.Format("There was a problem trying to copy {0} to the device.\nMake sure the file is not in use and there is enough free space.\n\nPress YES to retry.\nPress NO to skip this file.", System.IO.Path.GetFileName(item.LocationOnDevice));
                        
                        DialogResult dr = MessageBox.Show(msg, "Unable to copy", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                        if(dr == DialogResult.Yes)
                        {
                            OnShowFileProgress(0, 0);
                            continue;
                        }
                        else if (dr == DialogResult.No)
                        {
                            bContinue = false;
                        }
                    }
                    else
                    {
                        bContinue = false;
                    }
                }

                if (bContinue)
                    UpdateManifest(item);

                break;
            }
        }

        private void ConvertThisItem(SyncItem item)
        {
            if (item.ConversionType == Conversions.ConversionType.DOC_To_RTF)
            {
                Conversions.ConvertDOCToRTF(item);
                return;
            }
            if (item.ConversionType == Conversions.ConversionType.RTF_To_DOC)
            {
                Conversions.ConvertRTFToDOC(item);
                return;
            }
            if (item.ConversionType == Conversions.ConversionType.DOC_To_PSW)
            {
                Conversions.ConvertDOCToPSW(item);
                return;
            }
            if (item.ConversionType == Conversions.ConversionType.PSW_To_DOC)
            {
                Conversions.ConvertPSWToDOC(item);
                return;
            }
        }

        /// <summary>
        /// Order matters. The destination folder is made first. An image may then be converted. A
        /// document conversion runs if one is set; otherwise the file may be shrunk. Either step
        /// can leave a temporary file, and that file is what gets copied.
        /// </summary>
        private void SyncItemToDevice(SyncItem item)
        {
            //will creat ethe destination folder if required
            Utils.CreateFolderOnDevice(Main.GetRapi(), item.LocationOnDevice);

            //do we need to convert this image?
            ConvertImage(item);

            //do we need to convert this item?
            if (item.ConversionType != Conversions.ConversionType.NoConversion)
            {
                ConvertThisItem(item);
            }
            else
            {
                //might need to shhring the file size
                ReduceFileSize(item);
            }

            //copy to device
            string localFile = item.LocationOnDesktop;
            // The temporary file is sent only if it really exists. Otherwise the original desktop
            // file is copied.
            if(item.TemporaryFileOnDesktop != null && item.TemporaryFileOnDesktop.Length > 0)
            {
                //need to switch out which file ot move to device
                if(File.Exists(item.TemporaryFileOnDesktop))
                {
                    localFile = item.TemporaryFileOnDesktop;
                }
            }

            //this loop will keep trying if we get an exception, the user may simply need to shut
            //down a program and the file will be copied.
            while (true)
            {
                bool bContinue = true;

                try
                {
                    Main.GetRapi().CopyFileToDevice(localFile, item.LocationOnDevice, true, true);
                }
                catch (Exception)
                {
                    if (!Properties.Settings.Default.SilentSync)
                    {
                        String msg = String.Format("There was a problem trying to copy {0} to the device.\nMake sure the file is not in use and there is enough free space.\n\nPress YES to retry.\nPress NO to skip this file.", System.IO.Path.GetFileName(item.LocationOnDevice));
                        DialogResult dr = MessageBox.Show(msg, "Unable to copy", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                        if (dr == DialogResult.Yes)
                        {
                            OnShowFileProgress(0, 0);
                            continue;
                        }
                        else if (dr == DialogResult.No)
                        {
                            //remove any leftover file on the device.
                            Main.GetRapi().DeleteDeviceFile(item.LocationOnDevice);
                            bContinue = false;
                        }
                    }
                    else
                    {
                        bContinue = false;
                    }
                }

                //do we need to delete the local copy?
                if (item.bDeleteAfterCopy)
                {
                    Shell.RecycleFile(item.TemporaryFileOnDesktop);
                }

                if (bContinue)
                {
                    UpdateManifest(item);
                }

                break;
            } //while
        }

        private void ReduceFileSize(SyncItem item)
        {
            //try to shrink the file size of the file to be transfered (as long as we are dealing with a DOC file)

            if (Properties.Settings.Default.ReduceFileSize
                && (String.Compare(System.IO.Path.GetExtension(item.LocationOnDesktop), ".doc", true) == 0))
            {
                // The temporary file sits in the user's application data folder under the same
                // file name. A later file with the same name overwrites it.
                string userTempFile = Application.UserAppDataPath + Path.DirectorySeparatorChar + System.IO.Path.GetFileName(item.LocationOnDesktop);
                string userTempFileRTF = userTempFile.Substring(0, userTempFile.LastIndexOf('.')) + ".rtf";

                //now we can do the conversion
                FormatConverters.ConvertWordDocument(item.LocationOnDesktop, userTempFileRTF, WdSaveFormat.wdFormatRTF, WdSaveFormat.wdFormatRTF);
                FormatConverters.ConvertWordDocument(userTempFileRTF, userTempFile, WdSaveFormat.wdFormatDocument, WdSaveFormat.wdFormatRTF);

                //cleanup
                System.IO.File.Delete(userTempFileRTF);

                item.TemporaryFileOnDesktop = userTempFile;
                item.bDeleteAfterCopy = true;
            }
        }

        /// <summary>
        /// Cancelling the dialog skips the file and leaves its manifest entry unchanged, so the
        /// conflict comes up again next sync.
        /// </summary>
        private void ResolveConflict(SyncItem item)
        {
            FileSyncFlags fsf = FileSyncFlags.FL_NotFound;

            DebugLogger.Log.Write(string.Format("File conflict detected"), DebugLog.LogMessageType.Log_Default);

            ConflictResolveDlg dlg = new ConflictResolveDlg();

            //set the names displayed
            dlg.lbDesktopFilename.Text = System.IO.Path.GetFileName(item.LocationOnDesktop);

            System.IO.FileInfo fi = new System.IO.FileInfo(item.LocationOnDesktop);
            // Shows the exact time, then the size, then the friendly date on the second line.
            dlg.lbDesktopFileInfo.Text = string.Format("Last Modified: {0} Size: {2}\n{1}", System.IO.File.GetLastWriteTime(item.LocationOnDesktop), Utils.FormatFriendlyDate(System.IO.File.GetLastWriteTime(item.LocationOnDesktop)), Utils.FormatSize(fi.Length));

            dlg.lbDeviceFilename.Text = System.IO.Path.GetFileName(item.LocationOnDevice);

            DateTime dt = Main.GetRapi().GetDeviceFileTime(item.LocationOnDevice,OpenNETCF.Desktop.Communication.RAPI.RAPIFileTime.LastModifiedTime);

            dlg.lbDeviceFileInfo.Text = string.Format("Last Modified: {0} Size: {2}\n{1}", dt, Utils.FormatFriendlyDate(dt), Utils.FormatSize(Main.GetRapi().GetDeviceFileSize(item.LocationOnDevice)));

            dlg.lbDeviceName.Text = RAPIHelpers.GetDeviceName();

            DialogResult dr = dlg.ShowDialog();

            //resolve
            if (dr == DialogResult.OK)
            {
                //which one was chosen?
                if (dlg.rbDesktopFile.Checked)
                {
                    fsf = FileSyncFlags.FL_FromDesktop;
                }
                else
                {
                    fsf = FileSyncFlags.FL_FromDevice;
                }
            }
            else
            {
                DebugLogger.Log.Write(string.Format("File skipped"), DebugLog.LogMessageType.Log_Default);
                return;
            }

            if (fsf == FileSyncFlags.FL_FromDesktop)
            {
                SyncItemToDevice(item);
                return;
            }
            else if (fsf == FileSyncFlags.FL_FromDevice)
            {
                SyncItemToDesktop(item);
                return;
            }
        }

        /// <summary>
        /// FileDeleteOption values: 0 skips the file, 2 deletes it on both sides, and 3 asks the
        /// user. Any other value restores the missing side. In silent mode, option 3 cannot ask, so
        /// it restores as well.
        /// </summary>
        private void PerformDeleteIfRequired(SyncItem item)
        {
            bool bDeleteItem = false;
            bool bSyncItem = false;

            //ask how to handle this condition
            if (Properties.Settings.Default.FileDeleteOption == 3 && !Properties.Settings.Default.SilentSync)
            {
                FileDeletePrompt dlg = new FileDeletePrompt();

                //set the filename
                dlg.lbFilename.Text = System.IO.Path.GetFileName(item.LocationOnDesktop);

                //display
                dlg.ShowDialog();

                //get selection made 
                if (dlg.rbDelete.Checked == true)
                {
                    bDeleteItem = true;
                }
                else if (dlg.rbDoNothing.Checked == true)
                {
                    DebugLogger.Log.Write(string.Format("{0} skipped (user setting)<br/>", System.IO.Path.GetFileName(item.LocationOnDesktop)), DebugLog.LogMessageType.Log_Success);
                    return;
                }
                else
                {
                    bSyncItem = true;
                }
            }
            else
            {
                //no delete required
                if (Properties.Settings.Default.FileDeleteOption == 0)
                {
                    DebugLogger.Log.Write(string.Format("{0} skipped (user setting)<br/>", System.IO.Path.GetFileName(item.LocationOnDesktop)), DebugLog.LogMessageType.Log_Success);
                    return;
                }

                //delete
                if (Properties.Settings.Default.FileDeleteOption == 2)
                {
                    bDeleteItem = true;
                }
                else
                {
                    //sync both sides
                    bSyncItem = true;
                }
            }

            //perform what we need to do
            if (bDeleteItem)
            {
                //remove from desktop
                if (System.IO.File.Exists(item.LocationOnDesktop))
                {
                    //move it to the recycle bin
                    Shell.RecycleFile(item.LocationOnDesktop);
                }

                //remove from device
                if (Main.GetRapi().DeviceFileExists(item.LocationOnDevice))
                {
                    Main.GetRapi().DeleteDeviceFile(item.LocationOnDevice);
                }

                // Deleted files are flagged so that they can be dropped from the manifest.
                item.bRemoveMe = true;
                return;
            }
            else if (bSyncItem)
            {
                //copy from device to desktop
                if (!System.IO.File.Exists(item.LocationOnDesktop))
                {
                    Main.GetRapi().CopyFileFromDevice(item.LocationOnDesktop, item.LocationOnDevice, true, true);
                }

                //copy from desktop to device
                if (!Main.GetRapi().DeviceFileExists(item.LocationOnDevice))
                {
                    Main.GetRapi().CopyFileToDevice(item.LocationOnDesktop, item.LocationOnDevice, true, true);
                }
            }
        }

        FileSyncFlags DetermineFileLocation(SyncItem item)
        {
            FileSyncFlags fsf = FileSyncFlags.FL_NotFound;
            item.bShouldDelete = false;

            System.IO.FileInfo fi = new System.IO.FileInfo(item.LocationOnDesktop);

            if ((fi != null) && (fi.Exists))
            {
                fsf |= FileSyncFlags.FL_FromDesktop;
            }
            else
            {
                //designate this for deletion since it currently doesnt exist.
                if (!item.NewFile) { item.bShouldDelete = true; }
            }

            if (Main.GetRapi().DeviceFileExists(item.LocationOnDevice))
            {
                fsf |= FileSyncFlags.FL_FromDevice;
            }
            else
            {
                //designate this for deletion since it currently doesnt exist.
                if (!item.NewFile) { item.bShouldDelete = true; }
            }

            return fsf;
        }

        FileSyncFlags DetermineSyncDirection(SyncItem item)
        {
            FileSyncFlags fsf = FileSyncFlags.FL_NotFound;

            // The file is examined here, so the final manifest pass skips its entry.
            ManifestItem known = FindInManifest(item);
            if (known != null)
                known.bSkipManifestCheck = true;

            fsf = DetermineFileLocation(item);

            // Both the desktop and device bits are set only when the file exists on both sides.
            // Only then is a direction worked out. A file found on one side, or on neither, keeps
            // its location flags as they are.
            if ((fsf & FileSyncFlags.FL_Sync) == FileSyncFlags.FL_Sync)
            {
                //does a manifest entry exist for this file, if so we should use this to determine which direction to sync
                if (CurrentManifest != null)
                {
                    fsf = DetermineSyncDirectionWithManifest(item);
                }

                //we should use the regular method
                if (fsf == FileSyncFlags.FL_NotFound)
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(item.LocationOnDesktop);
                    DateTime dtDesk = fi.LastWriteTime;
                    DateTime dtDev = Main.GetRapi().GetDeviceFileTime(item.LocationOnDevice,OpenNETCF.Desktop.Communication.RAPI.RAPIFileTime.LastModifiedTime);

                    FileSyncFlags fsfByTime = FileSyncFlags.FL_Unchanged;
                    int compareFlag = DateTime.Compare(dtDesk, dtDev);

                    // A newer desktop file goes to the device unless the item is ToDesktopOnly. A
                    // newer device file comes to the desktop unless it is ToDeviceOnly. Equal
                    // times, or a blocked direction, give FL_Unchanged.
                    if (compareFlag > 0 && item.SyncType != SyncItem.eSyncType.ToDesktopOnly)
                    {
                        fsfByTime = FileSyncFlags.FL_FromDesktop;
                    }
                    else if (compareFlag < 0 && item.SyncType != SyncItem.eSyncType.ToDeviceOnly)
                    {
                        fsfByTime = FileSyncFlags.FL_FromDevice;
                    }
                    else
                    {
                        fsfByTime = FileSyncFlags.FL_Unchanged;
                    }

                    //check for flag conflict
                    if (fsfByTime == FileSyncFlags.FL_Sync)
                    {
                        fsfByTime = FileSyncFlags.FL_Conflict;
                    }

                    return fsfByTime;
                }
            }

            return fsf;
        }

        FileSyncFlags DetermineSyncDirectionWithManifest(SyncItem item)
        {
            ManifestItem currItem = FindInManifest(item);

            if (currItem == null)
            {
                return FileSyncFlags.FL_NotFound;
            }

            // An item with a manifest entry is no longer new, so a file missing on one side from
            // now on is treated as deleted.
            item.NewFile = false;
            item.bSkipManifestCheck = true;
            
            //these will be in UTC
            DateTime devKnownTime = Convert.ToDateTime(currItem.DeviceFileTimeStamp);
            devKnownTime = devKnownTime.ToUniversalTime();

            DateTime localKnownTime = Convert.ToDateTime(currItem.DesktopFileTimeStamp);
            localKnownTime = localKnownTime.ToUniversalTime();

            //these are read in local time and compared in UTC as well
            DateTime localLastUpdatedTime = System.IO.File.GetLastWriteTime(item.LocationOnDesktop);
            // Formatting with "G" and parsing back drops the fractional seconds. For example,
            // 10:15:30.734 becomes 10:15:30. This lets the write time match the manifest stamp at
            // whole-second precision, so unchanged files do not look modified.
            string formattedTime = localLastUpdatedTime.ToString("G");
            localLastUpdatedTime = Convert.ToDateTime(formattedTime).ToUniversalTime();

            DateTime devLastUpdatedTime;
            try
            {
                devLastUpdatedTime = Main.GetRapi().GetDeviceFileTime(item.LocationOnDevice,OpenNETCF.Desktop.Communication.RAPI.RAPIFileTime.LastModifiedTime).ToUniversalTime();
            }
            catch
            {
                //would only throw because the file is locked.
                if (!Properties.Settings.Default.SilentSync)
                {
                    MessageBox.Show("Unable to sync " + System.IO.Path.GetFileName(item.LocationOnDevice) +
                                    " the file may be in use on the device.\n" +
                                    "Please close any application on the device that may be using this file.\n" +
                                    "This file will be skipped.", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // The file counts as unchanged, so it is skipped this sync, as the message says.
                return FileSyncFlags.FL_Unchanged;
            }
            //this is the big determination part
            //now determine if the device version is newer than the desktop version
            //and if the known date for both does not match the LastWriteTime for
            //them then a conflict exists
            FileSyncFlags fsf = FileSyncFlags.FL_NotFound;

            //checks for DESKTOP SIDE
            if (System.DateTime.Compare(localKnownTime, localLastUpdatedTime) != 0)
            {
                //This is a desktop update
                if (item.SyncType != SyncItem.eSyncType.ToDesktopOnly)
                    fsf |= FileSyncFlags.FL_FromDesktop;
            }

            //checks for DEVICE SIDE
            if (System.DateTime.Compare(devKnownTime, devLastUpdatedTime) != 0)
            {
                //This is a device update
                if(item.SyncType != SyncItem.eSyncType.ToDeviceOnly)
                    fsf |= FileSyncFlags.FL_FromDevice;
            }

            // Both sides changed since the last sync, so the user has to choose which one wins.
            if ((fsf & FileSyncFlags.FL_Sync) == FileSyncFlags.FL_Sync)
            {
                //conflict exists, both have been changed and need to be updated.
                fsf = FileSyncFlags.FL_Conflict;
            }

            // Neither side differs from its stored stamp, or the changed side is blocked by the
            // item's SyncType, so the file counts as up to date.
            if (fsf == FileSyncFlags.FL_NotFound)
            {
                fsf = FileSyncFlags.FL_Unchanged;
            }
            
            return fsf;
        }

        private delegate void SyncCompleteDelegate();
        void OnSyncComplete()
        {
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                SyncCompleteDelegate d = new SyncCompleteDelegate(OnSyncComplete);
                this.BeginInvoke(d, null);
            }
            else
            {
                //a closed dialog must not hear the next sync's copies
                Main.GetRapi().OnFileCopyProgress -= new RAPIFileCopyProgress(SyncReportDlg_OnFileCopyProgress);
                this.Close();
            }
        }

        void OnStop(object sender, EventArgs e)
        {
            if((SyncThread != null) && (SyncThread.IsAlive) )
            {
                // Only raises the flag. The worker checks it between elements, items and files, so
                // stopping takes effect at the next check.
                bForceStopSync = true;
            }
        }

        private delegate void ShowFileProgressDelegate(long bytesCopied, long fileSize);
        private void OnShowFileProgress(long bytesCopied, long fileSize)
        {
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                ShowFileProgressDelegate d = new ShowFileProgressDelegate(OnShowFileProgress);
                this.BeginInvoke(d, new object[] { bytesCopied, fileSize });
            }
            else
            {
                // Setting the maximum to 0 on a reset also pulls the current value back to 0.
                pbFileProgress.Maximum = (int)fileSize;
                pbFileProgress.Increment((int)bytesCopied);
            }
        }

        
        private delegate void ShowTotalProgressDelegate(string device_file, string desktop_file,  bool bIncrement);
        private void OnShowTotalProgress(string device_file, string desktop_file, bool bIncrement)
        {
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                ShowTotalProgressDelegate d = new ShowTotalProgressDelegate(OnShowTotalProgress);
                this.BeginInvoke(d, new object[] { device_file, desktop_file, bIncrement });
            }
            else
            {
                // The maximum is reset on every call from the current list size.
                pbTotalProgress.Maximum = FlatSyncList.Count;
                if (bIncrement)
                {
                    pbTotalProgress.Increment(1);
                }
                lbDeviceFile.Text = device_file;
                lbDesktopFile.Text = desktop_file;
            }
        }

        /// <summary>
        /// A linear search over the whole manifest. Two items match when SyncItemCompare says they
        /// do.
        /// </summary>
        ManifestItem FindInManifest(SyncItem item)
        {
            foreach (ManifestItem mi in CurrentManifest.TheList)
            {
                if (SyncItemCompare.Compare(mi, item))
                {
                    return mi;
                }
            }

            return null;
        }

        /// <summary>
        /// Records the stamps of both files as they are after the copy. The next sync compares
        /// against these to see which side changed.
        /// </summary>
        void UpdateManifest(SyncItem item)
        {
            ManifestItem mfstItem = FindInManifest(item);
            if (mfstItem == null)
            {
                //file does not exist
                ManifestItem mfstItemNew = new ManifestItem();
                mfstItemNew.LocationOnDesktop = item.LocationOnDesktop;
                mfstItemNew.LocationOnDevice = item.LocationOnDevice;

                mfstItemNew.DesktopFileTimeStamp = Utils.GenerateTimeStampLocal(item.LocationOnDesktop);
                mfstItemNew.DeviceFileTimeStamp = Utils.GenerateTimeStampDevice(item.LocationOnDevice);

                CurrentManifest.AddItem(mfstItemNew);
            }
            else
            {
                mfstItem.DesktopFileTimeStamp = Utils.GenerateTimeStampLocal(item.LocationOnDesktop);
                mfstItem.DeviceFileTimeStamp = Utils.GenerateTimeStampDevice(item.LocationOnDevice);
            }

            // Once its stamps are stored, the item counts as known to the manifest.
            item.NewFile = false;
        }

        /// <summary>
        /// The manifest is kept on the device, so it follows the device between PCs. Any failure to
        /// fetch or read it gives an empty manifest, and then every file is treated as new.
        /// </summary>
        void LoadManifest()
        {
            try
            {
                string locFileName = Application.UserAppDataPath + "\\msmfst.xml";
                Main.GetRapi().CopyFileFromDevice(locFileName, "\\Windows\\msmfst.xml", true, false);

                //get the manifest
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(SyncManifest));
                CurrentManifest = new SyncManifest();
                using (System.IO.TextReader reader = new System.IO.StreamReader(locFileName))
                    CurrentManifest = (SyncManifest)serializer.Deserialize(reader);
            }
            catch
            {
                CurrentManifest = new SyncManifest();
            }
        }

        /// <summary>
        /// The manifest is written locally and then pushed to the device. Any failure is ignored,
        /// so this sync's stamps are lost and the next sync decides by timestamps alone.
        /// </summary>
        void SaveManifest()
        {
            try
            {
                //create the manifest
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(SyncManifest));

                string locFileName = Application.UserAppDataPath + "\\msmfst.xml";

                System.IO.TextWriter writer = new System.IO.StreamWriter(locFileName);
                serializer.Serialize(writer, CurrentManifest);
                writer.Close();

                //Copy this manifest onto the device
                Main.GetRapi().CopyFileToDevice(locFileName, "\\Windows\\msmfst.xml", true, false);
            }
            catch (Exception)
            {
            }
        }


        private void btStop_Click(object sender, EventArgs e)
        {
            StopHandler(sender, e);
        }

        /// <summary>
        /// Only the listed image extensions are touched. Rotation happens only as part of a
        /// conversion.
        /// </summary>
        private void ConvertImage(SyncItem item)
        {
            //check for image conversion and rotation as well (can't use image rotation without image conversion)
            string image_ext = Path.GetExtension(item.LocationOnDesktop);
            if (String.Compare(image_ext, ".jpg", true) == 0
                || String.Compare(image_ext, ".gif", true) == 0
                || String.Compare(image_ext, ".tga", true) == 0
                || String.Compare(image_ext, ".bmp", true) == 0
                || String.Compare(image_ext, ".png", true) == 0
                 || String.Compare(image_ext, ".tif", true) == 0)
            {
                if (Properties.Settings.Default.ConvertImage == (int)ImageConvertFlags.AlwaysConvert
                    || Properties.Settings.Default.ConvertImage == (int)ImageConvertFlags.ConvertIfLarger)
                {
                    bool bConvert = true;

                    // The target size is the device's own resolution, unless a fixed format is
                    // chosen: VGA is 640x480 and QVGA is 320x240.
                    int iTargetWidth = Main.GetRapi().GetDeviceCapabilities(DeviceCaps.HorizontalResolution);
                    int iTargetHeight = Main.GetRapi().GetDeviceCapabilities(DeviceCaps.VerticalResolution);

                    //convert to user defined format
                    if (Properties.Settings.Default.ImageTargetFormat != (int)ImageConvertFormat.DeviceDefault)
                    {
                        iTargetWidth = (Properties.Settings.Default.ImageTargetFormat == (int)ImageConvertFormat.VGA) ? 640 : 320;
                        iTargetHeight = (Properties.Settings.Default.ImageTargetFormat == (int)ImageConvertFormat.VGA) ? 480 : 240;
                    }

                    //are we to convert only images larger than the target device?
                    if (Properties.Settings.Default.ConvertImage == (int)ImageConvertFlags.ConvertIfLarger)
                    {
                        //load the image and check the size
                        Bitmap TempBMP = new Bitmap(item.LocationOnDesktop);

                        //is the image smaller than the device resolution?
                        if ((TempBMP.Width < iTargetWidth) && (TempBMP.Height < iTargetHeight))
                        {
                            bConvert = false;
                        }
                        TempBMP.Dispose();
                    }

                    if (bConvert)
                    {
                        //processing can proceed
                        string userTempFile = Application.UserAppDataPath + Path.DirectorySeparatorChar + System.IO.Path.GetFileName(item.LocationOnDesktop);

                        //load the image, rotate (if required), resize the image and save
                        Bitmap TempBMP = new Bitmap(item.LocationOnDesktop);

                        //do we need to perform some rotation?
                        if (Properties.Settings.Default.ImageRotation == (int)ImageRotationFlags.Landscape)
                        {
                            //check if we need to rotate
                            if (TempBMP.Height > TempBMP.Width)
                            {
                                TempBMP.RotateFlip(RotateFlipType.Rotate90FlipNone);
                            }
                        }
                        else if (Properties.Settings.Default.ImageRotation == (int)ImageRotationFlags.Portrait)
                        {
                            if (TempBMP.Width > TempBMP.Height)
                            {
                                // Portrait turns wide images by 270 degrees and swaps the target.
                                // For example, 640x480 becomes 480x640.
                                TempBMP.RotateFlip(RotateFlipType.Rotate270FlipNone);

                                //we need to switch the width and height.
                                int iTemp = iTargetWidth;
                                iTargetWidth = iTargetHeight;
                                iTargetHeight = iTemp;
                            }
                        }

                        Bitmap BMP = ImageConverter.ResizeBitmap(TempBMP, iTargetWidth, iTargetHeight);
                        BMP.Save(userTempFile);
                        BMP.Dispose();

                        // The resized image replaces the original only in the copy sent to the
                        // device. The desktop file is never changed.
                        item.TemporaryFileOnDesktop = userTempFile;
                        item.bDeleteAfterCopy = true;
                    }
                }
            }
        }
    }
}
