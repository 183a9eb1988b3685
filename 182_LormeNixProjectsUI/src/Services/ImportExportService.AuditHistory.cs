/*
 * Builds import/export entities for ancillary items and service items, and handles their audit
 * history in both directions. On export, both item builders call CreateImportExportPricingDetails
 * to copy pricing. They also call GetAuditHistoryRecordsToExport, which maps the entity's runtime
 * type to a business object type and searches a tree of audit history nodes through
 * FindAuditHistoryNodesForEntity. On import, CreateAuditHistoryRecordsToImport stages records per
 * entity Guid in the shared _auditHistoryRecordsToImport list, linking each one to a configuration
 * in _auditConfigurations. FixUpImportAuditHistoryRecordEntityIds must run after that staging. It
 * maps entity Guids to existing database ids and compares each staged record with the existing
 * history trees through HasAnExistingMatchingAuditHistoryRecord and DoAuditHistoryRecordsMatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Projects.UI.Services
{
    public partial class ImportExportService : StructureServiceBase
    {
        /// <summary>
        /// The common header (type, name, model membership, BOM flag) is filled for any item. The
        /// ancillary detail is filled only when the item is an IndividualItem; otherwise Item holds
        /// an ImportExportAncillaryItem whose fields were never set.
        /// </summary>
        ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportEntity CreateImportExportAncillaryItem(ProjectManagement.BusinessEntities.ProductItemStructures.Item item,
            IEnumerable<Shared.AuditHistoryNode> auditHistoryNodes)
        {
            var importExportEntity = new ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportEntity
                                        {
                                            ItemType = ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportItemType.AncillaryItem,
                                            Name = item.Name
                                        };

            // Only the first framing model reference is used, so an item with several references
            // exports just that one's ModelEntitiesId. With no reference, IsPartOfModel is false
            // and ModelEntityId is Guid.Empty.
            var modelRef = item.FramingModelReferences.FirstOrDefault();
            if (modelRef == null)
            {
                importExportEntity.IsPartOfModel = false;
                importExportEntity.ModelEntityId = Guid.Empty;
            }
            else
            {
                importExportEntity.IsPartOfModel = true;
                importExportEntity.ModelEntityId = modelRef.ModelEntitiesId;
            }

            importExportEntity.IsPartOfBOM = item.IsBOMItem;

            var ieai = new ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportAncillaryItem();
            var ii = item as ProjectManagement.BusinessEntities.ProductItemStructures.IndividualItem;
            if (ii != null)
            {
                // Null text values are exported as empty strings, and a missing formula exports an
                // empty formula name.
                ieai.Description = ii.Description ?? string.Empty;
                ieai.LabelSuffix = ii.NameSuffix ?? string.Empty;
                ieai.Note = ii.Note ?? string.Empty;
                ieai.QuantityFormulaName = ii.Formula == null ? string.Empty : ii.Formula.Name;
                ieai.CalculatedQty = ii.CalculatedQuantity;
                ieai.UserQty = ii.UserQuantity;
                ieai.TotalQty = ii.TotalQuantity;
                ieai.WastageQty = ii.WastageQuantity;
                // Piece and Piece.Material are read without null checks, so an IndividualItem
                // passed here must have both.
                ieai.MaterialName = ii.Piece.Material.Name;
                ieai.UserDefinedMaterial = ii.Piece.Material.IsUserdefined;
                ieai.MaterialCategoryName = ProjectManagement.BusinessManagers.ProductItemStructures.ItemManagerBC.GetMaterialCategoryName(ii) ?? string.Empty;
                ieai.ApplicationCategoryName = ProjectManagement.BusinessManagers.ProductItemStructures.ItemManagerBC.GetApplicationCategoryName(ii) ?? string.Empty;
                // An item with no material cost category, or a category that is not in
                // _materialCostCategoryList, exports as an empty name.
                var materialCostScheme = ii.MaterialCostCategoryId.HasValue ? _materialCostCategoryList.FirstOrDefault(mcs => mcs.MaterialCostCategoryId == ii.MaterialCostCategoryId.Value) : null;
                ieai.MaterialCostCategoryName = materialCostScheme == null ? string.Empty : materialCostScheme.Name;
                ieai.ActualLength = ii.Piece.ActualMeasurement;
                ieai.CostLength = ii.Piece.StockLength;
                // A missing ply count exports as 0.
                ieai.Ply = ii.Piece.PlyCount.HasValue ? ii.Piece.PlyCount.Value : 0;
                ieai.RoundToStockLength = ii.Piece.IsRoundedToStockLength;
                ieai.UseAlternateLengthCosting = ii.Piece.IsAlternateLengthCosting;
                // A null AggregateSetDbId exports as 0; otherwise the value is cast to int.
                ieai.AggregateSetId = ii.AggregateSetDbId == null ? 0 : (int)ii.AggregateSetDbId.Value;
                ieai.PricingDetails = CreateImportExportPricingDetails(item);
                // The report group is loaded through its manager only when ReportGroupId has a
                // value, and the Name of the returned group is read directly.
                ieai.ReportGroupName = !item.ReportGroupId.HasValue ? string.Empty : Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<Administration.BusinessManagers.BusinessOrganizationConfiguration.ReportGroupManagerBC, Administration.BusinessEntities.BusinessOrganizationConfiguration.ReportGroup>().Get(item.ReportGroupId.Value).Name;
                // Only nodes of type Item with this item's database id are exported; see
                // GetAuditHistoryRecordsToExport.
                ieai.AuditHistoryRecords = GetAuditHistoryRecordsToExport(item, auditHistoryNodes);
                ieai.UserDefinedValues = PopulateUserDefinedValuesToExport(item);
            }

            importExportEntity.Item = ieai;
            return importExportEntity;
        }

        /// <summary>
        /// Follows the same header pattern as the ancillary builder. The service fields are filled
        /// only when the item is a TransactionService.
        /// </summary>
        ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportEntity CreateImportExportServiceItem(ProjectManagement.BusinessEntities.ProductItemStructures.Item serviceItem,
            IEnumerable<Shared.AuditHistoryNode> auditHistoryNodes)
        {
            var importExportEntity = new ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportEntity
                                        {
                                            ItemType = ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportItemType.ServiceItem,
                                            Name = serviceItem.Name
                                        };

            var modelRef = serviceItem.FramingModelReferences.FirstOrDefault();
            if (modelRef == null)
            {
                importExportEntity.IsPartOfModel = false;
                importExportEntity.ModelEntityId = Guid.Empty;
            }
            else
            {
                importExportEntity.IsPartOfModel = true;
                importExportEntity.ModelEntityId = modelRef.ModelEntitiesId;
            }

            importExportEntity.IsPartOfBOM = serviceItem.IsBOMItem;

            var ieai = new ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportServiceItem();
            var is1 = serviceItem as ProjectManagement.BusinessEntities.ProductServices.TransactionService;
            if (is1 != null)
            {
                ieai.Note = is1.Note ?? string.Empty;
                ieai.Quantity = is1.TotalQuantity;

                ieai.UnitOfMeasure = MapUnitOfMeasure(is1.UnitOfMeasure);

                // PerOccurrence always exports zero hours and rounds by quantity, whatever the
                // item's own RoundingFactor is. PerHour takes its hours from ActualMeasurement and
                // keeps the item's rounding factor. Any other unit leaves both fields at their
                // defaults.
                switch (is1.UnitOfMeasure)
                {
                    case Administration.BusinessEntities.ProductServices.UnitOfMeasure.PerOccurrence:
                        ieai.NumberOfHours = 0;
                        ieai.RoundingFactor = MapRoundingFactor(Administration.BusinessEntities.ProductServices.RoundingFactor.Quantity);
                        break;
                    case Administration.BusinessEntities.ProductServices.UnitOfMeasure.PerHour:
                        ieai.NumberOfHours = is1.ActualMeasurement;
                        ieai.RoundingFactor = MapRoundingFactor(is1.RoundingFactor);
                        break;
                }

                ieai.ApplyTax = is1.CanApplyTax;

                ieai.PricingDetails = CreateImportExportPricingDetails(serviceItem);

                ieai.AuditHistoryRecords = GetAuditHistoryRecordsToExport(serviceItem, auditHistoryNodes);
                ieai.UserDefinedValues = PopulateUserDefinedValuesToExport(serviceItem);
            }

            importExportEntity.Item = ieai;
            return importExportEntity;
        }

        /// <summary>
        /// Reads item.Pricing, which must not be null. UnitCost comes from GetUnitCost() and
        /// TotalSellingPrice from GetContractPrice(item). PennyDistribution is taken from
        /// UnitSellingPriceNotDistributed.
        /// </summary>
        ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportPricingDetails CreateImportExportPricingDetails(ProjectManagement.BusinessEntities.ProductItemStructures.Item item)
        {
            return new ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportPricingDetails
            {
                MaterialCost = item.Pricing.MaterialCost,
                LaborCost = item.Pricing.LaborCost,
                Overhead = item.Pricing.Overhead,
                UnitCost = item.Pricing.GetUnitCost(),
                WorkUnitsToGetMarkup = item.Pricing.WorkUnitsToGetMarkup,
                MarkupPercent = item.Pricing.MarkupPercent,
                MarkupAmountPerWorkUnit = item.Pricing.MarkupAmountPerWorkUnit,
                DiscountPercent = item.Pricing.DiscountPercent,
                UnitSellingPrice = item.Pricing.UnitSellingPrice,
                DeliveryCost = item.Pricing.DeliveryCost,
                PennyDistribution = item.Pricing.UnitSellingPriceNotDistributed,
                TotalSellingPrice = item.Pricing.GetContractPrice(item),
                MarginPercent = item.Pricing.MarginPercent,
                MaterialMarginPercent = item.Pricing.MaterialMarginPercent,
                NetMarginPercent = item.Pricing.NetMarginPercent               
            };
        }

        /// <summary>
        /// The is-checks run in order and the first match sets the business object type. An entity
        /// of any other type gets no type, finds no nodes, and yields an empty array.
        /// </summary>
        ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportAuditHistoryRecord[] GetAuditHistoryRecordsToExport(Infrastructure.Entity.BaseEntity entity, IEnumerable<Shared.AuditHistoryNode> auditHistoryNodes)
        {
            var entityHistoryNodesToExport = new List<Shared.AuditHistoryNode>();

            Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType? entityBusinessObjectType = null;
            if (entity is ProjectManagement.BusinessEntities.ProductItemStructures.Structure)
            {
                entityBusinessObjectType = Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Structure;
            }
            else if (entity is ProjectManagement.BusinessEntities.ProductItemStructures.Set)
            {
                entityBusinessObjectType = Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Set;
            }
            else if (entity is ProjectManagement.BusinessEntities.ProductItemStructures.Item)
            {
                entityBusinessObjectType = Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Item;
            }
            else if (entity is ProjectManagement.BusinessEntities.Groups.BandingPack)
            {
                entityBusinessObjectType = Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.BandingPack;
            }
            else if (entity is ProjectManagement.BusinessEntities.Groups.StructureDeliveryGroup)
            {
                entityBusinessObjectType = Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.DeliveryGroup;
            }
            else if (entity is ProjectManagement.BusinessEntities.Groups.StructureProductionGroup)
            {
                entityBusinessObjectType = Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.ProductionGroup;
            }
            else if (entity is ProjectManagement.BusinessEntities.Groups.InvoiceGroup)
            {
                entityBusinessObjectType = Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.InvoiceGroup;
            }

            if (entityBusinessObjectType.HasValue)
            {
                // DatabaseId.Value throws when the entity has no database id, so only saved
                // entities can be exported with history.
                entityHistoryNodesToExport.AddRange(FindAuditHistoryNodesForEntity(entityBusinessObjectType.Value, entity.DatabaseId.Value, auditHistoryNodes));
            }

            if (entityHistoryNodesToExport.Any())
            {
                // The array is sized to the list and filled in list order, which is the order the
                // tree search found the nodes.
                var aligAuditHistoryRecords = new ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportAuditHistoryRecord[entityHistoryNodesToExport.Count()];

                var i = 0;
                foreach (Shared.AuditHistoryNode ahn in entityHistoryNodesToExport)
                {
                    var ieahr = new ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportAuditHistoryRecord();
                    // FindAuditHistoryNodesForEntity returns only nodes with ConfigurationInfo, so
                    // the path here is null only when Path itself is null.
                    ieahr.AuditConfigurationPath = ahn.ConfigurationInfo?.Path?.ToString();
                    ieahr.Description = ahn.Description;
                    // EventTime.Value requires every matched node to carry an event time.
                    ieahr.EventTime = ahn.EventTime.Value;
                    ieahr.OldValue = ahn.OldValue;
                    ieahr.NewValue = ahn.NewValue;
                    ieahr.Reason = ahn.Reason;
                    ieahr.UserName = ahn.UserName;
                    ieahr.OwnerType = ahn.OwnerType;
                    aligAuditHistoryRecords[i++] = ieahr;
                }

                return aligAuditHistoryRecords;
            }

            // An empty array rather than null is returned, so Item.AuditHistoryRecords is never
            // null when this method fills it.
            return new ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportAuditHistoryRecord[0];
        }

        /// <summary>
        /// Searches depth-first. If any node at the current level matches the type and database id
        /// and has ConfigurationInfo, only those matches are returned and their children are not
        /// searched. Otherwise the search descends into every node's children and combines what
        /// each subtree finds. Example: no match at the top, two matches under child A and one
        /// under child B gives three nodes in all.
        /// </summary>
        IEnumerable<Shared.AuditHistoryNode> FindAuditHistoryNodesForEntity(Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType entityBusinessObjectType, long entityDbId, IEnumerable<Shared.AuditHistoryNode> auditHistoryNodes)
        {
            var entityHistoryNodes = new List<Shared.AuditHistoryNode>();

            entityHistoryNodes.AddRange(auditHistoryNodes.Where(n => n.BusinessObjectType == entityBusinessObjectType && n.EntityDbId == entityDbId && n.ConfigurationInfo != null));
            if (!entityHistoryNodes.Any())
            {
                foreach (var childNode in auditHistoryNodes)
                {
                    entityHistoryNodes.AddRange(FindAuditHistoryNodesForEntity(entityBusinessObjectType, entityDbId, childNode.Children));
                }
            }

            return entityHistoryNodes;
        }

        void CreateAuditHistoryRecordsToImport(Guid entityId, ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportAuditHistoryRecord[] auditHistoryRecords)
        {
            if (_auditHistoryRecordsToImport.Any(ahr => ahr.Item1 == entityId))
            {
                // There has already been Audit History Record(s) imported for this entity, so don't import any more for this entity
                return;
            }

            // The list is built even when nothing is added to it, because the entry recorded below
            // marks this entity as handled.
            var historyRecordsToImport = new List<Infrastructure.BusinessEntities.AuditTracking.HistoryRecord>();

            if (auditHistoryRecords != null)
            {
                foreach (var importExportAuditHistoryRecord in auditHistoryRecords)
                {
                    // Each record is linked to a configuration by comparing path strings. A record
                    // whose AuditConfigurationPath matches no configuration in
                    // _auditConfigurations is dropped without notice.
                    var auditConfigInfo = _auditConfigurations.FirstOrDefault(ac => ac.Path.ToString() == importExportAuditHistoryRecord.AuditConfigurationPath);
                    if (auditConfigInfo != null)
                    {
                        historyRecordsToImport.Add(new Infrastructure.BusinessEntities.AuditTracking.HistoryRecord
                        {
                            AuditTrackingConfigurationId = auditConfigInfo.Configuration.Id,
                            Description = importExportAuditHistoryRecord.Description,
                            EventTime = importExportAuditHistoryRecord.EventTime.ToUniversalTime(),
                            OldValue = importExportAuditHistoryRecord.OldValue,
                            NewValue = importExportAuditHistoryRecord.NewValue,
                            Reason = importExportAuditHistoryRecord.Reason,
                            UserName = importExportAuditHistoryRecord.UserName,
                            OwnerType = importExportAuditHistoryRecord.OwnerType,
                            ChangedEntityDbId = 0,
                            FacilityId = _facility.Id
                        });
                    }
                }
            }

            // An entry is added even when auditHistoryRecords is null or every record was dropped.
            // That empty entry still blocks later calls for the same entity Guid.
            _auditHistoryRecordsToImport.Add(new Tuple<Guid, List<Infrastructure.BusinessEntities.AuditTracking.HistoryRecord>>(entityId, historyRecordsToImport));
        }

        /// <summary>
        /// For any entities with Audit History Records that are being imported to an existing Structure, fix them
        /// up with the real database ids for their associated entities that already exist in the structure.
        /// </summary>
        void FixUpImportAuditHistoryRecordEntityIds(Infrastructure.Entity.EntityCollection<ProjectManagement.BusinessEntities.ProductItemStructures.Structure> structuresToImportTo, IEnumerable<ProjectManagement.BusinessEntities.Groups.InvoiceGroup> invoiceGroups)
        {
            // The set manager is used only to expand structure.Sets into Set entities whose ids
            // can be mapped.
            var setManagerBc = Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<ProjectManagement.BusinessManagers.ProductItemStructures.SetManagerBC,ProjectManagement.BusinessEntities.ProductItemStructures.Set>();

            // get a mapping of all the entity types in the structure to their db id, for all the entities that can have audit history records
            var entityDbIds = new Dictionary<Guid, long>();
            // Collects the existing audit history trees of every target structure and invoice
            // group, so imported records already present can be recognised.
            var originalHistoryNodes = new List<Shared.AuditHistoryNode>();

            foreach (var structure in structuresToImportTo)
            {
                // Dictionary.Add throws on a duplicate key. Each Guid must therefore appear once
                // across all structures, items, sets, groups, banding packs and invoice groups
                // gathered here, and every one of them must have a database id.
                entityDbIds.Add(structure.Id, structure.DatabaseId.Value);

                foreach (var item in _structureManagerBC.GetItems(structure))
                {
                    entityDbIds.Add(item.Id, item.DatabaseId.Value);
                }

                foreach (var set in setManagerBc.GetSets(structure.Sets))
                {
                    entityDbIds.Add(set.Id, set.DatabaseId.Value);
                }

                foreach (var prodGroup in structure.ProductionGroups)
                {
                    entityDbIds.Add(prodGroup.Id, prodGroup.DatabaseId.Value);
                }

                foreach (var delGroup in structure.DeliveryGroups)
                {
                    entityDbIds.Add(delGroup.Id, delGroup.DatabaseId.Value);

                    // Banding packs are taken both from delivery group items and from the
                    // structure's own collection. The same pack in both places would be added
                    // twice.
                    foreach (var bandingPack in delGroup.GroupItems.OfType<ProjectManagement.BusinessEntities.Groups.BandingPack>())
                    {
                        entityDbIds.Add(bandingPack.Id, bandingPack.DatabaseId.Value);
                    }
                }

                foreach (var bandingPack in structure.BandingPackCollection)
                {
                    entityDbIds.Add(bandingPack.Id, bandingPack.DatabaseId.Value);
                }

                // get the structure's existing history records
                originalHistoryNodes.AddRange(Shared.AuditHistoryTreeBuilder.GetAuditHistoryTree(structure, _auditConfigurations));
            }

            foreach (var invoiceGroup in invoiceGroups)
            {
                entityDbIds.Add(invoiceGroup.Id, invoiceGroup.DatabaseId.Value);

                // plus the invoice group's histories
                originalHistoryNodes.AddRange(Shared.AuditHistoryTreeBuilder.GetAuditHistoryTree(invoiceGroup, _auditConfigurations));
            }

            // this method is called during the adding entities to structure step, so can look only for entities with imported Audit History Records
            foreach (var aktr in _auditHistoryRecordsToImport)
            {
                // Item1 is the imported entity's Guid and Item2 is its staged history records.
                var entityId= aktr.Item1;
                var historyRecordsToImport = aktr.Item2;

                foreach (var historyRecord in historyRecordsToImport)
                {
                    // A record that matches an existing one keeps ChangedEntityDbId 0. A record
                    // whose entity Guid is not in entityDbIds also keeps 0.
                    if (!HasAnExistingMatchingAuditHistoryRecord(originalHistoryNodes, historyRecord))
                    {
                        if (entityDbIds.TryGetValue(entityId, out var originalEntityDbId))
                        {
                            // we should prefer the original database id to the freshly saved one: autogenerated items may have the wrong ids otherwise,
                            // and existing entities being added to another structure obviously we want to use their existing id!
                            historyRecord.ChangedEntityDbId = originalEntityDbId;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the current level first, then recurses into each node's children and stops at the
        /// first subtree that has a match. An empty sequence returns false.
        /// </summary>
        bool HasAnExistingMatchingAuditHistoryRecord(IEnumerable<Shared.AuditHistoryNode> existingHistoryNodes, Infrastructure.BusinessEntities.AuditTracking.HistoryRecord historyRecordToMatch)
        {
            var recordMatches = existingHistoryNodes.Any(n => DoAuditHistoryRecordsMatch(n, historyRecordToMatch));

            if (!recordMatches)
            {
                foreach (var childNode in existingHistoryNodes)
                {
                    recordMatches = HasAnExistingMatchingAuditHistoryRecord(childNode.Children, historyRecordToMatch);

                    if (recordMatches)
                    {
                        break;
                    }
                }
            }

            return recordMatches;
        }

        /// <summary>
        /// Description, old value, new value and reason must be equal by string ==, where null
        /// equals null. The node must have an event time within one second of the record's UTC time
        /// after the node time is converted to UTC. Example: 10:00:00.4 against 10:00:01.2 differs
        /// by 0.8 s and matches, while against 10:00:01.5 it differs by 1.1 s and does not. User
        /// name, owner type and configuration are not compared.
        /// </summary>
        bool DoAuditHistoryRecordsMatch(Shared.AuditHistoryNode n, Infrastructure.BusinessEntities.AuditTracking.HistoryRecord historyRecordToMatch)
        {
            return n.Description == historyRecordToMatch.Description &&
            n.OldValue == historyRecordToMatch.OldValue &&
            n.NewValue == historyRecordToMatch.NewValue &&
            n.Reason == historyRecordToMatch.Reason &&
            n.EventTime.HasValue &&
            (n.EventTime.Value.ToUniversalTime() - historyRecordToMatch.EventTime).Duration() <= TimeSpan.FromSeconds(1);
        }
    }
}
