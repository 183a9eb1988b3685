/*
 * Builds the import/export form of structures (their sets, items, production, delivery and
 * banding-pack groups) and of an order transaction's invoice groups. PopulateStructuresToExport
 * walks each structure once and hands off to the set, item, banding-pack and helper builders.
 * PopulateStructureGroupsToExport separately gathers each structure's production and delivery
 * groups. Both find the structure's audit history nodes in the shared _auditHistoryNodesToExport
 * list by database id, and both fetch its items through _structureManagerBC so group items can be
 * resolved to composite names. Sets and items are built recursively through nested sets, while
 * invoice groups build their own audit tree per group.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;

namespace LormeNix.Projects.UI.Services
{
    public partial class ImportExportService : StructureServiceBase
    {
        /// <summary>
        /// Returns a relative path of the form sanitized reference, separator, model file name, or
        /// an empty string when no model applies. The tuple's first value is the link status and
        /// its second is the database id of the linked structure. For a linked master the model
        /// comes from the structure in structuresToExport with that id, so the path points into
        /// that structure's folder. Any other status, no match in structuresToExport, or a chosen
        /// structure without ModelId gives the empty string.
        /// </summary>
        private string GetModelFilePath(Structure structure, Tuple<StructureLinkStatus, long?> linkStatusInfo, IEnumerable<Structure> structuresToExport)
        {
            string result = string.Empty;
            Structure actualStructureWithModel = null;

            //if structure is linked slave or has no links then export the model for the structure
            //if linked master, find first structure in the linked group that has a model
            if (linkStatusInfo.Item1 == StructureLinkStatus.LinkedSlave || linkStatusInfo.Item1 == StructureLinkStatus.NoLinks)
            {
                actualStructureWithModel = structure;
            }
            else if (linkStatusInfo.Item1 == StructureLinkStatus.LinkedMaster)
            {
                actualStructureWithModel = structuresToExport.FirstOrDefault(s => s.DatabaseId == linkStatusInfo.Item2);
            }

            //if it has a model
            if (actualStructureWithModel != null && actualStructureWithModel.ModelId.HasValue)
            {
                // ModelId.Value is read only when the chosen structure has a model id set.
                var modelPath = ModelRetrievalAPI.GetModelPathByModelId(actualStructureWithModel.ModelId.Value);
                // The folder part goes through the same ReplaceInvalidFileNameChars call used for
                // ImportExportStructure.Reference, so it matches the exported reference of the
                // structure that owns the model; only the file name of the stored relative path is
                // kept.
                result = Path.Combine(actualStructureWithModel.Reference.ReplaceInvalidFileNameChars(), Path.GetFileName(modelPath.RelativeFilePath));
            }

            return result;
        }

        /// <summary>
        /// Produces one ImportExportStructure per input structure, in enumeration order. Every
        /// structure must have a DatabaseId, and structureLinkStatusInfo must hold an entry for
        /// each one, since the dictionary indexer throws KeyNotFoundException otherwise. An empty
        /// input returns an empty array.
        /// </summary>
        private ImportExportStructure[] PopulateStructuresToExport(IEnumerable<Structure> structuresToExport, Dictionary<long, Tuple<StructureLinkStatus, long?>> structureLinkStatusInfo)
        {
            // The array is sized up front from Count and filled through the running index i, so
            // the input is enumerated more than once and must yield the same sequence each time.
            var arrayOfStructuresToExport = new ImportExportStructure[structuresToExport.Count()];

            if (structuresToExport.Any())
            {
                int i = 0;

                foreach (var structureToExport in structuresToExport)
                {
                    // Items are fetched once per structure and reused below for banding packs,
                    // whose group items are resolved against this list by id.
                    var items = _structureManagerBC.GetItems(structureToExport);
                    // A structure with no entry in _auditHistoryNodesToExport gets an empty node
                    // list, so the audit record builders always receive a non-null sequence.
                    var auditHistoryNodes = _auditHistoryNodesToExport.FirstOrDefault(sahn => sahn.Item1 == structureToExport.DatabaseId.Value)?.Item2 ?? new List<Shared.AuditHistoryNode>();

                    var importExportStructure = new ImportExportStructure();
                    importExportStructure.Reference = structureToExport.Reference.ReplaceInvalidFileNameChars();
                    importExportStructure.LinkStatus = MapStructureLinkStatus(structureLinkStatusInfo[structureToExport.DatabaseId.Value].Item1);
                    // The link reference and the model path both come from the same link-status
                    // tuple, and both look up the linked structure within structuresToExport
                    // rather than anywhere else.
                    importExportStructure.LinkReference = GetLinkedStructureReference(structureLinkStatusInfo[structureToExport.DatabaseId.Value], structuresToExport);
                    importExportStructure.ModelFilePath = GetModelFilePath(structureToExport, structureLinkStatusInfo[structureToExport.DatabaseId.Value], structuresToExport);
                    importExportStructure.ImportPatternName = structureToExport.ModelImportPatternBasedOnName ?? string.Empty;
                    importExportStructure.ModelImportPatternXML = structureToExport.ModelImportPatternXML ?? string.Empty;
                    importExportStructure.Note = structureToExport.StructureSummaryNote?.Note ?? string.Empty;
                    importExportStructure.CategoryName = structureToExport.Category.Value;
                    importExportStructure.SiteAddress = CreateImportExportSiteAddress(structureToExport);
                    importExportStructure.AuditHistoryRecords = GetAuditHistoryRecordsToExport(structureToExport, auditHistoryNodes);
                    importExportStructure.Items = PopulateItemsToExport(structureToExport, auditHistoryNodes);
                    importExportStructure.Sets = PopulateSetsToExport(structureToExport, auditHistoryNodes);
                    // Banding packs held directly on the structure are exported here; those inside
                    // delivery groups are exported by PopulateDeliveryGroupsToExport.
                    importExportStructure.BandingPacks = structureToExport.StructureBandingPacks.Select(bandingPack => PopulateBandingPackToExport(bandingPack, items, auditHistoryNodes)).ToArray();
                    importExportStructure.Variables = PopulateVariablesToExport(structureToExport);
                    importExportStructure.ReleaseGroupLevelFilterXML = structureToExport.ReleaseGroupLevelFilterXML;
                    importExportStructure.PackagesFilterXML = structureToExport.PackagesFilterXML;
                    importExportStructure.BOMShoppingCartsFilterXML = structureToExport.BOMShoppingCartsFilterXML;
                    importExportStructure.UserDefinedValues = PopulateUserDefinedValuesToExport(structureToExport);
                    arrayOfStructuresToExport[i++] = importExportStructure;
                }
            }
            return arrayOfStructuresToExport;
        }

        /// <summary>
        /// Builds the key that names an item in group-item exports, as name.length.plyCount. For an
        /// IndividualItem the length is the piece's actual measurement, turned into a string by
        /// _lengthConverter with the current culture, so the key follows the user's number
        /// formatting. Any other item has no length and a ply count of 1: an item named Beam yields
        /// Beam..1, and an individual one with ply 2 yields Beam, then the converted length, then
        /// 2.
        /// </summary>
        private string GetItemCompositeName(Item item)
        {
            var individualItem = item as IndividualItem;
            var lengthString = individualItem != null ? _lengthConverter.Convert(individualItem.Piece.ActualMeasurement, typeof(string), "Small", System.Globalization.CultureInfo.CurrentCulture) : null;
            var plyCount = individualItem != null ? individualItem.Piece.PlyCount : (byte?)1;
            var name = $"{item.Name}.{lengthString}.{plyCount}";
            return name;
        }

        /// <summary>
        /// Collects groups across all structures, putting each structure's production groups before
        /// its delivery groups. Audit nodes and items are looked up per structure in the same way
        /// as in PopulateStructuresToExport, with the same empty-list default.
        /// </summary>
        private IEnumerable<ImportExportGroup> PopulateStructureGroupsToExport(IEnumerable<Structure> structuresToExport)
        {
            var importExportGroups = new List<ImportExportGroup>();
            foreach (var structureToExport in structuresToExport)
            {
                var auditHistoryNodes = _auditHistoryNodesToExport.FirstOrDefault(sahn => sahn.Item1 == structureToExport.DatabaseId.Value)?.Item2 ?? new List<Shared.AuditHistoryNode>();
                var items = _structureManagerBC.GetItems(structureToExport);
                // PopulateProductionGroupsToExport returns a deferred Select; AddRange enumerates
                // it here, so those groups are built within this loop iteration.
                importExportGroups.AddRange(PopulateProductionGroupsToExport(structureToExport, items, auditHistoryNodes));
                importExportGroups.AddRange(PopulateDeliveryGroupsToExport(structureToExport, items, auditHistoryNodes));
            }
            return importExportGroups.ToArray();
        }

        /// <summary>
        /// Maps each group item to its item's composite name, order and quantity. Every ItemId must
        /// match an item in items, because First throws InvalidOperationException when none does;
        /// if several match, the earliest in the list is used.
        /// </summary>
        private ImportExportGroupItem[] PopulateGroupItemsToExport(IEnumerable<GroupItem> groupItems, List<Item> items)
        {
            return groupItems.Select(gi => new ImportExportGroupItem()
            {
                ItemCompositeName = GetItemCompositeName(items.First(i => i.Id == gi.ItemId)),
                ItemOrder = gi.ItemOrder,
                Quantity = gi.Quantity
            }).ToArray();
        }

        /// <summary>
        /// The result is a lazy projection: nothing is built until the caller enumerates it, and
        /// each enumeration builds new group objects.
        /// </summary>
        private IEnumerable<ImportExportGroup> PopulateProductionGroupsToExport(Structure structureToExport, List<Item> items, IEnumerable<Shared.AuditHistoryNode> auditHistoryNodes)
        {
            var importExportGroups = structureToExport.ProductionGroups.Select(pg =>
            {
                var importExportGroup = new ImportExportGroup()
                {
                    Type = ImportExportGroupType.Production,
                    Reference = pg.Reference,
                    ParentReference = structureToExport.Reference,
                    Description = pg.Description,
                    Notes = pg.Note,
                };
                // Only a StructureGroup carries a selection list; any other group type, or a
                // missing selection item, leaves the name null.
                importExportGroup.SelectionListsName = (pg as StructureGroup)?.SelectionListItem?.Value;
                importExportGroup.CuttingScheme = GetCuttingSchemeName(pg);
                // Cost scheme and workstation ids become display values taken from the cached
                // id/value pairs. An unset id exports an empty string, and a set id with no
                // matching pair makes First throw.
                importExportGroup.CostScheme = pg.LaborCostSchemesId.HasValue ? _laborCostSchemeIdValuePairs.First(pair => pair.Id == pg.LaborCostSchemesId.Value).Value : string.Empty;
                importExportGroup.AssemblyWorkStation = pg.WorkStationsId.HasValue ? _workStationsIdValuePairs.First(pair => pair.Id == pg.WorkStationsId.Value).Value : string.Empty;
                // Production groups are cast to Group and every GroupItems entry is cast to
                // GroupItem, so an entry of another type throws InvalidCastException; delivery
                // groups use OfType instead because they also hold banding packs.
                importExportGroup.GroupItems = PopulateGroupItemsToExport(((Group)pg).GroupItems.Cast<GroupItem>(), items);
                importExportGroup.AuditHistoryRecords = GetAuditHistoryRecordsToExport(pg, auditHistoryNodes);
                importExportGroup.UserDefinedValues = PopulateUserDefinedValuesToExport(pg);
                return importExportGroup;
            });
            return importExportGroups;
        }

        private IEnumerable<ImportExportGroup> PopulateDeliveryGroupsToExport(Structure structureToExport, List<Item> items, IEnumerable<Shared.AuditHistoryNode> auditHistoryNodes)
        {
            var importExportGroups = new List<ImportExportGroup>();
            foreach (var deliveryGroup in structureToExport.DeliveryGroups)
            {
                var importExportGroup = new ImportExportGroup()
                {
                    Type = ImportExportGroupType.Delivery,
                    Reference = deliveryGroup.Reference,
                    ParentReference = structureToExport.Reference,
                    Description = deliveryGroup.Description,
                    Notes = deliveryGroup.Note,
                    SelectionListsName = (deliveryGroup as StructureGroup)?.SelectionListItem?.Value
                };
                // OfType picks out the banding packs from the delivery group's mixed GroupItems
                // here, and the GroupItem entries are picked out on the next statement.
                importExportGroup.BandingPacks = deliveryGroup.GroupItems
                                                               .OfType<BandingPack>()
                                                               .Select(bandingPack => PopulateBandingPackToExport(bandingPack, items, auditHistoryNodes))
                                                               .ToArray();
                importExportGroup.GroupItems = PopulateGroupItemsToExport(deliveryGroup.GroupItems.OfType<GroupItem>(), items);
                importExportGroup.AuditHistoryRecords = GetAuditHistoryRecordsToExport(deliveryGroup, auditHistoryNodes);
                importExportGroup.UserDefinedValues = PopulateUserDefinedValuesToExport(deliveryGroup);
                importExportGroups.Add(importExportGroup);
            }
            return importExportGroups;
        }

        /// <summary>
        /// Exports a banding pack's reference, order and member group items, resolving the members
        /// against the owning structure's item list.
        /// </summary>
        private ImportExportBandingPack PopulateBandingPackToExport(BandingPack bandingPack, List<Item> items, IEnumerable<Shared.AuditHistoryNode> auditHistoryNodes)
        {
            var packageGroup = new ImportExportBandingPack()
            {
                Reference = bandingPack.Reference,
                ItemOrder = bandingPack.ItemOrder,
                GroupItems = PopulateGroupItemsToExport(bandingPack.GroupItems.Cast<GroupItem>(), items),
            };
            return packageGroup;
        }

        /// <summary>
        /// Each invoice group is written into its own ImportExportGroup object, with its own
        /// reference.
        /// </summary>
        private IEnumerable<ImportExportGroup> PopulateInvoiceGroupsToExport(OrderTransaction orderTransaction)
        {
            // The array is sized from InvoiceGroups.Count() and filled in enumeration order; an
            // order with no invoice groups returns an empty array.
            var importExportGroupsArray = new ImportExportGroup[orderTransaction.InvoiceGroups.Count()];
            if (orderTransaction.InvoiceGroups.Any())
            {
                int i = 0;
                foreach (var invoiceGroup in orderTransaction.InvoiceGroups)
                {
                    var importExportGroup = new ImportExportGroup();
                    importExportGroup.ParentReference = orderTransaction.Reference;
                    importExportGroup.Type = ImportExportGroupType.Invoice;
                    importExportGroup.Reference = invoiceGroup.Reference;
                    // Invoice groups build their own audit tree from _auditConfigurations instead
                    // of reading the shared _auditHistoryNodesToExport list used for structures.
                    var auditHistoryNodes = Shared.AuditHistoryTreeBuilder.GetAuditHistoryTree(invoiceGroup, _auditConfigurations);
                    importExportGroup.PricingDetails = new ImportExportPricingDetails();
                    importExportGroup.PricingDetails.MaterialCost = invoiceGroup.Pricing.MaterialCost;
                    // Pricing fields are copied as they stand, with two exceptions: the total
                    // selling price comes from GetContractPrice called with 1.0M, and the tax
                    // amount is read from the invoicing data rather than from pricing.
                    importExportGroup.PricingDetails.TotalSellingPrice = invoiceGroup.Pricing.GetContractPrice(1.0M);
                    importExportGroup.PricingDetails.LockedUnitSellingPrice = invoiceGroup.Pricing.LockedUnitSellingPrice;
                    importExportGroup.PricingDetails.TaxAmount = invoiceGroup.Invoicing.TaxAmount;
                    importExportGroup.PricingDetails.DeliveryCost = invoiceGroup.Pricing.DeliveryCost;
                    // A null note stays null; any other note goes through GetGroupNotes, which
                    // unwraps XML-formatted notes to their text.
                    importExportGroup.Notes = invoiceGroup.Note != null ? GetGroupNotes(invoiceGroup.Note) : null;
                    importExportGroup.AuditHistoryRecords = GetAuditHistoryRecordsToExport(invoiceGroup, auditHistoryNodes);
                    // Invoice groups export no user-defined values, but an empty array is set
                    // rather than null.
                    importExportGroup.UserDefinedValues = new ImportExportUserDefinedValue[] { };
                    importExportGroupsArray[i++] = importExportGroup;
                }
            }
            return importExportGroupsArray;
        }

        /// <summary>
        /// Returns the text of a note stored as XML, or the note unchanged if it is not XML. The
        /// trimmed note is parsed, and on success the InnerText of the document's last child is
        /// returned, so &lt;n&gt;abc&lt;/n&gt; gives abc. Any parse failure is swallowed and the
        /// original untrimmed string comes back, so plain text such as hello, or an empty string,
        /// is returned as it was.
        /// </summary>
        private string GetGroupNotes(string unparsedNotes)
        {
            var cleanedNotes = unparsedNotes.Trim();
            string str = unparsedNotes;
            try
            {
                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                xmlDocument.LoadXml(cleanedNotes);

                if (!string.IsNullOrEmpty(cleanedNotes) && xmlDocument.LastChild != null)
                {
                    str = xmlDocument.LastChild.InnerText;
                }
            }
            catch
            {/* Ignore Parse Exceptions */ }
            return str;
        }

        /// <summary>
        /// Exports the sets under a Structure, or the sub-sets of a Set, recursing so that every
        /// nested level is included and each set carries its own items and audit records. Any other
        /// entity, or a null collection, yields an empty array, which is also where the recursion
        /// stops. Every set needs a DatabaseId, which is narrowed to int for SetId.
        /// </summary>
        private ImportExportSet[] PopulateSetsToExport(BaseEntity entity, IEnumerable<Shared.AuditHistoryNode> auditHistoryNodes)
        {
            IEnumerable<Set> sets = null;

            var structure = entity as Structure;
            var set = entity as Set;

            // A Structure is checked first; the entity is tried as a Set only when it is not a
            // Structure or its Sets is null.
            if (structure != null && (structure as Structure)?.Sets != null)
            {
                sets = (structure as Structure)?.Sets;
            }
            else if (set != null && (set as Set)?.SubSets != null)
            {
                sets = (set as Set).SubSets;
            }

            if (sets == null)
            {
                return new ImportExportSet[] { };
            }
            ImportExportSet[] arrayOfImportExportSets = new ImportExportSet[sets.Count()];
            if (sets.Any())
            {
                int i = 0;
                foreach (var s in sets)
                {
                    var importExportSet = new ImportExportSet();
                    importExportSet.Name = s.Name;
                    importExportSet.SetType = MapSetType(s.SetType);
                    importExportSet.SetId = (int)s.DatabaseId.Value;
                    importExportSet.Description = s.Description ?? string.Empty;
                    importExportSet.Note = s.Note ?? string.Empty;
                    // The same audit node list is passed down, so nested sets and their items find
                    // their records in the owning structure's tree.
                    importExportSet.Sets = PopulateSetsToExport(s, auditHistoryNodes); //Recursive Call
                    importExportSet.Items = PopulateItemsToExport(s, auditHistoryNodes);
                    importExportSet.AuditHistoryRecords = GetAuditHistoryRecordsToExport(s, auditHistoryNodes);
                    arrayOfImportExportSets[i++] = importExportSet;
                }
            }
            return arrayOfImportExportSets;
        }

        /// <summary>
        /// Exports the items held by a Structure or a Set, choosing a creator method by ItemType.
        /// Individual and cut individual items share one creator, as do composite and cut
        /// composite. Any other entity, or a null item list, yields an empty array.
        /// </summary>
        private ImportExportEntity[] PopulateItemsToExport(BaseEntity entity, IEnumerable<Shared.AuditHistoryNode> auditHistoryNodes)
        {
            IEnumerable<Item> items = null;

            var structure = entity as Structure;
            var set = entity as Set;

            if (structure != null && (structure as Structure).Items != null)
            {
                items = (structure as Structure).Items;
            }
            else if (set != null && (set as Set).Items != null)
            {
                items = (set as Set).Items;
            }

            if (items == null)
            {
                return new ImportExportEntity[] { };
            }

            // The array has one slot per item and is filled in the items' enumeration order.
            ImportExportEntity[] arrayOfImportExportEntities = new ImportExportEntity[items.Count()];
            if (items.Any())
            {
                int i = 0;
                foreach (var item in items)
                {
                    switch (item.ItemType)
                    {
                        case ItemAndPieceType.ComponentItem:
                            arrayOfImportExportEntities[i++] = CreateImportExportComponentItem(item, auditHistoryNodes);
                            break;
                        case ItemAndPieceType.Individual:
                        case ItemAndPieceType.CutIndividual:
                            arrayOfImportExportEntities[i++] = CreateImportExportIndividualItem(item, auditHistoryNodes);
                            break;
                        case ItemAndPieceType.Composite:
                        case ItemAndPieceType.CutComposite:
                            arrayOfImportExportEntities[i++] = CreateImportExportCompositeItem(item, auditHistoryNodes);
                            break;
                        case ItemAndPieceType.Aggregate:
                            arrayOfImportExportEntities[i++] = CreateImportExportAggregateItem(item, auditHistoryNodes);
                            break;
                        case ItemAndPieceType.Manual:
                            arrayOfImportExportEntities[i++] = CreateImportExportManualItem(item, auditHistoryNodes);
                            break;
                        case ItemAndPieceType.Ancillary:
                            arrayOfImportExportEntities[i++] = CreateImportExportAncillaryItem(item, auditHistoryNodes);
                            break;
                        case ItemAndPieceType.Service:
                            arrayOfImportExportEntities[i++] = CreateImportExportServiceItem(item, auditHistoryNodes);
                            break;
                    }
                }
            }
            return arrayOfImportExportEntities;
        }
    }
}
