/*
 * Finds installed copies of the suite through the Wow6432Node uninstall registry key and keeps
 * those whose product GUID matches and whose product-info assembly reports a matching data set,
 * read inside a throwaway AppDomain. It then applies the embedded update to each copy. The package
 * is written from resources to a zip in a random temp folder. RunUpdate extracts it over an
 * install, deletes an old tool, runs three database and reporting executables in a fixed order,
 * and removes obsolete libraries. Found install folders are cached in static state until Reset
 * clears them.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Policy;
using System.Diagnostics;
using System.Linq;
using Microsoft.Win32;

namespace SuiteUpdate
{
    internal static class UpdateHelper
    {
        #region Class constants and statics
        /// <summary>
        /// CheckDiskSpace compares this against decimal megabytes, so about 2 GB of free space is
        /// required.
        /// </summary>
        public const long UpdateSize = 2000L; // in MB

        /// <summary>
        /// Relative to HKEY_LOCAL_MACHINE. Each subkey is one installed program's uninstall entry
        /// and is opened read-only.
        /// </summary>
        private const string _registryKeyLocation = @"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";

        /// <summary>
        /// Both this file and the product-info assembly must be in an install's Programs folder for
        /// that install to be considered.
        /// </summary>
        public const string _suiteCoreAssembly = "LormeNix.Infrastructure.Core.dll";
        private const string _suiteProductInfoAssembly = "LormeNix.Infrastructure.ProductInfo.dll";

        /// <summary>
        /// UnZipFiles writes the database script file here, and RunUpdateDBScript passes the same
        /// path to UpdateDBScripts.exe.
        /// </summary>
        public static string TempPath = Path.GetTempPath();

        /// <summary>
        /// Filled lazily by InstallDirectories and emptied by Reset. It is one list shared by every
        /// caller.
        /// </summary>
        private static IList<FolderInfo> _folderInfos = new List<FolderInfo>();

        /// <summary>
        /// A new random folder name for each process. The folder is created on first use through
        /// TempDir, not here.
        /// </summary>
        private static string _tempDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Must stay declared after _tempDir, because static initializers run in text order.
        /// Reading TempDir here creates the folder, so merely touching this class creates an empty
        /// temp folder.
        /// </summary>
        private static string _updateZipPath = Path.Combine(TempDir, "Update.zip");

        /// <summary>
        /// Exposed through InstallDirAppliedUpdates. Nothing in this class adds to it, so callers
        /// fill and read it.
        /// </summary>
        private static List<string> _installDirAppliedUpdates = new List<string>();

        /// <summary>
        /// Names relative to the install's Programs\Boise folder. DeleteFilesOnUpdate removes each
        /// one as the last update step.
        /// </summary>
        private static readonly string[] _filesToDeleteOnUpdate = new[] { "ADADesignInterface.dll",
                                                                          "CDAffiche.dll",
                                                                          "CDCom.dll",
                                                                          "CDGeometry.dll",
                                                                          "CDObjets.dll",
                                                                          "CDSyslin.dll",
                                                                          "CDThread.dll",
                                                                          "CDWindowsAppUtils.dll",
                                                                          "VDBase.dll",
                                                                          "VDCombin.dll",
                                                                          "VDModele.dll",
                                                                          "VDStruct.dll",
                                                                          "VDVisual.dll" };
        #endregion

        #region Public surface
        /// <summary>
        /// Scans the registry only when the cache is empty. An empty result therefore triggers a
        /// fresh scan on every read, while a non-empty one is reused until Reset. Duplicates are
        /// dropped by exact, case-sensitive path comparison, so two uninstall entries pointing at
        /// the same folder yield one FolderInfo.
        /// </summary>
        public static IList<FolderInfo> InstallDirectories
        {
            get
            {
                if (!_folderInfos.Any())
                {
                    foreach (var instanceDirectory in FindExistingInstalls())
                    {
                        if (!_folderInfos.Any(folder => folder.FolderPath == (string)instanceDirectory))
                        {
                            _folderInfos.Add(new FolderInfo((string)instanceDirectory));
                        }
                    }
                }

                return _folderInfos;
            }
        }

        /// <summary>
        /// Recreates the folder on each read if it has been removed, so the returned path exists at
        /// that moment.
        /// </summary>
        private static string TempDir
        {
            get
            {
                if (!Directory.Exists(_tempDir))
                {
                    Directory.CreateDirectory(_tempDir);
                }
                return _tempDir;
            }
        }

        /// <summary>
        /// This getter writes nothing. UnzipUpdate opens this path, so the package must already be
        /// there, for example written by UnpackageUpdateZip with this path.
        /// </summary>
        public static string UpdateZipPath
        {
            get { return _updateZipPath; }
        }

        public static List<string> InstallDirAppliedUpdates
        {
            get { return _installDirAppliedUpdates; }
        }

        /// <summary>
        /// Only the folder cache is cleared, and the next InstallDirectories read rescans the
        /// registry. The temp folder, zip path and applied-updates list keep their values.
        /// </summary>
        public static void Reset()
        {
            Log.WriteLn("** Reset **");
            _folderInfos.Clear();
        }

        #endregion Public surface

        #region Private methods

        #region Find & Retrieval Methods

        /// <summary>
        /// Returns install folders as strings, in registry enumeration order. An entry qualifies
        /// when its ProductGuid equals the configured GUID (or that GUID is empty), it has an
        /// InstallLocation, both suite assemblies exist under its Programs folder, and the
        /// product-info data set matches.
        /// </summary>
        private static ArrayList FindExistingInstalls()
        {
            Log.WriteLn("** FindExistingInstalls **");
            ArrayList directoryArrayList = new ArrayList();

            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(_registryKeyLocation, false))
            foreach (string folderName in rk.GetSubKeyNames())
            using (RegistryKey folderKey = rk.OpenSubKey(folderName, false))
            {
                object productGUIDValue = folderKey.GetValue("ProductGuid");

                if (productGUIDValue != null)
                {
                    Guid productGUID = new Guid(productGUIDValue.ToString());

                    //We should be able to handle any application (FastTrack, Scenario, Consumer Portal, etc..)
                    if ((UpdateInformation.Instance.ApplicationGUID == Guid.Empty) || (productGUID == UpdateInformation.Instance.ApplicationGUID))
                    {
                        object installLocationValue = folderKey.GetValue("InstallLocation");
                        if (installLocationValue != null)
                        {
                            string installDir = installLocationValue.ToString();
                            string programsFolder = Path.Combine(installDir, "Programs");
                            string prodInfoAssemblyPath = Path.Combine(programsFolder, _suiteProductInfoAssembly);
                            string coreAssemblyPath = Path.Combine(programsFolder, _suiteCoreAssembly);

                            if (File.Exists(prodInfoAssemblyPath) && File.Exists(coreAssemblyPath))
                            {
                                // A separate domain with Programs as its private bin path lets the
                                // install's assemblies load and resolve from there. Unloading the
                                // domain then discards them, so they do not stay loaded in this
                                // process.
                                var domain = AppDomain.CreateDomain("productInfoHelper", (Evidence)null, new AppDomainSetup { PrivateBinPath = programsFolder });

                                try
                                {
                                    // ProductInfoHelper derives from MarshalByRefObject, so this
                                    // returns a proxy and the helper's methods run inside the new
                                    // domain.
                                    ProductInfoHelper helper = (ProductInfoHelper)domain.CreateInstanceFromAndUnwrap(Assembly.GetExecutingAssembly().Location, typeof(ProductInfoHelper).FullName);

                                    // Must run before IsMatchingDataSet so that dependencies of
                                    // the product-info assembly can be resolved from the Programs
                                    // folder.
                                    helper.Initialize();

                                    if (helper.IsMatchingDataSet(prodInfoAssemblyPath))
                                    {
                                        directoryArrayList.Add(installDir);
                                        Log.WriteLn("This is a potential update candidate: " + installDir);
                                        // continue still runs the finally block, so the domain is
                                        // unloaded before the next registry entry. It also skips
                                        // the NOT-candidate log below.
                                        continue;
                                    }
                                }
                                catch
                                {
                                    // Any failure in creating the helper or reading the data set
                                    // ends up here, including a product-info assembly without the
                                    // expected type. The install is skipped without the
                                    // NOT-candidate log.
                                    Log.WriteLn("Unable to find DataSet for the following Install: " + prodInfoAssemblyPath);
                                    continue;
                                }
                                finally   //kind of important to clean up our domain when we are done
                                {
                                    if (domain != null)
                                    {
                                        AppDomain.Unload(domain);
                                    }
                                }
                            }

                            // Reached when either assembly is missing or the data set does not
                            // match.
                            Log.WriteLn("This is NOT a potential update candidate: " + installDir);
                        }
                    }
                }
            }

            return directoryArrayList;
        }

        /// <summary>
        /// Builds a display string from the update's version info. If the suite, service pack and
        /// update values print as 10, 2 and 3, the result is "10 2 Update 3". With a service pack
        /// of -1 it is "10 Update 3". The fast-track and secure flags then append their suffixes in
        /// that order.
        /// </summary>
        public static string GetSuiteFinalVersion()
        {
            Log.WriteLn("** GetSuiteFinalVersion **");
            var versionInfo = new VersionInfo();
            versionInfo.GetUpdateVersionInfo();

            //{Suite Version} {SP#} Update {Update#} {FastTrack} {Secure}
            string version = string.Empty;
            if (versionInfo.UpdateSPVersion == -1)
            {
               version = versionInfo.UpdateSuiteVersion.ToString() + " Update " + versionInfo.UpdateVersionNumber.ToString();
            }
            else
            {
              version = versionInfo.UpdateSuiteVersion.ToString() + " " + versionInfo.UpdateSPVersion.ToString() + " Update " + versionInfo.UpdateVersionNumber.ToString();
            }

            if (versionInfo.UpdateIsFastTrack)
            {
                version += " Fast Track";
            }

            if (versionInfo.UpdateIsSecure)
            {
                version += " Secure Build";
            }
            return version;
        }

        #endregion Find & Retrieval Methods


        #region Update Methods

        /// <summary>
        /// Does nothing unless the folder is marked NeedsUpdate. Extraction must come first: it
        /// places UpdateDatabaseScripts.dat in TempPath and the new executables in Programs, which
        /// the later tools run from. Each later step logs its own errors and lets the next one run.
        /// An archive that cannot be opened, however, throws out of here before any other step.
        /// </summary>
        public static void RunUpdate(FolderInfo fi)
        {
            Log.WriteLn("** RunUpdate **");
            if (fi.Status == FolderInfo.UpdateStatus.NeedsUpdate)
            {
                Log.WriteLn(string.Format("{0}Suite: Running update on {1}", Environment.NewLine, fi.FolderPath));
                UnzipUpdate(fi.FolderPath);
                RemoveDatabaseUpdate(fi.FolderPath);
                RunUpdateDBScript(fi.FolderPath);
                RunReportingDatabaseTool( fi.FolderPath );
                RunDataManager( fi.FolderPath );
                DeleteFilesOnUpdate( fi.FolderPath );
            }
        }

        private static void DeleteFilesOnUpdate(string instanceToUpdate)
        {
            Log.WriteLn("** DeleteFilesOnUpdate **");
            var boiseDir = Path.Combine(instanceToUpdate, "Programs", "Boise");
            if (!Directory.Exists(boiseDir))
            {
                Log.WriteLn(string.Format("Boise directory does not exist: {0}", boiseDir));
                return;
            }

            // Each name is handled on its own: a missing file is skipped, a failed delete is
            // logged, and the loop moves on.
            foreach (var filename in _filesToDeleteOnUpdate)
            {
                var absoluteFilepath = Path.Combine(boiseDir, filename);
                try
                {
                    if (!File.Exists(absoluteFilepath))
                    {
                        Log.WriteLn($"File not found, skipping: {absoluteFilepath}");
                        continue;
                    }

                    var fileAttributes = File.GetAttributes(absoluteFilepath);

                    // File.Delete refuses read-only files, so that flag is cleared first while the
                    // other attributes are kept.
                    if ((fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        // Remove readonly attribute if it should be deleted
                        File.SetAttributes(absoluteFilepath, fileAttributes & ~FileAttributes.ReadOnly);
                    }

                    File.Delete(absoluteFilepath);
                    Log.WriteLn($"Deleted: {absoluteFilepath}");
                }
                catch (Exception exc)
                {
                    Log.WriteLn($@"Failed to delete '{absoluteFilepath}'. Exception: {exc.Message}, {exc.InnerException}");
                }
            }
        }

        /// <summary>
        /// Runs only when both the program and the script file extracted by UnZipFiles exist. The
        /// script path is quoted so that spaces in the temp path survive.
        /// </summary>
        private static void RunUpdateDBScript(string instanceToUpdate)
        {
            Log.WriteLn("** RunUpdateDBScript **");
            string programPath = Path.Combine(instanceToUpdate, "Programs", "UpdateDBScripts.exe");
            string databaseScriptsFile = Path.Combine(TempPath, @"UpdateDatabaseScripts.dat");
            if (File.Exists(programPath) && File.Exists(databaseScriptsFile))
                {
                using (Process p = new Process())
                try
                {
                    p.StartInfo.FileName = programPath;
                    p.StartInfo.Arguments = "/source:\"" + databaseScriptsFile + "\"";

                    Log.WriteLn($"Starting UpdateDBScripts.exe from: {p.StartInfo.FileName}");
                    Log.WriteLn($"Launching with these params: {p.StartInfo.Arguments}");

                    p.Start();
                    // Waits with no timeout. The exit code is only logged, so a non-zero result
                    // does not stop the later steps.
                    p.WaitForExit();

                    int processExitCode = p.ExitCode;

                    Log.WriteLn($"UpdateDBScripts.exe {(processExitCode == 0 ? "was" : "was NOT")} successful.");
                    Log.WriteLn($"Exit Code: {processExitCode}");
                    
                }
                catch (Exception ex)
                {
                    Log.WriteLn($"Exception: {ex.Message}, {ex.InnerException}");
                }
            }
            else
            {
                Log.WriteLn("Could not find UpdateDBScripts.exe");
            }
        }

        private static void RunReportingDatabaseTool(string instanceToUpdate)
        {
            Log.WriteLn("** RunReportingDatabaseTool **");
            string programPath = Path.Combine(instanceToUpdate, "Programs", "ReportingDatabaseTool.exe");
            if (File.Exists(programPath))
            {
                using (Process p = new Process())
                try
                {
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.FileName = programPath;
                    p.StartInfo.Arguments = "-Merge -Quiet -Log -ContinueOnError";
                    Log.WriteLn("Starting Reporting Database Tool Update from: " + p.StartInfo.FileName);
                    Log.WriteLn("Launching with these params: " + p.StartInfo.Arguments);
                    p.Start();
                    // The exit code is not read, so the done message is logged whatever the tool
                    // returned.
                    p.WaitForExit();

                    Log.WriteLn("Reporting Database Tool Update is done.");
                }
                catch (Exception ex)
                {
                    Log.WriteLn("Exception: " + ex.Message + ", " + ex.InnerException);
                }
            }
            else
            {
                Log.WriteLn("Could not find ReportingDatabaseTool.exe");
            }
        }

        private static void RunDataManager(string instanceToUpdate)
        {
            Log.WriteLn("** RunDataManager **");
            string programPath = Path.Combine(instanceToUpdate, "Programs", "DataManager.exe");
            if (File.Exists(programPath))
            {
                // One Process object is started twice with different arguments. The secondary
                // upgrade begins only after the primary one exits, and it runs whatever the
                // primary's exit code was.
                using (Process p = new Process())
                try
                {
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.FileName = programPath;

                    // find and update the primary database
                    p.StartInfo.Arguments = "/action:Upgrade /progress:Yes /dataSource:Primary /skipDefrag:Yes";
                    Log.WriteLn("Running DataManager.exe Update (Primary DB) from: " + p.StartInfo.FileName);
                    Log.WriteLn("Launching with these params: " + p.StartInfo.Arguments);

                    p.Start();
                    p.WaitForExit();

                    // find and update the secondary database
                    p.StartInfo.Arguments = "/action:Upgrade /progress:Yes /dataSource:Secondary /skipDefrag:Yes";
                    Log.WriteLn("Running DataManager.exe Update (Secondary DB) from: " + p.StartInfo.FileName);
                    Log.WriteLn("Launching with these params: " + p.StartInfo.Arguments);

                    // If starting or waiting on the primary run throws, control jumps to the catch
                    // and this secondary run never happens.
                    p.Start();
                    p.WaitForExit();

                    Log.WriteLn("DataManager.exe Update is done.");
                }
                catch (Exception ex)
                {
                    Log.WriteLn($"Exception: {ex.Message}, {ex.InnerException}");
                }
            }
            else
            {
                Log.WriteLn("Could not find DataManager.exe");
            }
        }

        /// <summary>
        /// Called right after extraction, so a DatabaseUpdate.exe that the archive itself placed in
        /// Programs is removed too. A missing file is silently ignored.
        /// </summary>
        private static void RemoveDatabaseUpdate(string instanceToUpdate)
        {
            Log.WriteLn("** RemoveDatabaseUpdate **");
            //remove DatabaseUpdate.exe
            string dbUpdatePath = Path.Combine(instanceToUpdate, "Programs", "DatabaseUpdate.exe");
            if (File.Exists(dbUpdatePath))
            {
                try
                {
                    File.Delete(dbUpdatePath);
                    Log.WriteLn("DatabaseUpdate.exe has been deleted.");
                }
                catch (Exception ex)
                {
                    Log.WriteLn("DatabaseUpdate.exe was unable to be deleted. Error message: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Writes the embedded package to zipPath, overwriting any file there. Creating the file
        /// can throw to the caller. A failed write is logged and rethrown to the caller.
        /// </summary>
        public static void UnpackageUpdateZip(string zipPath)
        {
            Log.WriteLn("** UnpackageUpdateZip **");
            Log.WriteLn("Zip Path: " + zipPath);
            // The whole package is held as one byte array and written in a single call.
            byte[] m_Data = Properties.Resources.Update;
            FileStream outStream = new FileStream(zipPath, FileMode.Create);
            try
            {
                outStream.Write(m_Data, 0, m_Data.Length);
            }
            catch (Exception ex)
            {
                Log.WriteLn("Exception: " + ex.Message + ", " + ex.InnerException);
                throw;
            }
            finally
            {
                // Runs even when the exception is rethrown, so the handle is released, and a
                // partly written file is left at zipPath.
                outStream.Close();
            }
        }

        /// <summary>
        /// The archive is opened outside the try, so a missing or unreadable zip throws to the
        /// caller. Errors during extraction are only logged, and the files extracted so far stay in
        /// place.
        /// </summary>
        private static void UnzipUpdate(string instanceToUpdate)
        {
            Log.WriteLn("** UnzipUpdate **");
            using (var archive = ZipFile.OpenRead(UpdateZipPath))
            {
                try
                {
                    UpdateHelper.UnZipFiles(archive, instanceToUpdate);
                }
                catch (Exception ex)
                {
                    Log.WriteLn($"Exception: {ex.Message}, {ex.InnerException}");
                }
            }
        }

        private static void UnZipFiles(ZipArchive archive, string installPath)
        {
            Log.WriteLn("** UnZipFiles **");
            // Any older script file is removed first. If this package has none, RunUpdateDBScript
            // finds no file and skips instead of replaying old scripts.
            var tempLocationDatabaseUpdate = Path.Combine(TempPath, "UpdateDatabaseScripts.dat");
            if (File.Exists(tempLocationDatabaseUpdate))
            {
                File.Delete(tempLocationDatabaseUpdate);
                Log.WriteLn("UpdateDatabaseScripts.dat has been deleted from the temp folder.");
            }

            foreach (var entry in archive.Entries)
            {
                // Entry names use '/' separators. Path.Combine keeps them as they are, and Windows
                // file APIs accept them.
                string extractPath = Path.Combine(installPath, entry.FullName);
                // Only entries under a top-level TransferCenter folder are skipped, using a
                // case-sensitive prefix check.
                if (entry.FullName.StartsWith("TransferCenter/")) continue;
                // An empty Name marks a directory entry such as "Programs/Sub/". GetDirectoryName
                // drops the trailing slash and yields that folder.
                if (entry.Name == "")
                {
                    //its a directory
                    Directory.CreateDirectory(Path.GetDirectoryName(extractPath));
                }
                else if (entry.Name.Contains("UpdateDatabaseScripts.dat"))
                {
                    // An entry whose name contains the script file name, in any archive folder,
                    // goes to TempPath instead of the install and overwrites what is there.
                    var tempPathDatabaseUpdate = Path.GetDirectoryName(tempLocationDatabaseUpdate);
                    if(!Directory.Exists(tempPathDatabaseUpdate))
                    {
                        Directory.CreateDirectory(tempPathDatabaseUpdate);
                    }
                    entry.ExtractToFile(tempLocationDatabaseUpdate, true);
                }
                else
                {
                    var directory = Path.GetDirectoryName(extractPath);
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                    // Existing files in the install are overwritten.
                    entry.ExtractToFile(extractPath, true);
                }
            }
        }

        /// <summary>
        /// Returns true when any entry's path has a folder segment equal to directory, ignoring
        /// case. For "Programs/Boise/a.dll" the segments checked are Programs and Boise; a
        /// root-level "a.txt" checks none. Opening the zip can throw to the caller, while errors
        /// during the scan are logged and give false.
        /// </summary>
        public static bool CheckingForDirectory(string zipPath, string directory)
        {
            Log.WriteLn("** CheckingForDirectory **");
            using (var archive = ZipFile.OpenRead(zipPath))
            {
                try
                {
                    foreach (var entry in archive.Entries)
                    {
                        var folders = entry.FullName.Split('/');
                        // The last segment is the file name, or empty for a directory entry, so it
                        // is left out of the match.
                        var folderpath = new string[folders.Length - 1];
                        Array.Copy(folders, folderpath, folders.Length - 1);
                        foreach (var folder in folderpath)
                        {
                            if (string.Equals(folder, directory, StringComparison.InvariantCultureIgnoreCase))
                            {
                                return true; //we have found what we came here for and can exit the function here
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLn($"Exception: {ex.Message}, {ex.InnerException}");
                }
            }
            return false;
        }

        #endregion Update Methods

        #region Helper Methods
        /// <summary>
        /// Measures the root drive of path. For example, 1,500,000,000 free bytes give 1500 MB,
        /// which is below UpdateSize of 2000, so the result is false.
        /// </summary>
        public static bool CheckDiskSpace(string path)
        {
            Log.WriteLn("** CheckDiskSpace **");
            string drive = Path.GetPathRoot(path);

            long freeDiskSpace = GetFreeDiskSpace(drive);
            Log.WriteLn($"There are {freeDiskSpace} MBs of free space on the instances drive root {path}");

            if (freeDiskSpace < UpdateSize)
            {
                Log.WriteLn("ERROR not enough free space");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Integer division drops the remainder, so 2,999,999 free bytes report as 2 MB.
        /// </summary>
        public static long GetFreeDiskSpace(string driveName)
        {
            Log.WriteLn("** GetFreeDiskSpace **");
            DriveInfo drive = new DriveInfo(driveName);
            return drive.AvailableFreeSpace / 1000000; //convert bytes to megabytes (1000000 not 1048576)
        }

        /// <summary>
        /// Runs the install's MessengerServiceManager.exe with command as its arguments and waits
        /// for it. Returns true only for exit code 0. A non-zero code gives false, and so does a
        /// failure to start, which is also logged.
        /// </summary>
        public static bool MessengerService(string pathToInstance, string command)
        {
            Log.WriteLn("** MessengerService **");
            using (Process p = new Process())
            try
            {
                //start the service
                p.StartInfo.FileName = Path.Combine(pathToInstance, "Programs\\MessengerServiceManager.exe");
                p.StartInfo.Arguments = command;
                p.Start();
                p.WaitForExit();
                if (p.ExitCode == 0) return true;
            }
            catch (Exception ex)
            {
                Log.WriteLn("Exception: " + ex.Message + ", " + ex.InnerException);
            }

            return false;
        }
        #endregion Helper Methods

        #endregion Private methods

        #region Private Classes
        /// <summary>
        /// Created only inside the child AppDomain by FindExistingInstalls. It is called through a
        /// proxy, so its code, its static reads and its assembly loads all happen in that domain.
        /// </summary>
        [Serializable]
        private class ProductInfoHelper : MarshalByRefObject
        {
            public void Initialize()
            {
                // Hooks resolution for the child domain only. The sender's PrivateBinPath is the
                // install's Programs folder, set when the domain was created.
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler((sender, args) =>
                {
                    string folderPath = ((AppDomain)sender).SetupInformation.PrivateBinPath;
                    // Takes the part of the requested name before the first comma, so "Some.Lib,
                    // Culture=neutral" becomes Some.Lib.dll. Returning null lets the load fail as
                    // it would without the handler.
                    string assemblyPath = Path.Combine(folderPath, $@"{args.Name.Split(',')[0]}.dll");

                    if (File.Exists(assemblyPath))
                    {
                        return Assembly.LoadFile(assemblyPath);
                    }
                    return null;
                });
            }

            public bool IsMatchingDataSet(string productInfoDLL)
            {
                bool matching = false;

                // Loading from bytes leaves the file on disk unlocked. If the fixed type name is
                // absent, the property lookup below throws and the caller treats the install as
                // having no data set.
                Assembly  assembly = Assembly.Load(File.ReadAllBytes(productInfoDLL));
                Type type = assembly.GetType("LormeNix.Infrastructure.ProductInfo.LormeNixProductInformation");

                Log.WriteLn("");
                Log.WriteLn("Looking at the product info: " + productInfoDLL);

                // UpdateDatasetType is read as a static property, hence the null target. Without
                // that property the install never matches.
                PropertyInfo p = type.GetProperty("UpdateDatasetType");
                if (p != null)
                {
                    Log.WriteLn("Found the UpdateDatasetType property");
                    string actual = p.GetValue(null).ToString();
                    Log.WriteLn("Data set type: " + actual);

                    // A configured data set of "None" accepts any install. Instance is read here
                    // in the child domain, where statics are separate, so it is deserialized again
                    // from the same embedded resource.
                    if (UpdateInformation.Instance.DataSet == "None" || actual == UpdateInformation.Instance.DataSet)
                    {
                        Log.WriteLn("The dataset's match.");
                        matching = true;
                    }
                    else
                    {
                        Log.WriteLn("The dataset's do not match.");
                    }
                }

                return matching;
            }
        }
        #endregion Private Classes
    }
}
