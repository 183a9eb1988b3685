/*
 * Shows a window listing the installed instances that UpdateHelper finds, lets the user tick those
 * whose status is NeedsUpdate, and applies the update to the ticked folders. The constructor
 * unpacks the update archive, loads the candidate folders, binds them to the grid and writes a
 * summary line. The grid handlers keep the ticks, the Proceed button and the row colours in step
 * with each row's status. ApplyUpdate checks free space per drive, stops the messenger service
 * where it is installed, runs each update, restarts the service and, when the UI is used, reloads
 * and rebinds the list. ParseCommandLineInfo ticks the folders named in a command-line argument
 * and returns them, so they can be passed to ApplyUpdate.
 */
using LormeNix.Utilities.Configuration;

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.ServiceProcess;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace SuiteUpdate
{
    public partial class SuiteUpdateForm : Form
    {
        #region App GUIDs
        /// <summary>
        /// Fixed application identifiers. CheckMessengerService compares the running application's
        /// GUID from UpdateInformation.Instance against some of them.
        /// </summary>
        private Guid StructureGuid = new Guid("84147AC4-1024-4527-A16E-01ADCF20BECB");
        private Guid EngineeringGuid = new Guid("807E9883-9CAC-43E2-B3B9-F2C53DE150CC");
        private Guid StructureSEGuid = new Guid("7CCA112C-F57A-41DF-B777-031064C7CD1D");
        private Guid EngineeringSEGuid = new Guid("9AFC1C0D-92AA-48A3-A5BE-AEF31B7FEF1D");
        private Guid SupplyGuid = new Guid("54A4F58A-A38A-4371-BFC2-8C07AA5C412E");
        private Guid BuildGuid = new Guid("AE676E2E-B6D4-4DAF-B351-5F732C61EA81");
        private Guid PanelGuid = new Guid("D8952C3C-93F1-4C4B-B5B3-B938E0B81FCC");
        private Guid BRAVERIAGuid = new Guid("388C3C87-0477-45D6-B5CC-E111CFD0E8B0");
        private Guid ConnectorGuid = new Guid("279C3AEC-784F-41A9-A35D-EF861B04FCC7");
        private Guid ViewerGuid = new Guid("69B0F576-FCFD-45C5-92D8-8A012C57F304");
        private Guid EFrameGuid = new Guid("E1832300-C3BB-4AB9-B8BC-15DA250095B0");
        private Guid SpecifierGuid = new Guid("E6054DD2-38A7-400E-981D-7BFEBE0D085D");
        private Guid TransferCenterGuid = new Guid("AA7A6B02-AD42-4BC2-A479-4D2CCFC026ED");
        #endregion

        /// <summary>
        /// Set by ApplyUpdate once it has stopped an installed messenger service, and read
        /// afterwards to decide whether to start it again.
        /// </summary>
        private bool messengerServiceIsInstalled = false; 

        /// <summary>
        /// One shared font for the style that SelectionChanged gives to selected cells, so a new
        /// font is not built on every selection.
        /// </summary>
        private readonly Font selectedCellFont = new Font("Segoe", 8F);

        /// <summary>
        /// Creates no controls and reads no update data.
        /// </summary>
        public SuiteUpdateForm()
        {
        }

        public SuiteUpdateForm(string info)
        {
            // The splash screen stays up while the archive is unpacked and the install folders are
            // scanned, which come before any control exists.
            SplashScreenDisplayer.Show(typeof(SplashScreenForm));
            SplashScreenDisplayer.Status = "Gathering system information...";

            UpdateHelper.UnpackageUpdateZip(UpdateHelper.UpdateZipPath);
            
            // Taken before InitializeComponent, so the same list feeds both the summary text and
            // the grid binding below.
            IList<FolderInfo> updateCandidates = UpdateHelper.InstallDirectories;
   
            ServiceController sc = new ServiceController("MSSQL$DEV");
            Log.WriteLn("");

            SplashScreenDisplayer.Status = info;

            // Must run before any control field is used; everything after this line touches
            // controls.
            InitializeComponent();
            // The framework shows the status Icons in the image column by itself; Mono's grid needs them as images.
            instancesToUpdateGrid.CellFormatting += (sender, e) => { if (e.Value is Icon icon) { e.Value = icon.ToBitmap(); e.FormattingApplied = true; } };

            this.SuspendLayout();

            versionOfUpdate.Text = UpdateHelper.GetSuiteFinalVersion();

            // The icon is made from a handle taken from the bitmap, and the using block disposes
            // only the bitmap.
            using (Bitmap bitmap = new Bitmap(SuiteUpdate.Properties.Resources.App))
            {
                this.Icon = Icon.FromHandle(bitmap.GetHicon());
            }

            updateIcon.Image = SuiteUpdate.Properties.Resources.App;

            // Besides setting the summary label, this also shows the form and makes it topmost.
            SetSummaryText(updateCandidates);

            // Replaces the designer's BindingSource with the list, so the grid rows and
            // CellContentClick read the FolderInfo objects directly.
            this.instancesToUpdateGrid.DataSource = updateCandidates;
            
            SplashScreenDisplayer.Close();
            this.ResumeLayout();
        }

        /// <summary>
        /// Expects an argument such as "directory=C:\A,C:\B". Each listed path that exists is
        /// matched against the candidates by full path, ignoring case, and only a candidate with
        /// NeedsUpdate status is accepted. Each match is ticked and added, and the result is empty
        /// when the list is blank or nothing matches.
        /// </summary>
        public List<FolderInfo> ParseCommandLineInfo(string argument, IList<FolderInfo> updateCandidates)
        {
            List<FolderInfo> foldersToBeUpdated = new List<FolderInfo>();
            Log.WriteLn("Found the 'directory' command line argument. Will try to update the specified directories");
            string[] arg = argument.Split('=');
            // The text after the first '=' is the comma-separated directory list.
            string directories = arg[1];

            if (!string.IsNullOrWhiteSpace(directories))
            {
                Log.WriteLn("Command line directories to update = " + directories);

                string[] directoryPaths = directories.Split(',');

                foreach (string dir in directoryPaths)
                {
                    if (!Directory.Exists(dir))
                        continue;

                    DirectoryInfo dirToUpdateInfo = new DirectoryInfo(dir);
                    foreach (FolderInfo foundUpdateCandidate in updateCandidates)
                    {
                        // Candidates whose folder no longer exists are skipped, because
                        // DirectoryInfo is only built for paths that exist.
                        if (!Directory.Exists(foundUpdateCandidate.FolderPath))
                            continue;

                        DirectoryInfo updateCandidateDir = new DirectoryInfo(foundUpdateCandidate.FolderPath);

                        if (string.Equals(dirToUpdateInfo.FullName, updateCandidateDir.FullName, StringComparison.InvariantCultureIgnoreCase) && foundUpdateCandidate.Status == FolderInfo.UpdateStatus.NeedsUpdate)
                        {
                            Log.WriteLn("Found valid directory to update: " + dir);
                            // Ticking the candidate is what makes ApplyUpdate process it, because
                            // ApplyUpdate skips any item whose IsChecked is false.
                            foundUpdateCandidate.IsChecked = true;
                            foldersToBeUpdated.Add(foundUpdateCandidate);
                            // Stops the search at the first matching candidate for this directory.
                            break;
                        }
                    }
                }
            }

            return foldersToBeUpdated;
        }

        /// <summary>
        /// Counts the statuses: any status other than NeedsUpdate or UpToDate counts as unable to
        /// update. Each non-zero part is joined with ", ". For example, 2 needing an update, 0 up
        /// to date and 1 unable gives "2 instance(s) available to be updated, 1 instance(s) are not
        /// able to be updated". An empty list gives the "No instance(s)" sentence.
        /// </summary>
        private void SetSummaryText(IList<FolderInfo> updateCandidates)
        {
            int updateCount = 0;
            int cantUpdateCount = 0;
            int upToDateCount = 0;

            foreach (FolderInfo info in updateCandidates)
            {
                Log.WriteLn("");
                Log.WriteLn("Verifying: " + info.FolderPath);
                if (info.Status == FolderInfo.UpdateStatus.NeedsUpdate)
                {
                    updateCount++;
                }
                else if (info.Status == FolderInfo.UpdateStatus.UpToDate)
                {
                    upToDateCount++;
                } 
                else
                {
                    cantUpdateCount++;
                }

                Log.WriteLn("The status for this instance is: " + info.Status.ToString());
            }

            string updateCount_txt = string.Empty;
            string upToDateCount_text = string.Empty;
            string cantUpdateCount_text = string.Empty;

            if (updateCount > 0)
            {
                updateCount_txt = updateCount.ToString() + " instance(s) available to be updated";
            }

            if (upToDateCount > 0)
            {
                // The separator is added only when a part has already been written before this
                // one.
                if (updateCount > 0) upToDateCount_text = ", ";
                upToDateCount_text = upToDateCount_text + upToDateCount.ToString() + " instance(s) are up-to-date";
            }

            if (cantUpdateCount > 0)
            {
                if (updateCount > 0 || upToDateCount > 0) cantUpdateCount_text = ", ";
                cantUpdateCount_text = cantUpdateCount_text + cantUpdateCount.ToString() + " instance(s) are not able to be updated";
            }
            
            if (updateCount_txt == "" && upToDateCount_text == "" && cantUpdateCount_text == "")
            {
                this.updateAvail.Text = "No instance(s) are available to be updated.";
            }

            else
            {
                 this.updateAvail.Text = updateCount_txt + upToDateCount_text + cantUpdateCount_text;
            }

            this.Show();
            this.TopMost = true;
        }

        private void CloseBtn_Click(object sender, EventArgs e)
        {
            Log.WriteLn("");
            Log.WriteLn("The update utility is being closed via the close button");
            Log.WriteLn("");
            Close();
        }

        /// <summary>
        /// Runs in two passes over the same items: it first checks free space for the ticked
        /// folders, then updates them. If any drive falls short, nothing is updated and only the
        /// error text changes. When useUI is false it creates no splash screen or log file and does
        /// not reload the list.
        /// </summary>
        public void ApplyUpdate(IEnumerable<FolderInfo> infoToUpdate, bool useUI = true)
        {
            bool hasFreeDiskSpace = true;

            //filter out the 'IsChecked' boxes
            Dictionary<string, int> driveToFolderCount = new Dictionary<string, int>();
            foreach (var folderInfo in infoToUpdate)
            {
                if (folderInfo.IsChecked)
                {
                    // Folders are grouped by path root, so several ticked folders on one drive add
                    // up to one space requirement.
                    string drive = Path.GetPathRoot(folderInfo.FolderPath);
                    if (driveToFolderCount.ContainsKey(drive))
                    {
                        driveToFolderCount[drive] = driveToFolderCount[drive] + 1;
                    }
                    else
                    {
                        driveToFolderCount.Add(drive, 1);
                    }
                }
            }

            bool reportDiskFreeSpaceIssue = false;
            foreach (KeyValuePair<string, int> drivePathCountPair in driveToFolderCount)
            {
                long freeDiskSpace = UpdateHelper.GetFreeDiskSpace(drivePathCountPair.Key);
                // The requirement grows in steps of 2000 per folder on the drive, in the units
                // GetFreeDiskSpace returns. For example, three ticked folders on C:\ need 6000.
                long expectedDiskSpace = 2000L * drivePathCountPair.Value;

                if (freeDiskSpace < expectedDiskSpace)
                {
                    hasFreeDiskSpace = false;
                    if (!reportDiskFreeSpaceIssue)
                    {
                        // The first shortfall replaces the details text with the heading. Every
                        // short drive, the first included, then appends its own line.
                        this.descriptionOfUpdate.Text = "ERROR: There is not enough free disk space to update the selected location(s).";
                        reportDiskFreeSpaceIssue = true;
                    }
                    this.descriptionOfUpdate.Text +=
                        Environment.NewLine + Environment.NewLine +
                        "Please make sure there is " + expectedDiskSpace.ToString() + "GB of space on " + drivePathCountPair.Key + " to run the update(s).";
                }
            }

            if (hasFreeDiskSpace)
            {
                if (useUI)
                {
                    this.Hide();
                    SplashScreenDisplayer.Show(typeof(SplashScreenForm));
                    Log.CreateLogFile();
                    Log.WriteLn("Starting LormeNix Suite Update");
                    SplashScreenDisplayer.Status = "Applying Updates";
                }

                string serviceInstallPath = string.Empty;

                foreach (FolderInfo info in infoToUpdate)
                {
                    if (info.IsChecked)
                    {
                        // The messenger step only applies when the application is not excluded and
                        // the folder contains the service manager.
                        if (CheckMessengerService())
                        {
                            if (File.Exists(Path.Combine(info.FolderPath, @"Programs\MessengerServiceManager.exe")))
                            {
                                bool isServiceInstalled = UpdateHelper.MessengerService(info.FolderPath, "/isInstalled");
                                if (isServiceInstalled)
                                {
                                    UpdateHelper.MessengerService(info.FolderPath, "/stop");
                                    // Waits 10 seconds after the stop request before the folder's
                                    // files are updated.
                                    Thread.Sleep(10000);
                                    messengerServiceIsInstalled = true;
                                    Log.WriteLn("MessengerServiceManager is installed and has been stopped.");
                                    // Only the last folder found with an installed service is
                                    // kept, and the start request below is sent once, to that
                                    // path.
                                    serviceInstallPath = info.FolderPath;
                                }
                                else
                                {
                                    Log.WriteLn("MessengerServiceManager is not installed.");
                                }
                            }
                        }

                        // Each folder is recorded in InstallDirAppliedUpdates before its update
                        // runs.
                        UpdateHelper.InstallDirAppliedUpdates.Add(info.FolderPath);
                        UpdateHelper.RunUpdate(info);
                    }
                }

                if (CheckMessengerService())
                {
                    if (messengerServiceIsInstalled)
                    {
                        UpdateHelper.MessengerService(serviceInstallPath, "/start");
                        Log.WriteLn("Messenger service has been started.");
                    }
                }

                if (useUI)
                {
                    SplashScreenDisplayer.Status = "Resetting data";
                    // After Reset, InstallDirectories is read again, so the grid and summary show
                    // each instance's status after the update.
                    UpdateHelper.Reset();
                    // Proceed stays disabled until CellContentClick finds a ticked row again.
                    this.ProceedBtn.Enabled = false;

                    IList<FolderInfo> updateCandidates = UpdateHelper.InstallDirectories;
                    this.instancesToUpdateGrid.DataSource = updateCandidates;
                    SetSummaryText(updateCandidates);
                    SplashScreenDisplayer.Close();
                    this.Show();
                    this.TopMost = true;                    
                }
            }
        }

        /// <summary>
        /// Returns false only for the three excluded application GUIDs. It is called once per
        /// ticked folder and once more after the loop, and each call writes a log line.
        /// </summary>
        private bool CheckMessengerService()
        {
            bool checkMS = true;

            // Messenger handling is skipped only for the BRAVERIA, Supply and Build application GUIDs.
            if (UpdateInformation.Instance.ApplicationGUID == BRAVERIAGuid || UpdateInformation.Instance.ApplicationGUID == SupplyGuid || UpdateInformation.Instance.ApplicationGUID == BuildGuid)
            {
                checkMS = false;
            }

            Log.WriteLn("CheckMessengerService: " + checkMS.ToString());
            return checkMS;
        }

        private void ProceedBtn_Click(object sender, EventArgs e)
        {
            List<FolderInfo> selectedFolderInfo = new List<FolderInfo>();

            // Every row is passed to ApplyUpdate, ticked or not; ApplyUpdate itself skips the rows
            // whose IsChecked is false.
            for (int i = 0; i < instancesToUpdateGrid.RowCount; i++)
            {
                FolderInfo info = (FolderInfo)this.instancesToUpdateGrid.Rows[i].DataBoundItem;
                selectedFolderInfo.Add(info);
            }
            ApplyUpdate(selectedFolderInfo);
        }

        /// <summary>
        /// The grid uses programmatic edit mode, so a tick toggles only here and only on
        /// NeedsUpdate rows. Clicks on other rows leave the value and the button unchanged.
        /// </summary>
        private void instancesToUpdateGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (((DataGridView)sender).CurrentCell is DataGridViewCheckBoxCell)
            {
                if (((FolderInfo)this.instancesToUpdateGrid.CurrentRow.DataBoundItem).Status == FolderInfo.UpdateStatus.NeedsUpdate)
                {
                    ((DataGridViewCheckBoxCell)((DataGridView)sender).CurrentCell).Value = !(bool)((DataGridViewCheckBoxCell)((DataGridView)sender).CurrentCell).Value;

                    // The loop reads IsChecked from the bound items, so it depends on the new cell
                    // value reaching the bound FolderInfo. Proceed ends up enabled as soon as any
                    // item is ticked and disabled when none is, and an empty list leaves it
                    // unchanged.
                    List<FolderInfo> c = (this.instancesToUpdateGrid.DataSource as List<FolderInfo>);

                    foreach(FolderInfo info in c)
                    {
                        if (info.IsChecked)
                        {
                            ProceedBtn.Enabled = true;
                            break;
                        }
                        else
                        {
                            ProceedBtn.Enabled = false;
                        }
                    }
                }
            }
        }

        private void instancesToUpdateGrid_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // This runs on every row paint, so a row's grey follows its current status. Cells 0 to
            // 3 are the tick, location, version and status columns.
            if (((FolderInfo)this.instancesToUpdateGrid.Rows[e.RowIndex].DataBoundItem).Status != FolderInfo.UpdateStatus.NeedsUpdate)
            {
                this.instancesToUpdateGrid.Rows[e.RowIndex].Cells[0].Style.BackColor = Color.Gainsboro;
                this.instancesToUpdateGrid.Rows[e.RowIndex].Cells[1].Style.BackColor = Color.Gainsboro;
                this.instancesToUpdateGrid.Rows[e.RowIndex].Cells[2].Style.BackColor = Color.Gainsboro;
                this.instancesToUpdateGrid.Rows[e.RowIndex].Cells[3].Style.BackColor = Color.Gainsboro;
            }
        }

        private void instancesToUpdateGrid_SelectionChanged(object sender, EventArgs e)
        {
            // The details box shows the description of the row that has just become current.
            this.descriptionOfUpdate.Text = ((FolderInfo)((DataGridView)sender).CurrentRow.DataBoundItem).Description;

            //set the style of all cells to default because SelectionChanged event turning the cells gray
            foreach (DataGridViewCell cell in ((DataGridView)sender).SelectedCells)
            {
                // With full-row selection this restyles every cell of the selected row to a white
                // background.
                cell.Style = new DataGridViewCellStyle
                {
                    BackColor = Color.White,
                    Font = selectedCellFont,
                    ForeColor = SystemColors.WindowText,
                    SelectionBackColor = Color.LightBlue,
                    SelectionForeColor = SystemColors.HighlightText
                };
            }
        }
    }
}
