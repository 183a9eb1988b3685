/*
 * Keeps a structure's model file and export folder in step with the paths generated from the
 * structure's current data, and checks whether the current user may act on a structure.
 * RefreshFileLocations first moves the model to its new folder when needed, then repoints the
 * export folder, then renames the model file in place if only its name changed. Each stage records
 * failures as BrokenRule entries in one shared list, and later stages test that list before going
 * on. GetModelLockStatus guards every move or rename by looking for a lock file beside the model.
 * MergeStructureArgs only bundles a dialog result, a structure and a view.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using System;
using System.Collections.Generic;
using System.Linq;


namespace LormeNix.Projects.UI.Services
{
    public class MinimalStructureService: DialogService, IMinimalStructureService
    {
        /// <summary>
        /// Used only by HasPrivilegeToExecute to read the current user's privilege for a facility.
        /// </summary>
        private readonly ISecurityAPI _securityAPI;

        public MinimalStructureService(IFilepathService filePathService, ISecurityAPI securityAPI)
        {
            _securityAPI = securityAPI;
            FilepathService = filePathService;
        }

        protected IFilepathService FilepathService { get; }

        /// <summary>
        /// Returns an empty list when no lock file exists. Otherwise it returns a "locked" rule
        /// carrying the job number, plus a corrective message when addCorrectiveMessage is true.
        /// The lock file's path is the model path with the resource suffix appended.
        /// </summary>
        public IList<BrokenRule> GetModelLockStatus(string modelFilePath, string jobNumber, bool addCorrectiveMessage = true)
        {
            var lockFileStatus = new List<BrokenRule>();

            if (FileSystemLogger.File.Exists(modelFilePath + Resource.ImportModel_ModelFileLock))
            {
                lockFileStatus.Add(new BrokenRule(Resource.ModelStatus_ModelLocked, new List<string> { jobNumber }));

                if (addCorrectiveMessage)
                {
                    lockFileStatus.Add(new BrokenRule(Resource.ModelStatus_MoveFailedMessage));
                }
            }

            return lockFileStatus;
        }
       
        /// <summary>
        /// Returns every problem found. An empty list means all required moves, record updates and
        /// deletions succeeded.
        /// </summary>
        public IList<BrokenRule> RefreshFileLocations(Structure structure)
        {
            var structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            var errors = new List<BrokenRule>();

            var oldExportPath = structure.ExportPath;
            var newExportFolderPath = structureManagerBC.GenerateStructureFolderPath(structure, FolderType.TemporaryReports);
            var newModelPath = structureManagerBC.GenerateStructureFolderPath(structure, FolderType.ModelFiles);

            // With no ModelId, the old path is the new path object itself, so every later
            // old-versus-new comparison is equal. That is why the ModelId.Value reads below are
            // reached only when a model id exists.
            var oldModelPath = structure.ModelId.HasValue ? ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value) : newModelPath;
           
            // This error is added without returning. Because later steps require an empty error
            // list, it stops the model copy and rename, though the export path can still be
            // updated.
            if (!newExportFolderPath.FullPath.Contains(Resource.ExportFolderName_Structure) ||
                !newModelPath.FilePath.Contains(Resource.ImportModel_ModelFileExtension))
            {
                errors.Add(new BrokenRule("FolderPathInvalidMessage"));
                
            }

            // True only for a structure that has its own model (not linked, not a tract master or
            // tied to one) whose folder path differs ignoring case.
            if (IsModelPathRefreshNeeded(structure, oldModelPath.FullPath, newModelPath.FullPath))
            {
                errors.AddRange(GetModelLockStatus(oldModelPath.FilePath, structure.JobNumber));

                if(errors.Count == 0)
                {
                    // The files are copied, not moved. The old copy is removed only after the
                    // model record points at the new location.
                    if (structureManagerBC.CopyModelFiles(oldModelPath.FilePath, newModelPath.FilePath, structure.ModelId.Value, structure.ModelSyncDateTime, structure.ModelSavedDateTime, true, null, "MinimalStructureService.RefreshFileLocations"))
                    {
                        var modelManagerBC = ManagerBCMapper.Instance.GetManagerBC<ModelManagerBC, Model>();
                        var newModel = ((Model)modelManagerBC.Get(structure.ModelId.Value).Clone());
                        newModel.ModelPath = newModelPath;

                        if (modelManagerBC.Update(newModel).Any())
                        {
                            AddUpdatePathError(errors, oldModelPath.FullPath, newModelPath.FullPath, structure.Reference);
                        }

                        // If the record update failed, the freshly copied new folder is deleted
                        // and the old files stay authoritative. Otherwise the old folder is
                        // deleted.
                        if (!string.Equals(newModelPath.FullPath, oldModelPath.FullPath, StringComparison.OrdinalIgnoreCase))
                        {
                            errors.AddRange(FilepathService.DeleteDirectory(errors.Any() ? newModelPath.FullPath : oldModelPath.FullPath, newModelPath.RootPath, false));
                        }
                    }
                    else
                    {
                        errors.Add(new FilePathBrokenRule());
                    }
                }

                // Any model failure returns before the export path is touched, so the structure is
                // never left pointing at a new export folder while its model stays behind.
                if (errors.Any())
                {
                    return errors;
                }
            }

            if (IsExportPathRefreshNeeded(oldExportPath.FullPath, newExportFolderPath.FullPath))
            {
                structure.ExportPath = newExportFolderPath;

                // Update returns broken rules, so a non-empty result means the save failed.
                if (structureManagerBC.Update(structure).Any())
                {
                    // Only the in-memory object is reverted, so the caller keeps seeing the path
                    // that is still stored.
                    structure.ExportPath = oldExportPath; //restore the old export path

                    AddUpdatePathError(errors, oldExportPath.FullPath, newExportFolderPath.FullPath, structure.Reference);
                }
                else if (!string.Equals(oldExportPath.FullPath, errors.Any() ? oldModelPath.FullPath : newModelPath.FullPath, StringComparison.OrdinalIgnoreCase)) 
                {
                    errors.AddRange(FilepathService.DeleteDirectory(oldExportPath.FullPath, oldExportPath.RootPath, true));
                }

            }

            // Covers a model file whose name changed while its folder did not. This branch runs
            // only when ModelId has a value, since otherwise both paths are the same object.
            if (newModelPath.FilePath != oldModelPath.FilePath)
            {
                // The rename is needed only if the file is still under its old name and not yet
                // under the new one. This also stops it running again after the copy above already
                // produced the new file.
                if (!FileSystemLogger.File.Exists(newModelPath.FilePath) && FileSystemLogger.File.Exists(oldModelPath.FilePath) &&
                    !structure.IsLinked && !structure.IsTractMaster && !structure.HasTractMaster)
                { 
                    errors.AddRange(GetModelLockStatus(oldModelPath.FilePath, structure.JobNumber));

                    if(errors.Count == 0)
                    {
                        var modelManagerBC = ManagerBCMapper.Instance.GetManagerBC<ModelManagerBC, Model>();
                        var model = ((Model)modelManagerBC.Get(structure.ModelId.Value).Clone());

                        model.ModelPath = newModelPath;
                        // The record is updated before the file is renamed. If the rename then
                        // fails, the record is written back to the old path so it matches the file
                        // on disk.
                        errors.AddRange(modelManagerBC.Update(model));

                        if (!errors.Any())
                        {
                            errors.AddRange(FilepathService.TryRenameFile(oldModelPath.FilePath, newModelPath.FilePath));

                            if (errors.Any())
                            {
                                model.ModelPath = oldModelPath;
                                errors.AddRange(modelManagerBC.Update(model));
                            }
                        }
                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// False for a null structure or one that is shallow loaded, archived or purged. Otherwise
        /// the result depends on the user's privilege for the facility.
        /// </summary>
        protected bool CanPerformStructureOperation(IModelStructure structure, IPermissionFacility facility)
        {
            return structure != null &&
                   !structure.ShallowLoaded &&
                   !structure.IsArchived &&
                   !structure.IsPurged &&
                   HasPrivilegeToExecute(facility);
        }

        /// <summary>
        /// Only the lowest bit of the ManageItems privilege counts. For example, a value of 3 gives
        /// 3 &amp; 1 = 1 and is allowed, while 2 gives 0 and is denied. A null facility is always
        /// denied.
        /// </summary>
        protected bool HasPrivilegeToExecute(IPermissionFacility facility)
        {
            if (facility != null)
            {
                var privilege = _securityAPI.GetCurrentUserPrivilege(ProjectManagementPermissionIds.ManageItems, facility.Id);

                if (((int)privilege & 1) == 1)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsModelPathRefreshNeeded(Structure structure, string oldModelFilePath, string newModelFilePath)
        {
            if (!structure.HasModel || structure.IsLinked || structure.HasTractMaster || structure.IsTractMaster)
            {
                return false;
            }

            return string.Compare(oldModelFilePath, newModelFilePath,true) !=0;
        }

        private static bool IsExportPathRefreshNeeded(string oldExportFolderFullPath, string newExportFolderFullPath)
        {
            return string.Compare(oldExportFolderFullPath, newExportFolderFullPath,true) != 0;
        }

        /// <summary>
        /// Adds two entries: the formatted message naming source, destination and reference,
        /// followed by a rule with an empty message.
        /// </summary>
        private static void AddUpdatePathError(List<BrokenRule> errors, string source, string destination, string reference)
        {
            errors.Add(new BrokenRule(string.Format(Resource.UpdateStructurePath_ErrorSavingChanges,source,destination, reference)));
            errors.Add(new BrokenRule(string.Empty));
        }
    }

    /// <summary>
    /// Read-only holder that passes the selected dialog result, the structure being changed and the
    /// replace-contents view together as one argument.
    /// </summary>
    public class MergeStructureArgs
    {
        private readonly Common.UI.Services.IMultiContextSelectionDialogResult _selectedStructureInfo;
        private readonly Structure _currentStructure;
        private readonly Shell.TreeView.StructureReplaceContentsView _view;

        public MergeStructureArgs(Common.UI.Services.IMultiContextSelectionDialogResult selectedStructureInfo, Structure currentStructure, Shell.TreeView.StructureReplaceContentsView view)
        {
            _selectedStructureInfo = selectedStructureInfo;
            _currentStructure = currentStructure;
            _view = view;
        }

        public Common.UI.Services.IMultiContextSelectionDialogResult SelectedStructureInfo =>  _selectedStructureInfo;
        public Structure CurrentStructure => _currentStructure;
        public Shell.TreeView.StructureReplaceContentsView View => _view;
    }
}
