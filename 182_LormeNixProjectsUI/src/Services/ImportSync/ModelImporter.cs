/*
 * Imports, removes and re-syncs a model into a project Structure that belongs to an
 * OrderTransaction, and reports problems as broken rules inside a ResultInfo. Import reads the
 * model file, passes the truss check, clears the structure, builds a StructureModel from the model
 * and the filter XML stored on the structure, and hands it to UpdateStructure. If asked, it then
 * deletes the source file. Sync picks one of three paths from the files in the model's directory:
 * SyncTL, SyncTMDL, or the same read, truss check and UpdateStructure steps without clearing
 * first. Remove wipes the structure's model fields and re-sums pricing up to the order
 * transaction. Both Import and Sync call MaterialApi.Instance.CheckForReset before doing any model
 * work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Utilities.Exceptions;
using LormeNix.Foundation.Utilities.Math;
using LormeNix.Foundation.Validation;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.ManagementApp.Interfaces.Help;
using LormeNix.ManagementApp.Interfaces.Navigation;
using LormeNix.Materials.API;
using LormeNix.ModelApp.BusinessEntities;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.BoxStructure;
using LormeNix.ProjectManagement.BusinessEntities.BoxStructure.Stagings;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductionConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductionConfiguration;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.IntegrationMessaging.Messages.Models;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.ImportSync.Files.Readers;
using LormeNix.Projects.UI.ViewModels.ImportSync;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Projects.UI.ViewModels;
using LormeNix.Projects.UI.ViewModels.ImportSync.Mapping;
using Path = System.IO.Path;
using LormeNix.ProjectManagement.UI.Helpers.ProductionConfiguration;
using Prism.Events;
using LormeNix.Management.Diagnostics;
using LormeNix.MaterialManagement.BO;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public sealed partial class ModelImporter : IModelImporter
    {
        /// <summary>
        /// Injected collaborators. They are readonly, so each is set once by the constructor and
        /// shared by every call on this instance.
        /// </summary>
        private readonly IModelFileReader _modelFileReader;
        private readonly IModelCategories _modelCategories;
        private readonly ITrussImporter _trussImporter;
        private readonly IItemContainerPopulator _itemContainerPopulator;
        private readonly IGroupCreatorUpdater _groupCreatorUpdater;
        private readonly IPriceService _priceService;
        private readonly IConsolidationService _consolidationService;
        private readonly IImportSyncReverseGroupService _importSyncReverseGroupService;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        private readonly IStructureManagerBC _structureManagerBC;
        private readonly IProjectManagerBC _projectManagerBC;
        private readonly IMgmtSchemeManagerBC _mgmtSchemeManagerBC;
        private readonly ITrussLibraryService _trussLibraryService;
        private readonly IEventAggregator _eventAggregator;
        private readonly FeatureSuppressionSettingsHelper _featureSuppressionHelper;

        /// <summary>
        /// Stores each injected collaborator in its matching field. No other setup happens here, so
        /// any instance is ready to use right after construction.
        /// </summary>
        public ModelImporter(IModelFileReader modelFileReader, 
            IModelCategories modelCategories, 
            ITrussImporter trussImporter, 
            IItemContainerPopulator itemContainerPopulator,
            IGroupCreatorUpdater groupCreatorUpdater, 
            IPriceService priceService, 
            IConsolidationService consolidationService,
            IImportSyncReverseGroupService importSyncReverseGroupService,
            IOrderTransactionManagerBC orderTransactionManagerBC,
            IStructureManagerBC structureManagerBC,
            IProjectManagerBC projectManagerBC,
            IMgmtSchemeManagerBC mgmtSchemeManagerBC,
            ITrussLibraryService trussLibraryService,
            IEventAggregator eventAggregator,
            FeatureSuppressionSettingsHelper featureSuppressionHelper)
        {
            _modelFileReader = modelFileReader;
            _modelCategories = modelCategories;
            _trussImporter = trussImporter;
            _priceService = priceService;
            _itemContainerPopulator = itemContainerPopulator;
            _groupCreatorUpdater = groupCreatorUpdater;
            _consolidationService = consolidationService;
            _importSyncReverseGroupService = importSyncReverseGroupService;
            _orderTransactionManagerBC = orderTransactionManagerBC;
            _structureManagerBC = structureManagerBC;
            _projectManagerBC = projectManagerBC;
            _mgmtSchemeManagerBC = mgmtSchemeManagerBC;
            _trussLibraryService = trussLibraryService;
            _featureSuppressionHelper = featureSuppressionHelper;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// The result stays ResultInfo.ValidResult unless the read fails or UpdateStructure reports
        /// rules. When CheckForProblemsWithTrusses returns false, nothing is cleared or updated and
        /// the method still returns ValidResult.
        /// </summary>
        public ResultInfo Import(string file, Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, string importPatternXML, BackgroundWorker worker, bool copyModelFilesOnly, bool moveModel)
        {
            Log.Debug("ModelImporter.Import|Importing model|File=" + file + ",Structure=" + structure?.Reference);
            ResultInfo result = ResultInfo.ValidResult;
            MaterialApi.Instance.CheckForReset();

            // read the model file
            var modelInfo = this._modelFileReader.ReadModelFileForImport(file, structure, orderTransaction, copyModelFilesOnly, importPatternXML);
            // Both the model info and its FramingModel must be present. Otherwise the else branch
            // returns a single ModelSyncBrokenRule that names the file.
            if (modelInfo != null && modelInfo.FramingModel != null)
            {
                // The truss check runs before the clear, so a rejected model leaves the existing
                // structure content untouched.
                if (this.CheckForProblemsWithTrusses(modelInfo.FramingModel, structure))
                {
                    // Progress is reported once, as 0, after the truss check passes and before the
                    // long clear and update steps.
                    worker.ReportProgress(0);

                    // clear out the existing structure before importing
                    this.ClearStructureBeforeImport(structure, false);

                    // Reset the "OptionImportAllFailedOrUndesignedItems" setting
                    this._itemContainerPopulator.ResetImportAllFailedOrUndesignedItemsOption();

                    // populate the structure with the relevant item containers for importing
                    var structureModel = new StructureModel(modelInfo, this._modelCategories, 
                                                            importPatternXML, structure.ReleaseGroupLevelFilterXML,
                                                            structure.PackagesFilterXML, structure.BOMShoppingCartsFilterXML);

                    // update the structure with the relevant item containers for importing
                    result = new ResultInfo(UpdateStructure(structure, orderTransaction, pricingEngine, structureModel, true));
                    // Dropped-member messages and the file move only happen when UpdateStructure
                    // returned no error.
                    if (!result.HasError)
                    {
                        if (structureModel.DroppedMembers.Any())
                        {
                            // Builds one line for each dropped member. A component item that is a
                            // child of a component item shows its Description, and any other key
                            // shows its Name, followed by the member label. For example, an item
                            // named A1 with members labelled T1 and T2 gives "A1 Member:  T1" and
                            // "A1 Member:  T2", with two spaces after the colon.
                            var droppedMembers = structureModel.DroppedMembers.SelectMany(x => x.Value.Select(y => $@"{(x.Key.IsChildOfComponentItem ? ((ComponentItem)x.Key).Description : ((ComponentItem)x.Key).Name)} Member:  {y.Label}"));

                            // The import has already succeeded at this point, so the dropped
                            // members are only reported to the user and do not change the result.
                            MessageBoxEx.ShowErrorMessages(Resource.ModelImport_DroppedMembers, droppedMembers);
                        }

                        // resource this is done to help clients import the model by building the model in their build machine and then copy the
                        // build model into the imports folder, if the import is successful move the model otherwise leave it so they can try again
                        if (moveModel)
                        {
                            // Any failure while checking or deleting is caught and shown to the
                            // user, and the returned result stays as it was.
                            try
                            {
                                // A sibling file named with ".lok" appended (for example
                                // "model.xml.lok" for "model.xml") marks the model as in use.
                                // Throwing sends control to the catch block, so the model file is
                                // left in place.
                                if (FileSystemLogger.File.Exists(file + ".lok", "Import"))
                                {
                                    throw new Exception(Resource.ModelMove_FileInUse);
                                }

                                // The file is deleted only if it still exists, so a file that has
                                // already gone is not treated as an error.
                                if (FileSystemLogger.File.Exists(file, "Import"))
                                {
                                    FileSystemLogger.File.Delete(file, "Import");
                                }
                            }
                            catch (Exception ex)
                            {
                                // The exception text is appended to the generic move-error
                                // message.
                                MessageBoxEx.ShowErrorMessage(Resource.ModelMove_Error + ex.Message);
                            }
                        }
                    }
                }
            }
            else
            {
                // A failed or empty read produces exactly one broken rule for the file.
                var brokenRules = new List<BrokenRule>();
                brokenRules.Add(new ModelSyncBrokenRule(file));

                result = new ResultInfo(brokenRules);
            }

            return result;
        }

        /// <summary>
        /// removeManualComponentItems only reaches ClearStructureBeforeImport, so it has no effect
        /// when clearStructure is false. The model fields below are reset in either case.
        /// </summary>
        public ResultInfo Remove(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, bool removeManualComponentItems, bool clearStructure)
        {          
            if (clearStructure)
            {
                // clear out the existing structure before importing
                this.ClearStructureBeforeImport(structure, removeManualComponentItems);
            }

            // The model type goes to NONE, the level count to empty and both dates to
            // DateTime.MinValue. Nulling the three filter XML values means the next Import builds
            // its StructureModel with no stored filters.
            UpdateModelType(structure, ModelType.NONE);
            structure.NumberOfLevel = string.Empty;
            structure.ModelSavedDateTime = DateTime.MinValue;
            structure.ModelSyncDateTime = DateTime.MinValue;
            structure.ReleaseGroupLevelFilterXML = null;
            structure.PackagesFilterXML = null;
            structure.BOMShoppingCartsFilterXML = null;

            // sum pricing up to the OT
            pricingEngine.SumPricingToOT(orderTransaction);

            // Pricing is summed before this call, so the order transaction passed to
            // UpdateFromRemove already carries the re-summed totals.
            return new ResultInfo(_orderTransactionManagerBC.UpdateFromRemove(orderTransaction, structure));
        }

        /// <summary>
        /// Requires structure.ModelId to be set, because it is cast to Guid to locate the model's
        /// directory and file.
        /// </summary>
        public ResultInfo Sync(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, string importPatternXML, BackgroundWorker worker)
        {
            Log.Debug("ModelImporter.Sync|Syncing|Structure=" + structure?.Reference);
            List<BrokenRule> syncBrokenRules = new List<BrokenRule>();
            MaterialApi.Instance.CheckForReset();
            var modelPath = ModelRetrievalAPI.GetModelPathByModelId((Guid)structure.ModelId);
            string modelDir = modelPath.FullPath;
            string modelFilePath = modelPath.FilePath;
            // Any file in the model directory with a .tl extension (case-insensitive) selects the
            // TL path. This check is made first, so it wins even when the model file's own
            // extension matches the TMDL extension.
            var isTechlamSync = FileSystemLogger.Directory.GetFiles(modelDir, "Sync").Any(s => string.Equals(Path.GetExtension(s), ".tl", StringComparison.OrdinalIgnoreCase));
            // The TMDL path depends only on the model file's extension, compared
            // case-insensitively with the resource value.
            var isTMDLSync = string.Equals(Path.GetExtension(modelFilePath), Resource.ImportTractGroups_TractGroupsFileExtension, StringComparison.OrdinalIgnoreCase);
            
            if (isTechlamSync)
            {
                // SyncTL receives syncBrokenRules and can add its problems to the result returned
                // below.
                SyncTL(structure, orderTransaction, pricingEngine, modelFilePath, syncBrokenRules);
            }
            else if (isTMDLSync)
            {
                // SyncTMDL takes a list, so the single structure is wrapped in one. It is not
                // given syncBrokenRules, so this path adds nothing to the returned result.
                SyncTMDL(new List<Structure>() { structure }, modelFilePath, pricingEngine, worker);
            }
            else
            {
                // read the model file
                string modelFile;
                // Set by the reader together with modelFile, and used to skip the rest of the sync
                // when reading failed.
                bool errorReadingModelFile;

                var modelInfo = this._modelFileReader.ReadModelFileForSync(orderTransaction, structure, syncBrokenRules,
                                                                            out modelFile, out errorReadingModelFile,
                                                                            importPatternXML);
                if (!errorReadingModelFile)
                {
                    // Unlike Import, the option reset happens before the truss check, and the
                    // structure is not cleared. UpdateStructure receives false here where Import
                    // passes true.
                    if (modelInfo != null && modelInfo.FramingModel != null)
                    {
                        // Reset the "OptionImportAllFailedOrUndesignedItems" setting
                        this._itemContainerPopulator.ResetImportAllFailedOrUndesignedItemsOption();

                        if (this.CheckForProblemsWithTrusses(modelInfo.FramingModel, structure))
                        {
                            worker.ReportProgress(0);

                            // populate the structure with the relevant item containers for importing
                            var structureModel = new StructureModel(modelInfo, this._modelCategories, 
                                                                    importPatternXML, structure.ReleaseGroupLevelFilterXML,
                                                                    structure.PackagesFilterXML, structure.BOMShoppingCartsFilterXML);

                            // update the structure with the relevant item containers for importing
                            syncBrokenRules.AddRange(UpdateStructure(structure, orderTransaction, pricingEngine, structureModel, false));
                        }
                    }
                    else
                    {
                        // Separates a model file that exists but yielded no framing model
                        // (ModelSyncBrokenRule) from a missing file (FilePathBrokenRule).
                        if (FileSystemLogger.File.Exists(modelFile, "Sync"))
                        {
                            syncBrokenRules.Add(new ModelSyncBrokenRule(modelFile));
                        }
                        else
                        {
                            syncBrokenRules.Add(new FilePathBrokenRule(modelFile));
                        }
                    }  
                }
            }        

            // Every path returns through this list. A failed truss check or a TMDL sync therefore
            // returns whatever rules were collected, possibly none.
            return new ResultInfo(syncBrokenRules);
        }
    }
}
