/*
 * Imports the structures and groups described by an import file into existing structure objects of
 * an order transaction, in ordered passes. Unlinked structures and link sources go first, then
 * linked structures, which need their source already imported, then groups, which need the
 * complete reference map. Before each structure is imported, PerformImportAudit derives a history
 * record from a single audit result shared by ref across all calls. Records are kept per structure
 * Id and written with the order transaction update only after the shell save succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.Resources;
using Prism.Events;
using LormeNix.Common.UI.Events;
using DevExpress.Data.Extensions;
using LormeNix.Infrastructure.AuditTracking;

namespace LormeNix.Projects.UI.Services
{
    public partial class ImportExportService : StructureServiceBase
    {
        /// <summary>
        /// Imports the structures described by the import file details into the given structure objects.
        /// </summary>
        /// <param name="structuresToImportTo">The structures to import to.</param>
        /// <param name="orderTransaction">The order transaction.</param>
        /// <param name="importExportFileDetails">The import export file details.</param>
        /// <param name="useExistingStructureImportPatterns">Whether existing structure import patterns are used.</param>
        /// <param name="brokenRule">The rule that stopped the import, if any.</param>
        /// <returns>Whether or not the import worked.</returns>
        private bool ImportStructures(EntityCollection<Structure> structuresToImportTo, OrderTransaction orderTransaction, ImportExportFileDetails importExportFileDetails, bool useExistingStructureImportPatterns, out BrokenRule brokenRule)
        {
            bool result = true;

            brokenRule = null;

            // Maps each import-file structure reference to the reference of the structure it was
            // imported into; linked structures and groups resolve their targets through it.
            var structureReferenceMap = new Dictionary<string, string>();

            // Structure-type groups are excluded; a null group list becomes an empty list so the
            // later Any calls never see null.
            var groups = importExportFileDetails.DataToImportDetails.Groups?.Where(ieg => ieg.Type != ImportExportGroupType.Structure) ?? new List<ImportExportGroup>();

            // Reset on every call so records from an earlier import are not written again.
            _auditHistoryRecordsToImport = new List<Tuple<Guid, List<HistoryRecord>>>();

            // Stays null until the first PerformImportAudit call performs the real audit; later
            // calls reuse it through ref.
            AuditResult auditResult = null;

            //Importing non-linked and sources of linked structures first.
            foreach (var importExportStructure in importExportFileDetails.DataToImportDetails.Structures.Where(s => s.LinkStatus == ImportExportStructureLinkStatus.Unlinked || s.LinkStatus == ImportExportStructureLinkStatus.LinkSource))
            {
                // The target is found by position, so structuresToImportTo must be in the same
                // order as the import file's structure list. If two structures share a reference,
                // FindIndex returns the first one's index.
                int sourceStructureToImportToIndex = importExportFileDetails.DataToImportDetails.Structures.FindIndex(str => str.Reference == importExportStructure.Reference);

                var structureToImportTo = structuresToImportTo[sourceStructureToImportToIndex];

                // Dictionary.Add throws on a reference already added, so import references must be
                // unique among unlinked and source structures.
                structureReferenceMap.Add(importExportStructure.Reference, structureToImportTo.Reference);

                var records = new List<HistoryRecord>();

                // Runs before the import, so a failed or canceled audit stops the loop before this
                // structure is changed.
                PerformImportAudit(importExportFileDetails.ImportExportFilePathName, importExportStructure.Reference, structureToImportTo, orderTransaction, _facility.Id, ref auditResult, records);

                // Once the shared result has failed, every later call returns immediately, so the
                // loop stops here on the first failure.
                if (auditResult != null && !auditResult.IsSuccess)
                {
                    brokenRule = new BrokenRule(Resource.ImportExport_ImportAuditCanceled);

                    result = false;
                    break;
                }

                // The boolean passed tells the import whether any Detail group names this
                // structure as its parent. On failure, brokenRule carries the reason and the loop
                // stops.
                if (!ImportAStructure(structureToImportTo, null, orderTransaction, importExportStructure, importExportFileDetails.ImportWorkingDirectoryPath, groups.Any(ieg => ieg.Type == ImportExportGroupType.Detail && ieg.ParentReference == importExportStructure.Reference), useExistingStructureImportPatterns, out brokenRule))
                {
                    result = false;
                    break;
                }

                // One entry is kept per structure Id; if the structure already has one, its new
                // records are appended to it.
                var tuple = _auditHistoryRecordsToImport.FirstOrDefault(t => t.Item1 == structureToImportTo.Id);

                if (tuple == null)
                {
                    tuple = new Tuple<Guid, List<HistoryRecord>>(structureToImportTo.Id, records);
                    _auditHistoryRecordsToImport.Add(tuple);
                }
                else
                {
                    tuple.Item2.AddRange(records);
                }
            }

            // Links are collected separately and merged after the loop, so the source lookups
            // below only ever see non-linked structures.
            var delayedStructureReferenceMap = new Dictionary<string, string>();

            //Importing links after their sources have been imported
            if (result)
                foreach (var importExportStructure in importExportFileDetails.DataToImportDetails.Structures.Where(s => s.LinkStatus == ImportExportStructureLinkStatus.Linked))
                {
                    int importExportStructureIndex = importExportFileDetails.DataToImportDetails.Structures.FindIndex(str => str.Reference == importExportStructure.Reference);

                    Structure structureToImportTo = structuresToImportTo[importExportStructureIndex];

                    // Resolves the link's source through the first pass's map. The indexer throws
                    // if LinkReference was not a source in this file, and First throws if no
                    // target structure has the mapped reference.
                    Structure sourceStructure = structuresToImportTo.First(s => s.Reference == structureReferenceMap[importExportStructure.LinkReference]);

                    var records = new List<HistoryRecord>();

                    PerformImportAudit(importExportFileDetails.ImportExportFilePathName, importExportStructure.Reference, structureToImportTo, orderTransaction, _facility.Id, ref auditResult, records);

                    if (auditResult != null && !auditResult.IsSuccess)
                    {
                        brokenRule = new BrokenRule(Resource.ImportExport_ImportAuditCanceled);

                        result = false;
                        break;
                    }

                    if (!ImportAStructure(structureToImportTo, sourceStructure, orderTransaction, importExportStructure, importExportFileDetails.ImportWorkingDirectoryPath, groups.Any(ieg => ieg.Type == ImportExportGroupType.Detail && ieg.ParentReference == importExportStructure.Reference), useExistingStructureImportPatterns, out brokenRule))
                    {
                        result = false;
                        break;
                    }

                    // Added only after a successful import, so a failed link never appears in the
                    // merged map.
                    delayedStructureReferenceMap.Add(importExportStructure.Reference, structureToImportTo.Reference);

                    var tuple = _auditHistoryRecordsToImport.FirstOrDefault(t => t.Item1 == structureToImportTo.Id);

                    if (tuple == null)
                    {
                        tuple = new Tuple<Guid, List<HistoryRecord>>(structureToImportTo.Id, records);
                        _auditHistoryRecordsToImport.Add(tuple);
                    }
                    else
                    {
                        tuple.Item2.AddRange(records);
                    }
                }
            // Runs even after a failure; the merged map is only used by the group import, which is
            // skipped when result is false.
            structureReferenceMap = structureReferenceMap.Concat(delayedStructureReferenceMap).ToDictionary(x => x.Key, x => x.Value);

            //Finally, importing Groups
            if (result && groups.Any())
            {
                // Groups are imported last because they reference structures through the completed
                // map.
                result = ImportGroups(structuresToImportTo, importExportFileDetails.DataToImportDetails.Structures, structureReferenceMap, orderTransaction, groups, out brokenRule);
            }

            //Since these are structures being changed to production,  refresh groups in the production tree
            if (result)
            {
                // The save has to succeed before refresh events are published or audit records are
                // written.
                result = _controller.ExecuteShellSave(false);

                if (result)
                    foreach(Structure structure in structuresToImportTo)
                    {
                        // One refresh event is published for each target structure, including
                        // structures that were not in the import file.
                        _eventAggregator.GetEvent<RefreshEntitiesNotIncludedInProductionGroupsAlertEvent>().Publish(new RefreshEntitiesNotIncludedInProductionGroupsAlertEventArgs(structure.Id));
                    }
            }

            if (result && _auditHistoryRecordsToImport.Any())
            {
                // Receives the invoice groups too, so record entity ids can be corrected before
                // writing.
                FixUpImportAuditHistoryRecordEntityIds(structuresToImportTo, orderTransaction.InvoiceGroups);

                // Records whose ChangedEntityDbId is still 0 are dropped. Audit information is not
                // saved again here because the records are already prepared.
                _commonService.Update(orderTransaction, saveAuditInformation: false, preProcessedHistoryRecords: _auditHistoryRecordsToImport.SelectMany(t => t.Item2.Where(hr => hr.ChangedEntityDbId != 0)));
            }

            return result;
        }

        private void PerformImportAudit(string ImportExportFilePathName, string sourceStructureReference, Structure structure, OrderTransaction orderTransaction, Guid facilityId, ref AuditResult result, IList<HistoryRecord> records)
        {
            // Does nothing after a failed audit, and when no audit manager exists; in that case
            // result stays null and no records are collected.
            if ((result != null && !result.IsSuccess) || _auditManager == null)
            {
                return;
            }

            //Audit the Structure ImportModel once then process all the records when we return.  Changes will not automatically be process when Audit.Manager is used.
            if (result == null)
            {
                // Only the first call builds this wrapper and audits the ImportModel property;
                // later calls just copy the resulting record.
                var historyEntity = new StructureWrapper();
                historyEntity.FacilityId = _facility.Id;
                historyEntity.OwnerType = 2;
                historyEntity.SetAuditTrackingInfo(structure, structure.DatabaseId, GetAuditContextInfoReferenceForStructure(orderTransaction, structure), facilityId);

                // The context is created before ImportModel is assigned, and UpdateCurrentValue
                // captures the value assigned below.
                PropertyAuditContext propertyContext = (PropertyAuditContext)AuditContext.CreateContext(historyEntity).GetPropertyAuditContext(historyEntity.ImportModelPropertyName, null);
                
                historyEntity.ImportModel = Resource.Project_ImportModelPropertyName;

                propertyContext.UpdateCurrentValue();  //Don't bother with getting the original value because, this is the only place that will be audited.

                // The returned result, including its Record, is shared with all later calls
                // through ref.
                result = _auditManager.Auditor.AuditPropertyChanged(propertyContext, true, true, false);

                // Need to make sure we do not write out this wrapper with the Import Model set.
                historyEntity.ImportModel = null;

                // A failed result is kept in the ref parameter, so the caller reports the audit as
                // canceled.
                if (!result.IsSuccess)
                {
                    return;
                }

                // Clears the records the audit manager collected, so they are not written apart
                // from the per-structure copies built below.
                _auditManager.ClearHistoryRecords();
            }

            // With no Record, nothing is added, and the structure gets an empty record list.
            if (result.Record != null)
            {
                var record = (HistoryRecord)result.Record.GetCopy();
                // Keeps the text before the first '#' and appends this structure's reference; for
                // example "abc#old" becomes "abc#new" when the structure's reference is "new".
                record.Description = $"{record.Description.Split('#').First()}#{GetAuditContextInfoReferenceForStructure(orderTransaction, structure)}";
                record.NewValue = string.Format(Resource.ImportExport_ImportModelAuditInformation, Resource.Project_ImportModelPropertyName, sourceStructureReference, ImportExportFilePathName);

                // Ties the copied record to this structure's database id; records left at 0 are
                // skipped when the order transaction is updated.
                record.ChangedEntityDbId = structure.DatabaseId.Value;

                records.Add(record);
            } 
        }
    }
}
