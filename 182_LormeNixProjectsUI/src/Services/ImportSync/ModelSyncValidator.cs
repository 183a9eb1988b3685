/*
 * Decides whether a model can be synced into a project structure and carries out that sync with an
 * audit trail. The check needs the model application plug-in, the base class's permission test and
 * a model for the structure, which is either a saved timestamp or a model file found by a
 * background probe whose result is cached per model id under a lock. A sync runs in three steps.
 * AuditSyncModelAction runs the manual audit once per batch and copies its history record for each
 * structure. SyncModelAndAuditContractPriceChange imports the model and records the contract price
 * before and after. CommonService.Update then saves the collected records for each order
 * transaction.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.Helpers;
using LormeNix.Defaults.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Settings;
using LormeNix.Management.Diagnostics;
using LormeNix.Management.Projects.BusinessEntities;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Infrastructure.UI.Services;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using Unity.Resolution;
using LormeNix.Fusion.Model;
using LormeNix.Projects.UI.Events;
using LormeNix.ProjectManagement.BusinessEntities.WorkOrdering;
using IBusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.IBusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    /// <summary>
    /// Relies on the base class for _controller, _auditManager, _auditStructureWrapper,
    /// GetStructure, GetOrderTransaction and the CanPerformStructureOperation overloads.
    /// </summary>
    public class ModelSyncValidator : AuditStructureService, IModelSyncValidator
    {
        private readonly IUnityContainer _container;
        private readonly IExternalProgramsService _externalProgramsService;
        private readonly IManualAudit _manualAudit;
        private readonly IImportSyncService _importSyncService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Guards every read and write of _modelAvailabilityState, which both UI callers and the
        /// Task.Run probes change.
        /// </summary>
        private readonly object _modelAvailabilitySync = new object();
        /// <summary>
        /// Holds one entry per model id. Exists is null until a probe has finished, and Scheduled
        /// is true while a probe is queued or running, so each model has at most one probe in
        /// flight.
        /// </summary>
        private readonly Dictionary<Guid, (bool? Exists, bool Scheduled)> _modelAvailabilityState = new Dictionary<Guid, (bool? Exists, bool Scheduled)>();

        /// <summary>
        /// Initializes ModelSyncValidator
        /// </summary>
        /// <param name="externalProgramsService">IExternalProgramsService</param>
        /// <param name="securityAPI">ISecurityAPI</param>
        /// <param name="importSyncService">IImportSyncService</param>
        /// <param name="manualAudit">IManualAudit</param>
        public ModelSyncValidator(IExternalProgramsService externalProgramsService, ISecurityAPI securityAPI,
            IImportSyncService importSyncService, IManualAudit manualAudit) : base(null, null, securityAPI, importSyncService, null)
        {
            // This constructor gives the base class null for the filepath service, controller and
            // configuration service, and leaves _container and _eventAggregator unset, so
            // background probes here never publish availability events.
            _externalProgramsService = externalProgramsService;
            _importSyncService = importSyncService;
            _manualAudit = manualAudit;
        }

        /// <summary>
        /// Initializes ModelSyncValidator
        /// </summary>
        /// <param name="container">IUnityContainer</param>
        /// <param name="filepathService">IFilepathService</param>
        /// <param name="eventAggregator">IEventAggregator</param>
        /// <param name="importSyncService">IImportSyncService</param>
        /// <param name="controller">IProjectsController</param>
        /// <param name="externalProgramsService">IExternalProgramsService</param>
        /// <param name="businessOrganizationConfigurationService">IBusinessOrganizationConfigurationService</param>
        /// <param name="securityAPI">ISecurityAPI</param>
        /// <param name="manualAudit">IManualAudit</param>
        public ModelSyncValidator(IUnityContainer container, IFilepathService filepathService, IEventAggregator eventAggregator, IImportSyncService importSyncService, IProjectsController controller, IExternalProgramsService externalProgramsService, IBusinessOrganizationConfigurationService businessOrganizationConfigurationService, ISecurityAPI securityAPI, IManualAudit manualAudit)
            : base(filepathService, controller, securityAPI, importSyncService, businessOrganizationConfigurationService)
        {
            // The container is used only to resolve the structure selector dialog in the
            // parameterless AuditThenSyncStructure.
            _container = container;
            _eventAggregator = eventAggregator;
            _manualAudit = manualAudit;
            _importSyncService = importSyncService;
            _externalProgramsService = externalProgramsService;
        }

        #region Interface Implementations
        /// <summary>
        /// Determine if when the sync structure option is clicked that the callback should proceed with the task.
        /// </summary>
        /// <returns>true if the callback should proceed; otherwise false.</returns>
        public bool CanSyncStructure()
        {
            // Starts false, so any branch that finds no eligible structure, or a missing plug-in,
            // reports that sync is not possible.
            var canSyncStructure = false;
            //Cannot sync a structure when the model application plugin is not available
            if (_externalProgramsService.IsModelApplicationPlugInAvailable)
            {
                // With a project selected, any one eligible structure in any of its order
                // transactions is enough to enable sync.
                var project = _controller.CachedSelectedObject as Project;
                if (project != null)
                {
                    foreach (OrderTransaction orderTransaction in project.OrderTransactions)
                    {
                        // Shallow-loaded, archived and purged order transactions are skipped
                        // entirely.
                        if (!orderTransaction.ShallowLoaded && !orderTransaction.IsArchived && !orderTransaction.IsPurged)
                        {
                            //if the structure is restricted then we should not be able to sync
                            if (!orderTransaction.Structures.Any(structure => structure.IsRestricted))
                            {
                                foreach (var structure in orderTransaction.Structures)
                                {
                                    // The loop does not stop at the first match, so
                                    // StructureHasAssociatedModel runs for every permitted
                                    // structure, and each one gets its background probe scheduled.
                                    // The && means permission is checked first and availability
                                    // only for permitted structures.
                                    if (CanPerformStructureOperation(structure, orderTransaction) && StructureHasAssociatedModel(structure))
                                    {
                                        canSyncStructure = true;
                                    }
                                }
                            }
                        }
                    }
                }
                //CR-T95581:SY19 only checks for components in structures and thus doesn't require a valid structure id/guid.
                //This support is required for this operation to work for OTs that were imported without structures (i.e., no model). This is because
                //a structure guid is randomly generated and is not stamped into the model's xml.
                else if (_controller.CachedSelectedObject is OrderTransaction && _controller.CachedCurrentOrderTransaction.Structures.Count() > 1)
                {
                    //if the structure is restricted then we should not be able to sync
                    if (!_controller.CachedCurrentOrderTransaction.Structures.Any(structure => structure.IsRestricted))
                    {
                        // Reached only when an order transaction with more than one structure is
                        // selected; it uses the overload without an order transaction argument.
                        foreach (var structure in _controller.CachedCurrentOrderTransaction.Structures)
                        {
                            if (CanPerformStructureOperation(structure) && StructureHasAssociatedModel(structure))
                            {
                                canSyncStructure = true;
                            }
                        }
                    }
                }
                else
                {
                    // Covers the single-structure case, such as an order transaction with at most
                    // one structure, or any other selection.
                    var structure = GetStructure();
                    canSyncStructure = CanPerformStructureOperation(structure) && StructureHasAssociatedModel(structure);
                }
            }
            // The result can be stale: a structure whose model file has just appeared reports
            // false until the background probe has stored its result.
            return canSyncStructure;
        }

        /// <summary>
        /// This is a method used in IDeveloper and other non-pagedViewtab containers within
        ///  the shell and task pane in an attempt to share the code base with message handling of 
        ///  projects and components when a model is saved to the component layer.
        ///  This logic is supported within the component editor in the PagedViewTab.
        /// </summary>
        /// <param name="structure">modelstructure since this method gets used by Developer within project or the library where
        ///  the structure supports IModelStructure</param>
        /// <param name="facility">facility:potentially a specific mfg plant or the project office.</param>
        /// <returns>Returns true;otherwise false.</returns>
        public bool CanSyncStructure(IModelStructure structure, IPermissionFacility facility)
        {
            var canSyncStructure = false;

            //Cannot sync a structure when the model application plugin is not available
            if (_externalProgramsService.IsModelApplicationPlugInAvailable)
            {
                // Applies the same plug-in, permission and model checks to one structure against
                // an explicit facility, with no lookup of the current selection.
                canSyncStructure = CanPerformStructureOperation(structure, facility) && StructureHasAssociatedModel(structure);
            }

            return canSyncStructure;
        }

        /// <summary>
        /// Audits then syncs the model to the structure or structures based on the current selection.
        /// </summary>
        public void AuditThenSyncStructure(Structure structure, OrderTransaction orderTransaction, Facility facility)
        {
            // Uses the facility overload of CanSyncStructure, so it does not depend on the
            // controller's current selection.
            if (CanSyncStructure(structure, facility))
            {
                // A null result tells AuditSyncModelAction to run the manual audit itself.
                AuditResult auditResult = null;
                var records = new List<HistoryRecord>();

                // A failed audit returns before anything is synced or saved. When the audit never
                // runs, syncRecord stays null and the sync still happens, but with no price-change
                // record.
                AuditSyncModelAction(structure, orderTransaction, facility.Id, ref auditResult, records, out var syncRecord);
                if (auditResult != null && !auditResult.IsSuccess)
                {
                    return;
                }

                // Outside the shell, a fresh pricing engine and Guid.Empty as shell id stand in
                // for the controller's engine and ShellId.
                SyncModelAndAuditContractPriceChange(structure, orderTransaction, PricingEngineFactory.Create(orderTransaction), Guid.Empty, syncRecord, records);
                new CommonService().Update(orderTransaction, records);
            }
        }

        /// <summary>
        /// Audits then syncs the model to the structure or structures based on the current selection.
        /// </summary>
        public void AuditThenSyncStructure()
        {
            // ExecuteShellSave runs only when sync is allowed; if it returns false, nothing is
            // audited or synced.
            if (CanSyncStructure() && _controller.ExecuteShellSave(false))
            {
                // Shared by all selected structures. The first AuditSyncModelAction call fills it,
                // and later calls reuse its record instead of prompting again.
                AuditResult auditResult = null;
               
                //AuditRules: This is a new rendition of this logic.  Originally this section of code was restricted to only syncing components if just 1 structure existed in the OT.
                if (_controller.CachedSelectedObject is Project || (_controller.CachedSelectedObject is OrderTransaction && _controller.CachedCurrentOrderTransaction.Structures.Count() > 1))
                {
                    // Groups history records by order transaction, so each order transaction is
                    // saved once after all its structures are synced.
                    var records = new Dictionary<OrderTransaction, List<HistoryRecord>>();
                    // The isSyncModel override is passed to the dialog's constructor; only
                    // structures the user marks as selected are processed.
                    var structureSelector = _container.Resolve<StructureSelectorView>(new ParameterOverride("isSyncModel", true));
                    var dialogResult = structureSelector.ShowDialog();
                    if (dialogResult.GetValueOrDefault())
                    {
                        foreach (var structureWrapper in structureSelector.ViewModel.StructureWrappers)
                        {
                            if (structureWrapper.IsSelected)
                            {
                                // Creates the list on the first selected structure of each order
                                // transaction, so the indexer below always finds an entry.
                                if (!records.ContainsKey(structureWrapper.OrderTransaction))
                                {
                                    records[structureWrapper.OrderTransaction] = new List<HistoryRecord>();
                                }

                                // For every structure in the batch, the facility comes from the
                                // current project.
                                AuditSyncModelAction(structureWrapper.Structure, structureWrapper.OrderTransaction, _controller.CachedCurrentProject.FacilityId, ref auditResult,
                                    records[structureWrapper.OrderTransaction], out var syncRecord);

                                // A failed audit can only come from the first call, because later
                                // calls return at once on a failed result. Returning here skips
                                // every sync and discards the collected records.
                                if (auditResult != null && !auditResult.IsSuccess)
                                {
                                    return;
                                }

                                //Refreshes location for file path.
                                var brokenRules = RefreshFileLocations(structureWrapper.Structure);                                
                 
                                // File-location problems are shown to the user but do not stop the
                                // sync of this structure.
                                if (brokenRules.Any())
                                {
                                    MessageBoxEx.ShowErrorMessages(Resource.UpdateStructurePath_UpdateProblemsMessage, brokenRules);
                                }

                                // Runs after RefreshFileLocations, so the import sees the
                                // refreshed paths.
                                SyncModelAndAuditContractPriceChange(structureWrapper.Structure, structureWrapper.OrderTransaction, _controller.PricingEngine, _controller.ShellId, syncRecord, records[structureWrapper.OrderTransaction]);
                            }
                        }

                        // Saves each order transaction with its combined sync and contract-price
                        // records in one Update call.
                        foreach (var entry in records)
                        {
                            new CommonService().Update(entry.Key, entry.Value);
                        }
                    }
                }
                else
                {
                    var records = new List<HistoryRecord>();
                    var structure = GetStructure();
                    var orderTransaction = GetOrderTransaction();
                    AuditSyncModelAction(structure, orderTransaction, _controller.CachedCurrentProject.FacilityId, ref auditResult, records, out var syncRecord);
                    if (auditResult != null && !auditResult.IsSuccess)
                    {
                        return;
                    }

                    SyncModelAndAuditContractPriceChange(structure, orderTransaction, _controller.PricingEngine, _controller.ShellId, syncRecord, records);
                    new CommonService().Update(orderTransaction, records);
                }

                // Tells listeners that pricing may have changed for the cloned entity in this
                // shell.
                if (_controller.ClonedSelectedEntity != null)
                {
                    _eventAggregator.GetEvent<PricingChangedEvent>().Publish(new PricingChangedEventArgs(this, _controller.ClonedSelectedEntity.Id, _controller.ShellId));
                }

                // Marks the updated entity type from the selection: Project, or OrderTransaction
                // for anything else.
                if (_controller.CachedSelectedObject is Project)
                {
                    _controller.SignalEntityAsUpdated(typeof(Project));
                }
                else//else we are actually chasing an OT entity.
                {
                    _controller.SignalEntityAsUpdated(typeof(OrderTransaction));
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns at once from data on the structure. Only when there is no saved timestamp but
        /// there is a model id does it fall back to the cached file probe.
        /// </summary>
        private bool StructureHasAssociatedModel(IModelStructure structure)
        {
            // Any saved timestamp other than DateTime.MinValue counts as proof of a model, with no
            // file-system check.
            if (structure.ModelSavedDateTime != default(DateTime))
            {
                return true;
            }

            if (!structure.ModelId.HasValue)
            {
                return false;
            }

            var modelId = structure.ModelId.Value;
            // Resolves the path on the calling thread and passes it in, so the background task
            // only touches the file system.
            var modelFile = ModelRetrievalAPI.GetModelPathByModelId(modelId).FilePath;
            bool shouldScheduleProbe;
            bool? cachedExists;
            // Reads the cached answer and claims the Scheduled flag in one locked step, so two
            // callers cannot both queue a probe for the same model.
            lock (_modelAvailabilitySync)
            {
                if (!_modelAvailabilityState.TryGetValue(modelId, out var state))
                {
                    state = (null, false);
                    _modelAvailabilityState[modelId] = state;
                }

                cachedExists = state.Exists;
                // Example: the first call finds no entry, stores (null, false), switches it to
                // (null, true) and returns false. A call after the probe found the file sees
                // (true, false), returns true and queues another refresh.
                shouldScheduleProbe = !state.Scheduled;
                if (shouldScheduleProbe)
                {
                    _modelAvailabilityState[modelId] = (state.Exists, true);
                }
            }

            if (shouldScheduleProbe)
            {
                // The probe runs off the UI thread; callers never wait for it.
                Task.Run(() => RefreshModelAvailability(modelId, modelFile));
            }

            // An unknown state (probe not yet finished) is treated as no model.
            return cachedExists ?? false;
        }

        /// <summary>
        /// Runs on a thread-pool thread. It stores the result, clears Scheduled and publishes an
        /// event when the cached value first becomes known or flips.
        /// </summary>
        private void RefreshModelAvailability(Guid modelId, string modelFile)
        {
            var exists = false;
            // Used only in log lines. A null path gives false here, and the probe's exception, if
            // any, is logged.
            var isUncPath = modelFile?.StartsWith("\\\\", StringComparison.Ordinal) ?? false;
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                // Any exception leaves exists false and is logged instead of escaping the
                // background task.
                exists = FileSystemLogger.File.Exists(modelFile);
            }
            catch (Exception ex)
            {
                Log.Warn($"ModelSyncValidator.StructureHasAssociatedModel|ModelId={modelId}|IsUncPath={isUncPath}|Exists=False|Path={modelFile}|Exception={ex.Message}");
            }
            finally
            {
                stopwatch.Stop();
            }

            bool changed;
            lock (_modelAvailabilitySync)
            {
                // Recreates the entry if it is missing, so the update below always has a starting
                // state.
                if (!_modelAvailabilityState.TryGetValue(modelId, out var stateSnapshot))
                {
                    stateSnapshot = (null, false);
                    _modelAvailabilityState[modelId] = stateSnapshot;
                }

                // Counts as changed on the first result (Exists was null) or when the stored value
                // differs, so repeated identical probes publish nothing.
                changed = !stateSnapshot.Exists.HasValue || stateSnapshot.Exists.Value != exists;
                // Clearing Scheduled lets the next StructureHasAssociatedModel call queue a fresh
                // probe.
                _modelAvailabilityState[modelId] = (exists, false);
            }

            if (_eventAggregator != null)
            {
                // Keep the model freshness probe off the project-menu critical path,
                // but notify the UI whenever the cached availability flips so blocked
                // structures can repaint after the background check completes.
                var elapsedMs = stopwatch.ElapsedMilliseconds;
                // Only probes of 2000 ms or more are logged, and only when an event aggregator is
                // present.
                if (elapsedMs >= 2000)
                {
                    Log.Warn($"ModelSyncValidator.StructureHasAssociatedModel|ModelId={modelId}|IsUncPath={isUncPath}|Exists={exists}|ElapsedMs={elapsedMs}|Path={modelFile}|Source=BackgroundProbe");
                }
                // ModelAvailabilityChangedEvent carries only the model id; listeners must query
                // availability again.
                if (changed)
                {
                    _eventAggregator.GetEvent<ModelAvailabilityChangedEvent>()
                        .Publish(new ModelAvailabilityChangedEventArgs(modelId));
                }
            }
        }

        /// <summary>
        /// Result acts as shared state for a batch: null means the audit has not run yet, and a
        /// failure makes every later call a no-op. syncRecord stays null when there is no audit
        /// manager, no wrapper or no record.
        /// </summary>
        private void AuditSyncModelAction(Structure structure, OrderTransaction orderTransaction, Guid facilityId, ref AuditResult result, IList<HistoryRecord> records, out HistoryRecord syncRecord)
        {
            syncRecord = null;
            // With no audit manager or structure wrapper, result stays as it is, so callers carry
            // on with the sync without audit records.
            if ((result != null && !result.IsSuccess) || _auditManager == null || _auditStructureWrapper == null)
            {
                return;
            }

            // Only the first call in a batch prompts for the manual audit; later calls reuse the
            // record in result.
            if (result == null)
            {
                SetImportSyncServiceAuditTrackingInfo(structure, orderTransaction, facilityId);
                // Sets SyncModel for the duration of the audit only, and resets it to null right
                // afterwards.
                _auditStructureWrapper.SyncModel = Resource.Project_SyncModelPropertyName;
                result = _manualAudit.PerformManualAuditResult(_auditManager, true);
                _auditStructureWrapper.SyncModel = null;
                if (!result.IsSuccess)
                {
                    return;
                }

                // The audit manager's own records are cleared once the audit succeeds.
                _auditManager.ClearHistoryRecords();
            }

            // Each structure gets its own copy of the audit record, so editing Description,
            // NewValue and ChangedEntityDbId does not touch the shared result.Record.
            if (result.Record != null)
            {
                var syncRecordCopy = result.Record.GetCopy<HistoryRecord>();
                records.Add(syncRecordCopy);
                // Keeps the text before the first '#' and appends this structure's reference.
                // Example: "Sync#old" becomes "Sync#" followed by the reference for this order
                // transaction and structure.
                syncRecordCopy.Description = string.Format("{0}#{1}", syncRecordCopy.Description.Split(new char[] { '#' })[0], this.GetAuditContextInfoReferenceForStructure(orderTransaction, structure));

                // Needs structure.ModelId and DatabaseId to have values; the new value shows the
                // model file name without folder or extension.
                var modelFilename = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FilePath;
                syncRecordCopy.NewValue = $"{Resource.Project_SyncModelPropertyName}: {Path.GetFileNameWithoutExtension(modelFilename)}";
                syncRecordCopy.ChangedEntityDbId = structure.DatabaseId.Value;
                syncRecord = syncRecordCopy;
            }
        }

        private void SyncModelAndAuditContractPriceChange(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, Guid shellId, HistoryRecord syncRecord, IList<HistoryRecord> historyRecords)
        {
            var defaultCountry = ApplicationModel.Countries.FirstOrDefault(co => co.IsDefault);
            // The price is read before the import and again after it, so the record shows the
            // import's effect on the contract price.
            var initialContractPrice = structure.Pricing.GetContractPrice(structure);
            _importSyncService.SyncModelToStructure(structure, orderTransaction, pricingEngine, shellId);
            // This read must come after SyncModelToStructure to pick up the repriced structure.
            var newContractPrice = structure.Pricing.GetContractPrice(structure);

            // With no sync record (audit skipped or no record), the sync still happens but no
            // price-change record is added.
            if (syncRecord != null)
            {
                var contractPriceAuditTrackingRecord = syncRecord.GetCopy<HistoryRecord>();
                contractPriceAuditTrackingRecord.Description = CreateContractPriceDescription(contractPriceAuditTrackingRecord.Description);
                // Both prices are formatted with the country whose IsDefault flag is set.
                contractPriceAuditTrackingRecord.OldValue = NumberFormattingHelper.GetFormattedCurrency(defaultCountry, initialContractPrice);
                contractPriceAuditTrackingRecord.NewValue = NumberFormattingHelper.GetFormattedCurrency(defaultCountry, newContractPrice);
                historyRecords.Add(contractPriceAuditTrackingRecord);
            }
        }

        /// <summary>
        /// Inserts the contract-price label before the reference part of a description and caps the
        /// result at 1024 characters.
        /// </summary>
        private static string CreateContractPriceDescription(string originalDescription)
        {
            // The search for this label ignores case, as in "- <reference name> #".
            var referenceLabel = "- " + Resource.ReferencePropertyName + " #";

            string newDescription;
            // Null, empty or whitespace descriptions skip the search and are kept as they are,
            // with null becoming "".
            var referenceIndex = string.IsNullOrWhiteSpace(originalDescription)
                ? -1
                : originalDescription.IndexOf(referenceLabel, StringComparison.OrdinalIgnoreCase);

            if (referenceIndex >= 0)
            {
                // Example: "Sync model - Ref #7" becomes "Sync model (" plus the contract price
                // name plus ") - Ref #7". The space before the label stays in the prefix.
                var prefix = originalDescription.Substring(0, referenceIndex);
                var reference = originalDescription.Substring(referenceIndex);
                newDescription = prefix + "(" + Resource.ContractPriceDescriptionName + ") " + reference;
            }
            else
            {
                // Without the reference label, the description is kept unchanged apart from
                // truncation.
                newDescription = originalDescription ?? "";
            }

            // Remove(maxLength) keeps the first 1024 characters; shorter text is returned as it
            // is.
            const int maxLength = 1024;
            if (newDescription.Length > maxLength)
            {
                newDescription = newDescription.Remove(maxLength);
            }

            return newDescription;
        }
        #endregion
    }
}
