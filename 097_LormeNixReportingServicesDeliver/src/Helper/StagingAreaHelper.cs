using System;
using System.Collections.Generic;
using System.IO;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.Services.DeliveryService.Helper
{
    public static class StagingAreaHelper
    {
        /// <summary>
        /// Handlers receive the command by reference and report through its Attempted, Successful,
        /// Response and FilePaths members; callers read the results from their variable after the
        /// event returns.
        /// </summary>
        public delegate void StagingAreaCommandHandler(ref StagingAreaCommandInfo commandInfo);

        private const string _fileNameFormat = "{0}{1}";
        /// <summary>
        /// Reply that marks the test file's directory as absent; DoesAttachmentFolderExist and
        /// TryReadStagingTestFile use the same text inline.
        /// </summary>
        private const string _directoryMissingResponse = "DirectoryMissing";
        private const string _fileMissingResponse = "FileMissing";
        /// <summary>
        /// Maps an include file's source path to its staged copy, so each include file is copied
        /// once until CleanupStagedIncludeFiles runs.
        /// </summary>
        private static Dictionary<string, string> _includeFileCache = new Dictionary<string, string>();
        /// <summary>
        /// Include paths found not to need staging, so later calls return at once without another
        /// folder test.
        /// </summary>
        private static HashSet<string> _localIncludeFiles = new HashSet<string>();
        /// <summary>
        /// Maps a source directory to its own GUID-named subfolder of the job's staging folder, so
        /// attachments with the same file name from different directories do not overwrite each
        /// other.
        /// </summary>
        private static Dictionary<string, string> _attachmentFoldersCache = new Dictionary<string, string>();
        /// <summary>
        /// Most methods dereference this without a null check, so it must be set before they are
        /// called.
        /// </summary>
        private static DeliveryJob _currentJob;

        public static event StagingAreaCommandHandler ExecuteStagingAreaCommand;

        public static DeliveryJob CurrentJob
        {
            get
            {
                return _currentJob;
            }
            set
            {
                _currentJob = value;
            }
        }

        /// <summary>
        /// False when no job is set; every assignment in this class ORs into the job's flag, so
        /// once true it stays true for that job.
        /// </summary>
        private static bool DeferDelivery
        {
            get
            {
                if (_currentJob != null)
                {
                    return _currentJob.DeferDelivery;
                }
                return false;
            }
        }

        /// <summary>
        /// Most entry points treat a missing subscriber as "no staging" and use paths as given.
        /// </summary>
        private static bool IsBackgroundProcessingQueue
        {
            get
            {
                return ExecuteStagingAreaCommand != null;
            }
        }

        private static string JobName
        {
            get
            {
                return _currentJob?.Scheme?.Name;
            }
        }

        private static string ClientMachineName
        {
            get
            {
                return _currentJob?.SubmitEnvironment?.MachineName;
            }
        }

        /// <summary>
        /// Rewrites includeFilePath to a staged copy when the client cannot see the file's folder;
        /// UNC paths and paths already known to be local are returned unchanged.
        /// </summary>
        public static void EnsureIncludeFileIsAvailable(ref string includeFilePath)
        {
            if (!IsBackgroundProcessingQueue || ShellHelper.IsUNCNetworkPath(includeFilePath) || _localIncludeFiles.Contains(includeFilePath))
            {
                return;
            }
            string stagedFilePath = null;
            // A cache hit fills stagedFilePath and skips the copy; on a miss TryGetValue sets it
            // to null, so a folder that needs no staging leads to the path being recorded as local
            // below.
            if (!DeferDelivery && !_includeFileCache.TryGetValue(includeFilePath, out stagedFilePath) && RequiresStaging(Path.GetDirectoryName(includeFilePath)) && !DeferDelivery)
            {
                EnsureStagingAreaFolderCreated();
                stagedFilePath = GenerateStagingFilePath(includeFilePath);
                // A copy the handler did not attempt sets DeferDelivery, which selects the
                // disconnect message below instead of the include-file error.
                if (TryCopyFile(includeFilePath, stagedFilePath))
                {
                    _includeFileCache.Add(includeFilePath, stagedFilePath);
                }
                else if (!DeferDelivery)
                {
                    DeliveryProcessor.AbortProcessing("StagingArea_IncludeFileErrorFormat", includeFilePath, ClientMachineName);
                }
            }
            // Checked again after the copy, since any handler call above may have set the flag.
            if (DeferDelivery)
            {
                DeliveryProcessor.AbortProcessing("StagingArea_ClientDisconnectedErrorFormat", JobName, ClientMachineName);
            }
            // Example: for C:\Inc\logo.png staged as <staging>\<jobId>\<guid>.png the caller's
            // variable now holds the staged path; with no staged copy the original path is
            // remembered as local.
            if (string.IsNullOrEmpty(stagedFilePath))
            {
                _localIncludeFiles.Add(includeFilePath);
            }
            else
            {
                includeFilePath = stagedFilePath;
            }
        }

        /// <summary>
        /// Deletes each staged include copy (failures are reported without stopping), then forgets
        /// both staged and local include paths so the next job tests its folders again.
        /// </summary>
        public static void CleanupStagedIncludeFiles()
        {
            foreach (string stagedFilePath in _includeFileCache.Values)
            {
                CleanupStagingAreaFile(stagedFilePath);
            }
            _localIncludeFiles.Clear();
            _includeFileCache.Clear();
        }

        /// <summary>
        /// Replaces, in place by index, each local attachment path whose folder needs staging with
        /// its copy in that folder's staging subfolder.
        /// </summary>
        internal static void EnsureDynamicAttachmentsAreAvailable(OutputStream stream)
        {
            if (!IsBackgroundProcessingQueue)
            {
                return;
            }
            for (int i = 0; i < stream.AdditionalAttachments.Count; i++)
            {
                string attachmentPath = stream.AdditionalAttachments[i];
                if (!ShellHelper.IsUNCNetworkPath(attachmentPath))
                {
                    string directoryPath = Path.GetDirectoryName(attachmentPath);
                    if (RequiresStaging(directoryPath) && !DeferDelivery)
                    {
                        EnsureStagingAreaFolderCreated();
                        string attachmentFolderPath = GetAttachmentFolderPath(directoryPath);
                        string stagedAttachmentPath = Path.Combine(attachmentFolderPath, Path.GetFileName(attachmentPath));
                        // A file already present in the subfolder is reused, so an attachment
                        // named twice is copied once.
                        if (File.Exists(stagedAttachmentPath) || TryCopyFile(attachmentPath, stagedAttachmentPath))
                        {
                            stream.AdditionalAttachments[i] = stagedAttachmentPath;
                        }
                        else if (!DeferDelivery)
                        {
                            DeliveryProcessor.AbortProcessing("StagingArea_AttachmentFileErrorFormat", attachmentPath, ClientMachineName);
                        }
                    }
                    // Runs for every non-UNC attachment, including those whose folder needs no
                    // staging, so a disconnect found by any earlier handler call aborts here.
                    if (DeferDelivery)
                    {
                        DeliveryProcessor.AbortProcessing("StagingArea_ClientDisconnectedErrorFormat", JobName, ClientMachineName);
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether directoryPath exists as the client sees it; requiresStaging tells the
        /// caller whether that answer came from the client's reply.
        /// </summary>
        public static bool DoesAttachmentFolderExist(string directoryPath, out bool requiresStaging)
        {
            if (IsBackgroundProcessingQueue && !ShellHelper.IsUNCNetworkPath(directoryPath))
            {
                if (!DeferDelivery)
                {
                    requiresStaging = RequiresStaging(directoryPath, out StagingAreaCommandInfo commandInfo);
                    if (requiresStaging && !DeferDelivery)
                    {
                        // Only the DirectoryMissing reply means absent; any other reply counts as
                        // existing.
                        return commandInfo.Response != "DirectoryMissing";
                    }
                }
                if (DeferDelivery)
                {
                    DeliveryProcessor.AbortProcessing("StagingArea_ClientDisconnectedErrorFormat", JobName, ClientMachineName);
                }
            }
            // Reached for UNC paths, without a handler, or when the folder needs no staging; the
            // local file system answers.
            requiresStaging = false;
            return Directory.Exists(directoryPath);
        }

        /// <summary>
        /// Stages every file in directoryPath that matches the fileName search pattern and returns
        /// the staged paths, or an empty array when delivery is deferred or the client lists
        /// nothing. It needs a subscribed handler, because QueryFilePaths raises the event
        /// directly.
        /// </summary>
        public static string[] GetAttachmentFiles(string directoryPath, string fileName)
        {
            if (!DeferDelivery)
            {
                HashSet<string> filePaths = QueryFilePaths(directoryPath, fileName);
                if (!CollectionHelper.IsNullOrEmpty(filePaths))
                {
                    List<string> stagedFiles = new List<string>();
                    EnsureStagingAreaFolderCreated();
                    string attachmentFolderPath = GetAttachmentFolderPath(directoryPath);
                    foreach (string filePath in filePaths)
                    {
                        string stagedFilePath = Path.Combine(attachmentFolderPath, Path.GetFileName(filePath));
                        // Staged copies are kept per source folder by file name, so an existing
                        // copy is reused rather than copied again.
                        if (File.Exists(stagedFilePath) || TryCopyFile(filePath, stagedFilePath))
                        {
                            stagedFiles.Add(stagedFilePath);
                            continue;
                        }
                        // A failed copy while deferred means the client is gone: the loop stops
                        // and the disconnect abort below runs instead of a per-file error.
                        if (DeferDelivery)
                        {
                            break;
                        }
                        DeliveryProcessor.AbortProcessing("StagingArea_AttachmentFileErrorFormat", filePath, ClientMachineName);
                    }
                    if (!DeferDelivery)
                    {
                        return stagedFiles.ToArray();
                    }
                }
                if (DeferDelivery)
                {
                    DeliveryProcessor.AbortProcessing("StagingArea_ClientDisconnectedErrorFormat", JobName, ClientMachineName);
                }
            }
            // Example: a pattern matching nothing on the client gives a null or empty set and ends
            // here with an empty array.
            return new string[0];
        }

        /// <summary>
        /// Removes each staged attachment subfolder recursively; a failed delete is reported and
        /// the remaining folders are still tried before the cache is emptied.
        /// </summary>
        public static void CleanupStagedAttachmentFolders()
        {
            foreach (string folderPath in _attachmentFoldersCache.Values)
            {
                try
                {
                    Directory.Delete(folderPath, true);
                }
                catch (Exception exception)
                {
                    ExceptionHelper.Instance.ProcessException(exception);
                }
            }
            _attachmentFoldersCache.Clear();
        }

        /// <summary>
        /// Decides whether the stream group's output goes through the staging area: deferred jobs
        /// always stage, UNC targets never do, and otherwise the target folder is tested when a
        /// handler is subscribed.
        /// </summary>
        public static void MarkForStaging(OutputStreamGroup streamGroup)
        {
            if (DeferDelivery)
            {
                streamGroup.UseStagingArea = true;
                // The early returns here and below skip the job's UsesStaging update.
                return;
            }
            if (ShellHelper.IsUNCNetworkPath(streamGroup.KeyDeliveryDefinition.FilePath))
            {
                streamGroup.UseStagingArea = false;
                return;
            }
            if (IsBackgroundProcessingQueue)
            {
                streamGroup.UseStagingArea = RequiresStaging(streamGroup.KeyDeliveryDefinition.FilePath);
            }
            else
            {
                streamGroup.UseStagingArea = false;
            }
            // UsesStaging only ever turns on: one staged group marks the whole job.
            _currentJob.UsesStaging = (_currentJob.UsesStaging || streamGroup.UseStagingArea);
        }

        public static HashSet<string> QueryFilePaths(string directoryPath)
        {
            return QueryFilePaths(directoryPath, null);
        }

        /// <summary>
        /// Asks the handler to list files in directoryPath; the one-argument overload passes a null
        /// pattern. Returns null when the listing did not succeed.
        /// </summary>
        public static HashSet<string> QueryFilePaths(string directoryPath, string searchPattern)
        {
            StagingAreaCommandInfo commandInfo = StagingAreaCommandInfo.GetQueryFilePathsCommand(directoryPath, searchPattern, _currentJob.SubmitEnvironment);
            ExecuteStagingAreaCommand(ref commandInfo);
            // Attempted and Successful are read separately: a query that was attempted but failed
            // returns null without deferring the job.
            _currentJob.DeferDelivery = (_currentJob.DeferDelivery || !commandInfo.Attempted);
            if (commandInfo.Successful)
            {
                return commandInfo.FilePaths;
            }
            return null;
        }

        /// <summary>
        /// Redirects the group's output to a fresh file in the job's staging folder and queues it
        /// on the job as a pending staged file, keeping the real target in OriginalOutputFilePath.
        /// Example: C:\Out\sales.pdf becomes
        /// &lt;StagingAreaPath&gt;\&lt;JobId&gt;\&lt;guid&gt;.pdf.
        /// </summary>
        public static void BeginStagedFileDelivery(OutputStreamGroup streamGroup, out bool fileExistsAtClient)
        {
            fileExistsAtClient = false;
            EnsureStagingAreaFolderCreated();
            streamGroup.OriginalOutputFilePath = streamGroup.OutputFilePath;
            streamGroup.OutputFilePath = GenerateStagingFilePath(streamGroup.OutputFilePath);
            StagedFileDetails stagedFileDetails = new StagedFileDetails(streamGroup.OutputFilePath, streamGroup.OriginalOutputFilePath, streamGroup.IsPrintedPdfStream, streamGroup.KeyDeliveryDefinition);
            _currentJob.AddPendingStagedFile(stagedFileDetails);
            // The client is asked whether the target exists only when the existing-file action is
            // not overwrite; otherwise fileExistsAtClient stays false.
            if (!DeferDelivery && stagedFileDetails.FileExistsAction != FileExistsAction.OverwriteTheExistingFile)
            {
                fileExistsAtClient = DoesOutputFileExist(stagedFileDetails);
            }
        }

        /// <summary>
        /// Returns the last entry of the job's pending staged files, or null when the list is
        /// empty.
        /// </summary>
        public static StagedFileDetails GetCurrentStagedFile()
        {
            IReadOnlyList<StagedFileDetails> pendingStagedFiles = _currentJob.PendingStagedFiles;
            if (pendingStagedFiles.Count > 0)
            {
                return pendingStagedFiles[pendingStagedFiles.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// When the delivery target changes, rewrites references to the old target's HTML image
        /// directory inside the staged file so they point at the new target's image directory.
        /// Skipped when deferred, when the path is unchanged, or when the staged file has no image
        /// directory.
        /// </summary>
        public static void UpdateHTMLImageReferences(StagedFileDetails stagedFile, string newOutputPath)
        {
            if (!DeferDelivery && stagedFile.OutputFilePath != newOutputPath && Directory.Exists(PathHelper.GetHtmlImageDirectory(stagedFile.StagedFilePath)))
            {
                try
                {
                    string content = File.ReadAllText(stagedFile.StagedFilePath);
                    if (content != null)
                    {
                        string oldImageDirectory = PathHelper.GetHtmlImageDirectory(stagedFile.OutputFilePath, relative: false);
                        string newImageDirectory = PathHelper.GetHtmlImageDirectory(newOutputPath, relative: false);
                        // Plain text replacement: every occurrence of the old directory string in
                        // the file is replaced.
                        content = content.Replace(oldImageDirectory, newImageDirectory);
                        File.WriteAllText(stagedFile.StagedFilePath, content);
                    }
                }
                catch (Exception ex)
                {
                    DeliveryProcessor.AbortProcessing("StagingArea_HTMLImageErrorFormat", ex, ex.Message);
                }
            }
        }

        public static bool DoesOutputFileExist(StagedFileDetails stagedFile)
        {
            return DoesFileExist(stagedFile.OutputFilePath);
        }

        /// <summary>
        /// Lists the file's directory through the handler and tests for the exact path string;
        /// returns false without a handler, on a failed listing, or for an empty folder.
        /// </summary>
        public static bool DoesFileExist(string filePath)
        {
            if (IsBackgroundProcessingQueue)
            {
                HashSet<string> filePaths = QueryFilePaths(Path.GetDirectoryName(filePath));
                if (!CollectionHelper.IsNullOrEmpty(filePaths))
                {
                    return filePaths.Contains(filePath);
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the file currently at the delivery target to a new staging path through the
        /// handler and returns that path; when deferred nothing is copied and the path is null.
        /// </summary>
        public static bool TryTransferExistingFile(StagedFileDetails stagedFile, out string existingFileCopyPath)
        {
            if (!DeferDelivery)
            {
                existingFileCopyPath = GenerateStagingFilePath(stagedFile.OutputFilePath);
                return TryCopyFile(stagedFile.OutputFilePath, existingFileCopyPath);
            }
            existingFileCopyPath = null;
            return false;
        }

        /// <summary>
        /// On success, also deletes originalFilePath when it differs from the staged file, which
        /// the private overload has already deleted. A failed delivery aborts unless the job has
        /// been deferred.
        /// </summary>
        public static bool TryDeliverStagedFile(StagedFileDetails stagedFile, string originalFilePath)
        {
            bool delivered = TryDeliverStagedFile(stagedFile);
            if (delivered && originalFilePath != stagedFile.StagedFilePath)
            {
                CleanupStagingAreaFile(originalFilePath);
            }
            else if (!delivered && !DeferDelivery)
            {
                DeliveryProcessor.AbortProcessing("StagingArea_FileDeliveryErrorFormat", stagedFile.StagedFilePath, stagedFile.OutputFilePath, ClientMachineName);
            }
            return delivered;
        }

        /// <summary>
        /// Discards the current staged file and points the details back at originalFilePath, so
        /// later delivery uses that file.
        /// </summary>
        public static void ResetAppendedFile(StagedFileDetails stagedFile, string originalFilePath)
        {
            CleanupStagingAreaFile(stagedFile.StagedFilePath);
            stagedFile.StagedFilePath = originalFilePath;
        }

        /// <summary>
        /// Deletes the job's whole staging folder. The path is cleared only after a successful
        /// delete, so a failure leaves it set and is reported rather than thrown; clearing it makes
        /// EnsureStagingAreaFolderCreated build a new folder on next use.
        /// </summary>
        public static void CleanupStagedFiles(DeliveryJob job)
        {
            try
            {
                if (Directory.Exists(job.StagingFolderPath))
                {
                    Directory.Delete(job.StagingFolderPath, true);
                }
                job.StagingFolderPath = string.Empty;
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
            }
        }

        /// <summary>
        /// Command-side step of the folder test: puts the text of the file named in SourcePath into
        /// Response, or DirectoryMissing, FileMissing or the exception message.
        /// </summary>
        public static void TryReadStagingTestFile(StagingAreaCommandInfo commandInfo)
        {
            if (!Directory.Exists(Path.GetDirectoryName(commandInfo.SourcePath)))
            {
                commandInfo.Response = "DirectoryMissing";
                return;
            }
            if (!File.Exists(commandInfo.SourcePath))
            {
                commandInfo.Response = "FileMissing";
                return;
            }
            try
            {
                commandInfo.Response = File.ReadAllText(commandInfo.SourcePath);
            }
            catch (Exception ex)
            {
                commandInfo.Response = ex.Message;
            }
        }

        /// <summary>
        /// Command-side listing of the top level of SourcePath, with DestinationPath used as the
        /// search pattern and a blank one listing every file. A missing directory leaves Successful
        /// untouched and returns an empty set.
        /// </summary>
        public static void QueryFilePaths(StagingAreaCommandInfo commandInfo)
        {
            HashSet<string> filePaths = new HashSet<string>();
            if (Directory.Exists(commandInfo.SourcePath))
            {
                try
                {
                    IEnumerable<string> files = string.IsNullOrWhiteSpace(commandInfo.DestinationPath) ? Directory.EnumerateFiles(commandInfo.SourcePath) : Directory.EnumerateFiles(commandInfo.SourcePath, commandInfo.DestinationPath);
                    foreach (string file in files)
                    {
                        filePaths.Add(file);
                    }
                    commandInfo.Successful = true;
                }
                catch (Exception)
                {
                    commandInfo.Successful = false;
                }
            }
            commandInfo.FilePaths = filePaths;
        }

        /// <summary>
        /// Command-side copy: creates the destination folder when needed and overwrites an existing
        /// file; a missing source or any exception yields Successful false, with the exception
        /// reported first.
        /// </summary>
        public static void CopyFile(StagingAreaCommandInfo commandInfo)
        {
            if (File.Exists(commandInfo.SourcePath))
            {
                try
                {
                    string directoryName = Path.GetDirectoryName(commandInfo.DestinationPath);
                    if (!Directory.Exists(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }
                    File.Copy(commandInfo.SourcePath, commandInfo.DestinationPath, overwrite: true);
                    commandInfo.Successful = true;
                    return;
                }
                catch (Exception exception)
                {
                    ExceptionHelper.Instance.ProcessException(exception);
                }
            }
            commandInfo.Successful = false;
        }

        /// <summary>
        /// Command-side folder copy: an existing destination is deleted first so the result holds
        /// only the source's contents.
        /// </summary>
        public static void CopyFolder(StagingAreaCommandInfo commandInfo)
        {
            if (Directory.Exists(commandInfo.SourcePath))
            {
                try
                {
                    if (Directory.Exists(commandInfo.DestinationPath))
                    {
                        Directory.Delete(commandInfo.DestinationPath, true);
                    }
                    commandInfo.Successful = PathHelper.TryCopyDirectory(commandInfo.SourcePath, commandInfo.DestinationPath);
                    return;
                }
                catch (Exception exception)
                {
                    ExceptionHelper.Instance.ProcessException(exception);
                }
            }
            commandInfo.Successful = false;
        }

        private static bool RequiresStaging(string directoryPath)
        {
            StagingAreaCommandInfo commandInfo;
            return RequiresStaging(directoryPath, out commandInfo);
        }

        /// <summary>
        /// Decides whether directoryPath must be reached through the staging area by writing a file
        /// with a random name and content there and sending it to the handler. Staging is needed
        /// when the folder cannot be created, when the command was not attempted or not successful,
        /// or when an exception comes before the reply, since result starts as true.
        /// </summary>
        private static bool RequiresStaging(string directoryPath, out StagingAreaCommandInfo commandInfo)
        {
            commandInfo = null;
            using (DirectoryPathHelper directoryPathHelper = new DirectoryPathHelper(directoryPath))
            {
                if (directoryPathHelper.TryCreateDirectory())
                {
                    bool? result = true;
                    try
                    {
                        string testFilePath = Path.Combine(directoryPath, $"{Guid.NewGuid()}.txt");
                        string testContent = Guid.NewGuid().ToString();
                        File.WriteAllText(testFilePath, testContent);
                        commandInfo = StagingAreaCommandInfo.GetCompareFolderCommand(testFilePath, testContent, _currentJob.SubmitEnvironment);
                        ExecuteStagingAreaCommand(ref commandInfo);
                        // An attempted, successful command gives false and the local path is used
                        // directly; a command that was not attempted gives true and also defers
                        // the job.
                        result = (!commandInfo.Attempted || !commandInfo.Successful);
                        _currentJob.DeferDelivery = (_currentJob.DeferDelivery || !commandInfo.Attempted);
                        File.Delete(testFilePath);
                        return result.Value;
                    }
                    catch (Exception)
                    {
                        if (result.HasValue)
                        {
                            return result.Value;
                        }
                        return true;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Aborts when no staging area path is configured, then creates the per-job folder once and
        /// stores it on the job. Example: StagingAreaPath D:\Staging and JobId 42 give
        /// D:\Staging\42; a failed create throws InvalidOperationException naming the configured
        /// path.
        /// </summary>
        private static void EnsureStagingAreaFolderCreated()
        {
            if (string.IsNullOrWhiteSpace(SystemSettings.Instance.StagingAreaPath))
            {
                DeliveryProcessor.AbortProcessing("StagingArea_NoPathSpecifiedError");
            }
            if (string.IsNullOrWhiteSpace(_currentJob.StagingFolderPath))
            {
                string stagingFolderPath = Path.Combine(SystemSettings.Instance.StagingAreaPath, _currentJob.JobId.ToString());
                if (!PathHelper.TryCreateDirectory(stagingFolderPath))
                {
                    throw new InvalidOperationException(string.Format(ReportingResourceHelper.GetResourceString("StagingArea_StagingPathErrorFormat"), SystemSettings.Instance.StagingAreaPath));
                }
                _currentJob.StagingFolderPath = stagingFolderPath;
            }
        }

        /// <summary>
        /// Returns the staging subfolder for a source directory, assigning a new GUID name the
        /// first time; the folder is not created here.
        /// </summary>
        private static string GetAttachmentFolderPath(string directoryPath)
        {
            if (!_attachmentFoldersCache.TryGetValue(directoryPath, out string folderPath))
            {
                folderPath = Path.Combine(_currentJob.StagingFolderPath, Guid.NewGuid().ToString());
                _attachmentFoldersCache.Add(directoryPath, folderPath);
            }
            return folderPath;
        }

        /// <summary>
        /// Builds a unique name in the job's staging folder, keeping only the extension:
        /// report.html becomes &lt;guid&gt;.html.
        /// </summary>
        private static string GenerateStagingFilePath(string outputFilePath)
        {
            string fileName = string.Format("{0}{1}", Guid.NewGuid(), Path.GetExtension(outputFilePath));
            return Path.Combine(_currentJob.StagingFolderPath, fileName);
        }

        /// <summary>
        /// Copies the staged file to its target and, for HTML, the image folder beside it to the
        /// target's image folder. Only when both succeed is the file removed from the pending list
        /// and its staged copies deleted; a failed image copy returns false with the main file
        /// already copied.
        /// </summary>
        private static bool TryDeliverStagedFile(StagedFileDetails stagedFile)
        {
            bool delivered = false;
            string imageFolderPath = null;
            delivered = TryCopyFile(stagedFile.StagedFilePath, stagedFile.OutputFilePath);
            if (delivered && stagedFile.FileType == FileType.Html)
            {
                imageFolderPath = PathHelper.GetHtmlImageDirectory(stagedFile.StagedFilePath);
                if (Directory.Exists(imageFolderPath))
                {
                    delivered = TryCopyFolder(imageFolderPath, PathHelper.GetHtmlImageDirectory(stagedFile.OutputFilePath));
                }
            }
            if (delivered)
            {
                _currentJob.RemovePendingStagedFile(stagedFile);
                CleanupStagingAreaFile(stagedFile.StagedFilePath, imageFolderPath);
            }
            return delivered;
        }

        /// <summary>
        /// Each copy is a handler command carrying the job's submit environment; a command that was
        /// not attempted marks the job deferred before Successful is returned.
        /// </summary>
        private static bool TryCopyFile(string sourcePath, string destinationPath)
        {
            StagingAreaCommandInfo commandInfo = StagingAreaCommandInfo.GetCopyFileCommand(sourcePath, destinationPath, _currentJob.SubmitEnvironment);
            ExecuteStagingAreaCommand(ref commandInfo);
            _currentJob.DeferDelivery = (_currentJob.DeferDelivery || !commandInfo.Attempted);
            return commandInfo.Successful;
        }

        private static bool TryCopyFolder(string sourcePath, string destinationPath)
        {
            StagingAreaCommandInfo commandInfo = StagingAreaCommandInfo.GetCopyFolderCommand(sourcePath, destinationPath, _currentJob.SubmitEnvironment);
            ExecuteStagingAreaCommand(ref commandInfo);
            _currentJob.DeferDelivery = (_currentJob.DeferDelivery || !commandInfo.Attempted);
            return commandInfo.Successful;
        }

        private static void CleanupStagingAreaFile(string filePath)
        {
            CleanupStagingAreaFile(filePath, null);
        }

        /// <summary>
        /// Deletes the staged file, then the image folder when one is given; any failure is
        /// reported, and a failed file delete skips the folder.
        /// </summary>
        private static void CleanupStagingAreaFile(string filePath, string imageFolderPath)
        {
            try
            {
                File.Delete(filePath);
                if (!string.IsNullOrWhiteSpace(imageFolderPath))
                {
                    Directory.Delete(imageFolderPath, true);
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
            }
        }
    }
}
