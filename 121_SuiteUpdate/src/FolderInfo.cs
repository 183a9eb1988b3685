/*
 * Decides, for one installed suite folder, whether the pending update can be applied, and exposes
 * the verdict to the UI as a status, a message and an icon. The Status getter runs a fixed chain
 * of checks once and caches the first one that fails. The chain covers version and secure-flag
 * matching through VersionInfo, free disk space, and running processes. It then checks for
 * read-only and Deny-ACL files among those the update zip would overwrite, the presence of
 * lormenix.ini, and the blob-version state of the primary and secondary databases. Description and
 * UpdateStatusIcon both read Status, so the first read of either triggers the whole chain. Side
 * results found along the way, such as the blocking process name and the dirty-database flags, are
 * kept in fields for Description to use.
 */
using LormeNix.Configuration;
using System.Data.SqlClient;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;

namespace SuiteUpdate {
    public class FolderInfo {

        /// <summary>
        /// Holds the last text built by Description; it is overwritten each time a known status is
        /// read.
        /// </summary>
        private string _description = string.Empty;
        private bool _isChecked = false;
        /// <summary>
        /// Unknown marks an instance that has not been evaluated yet; Status replaces it with a
        /// final value on first read and no code here sets it back.
        /// </summary>
        private UpdateStatus _status = UpdateStatus.Unknown;
        /// <summary>
        /// Starts as None and is filled only by CheckForDirtyDatabase, so it stays None unless the
        /// Status chain got that far.
        /// </summary>
        private DirtyDatabaseStatus _dirtyDBStatus = DirtyDatabaseStatus.None;

        /// <summary>
        /// Name of the blocking process, set by InstanceHasProcessRunning and inserted into the
        /// HasProcessRunning description; empty until that check finds one.
        /// </summary>
        private string processName = string.Empty;

        #region Ctor/Dtor

        /// <summary>
        /// FolderPath is fixed here; every path the checks build is combined onto it, and no check
        /// runs until Status is read.
        /// </summary>
        public FolderInfo(string path) {
            FolderPath = path;
        }

        /// <summary>
        /// Bit flags for the databases that report stale blobs. None is the bit 1 rather than zero,
        /// so OR-ing Secondary onto a clean primary gives 5 (None|Secondary). For that reason,
        /// tests go through HasFlag on Primary or Secondary rather than through equality.
        /// </summary>
        [Flags]
        public enum DirtyDatabaseStatus {
            None = 1,
            Primary = 2,
            Secondary = 4

        }

        #endregion Ctor/Dtor

        #region Private Functions

        /// <summary>
        /// Walks every entry of the update zip and maps it onto the same relative path under
        /// FolderPath. For each existing read-only file it tries to clear the attribute. It keeps
        /// going after a failure so every stuck file is logged, and returns true if at least one
        /// file is still read-only afterwards. Entries with no local file are ignored.
        /// </summary>
        private bool CheckForReadOnlyFiles() {
            bool foundReadOnly = false;

            // Try and make the local files writeable
            using (ZipArchive zip = ZipFile.OpenRead(UpdateHelper.UpdateZipPath)) {
                foreach (ZipArchiveEntry entry in zip.Entries) {
                    FileInfo fileToUpdate = new FileInfo(Path.Combine(this.FolderPath, entry.FullName));
                    if (File.Exists(fileToUpdate.FullName) && fileToUpdate.IsReadOnly) {
                        Log.WriteLn(fileToUpdate.FullName + " is currently Read-Only. This utility will try and make this file writable.");
                        try {
                            // Only these three exception types are caught; the re-check below
                            // decides the result whether or not the clear succeeded.
                            fileToUpdate.IsReadOnly = false;
                        }
                        catch (Exception ex) when (ex is ArgumentException || ex is UnauthorizedAccessException || ex is IOException) {
                            Log.WriteLn("Failed to make " + fileToUpdate.FullName + " writeable. " + ex.Message);
                        }

                        if (fileToUpdate.IsReadOnly) {
                            Log.WriteLn(fileToUpdate.FullName + " was unable to be made writable. This will prevent this instance to be eligible for an update to be applied.");
                            if (!foundReadOnly) {
                                foundReadOnly = true;
                            }
                        }
                    }
                }

                zip.Dispose();
            }

            return foundReadOnly;
        }

        /// <summary>
        /// This returns true on the first Deny rule for Everyone, whatever right that rule denies.
        /// A failure to read a file's ACL also counts as denied, but the scan goes on; a platform
        /// without ACLs (Mono on Unix) has none to deny.
        /// </summary>
        private bool CheckForDenyWriteFiles() {
            bool foundDeniedWrite = false;

            using (ZipArchive zip = ZipFile.OpenRead(UpdateHelper.UpdateZipPath)) {
                foreach (ZipArchiveEntry entry in zip.Entries) {
                    var fileToUpdate = new FileInfo(Path.Combine(FolderPath, entry.FullName));
                    if (File.Exists(fileToUpdate.FullName)) {
                        try {
                            // Both explicit and inherited entries are returned, with identities
                            // translated to account names so the literal "Everyone" comparison can
                            // match.
                            var rules = Directory.GetAccessControl(fileToUpdate.FullName)
                                .GetAccessRules(true, true, typeof(NTAccount));
                            foreach (FileSystemAccessRule rule in rules) {
                                if (rule.IdentityReference.Value == "Everyone") {
                                    if (rule.AccessControlType == AccessControlType.Deny) {
                                        Log.WriteLn(fileToUpdate.FullName + " has the Write permission set to Deny for the Everyone group, the update is not allowed.");
                                        // Returning here stops the scan, so later files are
                                        // neither examined nor logged.
                                        return true;
                                    }
                                }
                            }
                        }
                        catch (PlatformNotSupportedException) {
                            // Mono keeps no ACLs here, so no rule can deny the write.
                        }
                        catch {
                            foundDeniedWrite = true;
                        }
                    }
                }

                zip.Dispose();
            }

            return foundDeniedWrite;
        }


        /// <summary>
        /// Takes a connection string and returns true when the database needs attention. That
        /// happens either when its AreBlobVersionsCurrent value is false or when the query fails
        /// with a SqlException. So true means dirty, the inverse of the column, and a current
        /// database returns false.
        /// </summary>
        private bool ReadAreBlobVersionsCurrent(string Database) {
            bool blobsAreCurrent = false;
            using (SqlConnection conn = new SqlConnection(Database)) {
                using (SqlCommand cmd = new SqlCommand("SELECT AreBlobVersionsCurrent FROM Common.DBVersion")) {
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Connection = conn;
                    try {
                        conn.Open();
                        // ExecuteScalar yields the first column of the first row, which is cast
                        // directly to bool.
                        blobsAreCurrent = (Boolean)cmd.ExecuteScalar();
                    }
                    catch (SqlException ex) {
                        Log.WriteLn("Unable to read the blob versions from the database. " + ex.Message);
                        // A database that cannot be read is treated as dirty, which blocks the
                        // update rather than letting it proceed.
                        return true;
                    }
                }
            }
            return !blobsAreCurrent;
        }

        /// <summary>
        /// Points the configuration library at this folder's lormenix.ini and checks the DBDefault
        /// database. It also checks DBSecondary when that is a distinct database. Results are
        /// recorded in _dirtyDBStatus for Description, and the method returns true if either the
        /// Primary or the Secondary flag is set.
        /// </summary>
        private bool CheckForDirtyDatabase() {

            string configData = string.Empty;
            string primaryDatabase = string.Empty;
            string secondaryDatabase = string.Empty;

            // If the ini cannot be located, the whole process exits after the message box.
            // CheckForLormeNixIni runs earlier in Status, so the file normally exists by this
            // point.
            if (!ConfigLibrary.SetLormeNixINILoc(LormeNixIniFilePath)) {
                MessageBox.Show("Unable to locate LormeNix.ini file: " + LormeNixIniFilePath, "Suite Update Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(0);
            }

            primaryDatabase = ConfigLibrary.GetCurrentConfigurationData("DBDefault");

            if (ReadAreBlobVersionsCurrent(primaryDatabase)) {
                // Plain assignment replaces the initial None, so a dirty primary yields exactly
                // Primary.
                _dirtyDBStatus = DirtyDatabaseStatus.Primary;
            }

            secondaryDatabase = ConfigLibrary.GetCurrentConfigurationData("DBSecondary");
            // The secondary is skipped when its connection equals the primary's, so one database
            // is not reported twice. It is also skipped when the configured value is the literal
            // "Unavailable".
            if (primaryDatabase != secondaryDatabase && !secondaryDatabase.Equals("Unavailable")) {
                if (ReadAreBlobVersionsCurrent(secondaryDatabase)) {
                    // OR keeps the Primary bit; on a clean primary it combines with None instead,
                    // giving 1|4 = 5.
                    _dirtyDBStatus |= DirtyDatabaseStatus.Secondary;
                }
            }



            return _dirtyDBStatus.HasFlag(DirtyDatabaseStatus.Primary) || _dirtyDBStatus.HasFlag(DirtyDatabaseStatus.Secondary);
        }

        private bool CheckForLormeNixIni() {
            return File.Exists(LormeNixIniFilePath);
        }

        /// <summary>
        /// Outcomes of the Status chain, one per check result; Unknown only marks an instance that
        /// has not been evaluated.
        /// </summary>
        public enum UpdateStatus {
            NotApplicable,
            SecureUpdate,
            UpToDate,
            NeedsUpdate,
            InsufficentSpace,
            HasProcessRunning,
            HasReadOnlyFiles,
            IsMissingLormeNixIni,
            HasWriteDenyFiles,
            HasDirtyDatabase,
            Unknown
        }

        /// <summary>
        /// Applicable needs four things: the core assembly, equal major.minor.build, the same SP
        /// state (both without an SP, or both with the same SP number), and an installed update
        /// number no greater than the update's. For example, installed SP 2 Update 4 against update
        /// SP 2 Update 6 passes, while Update 7 fails. An installed copy without an update number
        /// passes once the SP matches.
        /// </summary>
        private bool IsApplicableVersion() {
            bool isApplicable = false;

            if (HasCoreAssembly) {
                VersionInfo vi = new VersionInfo();
                vi.GetSuiteVersionInfo(FolderPath);
                vi.GetUpdateVersionInfo();
                if (vi.SimilarVersion(vi.UpdateSuiteVersion, vi.InstalledSuiteVersion)) {
                    Log.WriteLn("The instance and the update have matching base product version");
                    if ((vi.InstalledSPVersion == -1 && vi.UpdateSPVersion == -1) || (vi.InstalledSPVersion != -1 && vi.UpdateSPVersion != -1 && vi.InstalledSPVersion.Equals(vi.UpdateSPVersion))) {
                        Log.WriteLn("The instance and the update have the same GR or SP values");
                        if (!(vi.InstalledUpdateNumber == -1)) {
                            Log.WriteLn("The instance has an update value of: " + vi.InstalledUpdateNumber.ToString());
                            // since the the base production version and the SPVersion are the same
                            //  check the installed update number and see if it is less than or equal
                            if (!(vi.InstalledUpdateNumber > vi.UpdateVersionNumber)) {
                                isApplicable = true;
                            }
                        }
                        else {
                            Log.WriteLn("The installed instance does not have an update number.");
                            isApplicable = true;
                        }
                    }
                }
            }
            else {
                Log.WriteLn("The installed instance does not have the same suite version as the update. Not applicable for this update.");
            }

            return isApplicable;
        }

        /// <summary>
        /// Compares only the secure flag parsed from the two version strings; any mismatch yields
        /// false and the SecureUpdate status. It reads the core assembly without checking
        /// HasCoreAssembly, relying on Status having passed IsApplicableVersion first.
        /// </summary>
        private bool IsSecureUpdateMatch() {
            bool securityMatch = true;
            VersionInfo v = new VersionInfo();
            v.GetUpdateVersionInfo();
            v.GetSuiteVersionInfo(FolderPath);

            Log.WriteLn("Installed Product is Secure: " + v.InstalledIsSecure.ToString());
            Log.WriteLn("Update Product is Secure: " + v.UpdateIsSecure.ToString());

            if (v.InstalledIsSecure != v.UpdateIsSecure) {
                securityMatch = false;
            }

            Log.WriteLn("SecurityMatch: " + securityMatch.ToString());

            return securityMatch;
        }

        /// <summary>
        /// Delegates to UpdateHelper.CheckDiskSpace for this folder; false becomes InsufficentSpace
        /// in Status.
        /// </summary>
        private bool HasSufficientFreeSpaceOnDisk() {
            return UpdateHelper.CheckDiskSpace(FolderPath);
        }

        /// <summary>
        /// Without the core assembly this returns false, so Status falls through to
        /// IsApplicableVersion, which then reports NotApplicable. A FastTrack update counts as
        /// installed only once this folder appears in UpdateHelper.InstallDirAppliedUpdates,
        /// whatever the installed version is. Otherwise the install is up to date when
        /// major.minor.build and the update number match and the installed build is not FastTrack.
        /// An installed copy without an update number (-1) does not match, because the update
        /// number is always parsed.
        /// </summary>
        private bool IsUpToDate() {
            bool isEqual = false;

            if (HasCoreAssembly) {
                VersionInfo v = new VersionInfo();
                // Get the versioning information (full version of product, suite version (eg:5.5.3) and the actual update number)
                v.GetUpdateVersionInfo();
                // Get the versioning information (full version of product, suite version (eg:5.5.3) and the actual update number)
                v.GetSuiteVersionInfo(FolderPath);

                Log.WriteLn("Application Version: " + v.UpdateSuiteVersion?.ToString());

                if (v.UpdateIsFastTrack) {
                    if (!UpdateHelper.InstallDirAppliedUpdates.Contains(this.FolderPath)) {
                        Log.WriteLn("The installed version is a FastTrack so it is updateable.");
                        return false;
                    }
                    else {
                        Log.WriteLn("FastTrack has been installed.");
                        return true;
                    }
                }
                else {
                    if (v.SimilarVersion(v.UpdateSuiteVersion, v.InstalledSuiteVersion) && v.UpdateVersionNumber.Equals(v.InstalledUpdateNumber) && !v.InstalledIsFastTrack) {
                        isEqual = true;
                        Log.WriteLn("The installed version is the same version as the update version.");
                    }
                    else {
                        isEqual = false;
                        Log.WriteLn("The installed version is not the same as the update version.");
                    }
                }
            }

            return isEqual;
        }
        #endregion Private Functions

        #region Public Functions


        /// <summary>
        /// Looks for two kinds of blockers: any process named TransferCenter, wherever it runs
        /// from, and the first process whose main module lives inside FolderPath. A TransferCenter
        /// hit does not stop the scan, so a later folder match overwrites processName. Every
        /// Process object obtained is disposed before returning.
        /// </summary>
        public bool InstanceHasProcessRunning() {
            bool processRunningInInstance = false;
            var transferCenterProcesses = Process.GetProcessesByName("TransferCenter");
            if (transferCenterProcesses.Any()) {
                Log.WriteLn("Detected TransferCenter running. Please close the application before trying to apply the update.");
                processRunningInInstance = true;
                processName = "Transfer Center";
            }
            foreach (Process tcProcess in transferCenterProcesses) {
                tcProcess.Dispose();
            }
            Process[] allProcesses = System.Diagnostics.Process.GetProcesses();
            foreach (Process process in allProcesses) {
                // MainModule throws for processes this one cannot inspect, such as system or
                // elevated processes. The empty catch skips them so one inaccessible process does
                // not abort the scan.
                try {
                    string modFileName = process.MainModule.FileName;
                    string internalName = process.MainModule.FileVersionInfo.InternalName != null ? process.MainModule.FileVersionInfo.InternalName : string.Empty;
                    string directoryName = Path.GetDirectoryName(modFileName);
                    // Both sides end in a backslash before the case-insensitive prefix test, so a
                    // folder C:\LN matches C:\LN\Programs but not C:\LN2. The messenger service
                    // host and the packager are exempt and never block.
                    if (!modFileName.Contains("LormeNix.Integration.MessengerService.SvcHost") && !internalName.Contains("SuiteUpdatePackager.exe") && (directoryName + @"\").StartsWith(this.FolderPath.EndsWith(@"\") ? this.FolderPath : this.FolderPath + @"\", StringComparison.InvariantCultureIgnoreCase)) {
                        Log.WriteLn(string.Format("There is a process running from this folder and is not valid for a update. {0}", modFileName));
                        processRunningInInstance = true;
                        processName = process.ProcessName;
                        // One match is enough, and processName keeps its name for the message.
                        break;
                    }

                }
                catch { }
            }
            foreach (Process p in allProcesses) {
                p.Dispose();
            }

            return processRunningInInstance;
        }



        #endregion Public Functions

        #region Public Accessors

        public string FolderPath { get; }

        /// <summary>
        /// Win32 ini reader; it copies the value, or the default when the key or file is missing,
        /// into the buffer, truncated to fit nsize.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        internal static extern int GetPrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpdefault,
            StringBuilder sbout,
            int nsize,
            string lpFileName);

        /// <summary>
        /// Reads one ini value into a 500-character buffer and returns the literal "Unavailable"
        /// when the key or file is absent; longer values come back truncated.
        /// </summary>
        public static string GetValueFromINI(string section, string key, string pathToINI) {
            StringBuilder strbldr = new StringBuilder(500);
            GetPrivateProfileString(section, key, "Unavailable", strbldr, strbldr.Capacity, pathToINI);
            return strbldr.ToString();
        }

        /// <summary>
        /// Computed from FolderPath on each get; CheckForLormeNixIni and CheckForDirtyDatabase both
        /// rely on this same path.
        /// </summary>
        public string LormeNixIniFilePath {
            get {
                return Path.Combine(FolderPath, @"Programs\lormenix.ini"); ;
            }
        }

        public bool IsChecked {
            get { return _isChecked; }
            set { _isChecked = value; }
        }

        /// <summary>
        /// Evaluated once, on first read, then cached in _status. Order matters: the first check
        /// that fails sets the status and the rest are not run. As a result, the database queries
        /// happen only after every file and process check has passed, and IsUpToDate and
        /// IsApplicableVersion gate the checks that read the core assembly. Nothing here recomputes
        /// the value, so later changes, such as a process being closed, are not seen by this
        /// instance.
        /// </summary>
        public UpdateStatus Status {
            get {
                if (_status == UpdateStatus.Unknown) {
                    if (IsUpToDate())
                        _status = UpdateStatus.UpToDate;
                    else if (!IsApplicableVersion())
                        _status = UpdateStatus.NotApplicable;
                    else if (!IsSecureUpdateMatch())
                        _status = UpdateStatus.SecureUpdate;
                    else if (!HasSufficientFreeSpaceOnDisk())
                        _status = UpdateStatus.InsufficentSpace;
                    else if (InstanceHasProcessRunning())
                        _status = UpdateStatus.HasProcessRunning;
                    else if (CheckForReadOnlyFiles())
                        _status = UpdateStatus.HasReadOnlyFiles;
                    else if (!CheckForLormeNixIni())
                        _status = UpdateStatus.IsMissingLormeNixIni;
                    else if (CheckForDenyWriteFiles())
                        _status = UpdateStatus.HasWriteDenyFiles;
                    else if (CheckForDirtyDatabase())
                        _status = UpdateStatus.HasDirtyDatabase;
                    else
                        _status = UpdateStatus.NeedsUpdate;
                }
                return _status;

            }
        }

        /// <summary>
        /// The existence of this file decides whether version checks can run at all, since
        /// VersionInfo reads the installed version from it.
        /// </summary>
        private bool HasCoreAssembly {
            get {
                return File.Exists(Path.Combine(FolderPath, @"Programs\LormeNix.Infrastructure.Core.dll"));
            }
        }

        public string Description {
            get {

                // Reading Status here may run the full check chain on first use.
                switch (Status) {
                    case UpdateStatus.NotApplicable:
                        _description = "The application highlighted above is not available for this update.";
                        break;
                    case UpdateStatus.SecureUpdate:
                        _description = "The application highlighted above is not available for this update because it is a different version than the update.";
                        break;
                    case UpdateStatus.HasProcessRunning:
                        // processName was set by InstanceHasProcessRunning, the check that
                        // produced this status.
                        _description = @"ERROR: There is a process running from this directory. It is not valid to be updated. Please close " + processName + " before launching the update utility again." + "\r\n";
                        break;
                    case UpdateStatus.InsufficentSpace:
                        _description = @"ERROR: The location highlighted above does not have enough free disk space to run the Update Utility.  Please free up 2GB of space on " + Path.GetPathRoot(FolderPath) + @".";
                        break;
                    case UpdateStatus.HasReadOnlyFiles:
                        _description = @"ERROR: This directory has files that are read-only. It is not valid to be updated." + "\r\n";
                        break;
                    case UpdateStatus.IsMissingLormeNixIni:
                        _description = @"ERROR: This directory does not have a lormenix.ini file. It is not valid to be updated." + "\r\n";
                        break;
                    case UpdateStatus.HasWriteDenyFiles:
                        _description = @"ERROR: This directory has files with the Write permission Denied.  It is not valid to be updated." + "\r\n";
                        break;
                    case UpdateStatus.HasDirtyDatabase:

                        // At least one flag is set here, since CheckForDirtyDatabase returned
                        // true. Both flags are tested first so that the combined message takes
                        // priority.
                        if (_dirtyDBStatus.HasFlag(DirtyDatabaseStatus.Primary) && _dirtyDBStatus.HasFlag(DirtyDatabaseStatus.Secondary)) {
                            _description = @"ERROR: The version highlighted above is not able to be updated until the primary and secondary database upgrade is complete.  Please launch Structure to complete the database upgrade before applying this Update." + "\r\n";
                        }
                        else if (_dirtyDBStatus.HasFlag(DirtyDatabaseStatus.Primary)) {
                            _description = @"ERROR: The version highlighted above is not able to be updated until the primary database upgrade is complete.  Please launch Structure to complete the database upgrade before applying this Update." + "\r\n";
                        }
                        else if (_dirtyDBStatus.HasFlag(DirtyDatabaseStatus.Secondary)) {
                            _description = @"ERROR: The version highlighted above is not able to be updated until the secondary database upgrade is complete.  Please launch Structure to complete the database upgrade before applying this Update." + "\r\n";
                        }

                        break;
                    case UpdateStatus.UpToDate:
                        _description = "The application highlighted above is up-to-date.";
                        break;
                    case UpdateStatus.NeedsUpdate:
                        _description = "The application highlighted above is available to be updated.";
                        break;
                }

                return _description;
            }
        }

        public Icon UpdateStatusIcon {
            get {
                // NeedsUpdate and UpToDate get their own icons and the blocking errors share one.
                // NotApplicable, SecureUpdate and any other value fall to the NA icon.
                switch (Status) {
                    case UpdateStatus.NeedsUpdate:
                        return Properties.Resources.Updateable;
                    case UpdateStatus.UpToDate:
                        return Properties.Resources.UpToDate;
                    case UpdateStatus.InsufficentSpace:
                    case UpdateStatus.HasProcessRunning:
                    case UpdateStatus.HasReadOnlyFiles:
                    case UpdateStatus.IsMissingLormeNixIni:
                    case UpdateStatus.HasWriteDenyFiles:
                    case UpdateStatus.HasDirtyDatabase:
                        return Properties.Resources.UnableToUpdate;
                    case UpdateStatus.NotApplicable:
                    case UpdateStatus.SecureUpdate:
                    default:
                        return Properties.Resources.NA;
                }
            }
        }

        /// <summary>
        /// Builds a fresh VersionInfo and reads the core assembly on every get, without the
        /// HasCoreAssembly check that Status uses.
        /// </summary>
        public string InstalledProductVersion {
            get {
                VersionInfo vi = new VersionInfo();
                vi.GetSuiteVersionInfo(FolderPath);
                return vi.InstalledFullVersion;
            }
        }

        /// <summary>
        /// Stays None unless Status has been read and the chain reached CheckForDirtyDatabase.
        /// </summary>
        public DirtyDatabaseStatus DirtyDBStatus {
            get {
                return _dirtyDBStatus;
            }
        }

        #endregion Public Accessors
    }
}
