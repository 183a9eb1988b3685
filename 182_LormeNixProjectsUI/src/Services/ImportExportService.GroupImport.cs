/*
 * Imports exported groups into existing structures and then saves. For each import group it finds
 * the target structure through the reference map and turns scheme and workstation names into ids.
 * It then updates the production or delivery group with the same reference, or creates a new one,
 * and attaches its items, audit history, user-defined values and banding packs. Banding packs that
 * belong to structures are added next, and one shell save persists everything. Two XML helpers
 * reduce package and BOM/shopping-cart filter settings to what an import pattern holds.
 */
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessLogic.Groups;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Projects.UI.Services
{
    public partial class ImportExportService : StructureServiceBase
    {
        /// <summary>
        /// Returns true only when the save succeeds and no user-defined value raised a broken rule.
        /// The save still runs when rules were broken, and only the first rule is reported.
        /// </summary>
        private bool ImportGroups(EntityCollection<Structure> structuresToImportTo, IEnumerable<ImportExportStructure> importStructures, Dictionary<string, string> structureReferenceMap, OrderTransaction orderTransaction, IEnumerable<ImportExportGroup> importGroups, out BrokenRule brokenRule)
        {
            Group group;
            brokenRule = null;
            var result = true;
            var brokenRules = new List<BrokenRule>();
            Structure structure;
            foreach (var importGroup in importGroups)
            {
                // The map turns an imported parent reference into a local structure reference. A
                // missing key throws KeyNotFoundException, and a reference that matches no
                // structure makes First throw.
                structure = structuresToImportTo.First(s => s.Reference == structureReferenceMap[importGroup.ParentReference]);

                // CreateNewGroup takes a ref BaseEntity, and a Structure variable cannot be passed
                // to that parameter directly.
                BaseEntity baseEntity = structure;

                group = null;

                // Names are compared exactly and are case-sensitive. When nothing matches, the id
                // stays null and is passed on as null.
                var laborCostSchemeId = _laborCostSchemeIdValuePairs.FirstOrDefault(pair => pair.Value == importGroup.CostScheme)?.Id;
                var cuttingSchemeId = _cuttingSchemeIdValuePairs.FirstOrDefault(pair => pair.Value == importGroup.CuttingScheme)?.Id;
                var workStationId = _workStationsIdValuePairs.FirstOrDefault(pair => pair.Value == importGroup.AssemblyWorkStation)?.Id;

                GroupType groupType;
                ApplicationSelectionListItem selectionListItem;

                // Any type other than ProductionGroup is handled as a delivery group.
                if (importGroup.Type == ImportExportGroupType.ProductionGroup)
                {
                    groupType = GroupType.Production;
                    selectionListItem = _productionGroupTypes.FirstOrDefault(sli => sli.Value == importGroup.SelectionListsName);
                    // The lookup ignores case and searches only the collection for the chosen
                    // kind, so a delivery group with the same reference is not found here.
                    group = structure.ProductionGroups.FirstOrDefault(pg => pg.Reference.Equals(importGroup.Reference, StringComparison.InvariantCultureIgnoreCase));
                }
                else
                {
                    groupType = GroupType.Delivery;
                    selectionListItem = _deliveryGroupTypes.FirstOrDefault(sli => sli.Value == importGroup.SelectionListsName);
                    group = structure.DeliveryGroups.FirstOrDefault(dg => dg.Reference.Equals(importGroup.Reference, StringComparison.InvariantCultureIgnoreCase));
                }

                // An existing group is updated in place. Its labor cost scheme and workstation are
                // overwritten even when the imported names resolved to null.
                if (group != null)
                {
                    if (group.GroupType == GroupType.Production)
                    {
                        var productionGroup = (StructureProductionGroup)group;
                        productionGroup.SelectionListItem = selectionListItem;
                        productionGroup.LaborCostSchemesId = laborCostSchemeId;
                        // Only in this update branch does a missing cutting scheme fall back to
                        // the facility default. SingleOrDefault throws if more than one scheme is
                        // marked default, and the current value is kept if none is.
                        if (cuttingSchemeId.HasValue)
                            productionGroup.CuttingSortsId = cuttingSchemeId;
                        else
                        {
                            var facilitySetCuttingScheme = _facility.CuttingSchemes.SingleOrDefault(x => x.IsDefault);
                            if (facilitySetCuttingScheme != null)
                                productionGroup.CuttingSortsId = facilitySetCuttingScheme.Id;
                        }
                        productionGroup.WorkStationsId = workStationId;
                    }
                    else if (group.GroupType == GroupType.Delivery)
                    {
                        var deliveryGroup = (StructureDeliveryGroup)group;
                        deliveryGroup.SelectionListItem = selectionListItem;
                    }
                }
                else
                {
                    // The new group comes back through the out parameter, is added under the
                    // structure and takes the imported reference.
                    NewService.CreateNewGroup(ref baseEntity, groupType, orderTransaction, selectionListItem, laborCostSchemeId, cuttingSchemeId, string.Empty, null, workStationId, null, Guid.Empty, false, out group, string.Empty, importGroup.Reference);
                }

                // Applies to both updated and newly created groups.
                group.Description = importGroup.Description;
                group.Note = importGroup.Notes;


                // OPTIMIZATION - query structure for items one time outside of the extension method.
                var items = _structureManagerBC.GetItems(structure);
                // The structure's items are fetched once per import group and shared by the group
                // item and banding pack imports below.
                ImportGroupItems(group, importGroup.GroupItems, items);
                CreateAuditHistoryRecordsToImport(group.Id, importGroup.AuditHistoryRecords);
                // Broken rules are collected and do not stop the loop. They are reported only
                // after the save.
                brokenRules.AddRange(ImportUserDefinedValues(group, importGroup.UserDefinedValues));

                if (importGroup.BandingPacks != null)
                    Array.ForEach(importGroup.BandingPacks, iebp => ImportBandingPack(group, iebp, orderTransaction, items));
            }

            // Structure-level banding packs are imported after all groups have been processed.
            foreach (var importStructure in importStructures)
            {
                structure = structuresToImportTo.First(s => s.Reference == structureReferenceMap[importStructure.Reference]);
                var items = _structureManagerBC.GetItems(structure);
                BaseEntity baseEntity = structure;
                Array.ForEach(importStructure.BandingPacks, iebp => ImportBandingPack(baseEntity, iebp, orderTransaction, items));
            }

            // A save failure takes precedence over collected broken rules when choosing which rule
            // to report.
            if (!_controller.ExecuteShellSave())
            {
                brokenRule = new BrokenRule(LormeNix.Infrastructure.Resources.Resource.System_Error_SavingData);
                result = false;
            }
            else if (brokenRules.Any())
            {
                brokenRule = brokenRules.First();
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Creates a banding pack group under the given parent, which is a group or a structure. It
        /// has no selection list item, schemes or workstation, only the imported reference, items
        /// and audit history.
        /// </summary>
        private void ImportBandingPack(BaseEntity parent, ImportExportBandingPack importBandingPack, OrderTransaction orderTransaction, IEnumerable<Item> items)
        {
            NewService.CreateNewGroup(ref parent, GroupType.BandingPack, orderTransaction, null, null, null, string.Empty, null, null, null, Guid.Empty, false, out Group group,
                string.Empty, importBandingPack.Reference);

            ImportGroupItems(group, importBandingPack.GroupItems, items);
            CreateAuditHistoryRecordsToImport(group.Id, importBandingPack.AuditHistoryRecords);
        }

        /// <summary>
        /// Items are matched by composite name, and unmatched ones are skipped. An imported entry
        /// reuses an existing group item only when both item id and quantity match; otherwise a new
        /// one is added. For example, if the group holds A×2, importing A×2 adds nothing, while
        /// importing A×3 adds a second entry next to A×2.
        /// </summary>
        private void ImportGroupItems(Group group, ImportExportGroupItem[] importGroupItems, IEnumerable<Item> items)
        {
            Item item;
            GroupItem groupItem;
            // This snapshot is taken before the loop, so items added during the loop are never
            // matched. Two identical imported entries both get added.
            var existingGroupItems = new List<GroupItem>(group.GroupItems.OfType<GroupItem>());

            Array.ForEach(importGroupItems, iegi =>
            {
                item = items.FirstOrDefault(i => GetItemCompositeName(i) == iegi.ItemCompositeName);
                if (item != null) // Item may not yet exist in this database if composite name comparison fails to find a match above.
                {
                    groupItem = existingGroupItems.FirstOrDefault(gi => gi.ItemId == item.Id && gi.Quantity == iegi.Quantity);
                    if (groupItem == null)
                    {
                        groupItem = GroupItemBC.CreateGroupItem(group, Guid.NewGuid(), item.Id, iegi.Quantity, null, item.DatabaseId);
                        // ItemOrder is set only on newly created group items. Reused items keep
                        // their current order.
                        groupItem.ItemOrder = iegi.ItemOrder;
                        group.GroupItems.Add(groupItem);
                    }
                }
            });
        }

        /// <summary>
        /// Keeps only the package setting nodes whose NodeTypeId appears among the children of the
        /// pattern's packages node. For example, a pattern with types A and C and a filter with A,
        /// B and C gives a filter with A and C.
        /// </summary>
        private string ProcessPackagesFilterXml(string importPatternXml, string packagesFilterXml)
        {
            // filter import pattern packages using package filter
            var nodes = MgmtSchemeManagerBC.GetImportPatternNodesFromString(importPatternXml);

            var packagesImportTemplateNode = MgmtSchemeManagerBC.GetGroupNode(MgmtSchemeManagerBC.NodeTypeId_Packages, nodes);

            var packageTypeIds = packagesImportTemplateNode.ChildImportTemplateNodes.Select(node => node.NodeTypeId).ToList();

            var packageFilter = MgmtSchemeManagerBC.GetPackageSettingsFromString(packagesFilterXml);

            // The nodes are copied before Clear because a lazy Where over the cleared collection
            // would return nothing.
            var packageSettingsNodes = packageFilter.ChildImportTemplateNodes.ToList();
            packageFilter.ChildImportTemplateNodes.Clear();
            packageFilter.ChildImportTemplateNodes.AddRange(packageSettingsNodes.Where(node => packageTypeIds.Contains(node.NodeTypeId)));

            return MgmtSchemeManagerBC.GetStringFromImportGroupLevelSettingNodes(packageFilter);
        }

        private string ProcessBOMShoppingCartsFilterXml(string importPatternXml, string bomShoppingCartsFilterXml)
        {
            // filter import pattern fasteners using bom/shopping cart filter
            var nodes = MgmtSchemeManagerBC.GetImportPatternNodesFromString(importPatternXml);
            var bomShoppingCartFilter = MgmtSchemeManagerBC.GetBOMShoppingCartSettingsFromString(bomShoppingCartsFilterXml);

            bool containsBillOfMaterialsNode = MgmtSchemeManagerBC.ContainsBillOfMaterialsNode(nodes);
            // If the pattern has no bill of materials node, every child setting is removed.
            // Otherwise the filter is serialized back unchanged.
            if (!containsBillOfMaterialsNode)
                bomShoppingCartFilter.ChildImportTemplateNodes.Clear();
            return MgmtSchemeManagerBC.GetStringFromImportGroupLevelSettingNodes(bomShoppingCartFilter);
        }
    }
}
