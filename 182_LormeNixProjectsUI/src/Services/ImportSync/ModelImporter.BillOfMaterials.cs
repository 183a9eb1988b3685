/*
 * Reconciles imported framing-model data with a structure's sets and items. It prunes set items
 * that no longer match model items, rewrites Guids in component regional-attribute XML from model
 * entity ids to item ids, pushes model counts into a dynamic property calculator, applies
 * aggregation and accumulation to consolidation entities, and builds bill-of-materials sets from
 * shopping cart groups. CreateBillOfMaterials filters cart groups and passes them to CreateBOMSet,
 * which obtains a set, registers it in newSets and consolidationEntities, adds nodes, then clears
 * stale items and drops the set if it is empty. ApplyConsolidation takes a list of the same shape
 * and requires a Structure entry in it.
 */
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.FabricatedItems;
using LormeNix.Foundation;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.FramingModel;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Common.UI;
using LormeNix.Projects.UI.Features.Importing;
using LormeNix.Projects.UI.Resources;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public sealed partial class ModelImporter : IModelImporter
    {
        /// <summary>
        /// Removes from setItems every item not added by the user that cannot be matched to a model
        /// item in the structure's selected import categories. An item is kept when SimilarItems
        /// finds a candidate and the item still has framing references after its unlinked ones are
        /// stripped. An item whose first reference has a parent wall id is also kept when a wall
        /// candidate contains it.
        /// </summary>
        private void ClearItems(IEnumerable<IEntityItem> modelItems, IList<Item> setItems, StructureModel structureModel)
        {
            var itemsToRemove = new List<Item>();
            // Only model items in the selected application categories are match candidates, but
            // the unlinked-reference check below tests against all modelItems, so a reference to
            // an uncategorized model item still counts as linked.
            var casualItems = modelItems.OfType<IModelEntityItem>().Where(x => _modelCategories.IsItemInCategories(x, structureModel.ImportPatternSelectedApplicationCategories)).ToList();
            foreach (var item in setItems.Where(x => !UserAddedItem(x)))
            {
                // Lazy defers the scan over all model items until a similar item is found, and
                // then computes it once. Because it is computed before the removals below, the
                // list still holds the removed references, so the later Any() means "some
                // references were stripped".
                var unlinkedReferences = new Lazy<IList<FramingModelReference>>(() => item.FramingModelReferences.Where(reference => !modelItems.Any(mItem => _itemContainerPopulator.ReferenceCorrespondToModelItem(reference, (IModelEntityItem)mItem, item, structureModel, null))).ToList());
                var similarItemFound = false;
                foreach (var casualItem in casualItems)
                {
                    if (_itemContainerPopulator.SimilarItems(item, casualItem, structureModel, true))
                    {
                        similarItemFound = true;
                        foreach (var framingModelReference in unlinkedReferences.Value)
                        {
                            item.FramingModelReferences.Remove(framingModelReference);
                        }
                        // References remain and some were stripped, so the quantity is reset from
                        // the matching model item, using UseModelQuantity with the whole candidate
                        // list.
                        if (item.FramingModelReferences.Any())
                        {
                            if (unlinkedReferences.Value.Any())
                            {
                                _itemContainerPopulator.SetItemQuantity(item, _itemContainerPopulator.UseModelQuantity(casualItem, casualItems));
                            }
                        }
                        else
                        {
                            // Every reference was unlinked, so the item counts as unmatched and is
                            // removed even though a similar model item exists.
                            similarItemFound = false;
                        }
                        // The first similar candidate ends the search, whether or not the item
                        // survived, and later candidates are not examined.
                        break;
                    }
                    if (item.FramingModelReferences.Any())
                    {
                        var firstReference = item.FramingModelReferences.FirstOrDefault();
                        // firstReference is not null here because Any() was checked. The wall path
                        // applies only when that reference has a parent wall id and the current
                        // candidate is a wall.
                        if (firstReference.ParentWallModelId.HasValue && casualItem is IWall)
                        {
                            // The references are copied with ToList so zero-quantity ones can be
                            // removed from the live collection during the loop. This pruning
                            // happens for each wall candidate visited, even when the item ends up
                            // in no wall.
                            var framingModelReferences = item.FramingModelReferences.ToList();
                            foreach (var framingModelReference in framingModelReferences)
                            {
                                if (framingModelReference.Quantity == 0)
                                {
                                    item.FramingModelReferences.Remove(framingModelReference);
                                }
                            }

                            if (_itemContainerPopulator.IsItemInWall(casualItem, item))
                            {
                                similarItemFound = true;
                                break;
                            }
                        }
                    }
                }
                if (!similarItemFound)
                {
                    itemsToRemove.Add(item);
                }
            }
            // Removal runs after the outer loop because setItems is being enumerated there.
            foreach (var item in itemsToRemove)
            {
                setItems.Remove(item);
            }
        }
        /// <summary>
        /// For component items with non-blank regional attributes XML, replaces the Guids in the
        /// MVMasterTrussId and SetInfoSetDefiningTrussId elements with the ItemsId of the framing
        /// reference whose ModelEntitiesId equals that Guid. It mirrors the new id onto the
        /// component's typed properties.
        /// </summary>
        private void FixupMVandSetModelReferences(Structure structure, IEnumerable<Item> items)
        {
            var itemsWithMVInfo = items.OfType<ComponentItem>().Where(x => !string.IsNullOrWhiteSpace(x.Component.RegionalAttributes));
            if (itemsWithMVInfo.Any())
            {
                // The lookup pool holds the passed items' references first and then those of items
                // already stored in the structure, so FirstOrDefault prefers a match among the
                // passed items.
                var newFramingModelReferences = items.SelectMany(item => item.FramingModelReferences).ToList();

                newFramingModelReferences.AddRange(ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetItems(structure).SelectMany(item => item.FramingModelReferences));
                foreach (var componentItem in itemsWithMVInfo)
                {
                    var xmlDocument = new XmlDocument();
                    // LoadXml throws XmlException on malformed text, and new Guid below throws
                    // FormatException on a non-Guid value. Either one stops processing of the
                    // remaining items.
                    xmlDocument.LoadXml(componentItem.Component.RegionalAttributes);
                    var root = xmlDocument.DocumentElement;
                    var element = root["MVMasterTrussId"];
                    if (element != null)
                    {
                        var masterTrussId = new Guid(element.InnerText);
                        var reference = newFramingModelReferences.FirstOrDefault(f => f.ModelEntitiesId == masterTrussId);
                        if (reference != null)
                        {
                            element.InnerText = reference.ItemsId.ToString();
                            // The typed property is updated only when it already has a value. A
                            // null MVMasterTrussId stays null even though the XML element was
                            // rewritten.
                            if (componentItem.Component.MVMasterTrussId.HasValue)
                            {
                                componentItem.Component.MVMasterTrussId = reference.ItemsId;
                            }
                        }
                    }
                    element = root["SetInfoSetDefiningTrussId"];
                    if (element != null)
                    {
                        var setDefiningTrussId = new Guid(element.InnerText);
                        var reference = newFramingModelReferences.FirstOrDefault(f => f.ModelEntitiesId == setDefiningTrussId);
                        if (reference != null)
                        {
                            element.InnerText = reference.ItemsId.ToString();
                            // The same rule applies here: with no SetRelationship, only the XML
                            // carries the new defining truss id.
                            if (componentItem.Component.SetRelationship != null)
                            {
                                componentItem.Component.SetRelationship.SetDefiningTrussId = reference.ItemsId;
                            }
                        }
                    }
                    // The XML is serialized back for every item processed, even when neither
                    // element was found or matched.
                    componentItem.Component.RegionalAttributes = xmlDocument.OuterXml;
                }
            }
        }

        /// <summary>
        /// Sends each positive count from the job information to the calculator under its own
        /// property id, so a count of zero or less leaves that property untouched.
        /// </summary>
        private static void StoreModelSearchValues(IJobInformation info, CachingDynamicPropertyCalculator calculator)
        {
            var jobClass = (int)info.JobClassValue;
            var numOfAtticObjects = info.NumberOfAtticObjects;
            var numOfValleys = info.NumberOfValleys;
            var numOfRidges = info.NumberOfRidges;
            var numOfTrays = info.NumberOfTrays;
            var numOfHips = info.NumberOfHips;
            var numOfFramingSets = info.NumberOfFramingSets;
            var valueCalculated = false;
            if (numOfAtticObjects > 0)
            {
                NumberResult numberResult = new NumberResult(numOfAtticObjects);
                calculator.CalculateValue(CachingDynamicPropertyCalculator.NumOfAtticRoomsId, new Result[] { numberResult });
                valueCalculated = true;
            }
            if (numOfValleys > 0)
            {
                NumberResult numberResult = new NumberResult(numOfValleys);
                calculator.CalculateValue(CachingDynamicPropertyCalculator.NumOfValleysId, new Result[] { numberResult });
                valueCalculated = true;
            }
            if (numOfRidges > 0)
            {
                NumberResult numberResult = new NumberResult(numOfRidges);
                calculator.CalculateValue(CachingDynamicPropertyCalculator.NumOfRidgeLinesId, new Result[] { numberResult });
                valueCalculated = true;
            }
            if (numOfTrays > 0)
            {
                NumberResult numberResult = new NumberResult(numOfTrays);
                calculator.CalculateValue(CachingDynamicPropertyCalculator.NumOfTraysId, new Result[] { numberResult });
                valueCalculated = true;
            }
            if (numOfHips > 0)
            {
                NumberResult numberResult = new NumberResult(numOfHips);
                calculator.CalculateValue(CachingDynamicPropertyCalculator.NumOfHipsId, new Result[] { numberResult });
                valueCalculated = true;
            }
            if (numOfFramingSets > 0)
            {
                NumberResult numberResult = new NumberResult(numOfFramingSets);
                calculator.CalculateValue(CachingDynamicPropertyCalculator.NumOfFramingSetsId, new Result[] { numberResult });
                valueCalculated = true;
            }

            // The job class is sent when it exceeds 1 or when no count was sent. For example,
            // class 1 with 2 valleys sends only the valleys, class 1 with all counts zero sends
            // class 1, and class 3 with 2 hips sends both.
            if (jobClass > 1 || !valueCalculated)
            {
                NumberResult numberResult = new NumberResult(jobClass);
                calculator.CalculateValue(CachingDynamicPropertyCalculator.JobClassId, new Result[] { numberResult });
            }
        }

        /// <summary>
        /// Runs aggregation and accumulation for each entity whose node is not null. The
        /// structure's node decides how sets are treated: sets aggregate only when that node is
        /// null or does not aggregate, and accumulate only when it is null or has an empty
        /// accumulation scheme id. Entities that are neither a Structure nor a Set are never
        /// consolidated.
        /// </summary>
        private void ApplyConsolidation(List<(BaseEntity, IConsolidationNode)> consolidationEntities, OrderTransaction transaction, Facility facility)
        {
            // First throws InvalidOperationException when the list has no Structure entry. The
            // node taken from that entry may be null.
            var structureNode = consolidationEntities.First(x => x.Item1 is Structure).Item2;
            var setsAreAccumulated = structureNode == null || structureNode.AccumulationSchemeId == Guid.Empty;
            var setsAreAggregated = structureNode == null || structureNode.Aggregate == false;

            foreach (var consolidationEntity in consolidationEntities)
            {
                if (consolidationEntity.Item2 != null)
                {
                    if (consolidationEntity.Item2.Aggregate)
                    {
                        // && binds tighter than ||, so this reads as "Structure, or a Set while
                        // setsAreAggregated holds".
                        if ((consolidationEntity.Item1 is Structure) || consolidationEntity.Item1 is Set && setsAreAggregated)
                        {
                            _consolidationService.AggregateToEntity(consolidationEntity.Item1, transaction, true);
                        }
                    }
                    if (consolidationEntity.Item2.AccumulationSchemeId != Guid.Empty)
                    {
                        if ((consolidationEntity.Item1 is Structure) || (consolidationEntity.Item1 is Set && setsAreAccumulated))
                        {
                            var groupSettings = new List<AccumulationGroupSetting>();
                            // With no group scheme id, the node's own group settings are used.
                            // Otherwise the settings come from the active scheme for the facility.
                            // If that scheme is not found or is the blank item, the list stays
                            // empty and accumulation still runs.
                            if (consolidationEntity.Item2.AccumulationGroupSchemeId == Guid.Empty)
                            {
                                groupSettings.AddRange(consolidationEntity.Item2.AccumulationGroupSettings);
                            }
                            else
                            {
                                var accumulationGroupScheme = _mgmtSchemeManagerBC.GetActiveMgmtSchemesWithBlankItem(facility, SchemeType.AccumulationGroup).FirstOrDefault(s => s.Id == consolidationEntity.Item2.AccumulationGroupSchemeId);
                                if (accumulationGroupScheme != null && (accumulationGroupScheme.Id != Guid.Empty))
                                {
                                    // Only the first node parsed from the scheme XML is used, and
                                    // only when it is an AccumulationGroupSchemeNode.
                                    if (MgmtSchemeManagerBC.GetImportPatternNodesFromString(accumulationGroupScheme.XML).FirstOrDefault() is AccumulationGroupSchemeNode node)
                                    {
                                        groupSettings.AddRange(node.AccumulationGroupSettings);
                                    }
                                }
                            }
                            _consolidationService.AccumulateToEntity(consolidationEntity.Item1, transaction, consolidationEntity.Item2.AccumulationSchemeId, groupSettings, true, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds at most one BOM set, from the first ShoppingCarts entry of the simplified framing
        /// model. With no entry, it returns an empty list and creates no set.
        /// </summary>
        private IList<BrokenRule> CreateBillOfMaterials(string setName, Level level, bool importNewModel, ref int setOrder, IList<Set> existingSets,
            HashSet<Set> newSets, Guid parentId, BillOfMaterialsContainerNode shoppingCartContainer, string path,
            Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, IDictionary<Guid, Item> idToItem,
            StructureModel structureModel, List<(BaseEntity, IConsolidationNode)> consolidationEntities)
        {
            var brokenRules = new List<BrokenRule>();

            var shoppingCarts = structureModel.SimplifiedFramingModel.ShoppingCarts.FirstOrDefault();
            if (shoppingCarts != null)
            {
                var bomShoppingCartsFilter = MgmtSchemeManagerBC.GetBOMShoppingCartSettingsFromString(structure.BOMShoppingCartsFilterXML);
                // A cart group passes the filter when the filter has no child nodes. Otherwise it
                // passes only when a selected child node has the same name, compared
                // case-insensitively under the current culture. For example, with nodes "Roof"
                // (selected) and "Floor" (not selected), group "roof" passes while "Floor" and
                // "Walls" are dropped. The Where is deferred and is evaluated each time it is
                // enumerated downstream.
                brokenRules = CreateBOMSet(setName, level, importNewModel, ref setOrder, existingSets, newSets,
                    parentId, shoppingCartContainer, shoppingCartContainer.ImportNotes, path,
                    structure, orderTransaction, pricingEngine, idToItem,
                    structureModel, consolidationEntities, shoppingCarts.CartGroups.Where(g => !bomShoppingCartsFilter.ChildImportTemplateNodes.Any()
                    || bomShoppingCartsFilter.ChildImportTemplateNodes.Any(n => string.Equals(n.Name, g.Name, StringComparison.CurrentCultureIgnoreCase) && n.IsSelected)));
            }

            return brokenRules;
        }

        /// <summary>
        /// Obtains a set through GetSet, registers it, and adds the cart items' BOM nodes to it.
        /// When adding succeeds, it clears stale items and removes the set again if it ends up with
        /// no stored items.
        /// </summary>
        private List<BrokenRule> CreateBOMSet(string setName, Level level, bool importNewModel, ref int setOrder, IList<Set> existingSets,
            HashSet<Set> newSets, Guid parentId, ContainerNode container, bool importNotes, string path,
            Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, IDictionary<Guid, Item> idToItem,
            StructureModel structureModel, List<(BaseEntity, IConsolidationNode)> consolidationEntities, IEnumerable<IShoppingCartItem> shoppingCartItems)
        {
            var set = GetSet(setName, existingSets, parentId, structure.Id, orderTransaction.Id,
                structure.DatabaseId.Value, orderTransaction.DatabaseId.Value,
                container.NodeTypeId, ref setOrder, level, pricingEngine);

            newSets.Add(set);
            // The cast throws InvalidCastException when the container does not implement
            // IConsolidationNode.
            consolidationEntities.Add((set, (IConsolidationNode)container));

            var brokenRules = AddBOMNodesToParent(path, structure, orderTransaction, pricingEngine, shoppingCartItems, importNewModel, set, level,
                idToItem, structureModel, consolidationEntities, container, importNotes);
            // Cleanup runs only when adding produced no broken rules. On failure, the set stays
            // registered in newSets and consolidationEntities, and the rules are returned to the
            // caller.
            if (!brokenRules.Any())
            {
                ClearBOMItems(shoppingCartItems, set.GetItems());
                // An empty set is removed from newSets and existingSets, and setOrder is lowered
                // by one, which the caller sees through the ref parameter. The set's entry in
                // consolidationEntities is not removed.
                if (ManagerBCMapper.Instance.GetManagerBC<SetManagerBC, Set>().GetItems(set).Count == 0)
                {
                    newSets.Remove(set);
                    existingSets.Remove(set);
                    --setOrder;
                }
            }

            return brokenRules;
        }
    }
}
