/*
 * Builds the list of production items to sort from an invoice group's items, and resolves the
 * production file delivery date from tracking points. AddInvoiceGroupItemsToSortList loads the
 * group's order transaction and project into shared fields, gathers the non-excluded items with
 * their quantities, and passes each item that has a framing model to AddItemToSortList.
 * AddItemToSortList records each item once in _sortedItems, sets _sortedItemsContainsWalls, and
 * either adds a ProductionItem or merges quantities into an existing one. The
 * GetProductionFileDeliveryDateFrom methods each pick the facility's production schedule tracking
 * point for one business object type. They then copy the matching tracking point's date into
 * _productionFileDeliveryDate, falling back through the current structure and order transaction.
 */
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.Entity;
using LormeNix.Common.UI.Services;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.Production;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.SapphireConnector;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace LormeNix.Management.ProductionSortAdapter
{
    public partial class ProductionSortAdapter : DialogService, IProductionSortAdapter
    {
        /// <summary>
        /// Appends the sortable entities of the invoice group held by dcPart to entitiesToSort,
        /// skipping items whose Id appears in itemsToExclude. It also replaces the current order
        /// transaction and project fields and clears _currentStructure. If dcPart yields no invoice
        /// group, it returns with nothing changed.
        /// </summary>
        private void AddInvoiceGroupItemsToSortList(DataContextPart dcPart, IEnumerable<Tuple<Guid, long>> itemsToExclude, List<IProductionItem> entitiesToSort, bool separateTrussRuns)
        {
            InvoiceGroup invoiceGroupFromDataContextPart = GetInvoiceGroupFromDataContextPart(dcPart);
            if (invoiceGroupFromDataContextPart == null)
                return;
            if (entitiesToSort == null)
                entitiesToSort = new List<IProductionItem>();
            // The invoice group path works without a current structure, so the one left by an
            // earlier call is cleared first.
            this._currentStructure = null;
            // The group's container id is used as the order transaction id, and the project is
            // then found from that transaction, so both fields match the invoice group for the
            // rest of this call.
            this._currentOrderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(invoiceGroupFromDataContextPart.GroupContainerId, new long?(), false);
            this._currentProject = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().GetProjectByOrderTransaction(this._currentOrderTransaction);
            // The delivery date is only looked up from this invoice group while entitiesToSort is
            // still empty and a facility is set. When items are already collected, whatever date
            // is in _productionFileDeliveryDate stays.
            if (!entitiesToSort.Any<IProductionItem>() && this._currentFacility != null)
                this.GetProductionFileDeliveryDateFromInvoiceGroup(invoiceGroupFromDataContextPart, this._currentFacility.ProductionScheduleTrackingPoints);
            // Only the Guid half of each exclusion tuple is compared against item Ids; the long
            // half plays no part here.
            List<Guid> itemExclusions = itemsToExclude.Select<Tuple<Guid, long>, Guid>((Func<Tuple<Guid, long>, Guid>)(ex => ex.Item1)).ToList<Guid>();
            List<Tuple<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item, int>> tupleList = new List<Tuple<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item, int>>();
            LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ItemManagerBC itemManager = ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ItemManagerBC, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item>();
            // Only GroupItem entries are considered, and each one is loaded by its ItemId. Items
            // that can't be loaded or are excluded are dropped, and each kept item is paired with
            // its group quantity.
            foreach (GroupItem groupItem in invoiceGroupFromDataContextPart.GroupItems.OfType<GroupItem>())
            {
                LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item groupedItem = itemManager.Get(groupItem.ItemId, new long?(), false);
                if (groupedItem != null && !itemExclusions.Contains(groupedItem.Id))
                    tupleList.Add(new Tuple<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item, int>(groupedItem, groupItem.Quantity));
            }
            LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.StructureManagerBC structureManager = ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.StructureManagerBC, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure>();
            // Items are visited in StructureDbId order, so all items of one structure are handled
            // together. OrderBy is stable, so items within the same structure keep their group
            // order.
            foreach (Tuple<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item, int> tuple in tupleList.OrderBy<Tuple<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item, int>, long>((Func<Tuple<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item, int>, long>)(i => i.Item1.StructureDbId)))
            {
                LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure = structureManager.Get(tuple.Item1.StructureId, new long?(), false);
                // Items whose structure is missing or has no model are skipped. So is an item
                // whose framing model data can't be initialised.
                if (structure != null && structure.HasModel)
                {
                    // The item is added without a model entities id and with an empty group
                    // reference, so the invoice group's quantity is passed through unchanged.
                    if (this.InitialiseFramingModelData(structure.ModelId.Value))
                        this.AddItemToSortList(entitiesToSort, separateTrussRuns, tuple.Item1, new Guid?(), tuple.Item2, dcPart, structure, string.Empty);
                }
            }
        }
        /// <summary>
        /// Turns one item into one or more ProductionItem entries keyed by the model item id that
        /// PopulateModelItemAndPieceMap returns. Nothing is added when that call returns no id.
        /// </summary>
        private void AddItemToSortList(List<IProductionItem> entitiesToSort, bool separateTrussRuns, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item item, Guid? modelEntitiesId, int quantity, DataContextPart dcPart, Structure structure, string groupReference)
        {
            // Only items with at least one framing model reference are kept. On top of that, the
            // item must be a ComponentItem, a material list item or a DTL cut list item; anything
            // else returns at once.
            if (!item.FramingModelReferences.Any<FramingModelReference>() || !(item is ComponentItem) && item.ItemType != ItemAndPieceType.MaterialListItem && item.ItemType != ItemAndPieceType.DTLCutListItem)
                return;
            // With separate truss runs, every framing model reference is mapped on its own and
            // gets its own entry with quantity 1. The quantity argument is not used in this
            // branch. For example, an item with three references yields up to three entries of
            // quantity 1.
            if (separateTrussRuns)
            {
                foreach (FramingModelReference modelReference in (Collection<FramingModelReference>)item.FramingModelReferences)
                {
                    Guid? nullable = this.PopulateModelItemAndPieceMap(item, new Guid?(modelReference.ModelEntitiesId), dcPart, structure, groupReference);
                    if (nullable.HasValue)
                    {
                        // _sortedItems holds each item at most once, matched by Id, however many
                        // entries it produces.
                        if (!this._sortedItems.Any<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item>((Func<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item, bool>)(ci => ci.Id == item.Id)))
                            this._sortedItems.Add(item);
                        entitiesToSort.Add(new ProductionItem(nullable.Value, 1, item.StructureId, structure.ModelId.Value));
                        // Wall components, material list items and DTL cut list items set the
                        // flag. The && binds before ||, so the ComponentWall test applies only to
                        // ComponentItem values.
                        if (item is ComponentItem componentItem && componentItem.Component.ProductType == ProductCategoryEnum.ComponentWall || item.ItemType == ItemAndPieceType.MaterialListItem || item.ItemType == ItemAndPieceType.DTLCutListItem)
                            this._sortedItemsContainsWalls = true;
                    }
                }
            }
            else
            {
                // Without separate runs, a single mapping is made using the caller's
                // modelEntitiesId, which is null on the invoice group path.
                Guid? modelItemId = this.PopulateModelItemAndPieceMap(item, modelEntitiesId, dcPart, structure, groupReference);
                if (modelItemId.HasValue)
                {
                    bool alreadySorted = this._sortedItems.Any<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item>((Func<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item, bool>)(ci => ci.Id == item.Id));
                    // An item seen before outside the project and invoice production sort contexts
                    // is merged rather than duplicated. An existing entry with the same model item
                    // id gets the new quantity added; if none exists, a new entry is added. For
                    // example, an entry of 2 that sees the same item again with 3 becomes 5.
                    if (alreadySorted && dcPart.ContextType != DataContextType.ProjectProductionSortContext && dcPart.ContextType != DataContextType.InvoiceProductionSortContext)
                    {
                        // The match is on EntityItemId, so the entry found may have come from a
                        // different item that mapped to the same model item id.
                        ProductionItem productionItem = (ProductionItem)entitiesToSort.FirstOrDefault<IProductionItem>((Func<IProductionItem, bool>)(pi => pi.EntityItemId == modelItemId.Value));
                        if (productionItem == null)
                        {
                            ProductionItem newProductionItem = new ProductionItem(modelItemId.Value, quantity, item.StructureId, structure.ModelId.Value);
                            entitiesToSort.Add(newProductionItem);
                        }
                        else
                            productionItem.Quantity += quantity;
                    }
                    else
                    {
                        // This branch covers new items in any context and repeat items in the
                        // project or invoice sort contexts. In those two contexts a repeated item
                        // adds a separate entry rather than raising a quantity.
                        if (!alreadySorted)
                            this._sortedItems.Add(item);
                        ProductionItem productionItem = new ProductionItem(modelItemId.Value, quantity, item.StructureId, structure.ModelId.Value);
                        entitiesToSort.Add(productionItem);
                        if (item is ComponentItem componentItem && componentItem.Component.ProductType == ProductCategoryEnum.ComponentWall || item.ItemType == ItemAndPieceType.MaterialListItem || item.ItemType == ItemAndPieceType.DTLCutListItem)
                            this._sortedItemsContainsWalls = true;
                    }
                }
            }
        }
        /// <summary>
        /// Uses the facility tracking point whose BusinessObjectType is None and takes the order
        /// transaction's tracking point with the same definition id. If either is missing,
        /// _productionFileDeliveryDate is left as it was.
        /// </summary>
        private void GetProductionFileDeliveryDateFromOrderTransaction(OrderTransaction orderTransaction, IEnumerable<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint> facilityProductionScheduleTrackingPoints)
        {
            LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint facilityProductionScheduleTp = facilityProductionScheduleTrackingPoints.FirstOrDefault<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint>((Func<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint, bool>)(pstp => pstp.BusinessObjectType == LormeNix.Administration.BusinessEntities.TrackingPoints.BusinessObjectType.None));
            if (facilityProductionScheduleTp == null)
                return;
            TrackingPoint trackingPoint = orderTransaction.TrackingPoints.FirstOrDefault<TrackingPoint>((Func<TrackingPoint, bool>)(tp => tp.TrackingPointDefinitionId == facilityProductionScheduleTp.TrackingPointDefinitionId));
            if (trackingPoint == null)
                return;
            this._productionFileDeliveryDate = trackingPoint.TrackingPointDate;
        }
        /// <summary>
        /// Looks for the structure-level tracking point on the structure first, then on
        /// _currentOrderTransaction. That field must already be set before calling, since it is
        /// read whenever the structure has no match.
        /// </summary>
        private void GetProductionFileDeliveryDateFromStructure(Structure structure, IEnumerable<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint> facilityProductionScheduleTrackingPoints)
        {
            LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint facilityProductionScheduleTp = facilityProductionScheduleTrackingPoints.FirstOrDefault<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint>((Func<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint, bool>)(pstp => pstp.BusinessObjectType == LormeNix.Administration.BusinessEntities.TrackingPoints.BusinessObjectType.Structure));
            if (facilityProductionScheduleTp == null)
                return;
            // ?? makes the order transaction a fallback only, so a date on the structure wins over
            // one on the order.
            TrackingPoint trackingPoint = structure.TrackingPoints.FirstOrDefault<TrackingPoint>((Func<TrackingPoint, bool>)(tp => tp.TrackingPointDefinitionId == facilityProductionScheduleTp.TrackingPointDefinitionId)) ?? this._currentOrderTransaction.TrackingPoints.FirstOrDefault<TrackingPoint>((Func<TrackingPoint, bool>)(tp => tp.TrackingPointDefinitionId == facilityProductionScheduleTp.TrackingPointDefinitionId));
            if (trackingPoint == null)
                return;
            this._productionFileDeliveryDate = trackingPoint.TrackingPointDate;
        }
        /// <summary>
        /// Resolves the item-level tracking point definition by searching the item, then
        /// _currentStructure, then _currentOrderTransaction, and takes the first match. Both fields
        /// are read whenever the earlier lookups find nothing.
        /// </summary>
        private void GetProductionFileDeliveryDateFromSingleItem(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item singleItem, IEnumerable<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint> facilityProductionScheduleTrackingPoints)
        {
            LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint facilityProductionScheduleTp = facilityProductionScheduleTrackingPoints.FirstOrDefault<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint>((Func<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint, bool>)(pstp => pstp.BusinessObjectType == LormeNix.Administration.BusinessEntities.TrackingPoints.BusinessObjectType.Item));
            if (facilityProductionScheduleTp == null)
                return;
            TrackingPoint trackingPoint = singleItem.TrackingPoints.FirstOrDefault<TrackingPoint>((Func<TrackingPoint, bool>)(tp => tp.TrackingPointDefinitionId == facilityProductionScheduleTp.TrackingPointDefinitionId)) ?? this._currentStructure.TrackingPoints.FirstOrDefault<TrackingPoint>((Func<TrackingPoint, bool>)(tp => tp.TrackingPointDefinitionId == facilityProductionScheduleTp.TrackingPointDefinitionId)) ?? this._currentOrderTransaction.TrackingPoints.FirstOrDefault<TrackingPoint>((Func<TrackingPoint, bool>)(tp => tp.TrackingPointDefinitionId == facilityProductionScheduleTp.TrackingPointDefinitionId));
            if (trackingPoint == null)
                return;
            this._productionFileDeliveryDate = trackingPoint.TrackingPointDate;
        }
        /// <summary>
        /// Same lookup chain for the structure production group definition: the group's own
        /// tracking points, then the current structure's, then the current order transaction's.
        /// </summary>
        private void GetProductionFileDeliveryDateFromProductionGroup(StructureProductionGroup prodGroup, IEnumerable<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint> facilityProductionScheduleTrackingPoints)
        {
            LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint facilityProductionScheduleTp = facilityProductionScheduleTrackingPoints.FirstOrDefault<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint>((Func<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint, bool>)(pstp => pstp.BusinessObjectType == LormeNix.Administration.BusinessEntities.TrackingPoints.BusinessObjectType.StructureProductionGroup));
            if (facilityProductionScheduleTp == null)
                return;
            TrackingPoint trackingPoint = prodGroup.TrackingPoints.FirstOrDefault<TrackingPoint>((Func<TrackingPoint, bool>)(tp => tp.TrackingPointDefinitionId == facilityProductionScheduleTp.TrackingPointDefinitionId)) ?? this._currentStructure.TrackingPoints.FirstOrDefault<TrackingPoint>((Func<TrackingPoint, bool>)(tp => tp.TrackingPointDefinitionId == facilityProductionScheduleTp.TrackingPointDefinitionId)) ?? this._currentOrderTransaction.TrackingPoints.FirstOrDefault<TrackingPoint>((Func<TrackingPoint, bool>)(tp => tp.TrackingPointDefinitionId == facilityProductionScheduleTp.TrackingPointDefinitionId));
            if (trackingPoint == null)
                return;
            this._productionFileDeliveryDate = trackingPoint.TrackingPointDate;
        }
        /// <summary>
        /// Same lookup chain for the structure delivery group definition: the delivery group first,
        /// then the current structure, then the current order transaction.
        /// </summary>
        private void GetProductionFileDeliveryDateFromDeliveryGroup(StructureDeliveryGroup delGroup, IEnumerable<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint> facilityProductionScheduleTrackingPoints)
        {
            LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint facilityProductionScheduleTp = facilityProductionScheduleTrackingPoints.FirstOrDefault<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint>((Func<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint, bool>)(pstp => pstp.BusinessObjectType == LormeNix.Administration.BusinessEntities.TrackingPoints.BusinessObjectType.StructureDeliveryGroup));
            if (facilityProductionScheduleTp == null)
                return;
            TrackingPoint trackingPoint = delGroup.TrackingPoints.FirstOrDefault<TrackingPoint>((Func<TrackingPoint, bool>)(tp => tp.TrackingPointDefinitionId == facilityProductionScheduleTp.TrackingPointDefinitionId)) ?? this._currentStructure.TrackingPoints.FirstOrDefault<TrackingPoint>((Func<TrackingPoint, bool>)(tp => tp.TrackingPointDefinitionId == facilityProductionScheduleTp.TrackingPointDefinitionId)) ?? this._currentOrderTransaction.TrackingPoints.FirstOrDefault<TrackingPoint>((Func<TrackingPoint, bool>)(tp => tp.TrackingPointDefinitionId == facilityProductionScheduleTp.TrackingPointDefinitionId));
            if (trackingPoint == null)
                return;
            this._productionFileDeliveryDate = trackingPoint.TrackingPointDate;
        }
        /// <summary>
        /// Same lookup chain for the banding pack definition: the banding pack first, then the
        /// current structure, then the current order transaction. The date stays unchanged if the
        /// facility defines no banding pack tracking point or no level has a match.
        /// </summary>
        private void GetProductionFileDeliveryDateFromBandingPack(BandingPack bandingPack, IEnumerable<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint> facilityProductionScheduleTrackingPoints)
        {
            LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint facilityProductionScheduleTp = facilityProductionScheduleTrackingPoints.FirstOrDefault<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint>((Func<LormeNix.Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint, bool>)(pstp => pstp.BusinessObjectType == LormeNix.Administration.BusinessEntities.TrackingPoints.BusinessObjectType.BandingPack));
            if (facilityProductionScheduleTp == null)
                return;
            TrackingPoint trackingPoint = bandingPack.TrackingPoints.FirstOrDefault<TrackingPoint>((Func<TrackingPoint, bool>)(tp => tp.TrackingPointDefinitionId == facilityProductionScheduleTp.TrackingPointDefinitionId)) ?? this._currentStructure.TrackingPoints.FirstOrDefault<TrackingPoint>((Func<TrackingPoint, bool>)(tp => tp.TrackingPointDefinitionId == facilityProductionScheduleTp.TrackingPointDefinitionId)) ?? this._currentOrderTransaction.TrackingPoints.FirstOrDefault<TrackingPoint>((Func<TrackingPoint, bool>)(tp => tp.TrackingPointDefinitionId == facilityProductionScheduleTp.TrackingPointDefinitionId));
            if (trackingPoint == null)
                return;
            this._productionFileDeliveryDate = trackingPoint.TrackingPointDate;
        }
    }
}
