/*
 * Prepares target structures for an import and then loads one exported structure into an existing
 * structure of an order transaction. PrepareForImport runs first: it reconciles how many
 * structures the file holds with how many targets there are, asks the user to confirm any
 * replacement or loss of data, and then cleans the targets and removes their files.
 * ImportAStructure then fills one target in a fixed order: attachments, pattern choice, filters,
 * variables, model import or link, audit records, user-defined values, non-model items, aggregate
 * sets, pricing, delivery groups and saves. The model import and sync calls report through
 * ModelImportOrSyncProcessCompleted, which writes _modelOrTrussImportErrors, a field that
 * ImportAStructure clears before each call and reads right after it. _aggregatedItems and
 * _setIdMap are also shared fields, and they are reset for each structure.
 */
using Microsoft.Win32;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.ReadOnlyBusinessEntities;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.DistributionGroups;
using LormeNix.Common.BusinessManagers.IntegrationMessaging;
using LormeNix.Common.Loaders;
using LormeNix.Common.UI;
using LormeNix.Common.UI.ViewModels.Settings;
using LormeNix.Defaults.Interfaces;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Base;
using LormeNix.Infrastructure.AuditTracking.InquiriesQuotesOrders;
using LormeNix.Infrastructure.AuditTracking.ProductItemStructures;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Diagnostics.ExceptionHandling;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Extensions;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Managers;
using LormeNix.Infrastructure.Managers.DataAccessesSupport;
using LormeNix.IntegrationMessaging.Messages.Inquiry;
using LormeNix.Management.Diagnostics;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using Group = LormeNix.ProjectManagement.BusinessEntities.Groups.Group;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Valuations;
using LormeNix.ProjectManagement.BusinessRules.ProductItemStructures;
using LormeNix.ProjectManagement.Common.Loaders;
using LormeNix.ProjectManagement.Common.Services;
using LormeNix.ProjectManagement.Common.UI.ViewModels.Settings;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Dialogs.ImportExport;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.ValueConverters;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.ViewModels;
using Page = LormeNix.ProjectManagement.BusinessEntities.Page;
using InfrastructureResource = LormeNix.Infrastructure.Resources.Resource;
using Prism.Events;
using Prism.Modularity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using Unity;
using Unity.Resolution;
using SDE = System.Diagnostics.Debug;
using WinFormMessageBox = LormeNix.Foundation.UI.Controls.MessageBoxEx;
using WinFormMessageBoxResultValue = LormeNix.Foundation.UI.Controls.MessageBoxEx.ResultValue;
using SelectTemplateDialogViewModel = LormeNix.Projects.UI.Dialogs.Quoting.SelectTemplateDialogViewModel;

namespace LormeNix.Projects.UI.Services
{
    public partial class ImportExportService : StructureServiceBase
    {
        #region Methods

        /// <summary>
        /// Given a file path to an import/export file, read the file and parse the contents into a collection of Structure objects
        /// </summary>
        /// <param name="structure">ProjectManagement.BusinessEntities.ProductItemStructures.Structure to create or edit. Id and DatabaseId should already be set (required)</param>
        /// <param name="linkedParentStructure">ProjectManagement.BusinessEntities.ProductItemStructures.Structure to show on the model popout menu. Id and DatabaseId should already be set (required)</param>
        /// <param name="orderTransaction">The PMS.BusinessEntities.InquiriesQuotesOrders.OrderTransaction that contains or will contain the Structures. Core property should already be set (required)</param>
        /// <param name="importExportStructure">CoreBusinessEntities.ImportExport.ImportExportStructure to pull data from</param>
        /// <param name="dataToImportPath">Path to the root directory that contains all associated files for a Structure being imported to a single Arrangement/Package</param>
        /// <param name="hasDeliveryGroupsToImport">True if any Structure being imported to a OT has an associated DeliveryGroup, or a Structure being imported to a Structure has an associated DeliveryGroup. False otherwise</param>
        /// <param name="useExistingStructureImportPattern">If true, creating a new Structure within a OT and that Structure has a ImportPattern that cannot be found, use the facility's current active ImportPattern</param>
        private bool ImportAStructure(ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure, ProjectManagement.BusinessEntities.ProductItemStructures.Structure linkedParentStructure, OrderTransaction orderTransaction, ImportExportStructure importExportStructure, string dataToImportPath,
                                      bool hasDeliveryGroupsToImport, bool useExistingStructureImportPattern, out BrokenRule brokenRule)
        {
            // An out parameter must be assigned on every path, so it starts as null and is set
            // only when a step fails.
            brokenRule = null;
            string importPatternXML;
            MgmtScheme importPattern;
            IEnumerable<BrokenRule> brokenRules;
            // Copy the associated attachment path files - attachments are in a nested folder of a folder with the structures import reference as the name
            if (!string.IsNullOrWhiteSpace(structure.AttachmentPath.FullPath))
            {
                // Attachments are read from the import folder, under the attachments root folder,
                // in a subfolder named after the structure's reference with invalid file name
                // characters replaced by '-'. The copy only runs when the target structure has an
                // attachment path.
                var sourceAttPath = Path.Combine(dataToImportPath, Resource.ImportExport_AttachmentsRootFolder, FileHelper.ReplaceInvalidFileNameChars(importExportStructure.Reference, '-'));
                if (!_inputOutputProcessHelper.CopyFilesInDirectory(sourceAttPath, structure.AttachmentPath.FullPath, true, null, out brokenRule))
                {
                    // A failed attachment copy stops the import before any pattern, model or item
                    // data has been touched.
                    return false;
                }
            }

            //Get the import pattern - if its the same as the facilities and has an import pattern xml, use the xml included with the file and not the actual xml currently in the db (incase it changed)
            if (useExistingStructureImportPattern)
            {
                // With this flag the pattern is looked up by the target structure's own pattern
                // name. Without it, the pattern is looked up by the name stored in the file. Both
                // lookups ignore case and take the first match.
                importPattern = _availableImportPatterns.FirstOrDefault(ip => ip.Name.Equals(structure.ModelImportPatternBasedOnName, StringComparison.InvariantCultureIgnoreCase));
            }
            else
            {
                importPattern = _availableImportPatterns.FirstOrDefault(ip => ip.Name.Equals(importExportStructure.ImportPatternName, StringComparison.InvariantCultureIgnoreCase));
            }

            if (importPattern != null)
            {
                // The XML embedded in the file is used only when the chosen pattern has the same
                // name as the file's pattern and the embedded XML is non-blank and valid for the
                // facility. In every other case the current XML from the database is used.
                if (importPattern.Name.Equals(importExportStructure.ImportPatternName, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!string.IsNullOrWhiteSpace(importExportStructure.ModelImportPatternXML) && MgmtSchemeManagerBC.IsImportPatternXMLValid(importExportStructure.ModelImportPatternXML, _facility))
                    {
                        importPatternXML = importExportStructure.ModelImportPatternXML;
                    }
                    else
                    {
                        importPatternXML = importPattern.XML;
                    }
                }
                else
                {
                    importPatternXML = importPattern.XML;
                }
            }
            else
            {
                // When no pattern matches, the structure keeps its own pattern XML. importPattern
                // can still be null here, and the Child branch then keeps the structure's pattern name.
                importPattern = _availableImportPatterns.FirstOrDefault(ip => ip.Name.Equals(structure.ModelImportPatternBasedOnName, StringComparison.InvariantCultureIgnoreCase));
                importPatternXML = structure.ModelImportPatternXML;
            }

            //If there is data to update/save, do it
            if (!string.IsNullOrWhiteSpace(importExportStructure.ReleaseGroupLevelFilterXML))
            {
                // A blank value in the file keeps the structure's existing filter, so a file
                // without filters does not erase them.
                structure.ReleaseGroupLevelFilterXML = importExportStructure.ReleaseGroupLevelFilterXML;
            }

            if (!string.IsNullOrWhiteSpace(importExportStructure.PackagesFilterXML))
            {
                // The packages filter is processed against importPatternXML, so it depends on the
                // pattern choice above having already run.
                structure.PackagesFilterXML = ProcessPackagesFilterXml(importPatternXML, importExportStructure.PackagesFilterXML);
            }

            if (!string.IsNullOrWhiteSpace(importExportStructure.BOMShoppingCartsFilterXML))
            {
                structure.BOMShoppingCartsFilterXML = ProcessBOMShoppingCartsFilterXml(importPatternXML, importExportStructure.BOMShoppingCartsFilterXML);
            }

            //Variables
            string modelFilePath;
            // Variables are imported before the model, and a failure here returns before any model
            // import or link is attempted.
            if (!ImportVariables(structure, importExportStructure, out brokenRule))
            {
                return false;
            }

            //Model
            if (importExportStructure.LinkStatus == ImportExportStructureLinkStatus.None || importExportStructure.LinkStatus == ImportExportStructureLinkStatus.Parent)
            {
                // When the model file path is absolute, Path.Combine returns it unchanged, and the
                // inside-folder check below then rejects a path outside the import folder. A
                // missing or rejected model file skips the model step silently and the import
                // continues.
                modelFilePath = Path.Combine(dataToImportPath, importExportStructure.ModelFilePath);
                if (IsPathInsideFolder(modelFilePath, dataToImportPath) && FileSystemLogger.File.Exists(modelFilePath, "ImportAStructure"))
                {
                    // Cleared so that errors left over from an earlier structure are not mistaken
                    // for this import's errors. The check after the call only sees errors if the
                    // callback has run by the time PerformModelImport returns.
                    _modelOrTrussImportErrors = null;

                    var importArgs = new ImportModelArgs(orderTransaction, structure, importPattern, _controller.PricingEngine, false, false, modelFilePath, importPatternXML, _controller.ShellId);
                    _importSyncService.PerformModelImport(importArgs, ModelImportOrSyncProcessCompleted);

                    if (_modelOrTrussImportErrors != null && _modelOrTrussImportErrors.Any())
                    {
                        brokenRule = _modelOrTrussImportErrors.First();
                        // The transaction is signalled as updated even on failure, because the
                        // model import may already have changed it.
                        _controller.SignalEntityAsUpdated(typeof(OrderTransaction));
                        return false;
                    }
                }
            }
            else if (importExportStructure.LinkStatus == ImportExportStructureLinkStatus.Child)
            {
                // When no pattern was found, the structure keeps the pattern name it already had,
                // while its XML is still replaced with importPatternXML.
                structure.ModelImportPatternBasedOnName = importPattern?.Name ?? structure.ModelImportPatternBasedOnName;
                structure.ModelImportPatternXML = importPatternXML;
                structure.HasImportPatternChangedSinceLastSync = false;

                // A null result and an empty result are both treated as a successful link.
                brokenRules = _structureManagerBC.LinkStructure(structure, linkedParentStructure.Id, linkedParentStructure.DatabaseId.Value, orderTransaction);

                if (brokenRules == null || !brokenRules.Any())
                {
                    // ModelId.Value throws if the structure has no ModelId at this point. When the
                    // linked model's file does not exist, the sync and the link events are skipped
                    // but the import goes on.
                    if (FileSystemLogger.File.Exists(ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FilePath, "ImportAStructure"))
                    {
                        _modelOrTrussImportErrors = null;

                        _importSyncService.SyncModelToStructure(structure, orderTransaction, _controller.PricingEngine, _controller.ShellId, ModelImportOrSyncProcessCompleted);

                        if (_modelOrTrussImportErrors != null && _modelOrTrussImportErrors.Any())
                        {
                            brokenRule = _modelOrTrussImportErrors.First();
                            _controller.SignalEntityAsUpdated(typeof(OrderTransaction));
                            return false;
                        }

                        // The event is published for both the child and its parent so that views
                        // of each can refresh their link state. It is only published after a sync
                        // with no errors.
                        _eventAggregator.GetEvent<StructureLinkStatusChangedEvent>().Publish(new StructureLinkStatusChangedEventArgs(structure.Id));
                        _eventAggregator.GetEvent<StructureLinkStatusChangedEvent>().Publish(new StructureLinkStatusChangedEventArgs(linkedParentStructure.Id));
                    }
                }
                else
                {
                    brokenRule = brokenRules.First();
                    return false;
                }
            }

            //Add Audit Trail
            CreateAuditHistoryRecordsToImport(structure.Id, importExportStructure.AuditHistoryRecords);

            //UserDefinedValues
            brokenRules = ImportUserDefinedValues(structure, importExportStructure.UserDefinedValues);

            // Only the first of the returned rules is passed back to the caller.
            if (brokenRules.Any())
            {
                brokenRule = brokenRules.First();
                return false;
            }

            // Fresh collections for each structure. The check after the first save only sees
            // aggregated items added after this reset, so entries from a previously imported
            // structure are not processed again.
            _aggregatedItems = new List<Tuple<IndividualItem, int>>();
            _setIdMap = new Dictionary<int, Guid>();

            //Non-Model Items
            if (!ImportNonModelItems(structure, orderTransaction, importExportStructure, dataToImportPath, false, out brokenRule))
            {
                return false;
            }

            //Save our values now, for the next steps if it fails somewhere, we don't want to lose what we have now
            if (!_controller.ExecuteShellSave(false))
            {
                // A failed save is reported with a generic saving error rather than any detail
                // from the save itself.
                brokenRule = new BrokenRule(InfrastructureResource.System_Error_SavingData);
                return false;
            }

            if (_aggregatedItems.Any())
            {
                // Aggregate sets are only processed when the non-model item step collected at
                // least one aggregated item.
                if (!ProcessAggregateSets(structure, orderTransaction, importExportStructure, dataToImportPath, out brokenRule))
                {
                    return false;
                }

                //Save aggregate values now, for the next steps if it fails somewhere, we don't want to lose what we have now
                if (!_controller.ExecuteShellSave(false))
                {
                    brokenRule = new BrokenRule(InfrastructureResource.System_Error_SavingData);
                    return false;
                }
            }

            // Cascade pricing/off-sheet quantities down from the Structure, and report any errors to the user
            var errors = new List<BrokenRule>(ReplacePricingAndOtherDataForAllModelItems(structure, orderTransaction, importExportStructure));

            if (errors.Any())
            {
                // The wait cursor is cleared while the warning is shown and then restored. Pricing
                // problems are only shown to the user; they do not stop the import.
                Mouse.OverrideCursor = null;
                WinFormMessageBox.ShowWarningMessages(Resource.ImportExport_ItemPricingUpdateProblemsError, "", errors.Select(err => err.ErrorMessage),
                    WinFormMessageBox.MessageBoxExButton.OK);
                Mouse.OverrideCursor = Cursors.Wait;
            }

            // Delivery groups are auto-populated only when the file brought none and the project's
            // facility has auto-populate turned on.
            if (!hasDeliveryGroupsToImport && _controller.CachedCurrentProject.Facility.AutoPopulateSdg)
            {
                // A structure with no delivery group gets a new one, which is saved before it is
                // populated. A structure that already has groups is populated directly, with true
                // passed as the last argument instead of false.
                if (!structure.DeliveryGroups.Any())
                {
                    var groupManagerBC = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
                    string invalidPropertyMessage;

                    brokenRule = groupManagerBC.CreateNewGroup(structure, out var _, orderTransaction, GroupType.Delivery, null, null, null, null,
                        null, null, null, false, false, true, out var newDeliveryGroup, out invalidPropertyMessage, out _, false, "ImportExportService.CreateDeliveryGroup");

                    // The new group is added and populated only when creation returned no rule.
                    if (brokenRule == null)
                    {
                        structure.DeliveryGroupsCollection.Add(newDeliveryGroup as StructureDeliveryGroup);

                        if (_controller.ExecuteShellSave(false))
                        {
                            // Populating runs only after the new group has been saved
                            // successfully.
                            _groupCreatorUpdater.AutoPopulateDeliveryGroup(structure, structure.Items, false);
                        }
                    }
                }
                else
                {
                    _groupCreatorUpdater.AutoPopulateDeliveryGroup(structure, structure.Items, true);
                }
            }

            //Save our values now, for the next steps if it fails somewhere, we don't want to lose what we have now
            if (!_controller.ExecuteShellSave(false))
            {
                brokenRule = new BrokenRule(InfrastructureResource.System_Error_SavingData);
                return false;
            }

            // The change is tagged as a model import or sync, so the project tree can refresh this
            // structure under its transaction.
            var projectTreeEntityInfoChangedEventArgs = new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.ModelImportOrSync, typeof(ProjectManagement.BusinessEntities.ProductItemStructures.Structure), typeof(OrderTransaction),
                structure, structure.TransactionsId, _controller.ShellId, structure.TransactionsDbId);

            _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(projectTreeEntityInfoChangedEventArgs);

            return true;
        }

        /// <summary>
        /// Handles the reporting of errors that occured during the model import/sync process
        /// </summary>
        /// <param name="sender">sender who triggered this event</param>
        /// <param name="e">Worker complete event args</param>
        private void ModelImportOrSyncProcessCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Checks are made in order: an exception wins; then a result that is a sequence of
            // rules is used as is; then any other non-null result is wrapped in a single rule
            // using its text. An empty run with no error and no result leaves the field as the
            // caller set it, which is null, and that means success.
            if (e.Error != null)
            {
                _modelOrTrussImportErrors = new[] { new BrokenRule(e.Error) };
            }
            else if (e.Result is IEnumerable<BrokenRule>)
            {
                _modelOrTrussImportErrors = (IEnumerable<BrokenRule>)e.Result;
            }
            else if (e.Result != null)
            {
                var res = string.Format(Resource.ImportExport_UnknownModelImportError, e.Result.ToString());
                _modelOrTrussImportErrors = new[] { new BrokenRule(res) };
            }
        }

        /// <summary>
        /// Resolves both paths to full form and then does a case-insensitive prefix test. A blank
        /// folder means the current directory.
        /// </summary>
        private static bool IsPathInsideFolder(string path, string folder)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // Adding the trailing separator stops a sibling folder with a longer name from
            // passing. For example, a root of C:\data becomes C:\data\, so C:\data2\m.x fails,
            // while C:\data\m.x passes.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }

            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns false whenever the import must not go ahead, either because the user cancelled
        /// or because of an error already shown to the user. Targets are only cleaned after every
        /// check and confirmation has passed.
        /// </summary>
        private bool PrepareForImport(EntityCollection<ProjectManagement.BusinessEntities.ProductItemStructures.Structure> structuresToImportTo, OrderTransaction orderTransaction,
            bool importingToOT, ImportExportFileDetails importExportFileDetails)
        {
            string resultMessage = string.Empty;

            // Counts that differ are only resolved when there is exactly one target. For example,
            // one target and three structures in the file opens a picker, while two targets and
            // three structures in the file shows an error.
            if (structuresToImportTo.Count() != importExportFileDetails.DataToImportDetails.Structures.Count())
            {
                if (structuresToImportTo.Count() == 1)
                {
                    List<ImportExportStructuresNodeModel> importExportStructuresNodeModels = GenerateImportStructureNodeModels(importExportFileDetails.ImportWorkingDirectoryPath, importExportFileDetails.DataToImportDetails.Structures);
                    ImportExportStructuresDialog importExportStructuresDialog = new ImportExportStructuresDialog();
                    // The dialog view model is resolved from the container, with the import flag
                    // and node models passed as constructor parameter overrides.
                    importExportStructuresDialog.ViewModel = _container.Resolve<ImportExportStructuresDialogViewModel>(new ParameterOverride("isImporting", true), new ParameterOverride("importExportStructuresNodeModels", importExportStructuresNodeModels));
                    importExportStructuresDialog.Owner = FindActiveWindow();

                    bool? dialogResult = importExportStructuresDialog.ShowDialog();

                    if (dialogResult != null && (bool)dialogResult)
                    {
                        // The first selected node anywhere in the flattened tree is used.
                        ImportExportStructuresNodeModel selectedIESNodeModel = ImportExportStructuresNodeModel.FlattenNodeTree(importExportStructuresNodeModels).FirstOrDefault(isnm => isnm.IsSelected);

                        // The selected node must be a structure node that has an import structure
                        // attached, otherwise nothing is imported.
                        if (selectedIESNodeModel != null && selectedIESNodeModel.IsStructure && (selectedIESNodeModel.AssociatedImportStructure != null))
                        {
                            ImportExportStructure selectedImportStructure = selectedIESNodeModel.AssociatedImportStructure;

                            // A single selected structure is imported without its link. A Child
                            // loses its link reference and becomes None, and a Parent becomes
                            // None.
                            if (selectedImportStructure.LinkStatus == ImportExportStructureLinkStatus.Child)
                            {
                                selectedImportStructure.LinkReference = string.Empty;
                                selectedImportStructure.LinkStatus = ImportExportStructureLinkStatus.None;
                            }
                            else if (selectedImportStructure.LinkStatus == ImportExportStructureLinkStatus.Parent)
                            {
                                selectedImportStructure.LinkStatus = ImportExportStructureLinkStatus.None;
                            }

                            // The file's structure list is replaced with just the chosen one, so
                            // later steps see counts that match.
                            importExportFileDetails.DataToImportDetails.Structures = new[] { selectedImportStructure };
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (importingToOT)
                    {
                        // The two messages take their counts in opposite order: the transaction
                        // message gets the file count first, and the structure message gets the
                        // target count first.
                        resultMessage = string.Format(Resource.ImportExport_NumberOfStructuresToImportMismatchTransaction, importExportFileDetails.DataToImportDetails.Structures.Count(), structuresToImportTo.Count());
                    }
                    else
                    {
                        resultMessage = string.Format(Resource.ImportExport_NumberOfStructuresToImportMismatchStructure, structuresToImportTo.Count(), importExportFileDetails.DataToImportDetails.Structures.Count());
                    }
                    _inputOutputProcessHelper.ShowErrorMessage(resultMessage);
                    return false;
                }
            }

            if (structuresToImportTo.Count() == 1)
            {
                // The link status is read from the database by the target's DatabaseId, and
                // DatabaseId.Value throws if that is not set.
                var structureLinkStatus = _structureManagerBC.GetStructuresLinkStatusByStructureID(structuresToImportTo.First().DatabaseId.Value);

                if (structureLinkStatus == ProjectManagement.BusinessEntities.ProductItemStructures.StructureLinkStatus.Parent)
                {
                    var result = MessageBoxEx.ShowWarningMessage(Resource.ImportExport_ConfirmReplacementOfParentStructure, MessageBoxEx.MessageBoxExButton.YesNo, FindActiveWindow());

                    // Any answer other than Yes cancels the import before anything is changed.
                    if (result != MessageBoxEx.ResultValue.Yes)
                    {
                        return false;
                    }
                }
            }

            //Check to see if there is any info in the target Structure(s) that will be removed
            var modelPath = string.Empty;
            // Transaction attachments only count when importing to the transaction, the path is
            // non-blank, the folder exists and it holds at least one file in any subfolder.
            var otHasAttachments = importingToOT && !string.IsNullOrWhiteSpace(orderTransaction.AttachmentPath.FullPath) && _filepathService.DoesDirectoryExist(orderTransaction.AttachmentPath.FullPath) &&
                                     FileSystemLogger.Directory.GetFiles(orderTransaction.AttachmentPath.FullPath, "*", SearchOption.AllDirectories, "PrepareForImport").Any();

            // The ternary also stores the model path of the first structure whose model file
            // exists. A structure counts as having a model only when that file exists.
            var structureHasModel = structuresToImportTo.Any(str => !string.IsNullOrWhiteSpace(str.ModelFilePath) && !string.IsNullOrWhiteSpace(FileSystemLogger.File.Exists(str.ModelFilePath, "PrepareForImport") ? modelPath = str.ModelFilePath : null));

            var structureHasVariables = structuresToImportTo.Any(str => str.VariablesCollection != null && str.VariablesCollection.Any());
            var structureHasSetsOrItems = structuresToImportTo.Any(str => str.Items.Any() || str.Sets.Any());
            // A checklist counts only when both the checklist and its type are in the customer
            // item information category.
            var structureHasCInfoCheckLists = structuresToImportTo.Any(str => str.CheckLists.Any(cl => cl.CheckListCategory == CheckListCategory.CustomerItemInformation && cl.CheckListType.CheckListCategory == CheckListCategory.CustomerItemInformation));

            // One prompt covers all of the data that would be lost. When importing to the
            // transaction, the wording depends on whether transaction attachments are present.
            if (otHasAttachments || structureHasModel || structureHasVariables || structureHasSetsOrItems || structureHasCInfoCheckLists)
            {
                if (importingToOT)
                {
                    if (otHasAttachments)
                    {
                        resultMessage = Resource.ImportExport_ConfirmRemovalOfOTAttachmentsAndContentsOfStructuresInTransaction;
                    }
                    else
                    {
                        resultMessage = Resource.ImportExport_ConfirmRemovalOfContentsOfStructuresInTransaction;
                    }
                }
                else
                {
                    resultMessage = Resource.ImportExport_ConfirmRemovalOfContentsOfStructure;
                }
                var removalPromptResult = MessageBoxEx.ShowWarningMessage(resultMessage, MessageBoxEx.MessageBoxExButton.YesNo, FindActiveWindow());

                if (removalPromptResult != MessageBoxEx.ResultValue.Yes)
                {
                    return false;
                }
            }

            // Each target gets its position in the list, 0, 1, 2 and so on, passed to
            // CleanStructure through the post-increment.
            int packageCount = 0;
            //Clear areas of the current Structure that will be overwritten (if whole arrangement, we don't have a "current" structure)
            foreach (ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure in structuresToImportTo)
            {
                CleanStructure(structure, importExportFileDetails.DataToImportDetails, packageCount++);
                CleanInvoiceGroupItemsForStructure(structure, orderTransaction);
            }

            // Existing files are removed only after every structure has been cleaned, and a
            // failure is shown to the user wrapped in the general import failure message.
            if (!RemoveAllExistingFiles(importingToOT, orderTransaction, structuresToImportTo, out BrokenRule removalBrokenRule))
            {
                _inputOutputProcessHelper.ShowErrorMessage(_inputOutputProcessHelper.GetFormattedErrorMessage(false, true, Resource.ImportExport_ImportProcessFailedError, removalBrokenRule));

                return false;
            }

            return true;
        }

        /// <summary>
        /// Cleans up all items that exits within an transactions invoice groups
        /// </summary>
        /// <param name="structure">current structure</param>
        /// <param name="orderTransaction">current transaction</param>
        private void CleanInvoiceGroupItemsForStructure(ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure, OrderTransaction orderTransaction)
        {
            // Only the first invoice group that references the structure is affected. All of that
            // group's items are cleared, and null means no group references the structure.
            var invGroup = orderTransaction.InvoiceGroups.FirstOrDefault(g => g.GroupStructureInfos.Any(gsi => gsi.StructuresId == structure.Id));

            invGroup?.GroupItems.Clear();
        }

        #endregion
    }
}
