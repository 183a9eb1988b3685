using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Dialogs.ImportExport;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;

namespace LormeNix.Projects.UI.Services
{
    public partial class ImportExportService : StructureServiceBase
    {
        #region Removing Files

        /// <summary>
        /// Moves every removable file of the order transaction (when importingToOT) and of each
        /// target structure into a fresh temporary directory before import. On any failure the
        /// files moved so far are copied back and emptied directories recreated, then false is
        /// returned with brokenRule set by the failing step. The temporary directory is deleted
        /// only after success or a successful restore; if the restore throws it is kept so the
        /// error message can point the user to the copies.
        /// </summary>
        private bool RemoveAllExistingFiles(bool importingToOT, OrderTransaction orderTransaction, EntityCollection<Structure> structuresToImportTo, out BrokenRule brokenRule)
        {
            var removedFileList = new List<Tuple<string, string>>();
            var removedEmptyDirectoryList = new List<string>();
            var tempPath = string.Empty;
            var cleanUpTempPath = false;

            brokenRule = null;
            try
            {
                // Without a temporary directory nothing can be backed up, so nothing is removed.
                if (!_filepathService.CreateTemporaryDirectory(ref tempPath, ref brokenRule))
                {
                    return false;
                }

                if (importingToOT)
                {
                    if (!RemoveAttachments(orderTransaction.Reference, orderTransaction.AttachmentPath.FullPath, true, tempPath, removedFileList, removedEmptyDirectoryList, ref brokenRule))
                    {
                        try
                        {
                            // Restore copies each backup (Item2) to its original path (Item1).
                            // Both lists are shared with every remover, so this undoes the
                            // transaction attachments and all earlier structures, not just the
                            // failing step.
                            removedFileList.ForEach(f =>
                            {
                                FileSystemLogger.Directory.CreateDirectory(Path.GetDirectoryName(f.Item1), "RemoveAllExistingFiles");
                                FileSystemLogger.File.Copy(f.Item2, f.Item1, "RemoveAllExistingFiles");
                            });
                            removedEmptyDirectoryList.ForEach(d => FileSystemLogger.Directory.CreateDirectory(d, "RemoveAllExistingFiles"));
                            // Cleanup is allowed only once the restore has finished; an exception
                            // above leaves it false so the backups survive.
                            cleanUpTempPath = true;
                        }
                        catch (Exception ex)
                        {
                            var errorMessage = String.Format(Resource.ImportExport_RestoringDeletedTransactionAttachmentFilesError, tempPath, ex.Message);
                            _inputOutputProcessHelper.ShowErrorMessage(errorMessage);
                        }

                        return false;
                    }
                }
            
                for (var i = 0; i < structuresToImportTo.Count(); i++)
                {
                    // A structure failing partway leaves its earlier deletions in removedFileList,
                    // so the restore also covers them.
                    if (!RemoveExistingStructureFiles(structuresToImportTo[i], tempPath, removedFileList, removedEmptyDirectoryList, out brokenRule))
                    {
                        try
                        {
                            removedFileList.ForEach(f =>
                            {
                                FileSystemLogger.Directory.CreateDirectory(Path.GetDirectoryName(f.Item1), "RemoveAllExistingFiles");
                                FileSystemLogger.File.Copy(f.Item2, f.Item1, "RemoveAllExistingFiles");
                            });
                            removedEmptyDirectoryList.ForEach(d => FileSystemLogger.Directory.CreateDirectory(d, "RemoveAllExistingFiles"));
                            cleanUpTempPath = true;
                        }
                        catch (Exception ex)
                        {
                            var errorMessage = String.Format(Resource.ImportExport_RestoringDeletedStructureFilesError, tempPath, ex.Message);

                            _inputOutputProcessHelper.ShowErrorMessage(errorMessage);
                        }

                        return false;
                    }
                }

                // Reached only when every removal succeeded; the backups are no longer needed.
                cleanUpTempPath = true;
                return true;
            }
            finally
            {
                if (cleanUpTempPath)
                {
                    _inputOutputProcessHelper.CleanUpAfterImportExport(tempPath);
                }
            }
        }

        /// <summary>
        /// Backs up and deletes the files in the structure's model directory, except the files to
        /// preserve, then its attachments. Refuses without changes when the current Windows user
        /// lacks Delete rights on the directory or when the model lock file exists. ModelId must
        /// have a value.
        /// </summary>
        private bool RemoveExistingStructureFiles(Structure structure, string tempPath, List<Tuple<string, string>> removedFileList, List<string> removedEmptyDirectoryList, out BrokenRule brokenRule)
        {
            brokenRule = null;
            var structurePath = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId!.Value);
            var structureDirectoryPath = structurePath.FullPath;
            var modelFileLockFullPath = structurePath.FilePath + Resource.ImportModel_ModelFileLock;

            if (_filepathService.DoesDirectoryExist(structureDirectoryPath))
            {
                if (
                    !FileHelper.HasFileSystemAccessPermission(
                        FileSystemLogger.Directory.GetAccessControl(structureDirectoryPath, "RemoveExistingStructureFiles"), 
                                                                    FileSystemRights.Delete))
                {
                    brokenRule = new BrokenRule(
                        String.Format(Resource.ImportExport_CannotDeleteModelFiles, WindowsIdentity.GetCurrent().Name, structureDirectoryPath), null, null);
                    return false;
                }

                if (FileSystemLogger.File.Exists(modelFileLockFullPath, "RemoveExistingStructureFiles"))
                {
                    var errorMessage = String.Format(Resource.ImportExport_ModelFileInUse, structure.Reference);
                    brokenRule = new BrokenRule(errorMessage, null, null);
                    return false;
                }

                var filesToPreserve = _structureManagerBC.GetFilesToPreserve(structure, false);

                // Technically, when called from ImportModel, the model file will not exist.  However, this is not true
                // in every context.  So, this code exists here to ensure we don't overwrite the model file.
                foreach (var file in FileSystemLogger.Directory.GetFiles(structureDirectoryPath, "RemoveExistingStructureFiles"))
                {
                    // Comparison is case-insensitive to match Windows paths; the returned paths
                    // must be in the same form as those from GetFiles or the file will be deleted.
                    if (filesToPreserve.Any(f => f.ToLower() == file.ToLower()))
                    {
                        continue;
                    }

                    try
                    {
                        // Backup names are prefixed with the current count of removed files, so
                        // two files with the same name get separate backups in tempPath.
                        var deletedFilePath = Path.Combine(tempPath, removedFileList.Count + "_" + Path.GetFileName(file));

                        // Copying before deleting means a failed delete leaves the original in
                        // place; the entry is recorded only after both succeed, so the restore
                        // never copies over a file that was not removed.
                        FileSystemLogger.File.Copy(file, deletedFilePath, true, "RemoveExistingStructureFiles");
                        FileSystemLogger.File.Delete(file, "RemoveExistingStructureFiles");

                        removedFileList.Add(new Tuple<string, string>(file, deletedFilePath));
                    }
                    catch (Exception ex)
                    {
                        var errorMessage = String.Format(Resource.ImportExport_DeleteModelFileError, structure.Reference, ex.Message);
                        brokenRule = new BrokenRule(errorMessage, null, null);
                        return false;
                    }
                }
            }

            // Runs even when the model directory is absent; attachments are handled independently.
            return RemoveAttachments(structure.Reference!, structure.AttachmentPath.FullPath!, false, tempPath, removedFileList, removedEmptyDirectoryList, ref brokenRule);
        }

        /// <summary>
        /// Backs up and deletes all files in an attachment directory tree, then deletes its
        /// subdirectories, leaving the root. An empty or whitespace path, or a missing directory,
        /// is success with nothing done. isOTAttachments only chooses the wording of messages.
        /// </summary>
        private bool RemoveAttachments(string reference, string attachmentPath, bool isOTAttachments, string tempPath, List<Tuple<string, string>> removedFileList, List<string> removedEmptyDirectoryList, ref BrokenRule brokenRule)
        {
            if (!String.IsNullOrWhiteSpace(attachmentPath))
            {
                if (_filepathService.DoesDirectoryExist(attachmentPath))
                {
                    if (
                        !FileHelper.HasFileSystemAccessPermission(
                            FileSystemLogger.Directory.GetAccessControl(attachmentPath, "RemoveAttachments"), 
                                                                        FileSystemRights.Delete))
                    {
                        var entityTypeDescription = isOTAttachments ? Resource.OrderTransaction_TypeName : Resource.Structure_TypeName;

                        brokenRule = new BrokenRule(
                            String.Format(Resource.ImportExport_CannotDeleteAttachmentFiles, WindowsIdentity.GetCurrent().Name, entityTypeDescription, attachmentPath), null, null);
                        return false;
                    }

                    try
                    {
                        // Determine directories that will definitely be empty after we delete the files
                        foreach (var directory in FileSystemLogger.Directory.GetDirectories(attachmentPath, "*", SearchOption.AllDirectories, "RemoveAttachments"))
                        {
                            // Checks only files directly inside; a directory holding just
                            // subdirectories counts as empty and is listed.
                            if (!FileSystemLogger.Directory.GetFiles(directory, "RemoveAttachments").Any())
                            {
                                removedEmptyDirectoryList.Add(directory);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        var errorMessage = isOTAttachments
                            ? String.Format(Resource.ImportExport_DeleteTransactionAttachmentFileError, ex.Message)
                            : String.Format(Resource.ImportExport_DeleteStructureAttachmentFileError, reference,
                                ex.Message);

                        brokenRule = new BrokenRule(errorMessage, null, null);
                        return false;
                    }

                    // Every file in the tree is flattened into tempPath with a count prefix, so equal
                    // names in different subdirectories get separate backup files.
                    foreach (var file in FileSystemLogger.Directory.GetFiles(attachmentPath, "*", SearchOption.AllDirectories, "RemoveAttachments"))
                    {
                        try
                        {
                            var deletedFilePath = Path.Combine(tempPath, removedFileList.Count + "_" + Path.GetFileName(file));
                            FileSystemLogger.File.Copy(file, deletedFilePath, true, "RemoveAttachments");
                            FileSystemLogger.File.Delete(file, "RemoveAttachments");

                            removedFileList.Add(new Tuple<string, string>(file, deletedFilePath));
                        }
                        catch (Exception ex)
                        {
                            var errorMessage = isOTAttachments
                                ? String.Format(Resource.ImportExport_DeleteTransactionAttachmentFileError, ex.Message)
                                : String.Format(Resource.ImportExport_DeleteStructureAttachmentFileError, reference,
                                    ex.Message);

                            brokenRule = new BrokenRule(errorMessage, null, null);
                            return false;
                        }
                    }

                    try
                    {
                        // Runs only after all files are moved, so a recursive delete here removes
                        // only directories, which the empty-directory list restores.
                        foreach (var directory in FileSystemLogger.Directory.GetDirectories(attachmentPath, "RemoveAttachments"))
                        {
                            FileSystemLogger.Directory.Delete(directory, true, "RemoveAttachments");
                        }
                    }
                    catch (Exception ex)
                    {
                        var errorMessage = isOTAttachments
                            ? String.Format(Resource.ImportExport_DeleteTransactionAttachmentFileError, ex.Message)
                            : String.Format(Resource.ImportExport_DeleteStructureAttachmentFileError, reference,
                                ex.Message);

                        brokenRule = new BrokenRule(errorMessage, null, null);
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        #region Clean Structure Data

        // Called after the structure has been deleted (we already have a good copy of the structure deleted to resurrect if necessary)
        private void CleanStructure(Structure structure, ImportExportDetails importExportDetails, int index)
        {
            structure.GetItems().Clear();
            structure.GetSets().Clear();
            structure.Components.Clear();
            structure.BandingPackCollection.Clear();

            // With Auto Populate SDG on, clearing the in-memory copy of SDGs would be pointless as the SDG auto-population
            // logic would rebuild the SDGs on import.  However, we don't want to auto-populate following Import if a
            // custom SDG is part of the import file (we would not be auto-populating in that case)
            if (_controller.CachedCurrentProject!.Facility.AutoPopulateSdg == false || (importExportDetails.Groups != null && importExportDetails.Groups.Any(ieg => ieg.Type == ImportExportGroupType.SDG && ieg.ParentReference == importExportDetails.Structures[index].Reference)))
            {
                structure.DeliveryGroupsCollection.Clear();
            }
            else
            {
                foreach (var deliveryGroup in structure.DeliveryGroupsCollection)
                {
                    deliveryGroup.GroupItems.Clear();
                }
            }

            structure.ProductionGroupsCollection.Clear();
            structure.ItemsAssociationCollection.Clear();

            // If we are linked to a different structure, we need to unlink to make sure the
            // FWLinked field is reset.  Otherwise, we get a BC check in Save in StructureManagerBC that 
            // throws an EntityBusinessCheckerException because it thinks the structure is linked 
            // despite the fact FW link is false.
            if (structure.IsLinked)
            {
                // Broken rules from unlinking are shown but do not stop the cleaning.
                var brokenRules = _structureManagerBC.UnlinkStructure(structure);

                if (brokenRules.Any())
                {
                    _inputOutputProcessHelper.ShowErrorMessage(brokenRules.First().ErrorMessage);
                }
            }

            structure.NumberOfLevel = String.Empty;
            structure.ModelSavedDateTime = new DateTime();
            structure.ModelSyncDateTime = new DateTime();
            structure.ReleaseGroupLevelFilterXML = null;
            structure.PackagesFilterXML = null;
            structure.BOMShoppingCartsFilterXML = null;
        }
        #endregion

        #region Import to Truss Portion

        /// <summary>
        /// Builds the chooser tree: one root node for the order transaction, one child per
        /// ModelFile or Standalone structure, and under each Standalone structure its
        /// LinkedInstance structures whose LinkReference equals its Reference. Linked instances
        /// with no matching parent do not appear.
        /// </summary>
        private List<ImportExportStructuresNodeModel> GenerateImportStructureNodeModels(string importWorkingDirectoryPath, IEnumerable<ImportExportStructure> structuresToImport)
        {
            var modelsToImportNodeModels = new List<ImportExportStructuresNodeModel>();

            // First, create the root OT node
            var rootNodeModel = new ImportExportStructuresNodeModel(null, LormeNix.Fusion.Resources.Resource.OrderTransaction_TypeName, string.Empty, ImportExportStructureLinkStatus.ModelFile);
            modelsToImportNodeModels.Add(rootNodeModel);

            foreach (var parentStructure in structuresToImport)
            {
                // Process standalone and linked parent structures only
                // When we export a structure, we export a clone, so any linked structure instance will export as the unlinked structure instance
                // However, we still capture a reference to the original reference in case we want to try to relink when importing
                // (not sure when or if we still want to do this, but this is how the export is constructed).  Because of that, when we process
                // a parent structure, the only possible linked setting will be standalone, but let's just be safe in case this changes in the future)
                if (parentStructure.LinkStatus == ImportExportStructureLinkStatus.ModelFile || parentStructure.LinkStatus == ImportExportStructureLinkStatus.Standalone)
                {
                    var parentStructureModelFilePath = string.Empty;
                    if (!string.IsNullOrWhiteSpace(parentStructure.ModelFilePath))
                    {
                        parentStructureModelFilePath = Path.Combine(importWorkingDirectoryPath, parentStructure.ModelFilePath);
                        // ModelFilePath comes from the import data, so a combined path that
                        // escapes the working directory, or names no existing file, is dropped to
                        // empty rather than used.
                        if (!IsPathUnderDirectory(parentStructureModelFilePath, importWorkingDirectoryPath) ||
                            !FileSystemLogger.File.Exists(parentStructureModelFilePath, "GenerateImportStructureNodeModels"))
                        {
                            parentStructureModelFilePath = string.Empty;
                        }
                    }

                    var parentNodeModel = new ImportExportStructuresNodeModel(parentStructure, parentStructure.Reference, parentStructureModelFilePath, parentStructure.LinkStatus);
                    rootNodeModel.Children.Add(parentNodeModel);

                    // If the parent has linked structures, add them to the nodes so they will display nested under the parent in the dialog
                    if (parentStructure.LinkStatus == ImportExportStructureLinkStatus.Standalone)
                    {
                        foreach (var childStructure in structuresToImport.Where(s => s.LinkStatus == ImportExportStructureLinkStatus.LinkedInstance && s.LinkReference == parentStructure.Reference))
                        {
                            var childStructureModelFilePath = string.Empty;
                            if (!string.IsNullOrWhiteSpace(childStructure.ModelFilePath))
                            {
                                childStructureModelFilePath = Path.Combine(importWorkingDirectoryPath, childStructure.ModelFilePath);
                                // Same rule as for the parent: a child model path outside the
                                // working directory or not on disk becomes empty.
                                if (!IsPathUnderDirectory(childStructureModelFilePath, importWorkingDirectoryPath) ||
                                    !FileSystemLogger.File.Exists(childStructureModelFilePath, "GenerateImportStructureNodeModels"))
                                {
                                    childStructureModelFilePath = string.Empty;
                                }
                            }

                            parentNodeModel.Children.Add(new ImportExportStructuresNodeModel(childStructure, childStructure.Reference, childStructureModelFilePath, childStructure.LinkStatus));
                        }
                    }
                }
            }

            return modelsToImportNodeModels;
        }

        /// <summary>
        /// Imports non-model items and sets from the data folder named by the structure's reference
        /// under dataToImportPath.
        /// </summary>
        private bool ImportNonModelItems(Structure structure, OrderTransaction orderTransaction, ImportExportStructure importExportStructure,
                                         string dataToImportPath, bool processAggregateSets, out BrokenRule brokenRule)
        {
            brokenRule = null;

            // Just in case something is off about reference use, append to the dataToImportPath here - not object reference here is the parent structure's
            var rootPathImportExportStructure = Path.Combine(dataToImportPath, importExportStructure.Reference);

            // The reference from the import data becomes a path segment; a reference holding "..\"
            // or a rooted path would leave dataToImportPath, so the import is refused with a
            // broken rule.
            if (!IsPathUnderDirectory(rootPathImportExportStructure, dataToImportPath))
            {
                var errorMessage = string.Format("Invalid structure reference in import data ({0}).", importExportStructure.Reference);
                brokenRule = new BrokenRule(errorMessage, null, null);
                return false;
            }

            return PopulateContainerWithNonModelItems(structure, orderTransaction, importExportStructure, structure, rootPathImportExportStructure, 
                                                      processAggregateSets, out brokenRule);
        }

        /// <summary>
        /// Imports direct non-structure items grouped by type, then recurses into sets. Aggregate
        /// sets are entered only when processAggregateSets is true. Stops at the first failure.
        /// </summary>
        private bool PopulateContainerWithNonModelItems(Structure structure, OrderTransaction orderTransaction,
                                                        IImportExportItemContainer importExportItemContainer,
                                                        IItemContainer itemContainer, string rootPathForTrussImport, bool processAggregateSets, out BrokenRule brokenRule)
        {
            brokenRule = null;

            // First, grab the non-model Items that are directly in this container (not Sets)
            var allDirectItemsToImport = new List<ImportExportEntity>();
            allDirectItemsToImport.AddRange(importExportItemContainer.Items.Where(i => i.ItemType != ImportExportItemType.Structure));

            if (allDirectItemsToImport.Any())
            {
                // Because items are stored in the list in the order in which they are populated in the DB, they will also be displayed in
                // the order in which they are retrieved.  We need to make sure they display in the application in a proper order, so we 
                // break them up by type, then process each, which saves them back to the DB in an order that maintains item groupings by type
                var itemListsByItemType = allDirectItemsToImport.GroupBy(i => i.ItemType);
                foreach (var itemListByItemType in itemListsByItemType)
                {
                    if (!PopulateContainerWithNonModelItems(structure, orderTransaction, itemContainer, rootPathForTrussImport, itemListByItemType.Key,
                        itemListByItemType.ToList(), out brokenRule))
                    {
                        return false;
                    }
                }
            }

            // Then, import the non-model Items in the Sets contained within the container
            foreach (var importExportSet in importExportItemContainer.Sets.Where(i => i.ItemType == ImportExportItemType.Set || (processAggregateSets && i.ItemType == ImportExportItemType.AggregateSet)))
            {
                // Only proceed with processing the container if there are items in the container hierarchy after we skip over any loaded whole model
                // items.  For example, if the only item in a Set is a whole model Truss, just skip the Set altogether so we don't end up with a bunch of 
                // unneeded empty Sets in the target structure
                if (ItemContainerHierarchyContainsNonModelItems(importExportSet, processAggregateSets))
                {
                    // Find a match as we may be importing into appending an existing structure
                    IItemContainer itemContainerMatch = itemContainer.GetSets().FirstOrDefault(s => s.OriginalReference == importExportSet.OriginalReference);

                    if (itemContainerMatch == null)
                    {
                        // Don't have a match, create a new one
                        itemContainerMatch = CreateNewSet(structure, itemContainer, (ImportExportSet)importExportSet);

                        // Just save progress now so that anything that went wrong to this point stops here
                        if (!processAggregateSets && !_controller!.ExecuteShellSave(false))
                        {
                            brokenRule = new BrokenRule(LormeNix.Infrastructure.Resources.Resource.System_Error_SavingData, null, null);
                            return false;
                        }
                    }
                    // Else, use the set that matches

                    _setIdMap[importExportSet.SetId] = itemContainerMatch.Id;

                    // Iterate Items in this container
                    if (!PopulateContainerWithNonModelItems(structure, orderTransaction, (ImportExportSet)importExportSet, itemContainerMatch, rootPathForTrussImport, processAggregateSets, out brokenRule))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private bool PopulateContainerWithNonModelItems(Structure structure, OrderTransaction orderTransaction, 
                                                        IItemContainer itemContainer, string rootPathForTrussImport, ImportExportItemType importExportItemType, List<ImportExportEntity> itemsToImport, 
                                                        out BrokenRule brokenRule)
        {
            brokenRule = null;

            // Truss and IndividualItem share one path, as do CompositeItem and Opening. Only
            // component items receive rootPathForTrussImport. Any other type fails with a broken
            // rule.
            switch (importExportItemType)
            {
                case ImportExportItemType.Component:
                    return PopulateContainerWithNonModelComponentItems(structure, orderTransaction, itemContainer, rootPathForTrussImport, itemsToImport, out brokenRule);
                case ImportExportItemType.Truss:
                case ImportExportItemType.IndividualItem:
                    return PopulateContainerWithNonModelIndividualItems(structure, orderTransaction, itemContainer, itemsToImport, out brokenRule);
                case ImportExportItemType.CompositeItem:
                case ImportExportItemType.Opening:
                    return PopulateContainerWithNonModelCompositeItems(structure, orderTransaction, itemContainer, itemsToImport, out brokenRule);
                case ImportExportItemType.AggregateItem:
                    return PopulateContainerWithNonModelAggregateItems(structure, orderTransaction, itemContainer, itemsToImport, out brokenRule);
                case ImportExportItemType.ManualItem:
                    return PopulateContainerWithNonModelManualItems(structure, orderTransaction, itemContainer, itemsToImport, out brokenRule);
                case ImportExportItemType.Ancillary:
                    return PopulateContainerWithNonModelAncillaryItems(structure, orderTransaction, itemContainer, itemsToImport, out brokenRule);
                case ImportExportItemType.Service:
                    return PopulateContainerWithNonModelServiceItems(structure, orderTransaction, itemContainer, itemsToImport, out brokenRule);
                default:
                    var errorMessage = string.Format("Unrecognized ImportExportItemType value while importing non-model Items ({0}).", importExportItemType);
                    brokenRule = new BrokenRule(errorMessage, null, null);
                    return false;
            }
        }

        /// <summary>
        /// Treats path as inside baseDirectory only when, after full normalization, it equals the
        /// base or starts with the base plus a separator, ignoring case. The separator check stops
        /// a sibling such as "C:\ImportX" matching base "C:\Import", and normalizing first makes
        /// "..\" segments count. An empty argument stands for the current directory.
        /// </summary>
        private static bool IsPathUnderDirectory(string path, string baseDirectory)
        {
            // Trailing separators are trimmed from both sides so "C:\Import\" and "C:\Import"
            // compare equal and the appended separator is never doubled.
            var baseFullPath = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? Directory.GetCurrentDirectory() : baseDirectory)
                                   .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var fullPath = Path.GetFullPath(string.IsNullOrEmpty(path) ? Directory.GetCurrentDirectory() : path)
                               .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            return string.Equals(fullPath, baseFullPath, StringComparison.OrdinalIgnoreCase) ||
                   fullPath.StartsWith(baseFullPath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
    }
}
