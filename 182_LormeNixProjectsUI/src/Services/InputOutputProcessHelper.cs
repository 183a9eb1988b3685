using LormeNix.Common.UI.Services;
using LormeNix.ProjectManagement.BusinessManagers;
using System;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using LormeNix.ProjectManagement.Resources;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Management.Settings;
using LormeNix.Management.Diagnostics;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.Utilities.Files;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Services
{
    public class InputOutputProcessHelper : DialogService
    {
        private readonly RemoteUserService _remoteUserService;
        private readonly FilepathService _filepathService;
        private readonly ICommonDialogService _commonDialogService;
        public InputOutputProcessHelper(RemoteUserService remoteUserService, FilepathService filepathService, ICommonDialogService commonDialogService)
        {
            _remoteUserService = remoteUserService;
            _filepathService = filepathService;
            _commonDialogService = commonDialogService;
        }

        public ImportExportFileDetails GetImportFileDetails(ManagementUserSettings managementUserSettings)
        {
            string importWorkingDirectoryPath = string.Empty;
            ImportExportDetails importExportDetails = null;
            BrokenRule brokenRule = null;
            string messageBoxText;
            string importExportDetailsFilePathName = string.Empty;
            string importExportFilePathname;
            string fileFilter = string.Format(Resource.FileFilter_ImportExportFiles, Resource.ImportExport_ExportFileZipExtension, Resource.ImportExport_ExportFileXmlExtension);
            string lastExportStructureExportFilePath = managementUserSettings.LastExportStructureExportFilePath;
            bool importValid = false;
            // Loop keeps reopening the file dialog until a package is read successfully; only
            // cancelling the dialog leaves without a result.
            do
            {
                CleanUpAfterImportExport(importWorkingDirectoryPath);
                importWorkingDirectoryPath = string.Empty;
                if (_commonDialogService.ShowOpenFileDialog(fileFilter, out importExportFilePathname, lastExportStructureExportFilePath, null, Resource.ImportExport_ImportFileOpenDialogTitle) != true)
                {
                    importWorkingDirectoryPath = string.Empty;
                    // Cancel returns null, so callers must treat null as "no import" rather than
                    // an error.
                    return null;   //User Cancelled
                }

                // The extension comparison ignores letter case; any other extension falls
                // through to the unrecognised-type message.
                if (string.Equals(Path.GetExtension(importExportFilePathname), Resource.ImportExport_ExportFileZipExtension, StringComparison.OrdinalIgnoreCase))
                {
                    // A zip is unpacked into a new temporary folder; the details file is then
                    // expected at a fixed name inside it.
                    importWorkingDirectoryPath = _filepathService.MakeTemporaryDirectoryPath();
                    if (!UnzipZipFile(importExportFilePathname, importWorkingDirectoryPath, out brokenRule))
                    {
                        // On a failed unzip, importValid stays false and the loop offers the
                        // dialog again.
                        ShowErrorMessage(GetFormattedErrorMessage(false, true, string.Empty, brokenRule));
                    }
                    else
                    {
                        importExportDetailsFilePathName = Path.Combine(importWorkingDirectoryPath, Resource.ImportExport_ExportDetailsFilename);
                        importValid = true;
                    }
                }
                else if (string.Equals(Path.GetExtension(importExportFilePathname), Resource.ImportExport_ExportFileXmlExtension, StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        //Create a temporary directory to be used for copying the details file and the attachment sub-folder
                        if (!_filepathService.CreateTemporaryDirectory(ref importWorkingDirectoryPath, ref brokenRule))
                        {
                            ShowErrorMessage(GetFormattedErrorMessage(false, true, string.Empty, brokenRule));
                        }
                        else
                        {
                            // For a bare XML package the file itself becomes the details file,
                            // copied under its own name into the working folder.
                            importExportDetailsFilePathName = Path.Combine(importWorkingDirectoryPath, Path.GetFileName(importExportFilePathname));
                            File.Copy(importExportFilePathname, importExportDetailsFilePathName, true);
                            // Attachments are looked for in a fixed sub-folder beside the chosen
                            // XML file, mirroring the layout inside a zip.
                            string sourcePath = Path.Combine(Path.GetDirectoryName(importExportFilePathname), Resource.ImportExport_AttachmentsRootFolder);
                            string destinationPath = Path.Combine(importWorkingDirectoryPath, Resource.ImportExport_AttachmentsRootFolder);
                            // A missing attachments folder does not stop the import, but a failing
                            // copy is reported and the dialog is offered again.
                            if (!CopyFilesInDirectory(sourcePath, destinationPath, true, null, out brokenRule))
                            {
                                ShowErrorMessage(GetFormattedErrorMessage(false, true, string.Empty, brokenRule));
                            }
                            else
                            {
                                importValid = true;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ShowErrorMessage(e.Message);
                    }
                }
                else
                {
                    messageBoxText = string.Format(Resource.ImportExport_UnrecognizedImportFileType,
                                                   importExportFilePathname);
                    ShowErrorMessage(messageBoxText);
                }

                // Both package kinds converge here: importExportDetailsFilePathName points at the
                // details XML inside the working folder.
                if (importValid)
                {
                    //Read the ImportExportDetails instance from the details xml file
                    XmlSerializer serializer = new XmlSerializer(typeof(ImportExportDetails));
                    try
                    {
                        using (var fileStream = new FileStream(importExportDetailsFilePathName, FileMode.Open))
                        {
                            importExportDetails = (ImportExportDetails)serializer.Deserialize(fileStream);
                        }
                    }
                    catch (FileNotFoundException)
                    {
                        messageBoxText = string.Format(Resource.ImportExport_ExportDetailsFileNotFound,
                                                       importExportDetailsFilePathName);
                        ShowErrorMessage(messageBoxText);
                        importValid = false;
                    }
                    catch (InvalidOperationException)
                    {
                        messageBoxText = string.Format(
                            Resource.ImportExport_ExportDetailsFileBadFormat,
                            importExportDetailsFilePathName);
                        ShowErrorMessage(messageBoxText);
                        importValid = false;
                    }
                    catch (Exception e)
                    {
                        messageBoxText = string.Format(Resource.ImportExport_ExportDetailsFileError,
                                                       importExportDetailsFilePathName,
                                                       e.Message);
                        ShowErrorMessage(messageBoxText);
                        importValid = false;
                    }
                }

                // The next dialog opens in the folder of the last chosen file, even if that file
                // was rejected.
                lastExportStructureExportFilePath = Path.GetDirectoryName(importExportFilePathname);
            }
            while (!importValid);

            //Return the details of the packaged Export filename and the ImportExportDetails
            return new ImportExportFileDetails()
            {
                ImportExportFilePathName = importExportFilePathname,
                ImportWorkingDirectoryPath = importWorkingDirectoryPath,
                DataToImportDetails = importExportDetails
            };
        }

        /// <summary>
        /// Returns the entity lock that the given shell holds for the Order or Quote (Transaction) to be imported or exported.
        /// If no such lock is found, a new lock is obtained for the Id of the Transaction.
        /// </summary>
        public EntityLock GetEntityLock(Guid transactionId, Guid shellId)
        {
            // A lock this shell already holds on the transaction is reused, so a shell does not
            // request a second lock on a transaction it already has.
            EntityLock entityLock = LockHelper.FindEntityLock(transactionId, shellId.ToString());
            if (entityLock == null)
            {
                entityLock = LockHelper.GetEntityLock(new List<Guid> { transactionId });
            }

            return entityLock;
        }

        /// <summary>
        /// The lock on the Order or Quote (Transaction) where no shell asks for it (archiving and
        /// restoring): a lock obtained for the Id of the Transaction.
        /// </summary>
        public EntityLock GetEntityLock(Guid transactionId)
        {
            return LockHelper.GetEntityLock(new List<Guid> { transactionId });
        }

        /// <summary>
        /// Given the full path name to a zipped file, extract all of the files to a specified output folder
        /// </summary>
        /// <param name="zipFilename">Path name to the zip file</param>
        /// <param name="outputFolder">Path name to the folder where the files are to be deposited</param>
        /// <param name="brokenRule">If failure, the error message is in this object</param>
        /// <returns>True if the extraction was successful, false if not</returns>
        public bool UnzipZipFile(string zipFilename, string outputFolder, out BrokenRule brokenRule)
        {
            brokenRule = null;

            try
            {
                // ExtractToDirectory throws if any extracted file already exists in outputFolder,
                // so the folder should be fresh; every exception becomes a BrokenRule instead of
                // propagating.
                ZipFile.ExtractToDirectory(zipFilename, outputFolder);
                return true;
            }
            catch (Exception e)
            {
                string errorMessage = string.Format(Resource.ImportExport_UnzipError, zipFilename, e.Message);
                brokenRule = new BrokenRule(errorMessage);
                return false;
            }
        }

        /// <summary>
        /// Create the directory defined by destinationPath and copy all files in the directory specified by sourcePath to the new directory, also could
        /// copy subdirectories if said to do so.
        /// </summary>
        /// <param name="sourcePath">Directory that contains the files to be copied</param>
        /// <param name="destinationPath">Directory where the files are to be copied</param>
        /// <param name="includeDirectories">Specifies whether subdirectories are to be copied</param>
        /// <param name="fileExtensionsToCopy">Specifies a limited set of file types to be copied.  If this parameter is null, all files are copied</param>
        /// <param name="brokenRule">Error message if the operation failed</param>
        /// <returns>True if the copy process succeeded, false if it did not</returns>
        public bool CopyFilesInDirectory(string sourcePath, string destinationPath, bool includeDirectories, IEnumerable<string> fileExtensionsToCopy, out BrokenRule brokenRule)
        {
            // The destination is created first, even when the source turns out not to exist.
            if (_filepathService.TryCreateDirectory(destinationPath, out brokenRule))
            {
                try
                {
                    brokenRule = null;  //No news is good news
                    // A blank or absent source is not an error: the call succeeds with an empty
                    // destination folder.
                    if (!string.IsNullOrWhiteSpace(sourcePath) && FileSystemLogger.Directory.Exists(sourcePath, "CopyFilesInDirectory"))
                    {
                        if (!FileHelper.CopyFilesInDirectory(sourcePath, destinationPath, includeDirectories, fileExtensionsToCopy, null))
                        {
                            brokenRule = new FilePathBrokenRule(sourcePath);
                            return false;
                        }
                    }
                }
                catch (Exception e)
                {
                    brokenRule = new FilePathBrokenRule(destinationPath, e);
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates the export zip file in the temporary folder and copies it to the destination folder.
        /// </summary>
        /// <param name="tempDirectoryPath">Temporary folder for export file assembly</param>
        /// <param name="sourcePath">The directory that contains the files to be zipped</param>
        /// <param name="zipFileName">Name of the exported zip file</param>
        /// <param name="destinationPath">Where the zipped file is to be placed</param>
        /// <param name="brokenRule">Error message if the operation failed</param>
        public bool CreateAndCopyZipFile(string tempDirectoryPath, string sourcePath, string zipFileName, string destinationPath, out BrokenRule brokenRule)
        {
            brokenRule = null;
            // The zip is built inside the temporary folder and then copied out with a zip-only
            // filter, so only zip files from that folder reach the destination.
            string serverZipFile = Path.Combine(tempDirectoryPath, zipFileName);
            if (_remoteUserService.CreateExportZipFile(sourcePath, serverZipFile, out brokenRule))
            {
                // Subdirectories are not copied here, so only zip files at the top of the
                // temporary folder are moved.
                if (!CopyFilesInDirectory(tempDirectoryPath, destinationPath, false, new List<string> { Resource.ImportExport_ExportFileZipExtension }, out brokenRule))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copy the attachments directory for the given order transaction to or from the package
        /// </summary>
        /// <param name="orderTransaction">The order transaction that identifies the files to be exported</param>
        /// <param name="attachmentsRootPath">Path to the root folder of all packaged attachments</param>
        /// <param name="brokenRule">Status data about the processing results</param>
        /// <returns>True if success, false if failure</returns>
        public bool CopyTransactionAttachments(bool isExportingOrArchiving, OrderTransaction orderTransaction, string attachmentsRootPath, out BrokenRule brokenRule)
        {
            brokenRule = null;

            // Transactions with no attachment path are skipped and count as success.
            if (!string.IsNullOrWhiteSpace(orderTransaction.AttachmentPath.FullPath))
            {
                string sourcePath, destinationPath;
                string transactionAttachmentsPath = Path.Combine(attachmentsRootPath, Resource.ImportExport_AttachmentsOTFolder);
                
                // The direction flag swaps source and destination, so one routine serves both
                // export and import; on import the package folder is read into the transaction's
                // own attachment path.
                sourcePath = isExportingOrArchiving ? orderTransaction.AttachmentPath.FullPath : transactionAttachmentsPath;
                destinationPath = isExportingOrArchiving ? transactionAttachmentsPath : orderTransaction.AttachmentPath.FullPath;

                if (!CopyFilesInDirectory(sourcePath, destinationPath, true, null, out brokenRule))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Copy a single structure's files and attachments to or from the package
        /// </summary>
        public bool CopyAStructuresFilesAndAttachments(bool isExportingOrArchiving, bool copyChildStructureModelFiles, bool includeModelPathSubdirectories, Structure structure, string structureFilesRootPath, string attachmentsRootPath, out BrokenRule brokenRule)
        {
            string sourcePath, destinationPath;
            brokenRule = null;

            //Copy the model files if the structure is not linked or child structure model files are to be copied
            if ((!structure.IsLinked) || copyChildStructureModelFiles)
            {
                // DatabaseId.Value throws if the structure has no database id, so only persisted
                // structures can be copied.
                DirectoryPath projectDP = ModelRetrievalAPI.GetModelPathByOwnerId(structure.DatabaseId.Value);
                // The structure reference names the package folder, with characters invalid in
                // file names replaced by '-'; two references that differ only in such characters
                // would share a folder.
                string projectOutDirectory = Path.Combine(structureFilesRootPath, FileHelper.ReplaceInvalidFileNameChars(structure.Reference, '-'));

                sourcePath = isExportingOrArchiving ? projectDP.FullPath : projectOutDirectory;
                destinationPath = isExportingOrArchiving ? projectOutDirectory : projectDP.FullPath;

                if (!CopyFilesInDirectory(sourcePath, destinationPath, includeModelPathSubdirectories, null, out brokenRule))
                {
                    return false;
                }
            }

            //Copy the structure's attachment directory and files
            if (!string.IsNullOrWhiteSpace(structure.AttachmentPath.FullPath))
            {
                // Attachments use the same reference-derived folder name, but under the
                // attachments root, so they do not clash with the model files.
                string structureAttachmentsPath = Path.Combine(attachmentsRootPath, FileHelper.ReplaceInvalidFileNameChars(structure.Reference, '-'));

                sourcePath = isExportingOrArchiving ? structure.AttachmentPath.FullPath : structureAttachmentsPath;
                destinationPath = isExportingOrArchiving ? structureAttachmentsPath : structure.AttachmentPath.FullPath;

                if (!CopyFilesInDirectory(sourcePath, destinationPath, true, null, out brokenRule))
                {
                    return false;
                }
            }

            return true;
        }

        public string GetFormattedErrorMessage(bool isArchiveOrRestoreProcess, bool isImportOrRestoreProcess, string processFailedMessage, BrokenRule brokenRule)
        {
            string errorMessage = string.Empty;

            //The operation failed.  Determine the reason for posting to the status bar
            if (brokenRule != null)
            {   //Try to use some of the message returned by the processing that failed
                // The inner exception text is preferred, falling back to the rule's own message.
                string innerExceptionMessage = brokenRule.InnerExceptionMessage;
                if (string.IsNullOrWhiteSpace(innerExceptionMessage))
                {
                    innerExceptionMessage = brokenRule.ErrorMessage;
                }

                if (string.IsNullOrWhiteSpace(processFailedMessage))
                {
                    errorMessage = innerExceptionMessage;
                }
                else
                {
                    // Example: a process message "Export failed" with inner text "Access denied"
                    // becomes the resource suffix format applied to "Access denied" appended to
                    // "Export failed".
                    errorMessage = processFailedMessage += string.Format(Resource.InputOutput_ProcessFailedErrorSuffix, innerExceptionMessage);
                }
            }
            else
            {
                // With no broken rule and no message, a generic unknown-error text is chosen by
                // process kind, so the result is never blank.
                errorMessage = processFailedMessage;
                if (string.IsNullOrWhiteSpace(errorMessage))
                {
                    if (isArchiveOrRestoreProcess)
                    {
                        errorMessage = isImportOrRestoreProcess ? Resource.ArchiveRestore_UnknownRestoreError : Resource.ArchiveRestore_UnknownArchiveError;
                    }
                    else
                    {
                        errorMessage = isImportOrRestoreProcess ? Resource.ImportExport_UnknownImportError : Resource.ImportExport_UnknownExportError;
                    }
                }
            }

            return errorMessage;
        }

        public void ShowErrorMessage(string errorMessage)
        {
            MessageBoxEx.ShowErrorMessage(errorMessage, FindActiveWindow());
        }

        /// <summary>
        /// Clean up the temporary working directory that was used during import or export.
        /// </summary>
        public void CleanUpAfterImportExport(string workingDirectoryPath)
        {
            if (!string.IsNullOrWhiteSpace(workingDirectoryPath))
            {
                try
                {
                    // Deletion failures are swallowed so that leftover temporary files never mask
                    // the outcome of the import or export itself.
                    FileHelper.DeleteDirectory(workingDirectoryPath, false);
                }
                catch (Exception)
                {
                }
            }
        }  
    }
}
