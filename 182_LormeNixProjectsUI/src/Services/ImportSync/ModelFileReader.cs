using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.FramingModel;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Diagnostics;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Persistence.Utilities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.TrussBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public class ModelFileReader : IModelFileReader
    {
        private readonly ProjectManagerBC _pmbc;
        private readonly ModelManagerBC _mmbc;
        private readonly StructureManagerBC _smbc;
        private IReader<ITrussList> _trussReader;
        private IMessageBoxService _messageBoxService;

        public ModelFileReader(IMessageBoxService messageBoxService,
                               ProjectManagerBC pmbc,
                               ModelManagerBC mmbc,
                               StructureManagerBC smbc)
        {
            _messageBoxService = messageBoxService;
            _pmbc = pmbc;
            _mmbc = mmbc;
            _smbc = smbc;
        }

        /// <summary>
        /// Reads a single trussfile specified by the path that is passed in.
        /// </summary>
        /// <param name="filepath">The path to the trussfile.</param>
        /// <returns>ITruss A truss.</returns>
        /// <remarks>Our job here is to simply readTruss from the file.  We do not have to
        /// handle design and classification of trusses</remarks>
        public ITruss ReadTruss(string filepath, ref BrokenRule errorInfo)
        {
            if (String.IsNullOrWhiteSpace(filepath))
            {
                // A truss path is required. An empty or whitespace path throws before any plugin
                // is loaded.
                throw new ArgumentException();
            }
            if (this._trussReader == null)
            {
                // The reader plugin is loaded lazily on first use and reused for later calls.
                this._trussReader = PluginsManager.GetPluginsFromAssembly<IReader<ITrussList>>("LormeNix.ReaderWriters.Utilities.dll").First();
            }

            ITruss newTruss = null;


            try
            {
                //during import, any tre sections will result in a broken model file. skip any invalid ones until further notice.
                newTruss = this._trussReader.Read(filepath, TreSectionsToSkip.InvalidTreSections).FirstOrDefault();
            }
            catch (Exception ex)
            {
                SuiteLogger.Instance.WriteError(ex.ToString(), null);
                // On failure, null is returned and errorInfo describes the problem. The message
                // ends with the literal characters "\r\n", not a line break, because the
                // backslashes are escaped.
                errorInfo = new BrokenRule(string.Format(Resource.ImportTruss_ErrorInReadTruss, filepath, ex.Message) + "\\r\\n");
            }

            return newTruss;
        }

        /// <summary>
        /// Parses a given modelfile, returns model validation information
        /// </summary>
        /// <param name="orderTransaction">The order transaction to which this model belongs</param>
        /// <param name="structure">The order structure to which this model belongs</param>
        /// <param name="brokenRules">The broken rules we collected from reading the model file.</param>
        /// <param name="file">The file path for the model.</param>
        /// <param name="isCanceled">Whether the operation was cancelled</param>
        /// <param name="importPatternXML">The import pattern to use when parsing the file</param>
        /// <returns>Validation status of the model.</returns>
        public IModelInfo ReadModelFileForSync(OrderTransaction orderTransaction,
                                              Structure structure,
                                              List<BrokenRule> brokenRules,
                                              out string file,
                                              out bool isCanceled,
                                              string importPatternXML = null)
        {
            if (orderTransaction == null || structure == null || brokenRules == null)
            {
                throw new ArgumentNullException();
            }
            else if (!structure.HasModel)
            {
                throw new ArgumentException();
            }

            IModelInfo retVal = null;
            // The path is read before the rename, so file refers to the old location until the
            // move below.
            file = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FilePath;
            isCanceled = false;

            // When the model file is missing, null is returned without setting isCanceled.
            if (FileSystemLogger.File.Exists(file, "ReadModelFileForSync"))
            {
                IModelApp modelApp = PluginProvider.GetModelApplicationPlugIn(orderTransaction.UseAlternateDesignPath);
                try
                {
                    // Unsaved changes in the open model must be saved first, otherwise the sync
                    // would read stale file contents.
                    if (modelApp.CheckForUnsavedModelChanges(structure.ModelId.Value))
                    {
                        MessageBoxEx.ResultValue messageResult = MessageBoxEx.ShowQuestionMessage(Resource.SyncingModel_SaveModel, MessageBoxEx.MessageBoxExButton.YesNoCancel);

                        if (messageResult == MessageBoxEx.ResultValue.Yes)
                        {
                            if (!modelApp.SaveOpenModel(structure.ModelId.Value))
                            {
                                brokenRules.Add(new BrokenRule(Resource.SyncingModel_ErrorsSavingModel));
                            }
                        }
                        // Any broken rule stops the sync, including ones the caller passed in
                        // before this call, not only a failed save.
                        if (messageResult == MessageBoxEx.ResultValue.No || messageResult == MessageBoxEx.ResultValue.Cancel || brokenRules.Any())
                        {
                            // Canceled
                            isCanceled = true;
                            return retVal;
                        }
                    }

                    FramingModelCreationArgs creationArgs = null;
                    if (!string.IsNullOrWhiteSpace(importPatternXML))
                    {
                        creationArgs = MgmtSchemeManagerBC.GetCreationArgsFromImportPattern(importPatternXML);
                    }

                    if (creationArgs != null)
                    {
                        creationArgs.StructureID = structure.Id;
                    }
                    string newFilePath;

                    UpdateModelPathAndName(structure, orderTransaction, out newFilePath, false);
                    // The move happens only after the new path has been stored, so file and record
                    // agree again once the move succeeds. If the move throws, the stored path
                    // already points to the new name.
                    if (newFilePath != file)
                    {
                        // Directory.Move is used on a file path, which renames the file itself.
                        FileSystemLogger.Directory.Move(file, newFilePath, "ReadModelFileForSync");
                        file = newFilePath;
                    }
                    // Read data from the file
                    retVal = modelApp.GetModelInfo(file, false, creationArgs);
                }
                catch (Exception e)
                {
                    // Exceptions are handled here and null is returned, so callers cannot tell a
                    // failed read apart from a missing file.
                    ExceptionHelper.Instance.ProcessException(e);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads a given modelfile for the purpose of importing it.
        /// </summary>
        /// <param name="file">The model file to read from.</param>
        /// <param name="structure">The order structure to add the model to.</param>
        /// <param name="orderTransaction">The order transaction to which to add the model.</param>
        /// <returns>Validation status of the model.</returns>
        public IModelInfo ReadModelFileForImport(string file, Structure structure, OrderTransaction orderTransaction, bool copyModelFilesOnly, string importPatternXML)
        {
            if (orderTransaction == null || structure == null)
            {
                throw new ArgumentNullException();
            }
            // Verify that we have a file
            if (String.IsNullOrWhiteSpace(file))
            {
                throw new ArgumentException();
            }
            if (!structure.HasModel)
            {
                throw new ArgumentException();
            }

            IModelInfo retVal = null;
            IModelApp modelApp = PluginProvider.GetModelApplicationPlugIn(orderTransaction.UseAlternateDesignPath);
            try
            {
                IList<string> filesToPreserve;
                // Get the files that need to be copied over
                filesToPreserve = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetFilesToPreserve(structure, true);

                // Check the version of the file we are importing before continuing
                VerifyModelFileVersion(file);

                // Parse any import pattern
                FramingModelCreationArgs creationArgs = null;
                if (!string.IsNullOrWhiteSpace(importPatternXML))
                {
                    creationArgs = MgmtSchemeManagerBC.GetCreationArgsFromImportPattern(importPatternXML);
                }

                // Sync the IDs of the structure with the values in the import pattern
                if (creationArgs != null)
                {
                    creationArgs.StructureID = structure.Id;
                }
                string newFilePath;

                // Import reads from the source file, so only the stored target name is updated
                // here and no move is done.
                UpdateModelPathAndName(structure, orderTransaction, out newFilePath, false);

                // Read data from the file
                if (orderTransaction.UseAlternateDesignPath)
                {
                    retVal = modelApp.ImportModelInfo(file, structure.ModelId.Value, ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FilePath, filesToPreserve, copyModelFilesOnly, creationArgs);
                }
                else
                {
                    retVal = modelApp.ImportModelInfo(file, structure.ModelId.Value, filesToPreserve, copyModelFilesOnly, creationArgs);
                }


                // The .tre files must point at the renamed model so that a later re-import picks
                // up the correct model.
                ModifyTreFilePathUponImport(structure, newFilePath);
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
            }
            return retVal;
        }

        /// <summary>
        /// Reads a given model file into the structure by the structure's own import pattern. With
        /// retainReferenceAndLinkedModel the structure keeps its stored model name and path (and
        /// the .tre files keep pointing at it): the file is read as the import above reads it, but
        /// nothing is renamed; without it, it is the import above.
        /// </summary>
        public IModelInfo ReadModelFileForImport(string file, Structure structure, OrderTransaction orderTransaction, bool retainReferenceAndLinkedModel)
        {
            if (!retainReferenceAndLinkedModel)
            {
                return ReadModelFileForImport(file, structure, orderTransaction, false, structure?.ModelImportPatternXML);
            }

            if (orderTransaction == null || structure == null)
            {
                throw new ArgumentNullException();
            }
            if (String.IsNullOrWhiteSpace(file))
            {
                throw new ArgumentException();
            }
            if (!structure.HasModel)
            {
                throw new ArgumentException();
            }

            IModelInfo retVal = null;
            IModelApp modelApp = PluginProvider.GetModelApplicationPlugIn(orderTransaction.UseAlternateDesignPath);
            try
            {
                IList<string> filesToPreserve = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetFilesToPreserve(structure, true);

                VerifyModelFileVersion(file);

                FramingModelCreationArgs creationArgs = null;
                if (!string.IsNullOrWhiteSpace(structure.ModelImportPatternXML))
                {
                    creationArgs = MgmtSchemeManagerBC.GetCreationArgsFromImportPattern(structure.ModelImportPatternXML);
                }
                if (creationArgs != null)
                {
                    creationArgs.StructureID = structure.Id;
                }

                if (orderTransaction.UseAlternateDesignPath)
                {
                    retVal = modelApp.ImportModelInfo(file, structure.ModelId.Value, ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FilePath, filesToPreserve, false, creationArgs);
                }
                else
                {
                    retVal = modelApp.ImportModelInfo(file, structure.ModelId.Value, filesToPreserve, false, creationArgs);
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
            }
            return retVal;
        }

        /// <summary>
        /// Parses a given modelfile, returns site specific options available in the model.
        /// </summary>
        /// <param name="orderTransaction">The order transaction to which this model belongs</param>
        /// <param name="structure">The order structure to which this model belongs</param>
        /// <returns>Site specific options available in the model.</returns>
        public IModelSiteSpecificOptionsInfo ReadModelFileForSiteSpecifics(Structure structure, OrderTransaction orderTransaction)
        {
            if (orderTransaction == null || structure == null)
            {
                throw new ArgumentNullException();
            }
            else if (!structure.HasModel)
            {
                throw new ArgumentException();
            }

            IModelSiteSpecificOptionsInfo retVal = null;
            IModelApp modelApp = PluginProvider.GetModelApplicationPlugIn(orderTransaction.UseAlternateDesignPath);

            string file = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FilePath;

            try
            {
                // Check the version of the model file first, as site info cannot be read from model files of old versions.
                VerifyModelFileVersion(file);

                // Read data from the file
                string newFilePath;

                // This renames the stored path, but the site options are still read from the path
                // fetched before the rename, and the file is not moved.
                UpdateModelPathAndName(structure, orderTransaction, out newFilePath, false);

                retVal = modelApp.GetModelSiteSpecificOptions(file);
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
            }
            return retVal;
        }

        /// <summary>
        /// Updates the model path on a structure with a new name, creating a new directory if necessary.
        /// </summary>
        /// <param name="structure">The order structure to add the model to.</param>
        /// <param name="orderTransaction">The order transaction to which to add the model.</param>
        /// <param name="useTMDLExtension">If TMDL Extension has to be used or not</param>
        public void UpdateModelPathAndName(Structure structure, OrderTransaction orderTransaction, bool useTMDLExtension = false, string fileToCopy = null)
        {
            if (orderTransaction == null || structure == null)
            {
                throw new ArgumentNullException();
            }
            else if (!structure.HasModel)
            {
                throw new ArgumentException();
            }

            try
            {
                // GET MODEL FILE, UPDATE NAME TO NEW VALUE --- THEN UPDATE THE PATH --- FINALLY - TELL THE MODEL APPLICATION WHERE THE NEW MODEL IS

                // Set the model path
                string currentFilePath = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FilePath;
                string newFilePath;
                UpdateModelPathAndName(structure, orderTransaction, out newFilePath, useTMDLExtension);

                // The file is moved only when it exists and the name actually changes. fileToCopy
                // then overwrites whatever is at the new path.
                if (FileSystemLogger.File.Exists(currentFilePath, "UpdateModelPathAndName") && newFilePath != currentFilePath)
                {
                    FileSystemLogger.Directory.Move(currentFilePath, newFilePath, "UpdateModelPathAndName");
                }

                // The copy runs even if the move was skipped, so the copied file lands at the new
                // name either way.
                if (fileToCopy != null)
                {
                    FileSystemLogger.File.Copy(fileToCopy, newFilePath, true, "UpdateModelPathAndName");
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
            }
        }

        public IEnumerable<string> ReadTMDLForAvaiableTractGroups(string filepath, OrderTransaction orderTransaction)
        {
            if (orderTransaction == null)
            {
                throw new ArgumentNullException("orderTransaction");
            }
            if (string.IsNullOrWhiteSpace(filepath))
            {
                throw new ArgumentException("filepath");
            }

            IEnumerable<string> retVal = new List<string>();
            IModelApp modelApp = PluginProvider.GetModelApplicationPlugIn(orderTransaction.UseAlternateDesignPath);

            try
            {
                retVal = modelApp.GetTMDLAvailableTractGroups(filepath);
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
            }
            return retVal;
        }

        public IMultiModelInfo ReadElevationsFromOptionsModel(string filepath, OrderTransaction orderTransaction)
        {
            if (orderTransaction == null)
            {
                throw new ArgumentNullException("orderTransaction");
            }
            if (string.IsNullOrWhiteSpace(filepath))
            {
                throw new ArgumentException("filepath");
            }

            IMultiModelInfo retVal = null;
            IModelApp modelApp = PluginProvider.GetModelApplicationPlugIn(orderTransaction.UseAlternateDesignPath);

            try
            {
                retVal = modelApp.GetOptionsModelInfo(filepath);
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
            }
            return retVal;
        }

        /// <summary>
        /// Function to read a TMDL file for importing or syncing
        /// </summary>
        /// <param name="filepath">The absolute path to the TMDL file</param>
        /// <param name="orderTransaction">The order transaction being worked on</param>
        /// <param name="specificFramingModels">The biz keys of the specific files to grab</param>
        /// <returns></returns>
        public IMultiModelInfo ReadTMDLForImportOrSync(string filepath, OrderTransaction orderTransaction, IEnumerable<string> specificFramingModels)
        {
            if (orderTransaction == null)
            {
                throw new ArgumentNullException("orderTransaction");
            }
            if (string.IsNullOrWhiteSpace(filepath))
            {
                throw new ArgumentException("filepath");
            }

            IMultiModelInfo retVal = null;
            IModelApp modelApp = PluginProvider.GetModelApplicationPlugIn(orderTransaction.UseAlternateDesignPath);

            try
            {
                retVal = modelApp.GetTMDLModelInfo(filepath, specificFramingModels);
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
            }
            return retVal;
        }

        #region Private Methods

        /// <summary>
        /// Verifies the file version of the given file. Shows a warning if we believe the version is old,
        /// and causes some elements not to load.
        /// </summary>
        /// <param name="file">The file to verify.</param>
        private void VerifyModelFileVersion(string file)
        {
            // now we can check the version of the model file
            bool bOldVersion = false;
            // The value starts as the unknown text so the warning can still show something if
            // reading the header throws.
            string version = Resource.ImportModel_IncompatibleVersion_Unknown;
            try
            {
                version = ReadMMDLHeader(file);

                string[] sVersion = version.Split(".".ToCharArray());
                // A file is old only when the major part is 7 or less and the minor part is below
                // 4. For example, "7.3.x" and "6.2.x" count as old, but "6.5.x" and "8.0.x" do
                // not.
                if (Convert.ToInt32(sVersion[0]) <= 7 && Convert.ToInt32(sVersion[1]) < 4)
                {
                    bOldVersion = true;
                }
            }
            catch
            {
                bOldVersion = true;
            }
            if (bOldVersion)
            {
                this._messageBoxService.ShowWarningMessage(string.Format(Resource.ImportModel_IncompatibleVersion_Warning, version), string.Empty);
                SuiteLogger.Instance.WriteWarning(string.Format(Resource.ImportModel_IncompatibleVersion_Warning, version), null);
            }
        }

        /// <summary>
        /// Helper to read an MMDL files header.
        /// </summary>
        /// <param name="fileName">The filename to read.</param>
        /// <returns>The contents of the header.</returns>
        private string ReadMMDLHeader(string fileName)
        {
            // The file is opened with FileMode.Open, so a missing file throws here. The caller's
            // catch treats that as an old version and warns instead of failing.
            FileStream fs = new FileStream(fileName, FileMode.Open);
            BinaryReader r = new BinaryReader(fs);

            byte[] bHeader = r.ReadBytes(9);
            r.Close();
            fs.Close();

            // A file shorter than 9 bytes cannot hold the version bytes.
            if (bHeader.Length < 9)
            {
                return Resource.ImportModel_IncompatibleVersion_Unknown;
            }
            else if (new ASCIIEncoding().GetString(bHeader).Substring(0, 3) == "OFS")
            {
                return Resource.ImportModel_IncompatibleVersion_Unknown;
            }
            else
            {
                // The version is taken from header bytes 6 to 8, each printed as a decimal number
                // and joined with dots. For example, bytes 7, 3 and 12 give "7.3.12".
                string[] ver = bHeader.Skip(6).Select(x => x.ToString()).ToArray();
                // Skip(6) on a 9-byte header always yields 3 items, so this check only matters if
                // the header length rule above changes.
                if (ver.Length > 2)
                {
                    return string.Join(".", ver);
                }
                else
                {
                    return Resource.ImportModel_IncompatibleVersion_Unknown;
                }
            }
        }

        /// <summary>
        /// Constructs a new model file path.
        /// </summary>
        /// <param name="structure">The structure for which we are updating the model path.</param>
        /// <param name="orderTransaction">The order transaction for which we are updating the model path.</param>
        /// <param name="newFileName">Output extra information about the file if necessary</param>
        private void UpdateModelPathAndName(Structure structure, OrderTransaction orderTransaction, out string newFileName, bool TMDLExtension = false)
        {
            // Update the model path to the new run
            Model model = _mmbc.Get(structure.ModelId.Value);
            var previousFilePath = ModelRetrievalAPI.GetModelPathByOwnerId(structure.DatabaseId.Value);

            string fileExtension = Resource.ImportModel_ModelFileExtension;

            // The tract-group extension is used when asked for or when the existing file is
            // already TMDL, so the file type is kept across renames.
            if (TMDLExtension || ModelFileHelper.FileIsTMDL(previousFilePath.ToString()))
                fileExtension = Resource.ImportTractGroups_TractGroupsFileExtension;

            string newFile = _smbc.GenerateStructureModelName(structure, this._pmbc.GetProjectByOrderTransactionId(orderTransaction.Id), orderTransaction) + fileExtension;
            // Linked structures keep their existing path. The generated name is not applied and
            // the stored model path is left unchanged.
            if (structure.IsLinked)
            {
                // This is a linked order and no further action is necessary
                newFileName = previousFilePath.ToString();
                return;
            }

            else if (!previousFilePath.Equals(new DirectoryPath(previousFilePath.RootPath, previousFilePath.RelativePath, newFile, true)))
            {
                // The lock file sits next to the model file, named as the model path plus the lock
                // suffix. While it exists the rename is skipped and the current path is returned.
                if (FileSystemLogger.File.Exists(previousFilePath + Resource.ImportModel_ModelFileLock, "UpdateModelPathAndName"))
                {
                    newFileName = previousFilePath.ToString();
                    this._messageBoxService.ShowInformationMessage(Resource.ModelStatus_ModelLocked_CannotRenameModelFile, null);
                    return;
                }
            }
            // The stored path is updated before any file is moved. Callers must move the file to
            // the returned path themselves.
            model.ModelPath = new DirectoryPath(previousFilePath.RootPath, previousFilePath.RelativePath, newFile, true);
            ModelRetrievalAPI.UpdateModelPath(model);
            newFileName = model.ModelPath.ToString();
        }

        private void ModifyTreFilePathUponImport(Structure structure, string newFileName)
        {
            // The tre file caches off the path of the model file
            // Once models are imported this path in tre file has to be updated so that re-import will import correct model after rerefresh and vice-versa.
            var structurePath = structure.DatabaseId;
            // Every .tre file directly in the model's folder is rewritten, not only one tied to
            // this structure. Subfolders are not searched.
            foreach (var treFilePath in FileSystemLogger.Directory.EnumerateFiles(Path.GetDirectoryName(ModelRetrievalAPI.GetModelPathByOwnerId(structurePath.Value).ToString()), "*.tre", SearchOption.TopDirectoryOnly, "ModifyTreFilePathUponImport"))
            {
                var fileContent = FileSystemLogger.File.ReadAllLines(treFilePath, "ModifyTreFilePathUponImport");
                int index = 0;
                foreach (var line in fileContent)
                {
                    if (line.Equals("[daldarenparent]"))
                    {
                        break;
                    }
                    index++;
                }
                // The line after the first "[daldarenparent]" line is overwritten with the new
                // model path. If the marker is absent, index equals the line count and this
                // indexing throws; the marker as the last line throws as well.
                fileContent[index + 1] = "path=" + newFileName;
                FileSystemLogger.File.WriteAllLines(treFilePath, fileContent, "ModifyTreFilePathUponImport");
            }
        }
        #endregion Private Methods
    }
}
