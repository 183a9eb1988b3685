/*
 * Turns imported non-model item records into items inside a target item container, with one method
 * for each kind: component (truss), individual, composite, aggregate and manual. The individual,
 * composite and aggregate paths share a pattern. Each resolves category ids from names, looks up a
 * material, builds the item through _itemCreatorUpdater, fills in its fields, and applies report
 * group and pricing data. It then adds the item to the container and sets its tracking points.
 * When no material is found for one of these three kinds, a substitute manual record is built and
 * run through the manual method instead. Every method returns false and puts the broken rule in
 * its out parameter at the first failing record; items added earlier are not removed here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ProjectManagement.BusinessEntities.DesignBeam;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.UserDefinedSection;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.Bases;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.ViewModels.ImportTrussViewModels;
using LormeNix.ProjectManagement.BusinessEntities.ImportLayouts;
using LormeNix.Common.SyncService;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using Resource = LormeNix.ProjectManagement.Resources.Resource;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Service class to handle import, export operations for Model and Truss
    /// </summary>
    public partial class ImportExportService : StructureServiceBase
    {
        /// <summary>
        /// Populates the given container with the non model components truss items.
        /// </summary>
        private bool PopulateContainerWithNonModelComponentItems(Structure structure, OrderTransaction orderTransaction, IItemContainer itemContainer, string rootPathForTrussImport, List<ImportExportEntity> itemsToImport, out BrokenRule brokenRule)
        {
            // Set before any work so the out parameter always has a value; an empty list skips
            // everything and returns true with no broken rule.
            brokenRule = null;

            // Import truss items
            if (itemsToImport.Any())
            {
                // Truss files are imported into the structure's model path, so that folder must
                // exist first; if it cannot be created, the broken rule from TryCreateDirectory is
                // passed back unchanged.
                string materialsPath = _structureManagerBC.GetModelPath(structure);

                // Create the material folder in the model path folder if not exists
                if (!_filepathService.TryCreateDirectory(materialsPath, out brokenRule)) return false;

                // The provider collects the files for the selected entities under the given root
                // path and hands them to the truss import below.
                TrussFileProvider trussFileProvider = new TrussFileProvider();
                trussFileProvider.AddFiles(rootPathForTrussImport, itemsToImport);

                // Reset before the import so that the check after the call only sees errors left
                // in this field by this run.
                _modelOrTrussImportErrors = null;
                // The error field is read right after this call returns, so the import is treated
                // as finished by then, with TrussImportProcessCompleted passed as its completion
                // callback.
                _importSyncService.PerformTrussImport(itemContainer, structure, orderTransaction, _controller.PricingEngine, _controller.ShellId, false,
                                                      trussFileProvider, TrussImportProcessCompleted);

                // Only the first import error is returned; any others are dropped.
                if (_modelOrTrussImportErrors != null && _modelOrTrussImportErrors.Any())
                {
                    brokenRule = _modelOrTrussImportErrors.First();
                    return false;
                }

                // The truss import creates the items, so each selected entity is matched back to a
                // container item by exact name to finish it off.
                foreach (ImportExportEntity itemToImport in itemsToImport)
                {
                    // The first item with the same name wins, so two records with one name both
                    // update the same item.
                    Item item = itemContainer.Items.FirstOrDefault(i => i.Name == itemToImport.Name);
                    if (item == null)
                    {
                        // A missing match means the import did not create an item for this record,
                        // which ends the whole method.
                        brokenRule = new BrokenRule(string.Format(Resource.ImportExport_CannotFindNonModelTrussError, itemToImport.Name), null, null);
                        return false;
                    }
                    try
                    {
                        // Both casts throw if the record is not a component record or the matched
                        // item is not a ComponentItem; the catch below turns that into a broken
                        // rule.
                        ImportExportComponentItem importExportComponentItem = (ImportExportComponentItem)itemToImport.Item;
                        ComponentItem componentItem = (ComponentItem)item;
                        // The product category named in the file is mapped onto the component's
                        // product type before pricing runs.
                        componentItem.Component.ProductType = MapProductCategory(importExportComponentItem.ProductCategory);

                        // Failure is signalled only through the out parameter, so it is tested
                        // right after the call.
                        SetItemPricingAndOtherData(componentItem, itemToImport, orderTransaction, out brokenRule);
                        if (brokenRule != null) return false;

                    }
                    catch (Exception ex)
                    {
                        brokenRule = new BrokenRule(ex);
                        return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Populates the given container with the non model individual items.
        /// </summary>
        private bool PopulateContainerWithNonModelIndividualItems(Structure structure, OrderTransaction orderTransaction, IItemContainer itemContainer, List<ImportExportEntity> itemsToImport, out BrokenRule brokenRule)
        {
            // Records are processed in list order and the first failure ends the loop.
            brokenRule = null;

            foreach (ImportExportEntity itemToImport in itemsToImport)
            {
                try
                {
                    ImportExportIndividualItem importExportIndividualItem = (ImportExportIndividualItem)itemToImport.Item;
                    // Category names are resolved to ids; any of these may be null and is passed
                    // on as null.
                    Guid? materialCatId = FindMatCatId(importExportIndividualItem.MaterialCategoryName);
                    Guid? applicationCatId = FindAppCatId(importExportIndividualItem.ApplicationCategoryName);
                    // The material cost category depends on the material category id found just
                    // above, so the order of these lookups matters.
                    Guid? materialCostCategoryId = FindMaterialCostCategoryId(null, importExportIndividualItem.MaterialCostCategoryName, materialCatId, structure);

                    // The material is searched with the record's name, label suffix, description,
                    // category data and user-defined material details.
                    IMaterialProduct material = FindMaterial(itemToImport.Name, importExportIndividualItem.LabelSuffix, importExportIndividualItem.Description, importExportIndividualItem.MaterialCategoryName, importExportIndividualItem.ApplicationCategoryName, materialCostCategoryId, importExportIndividualItem.MaterialName, importExportIndividualItem.UserDefinedMaterial, applicationCatId, materialCatId, structure);

                    // Without a matching material the record cannot become an individual item, so
                    // it is rebuilt as a manual record and created by the manual path instead.
                    if (material == null)
                    {
                        // Substitute manual item for this item and recursively call into PopulateContainerWithNonModelManualItems().
                        ImportExportEntity substituteManualItem = CreateSubstituteManualImportExportItem(itemToImport);

                        // Expect at most one return because list has one item and item type is manual.
                        if (!PopulateContainerWithNonModelManualItems(structure, orderTransaction, itemContainer, new List<ImportExportEntity> { substituteManualItem }, out brokenRule))
                            return false;

                        // The substitute has already been added to the container by the manual
                        // path, so the rest of this iteration is skipped.
                        continue;
                    }

                    // The result is cast with "as", so anything other than an IndividualItem
                    // becomes null and the next statement throws, which the catch reports as a
                    // broken rule.
                    IndividualItem individualItem = _itemCreatorUpdater.ConvertMaterial2Item(material, 1, importExportIndividualItem.CostLength, importExportIndividualItem.ActualLength, itemToImport.Name, _facility, _controller.PricingEngine, orderTransaction.Id, structure.Id) as IndividualItem;

                    // Unlike the other paths, the item type here comes from the record's own type
                    // rather than a fixed value.
                    individualItem.ItemType = MapItemType(itemToImport.ItemType);
                    individualItem.ApplicationCategoryId = applicationCatId;
                    // The report group is matched by name in this system; see
                    // GetReportGroupIdInTargetSystem.
                    individualItem.ReportGroupId = GetReportGroupIdInTargetSystem(importExportIndividualItem.ReportGroupName);
                    individualItem.Piece.PieceType = ItemAndPieceType.Individual;
                    // A ply of 0 in the file leaves the ply count set when the item was created.
                    if (importExportIndividualItem.Ply != 0) individualItem.Piece.PlyCount = (byte)importExportIndividualItem.Ply;

                   // Runs after ApplicationCategoryId is assigned, because it is given that value
                   // and the piece's material categories.
                   SetItemReportGroupData(individualItem, individualItem.ApplicationCategoryId, individualItem.Piece.MaterialCategoriesID);
                   SetItemPricingAndOtherData(individualItem, itemToImport, orderTransaction, out brokenRule);
                    if (brokenRule != null) return false;

                    // Only records with a positive aggregate set id are remembered, each paired
                    // with its set id in _aggregatedItems.
                    if (importExportIndividualItem.AggregateSetId > 0)
                        this._aggregatedItems.Add(new Tuple<IndividualItem, int>(individualItem, importExportIndividualItem.AggregateSetId));

                    // The item is added to the container only after all fields and pricing are
                    // set, and tracking points are set once it has a parent.
                    ItemBC.AddItemToParent(individualItem, itemContainer);
                    _itemManagerBC.SetTrackingPointsForItem(individualItem, _facility);
                }
                catch (Exception ex)
                {
                    brokenRule = new BrokenRule(ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null for a null, empty or whitespace name; otherwise the id of the first report
        /// group whose name matches case-insensitively with the invariant culture, or null if none
        /// matches. For example, "framing" matches a group named "Framing".
        /// </summary>
        private Guid? GetReportGroupIdInTargetSystem(string reportGroupName)
        {
            if (string.IsNullOrWhiteSpace(reportGroupName))
                return null;

            // Every report group is fetched through the manager on each call, so each item costs
            // one full lookup.
            return ((ReportGroupManagerBC)ManagerBCMapper.Instance.GetManagerBC<ReportGroupManagerBC, ReportGroup>()).GetAllItems().OfType<ReportGroup>().FirstOrDefault(rg => rg.Name.Equals(reportGroupName, StringComparison.InvariantCultureIgnoreCase))?.Id;
        }

        /// <summary>
        /// Populates the given container with the non model composite items.
        /// </summary>
        private bool PopulateContainerWithNonModelCompositeItems(Structure structure, OrderTransaction orderTransaction, IItemContainer itemContainer, List<ImportExportEntity> itemsToImport, out BrokenRule brokenRule)
        {
            // Same flow as the individual path, except that each composite also gets one piece per
            // piece detail in the record.
            brokenRule = null;

            foreach (ImportExportEntity itemToImport in itemsToImport)
            {
                try
                {
                    ImportExportCompositeItem importExportCompositeItem = (ImportExportCompositeItem)itemToImport.Item;
                    // These ids may be null and are passed on as null.
                    Guid? materialCatId = FindMatCatId(importExportCompositeItem.MaterialCategoryName);
                    Guid? applicationCatId = FindAppCatId(importExportCompositeItem.ApplicationCategoryName);
                    Guid? materialCostCategoryId = FindMaterialCostCategoryId(null, importExportCompositeItem.MaterialCostCategoryName, materialCatId, structure);

                    IMaterialProduct material = FindMaterial(itemToImport.Name, importExportCompositeItem.LabelSuffix, importExportCompositeItem.Description, importExportCompositeItem.MaterialCategoryName, importExportCompositeItem.ApplicationCategoryName, materialCostCategoryId, importExportCompositeItem.MaterialName, importExportCompositeItem.UserDefinedMaterial, applicationCatId, materialCatId, structure);

                    // With no material, the record falls back to a manual item, as in the
                    // individual path.
                    if (material == null)
                    {
                        // Substitute manual item for this item and recursively call into PopulateContainerWithNonModelManualItems().
                        ImportExportEntity substituteManualItem = CreateSubstituteManualImportExportItem(itemToImport);

                        // Expect at most one return because list has one item and item type is manual.
                        if (!PopulateContainerWithNonModelManualItems(structure, orderTransaction, itemContainer, new List<ImportExportEntity> { substituteManualItem }, out brokenRule))
                            return false;

                        // The manual path has already added the substitute item, so this record is
                        // finished.
                        continue;
                    }

                    // Creation may return either a composite or an individual item, depending on
                    // the material.
                    Item item = _itemCreatorUpdater.ConvertMaterial2Item(material, 1, importExportCompositeItem.CostLength, importExportCompositeItem.ActualLength, itemToImport.Name, _facility, _controller.PricingEngine, orderTransaction.Id, structure.Id);
                    CompositeItem composite = item as CompositeItem;

                    // An individual result is converted into a composite; if neither type is
                    // returned, composite stays null and the assignments below throw into the
                    // outer catch.
                    if (composite == null && item is IndividualItem)
                        composite = _itemCreatorUpdater.ConvertIndividualItemToCompositeItem((IndividualItem)item, _controller.PricingEngine);

                    // Don't set name property of composite item, as it is 'read only'.
                    composite.ItemType = ItemAndPieceType.Composite;
                    // The application category is set before SetItemReportGroupData reads it
                    // further down.
                    composite.ApplicationCategoryId = applicationCatId;
                    composite.ReportGroupId = GetReportGroupIdInTargetSystem(importExportCompositeItem.ReportGroupName);
                    composite.CompositePiece.PieceType = ItemAndPieceType.Composite;
                    // The cost length in the file becomes the stock length and the actual length
                    // becomes the actual measurement of the composite piece.
                    composite.CompositePiece.StockLength = importExportCompositeItem.CostLength;
                    composite.CompositePiece.ActualMeasurement = importExportCompositeItem.ActualLength;

                    // Each piece detail adds one child piece built from the same material as the
                    // composite, in file order.
                    for (int j = 0; j < importExportCompositeItem.CompositeItemPieceDetails.Count(); j++)
                    {
                        try
                        {
                            // Details are read by index, so the detail list must support indexed
                            // access.
                            ImportExportCompositeItemPiece compositeItemPiece = importExportCompositeItem.CompositeItemPieceDetails[j];

                            // Don't need to regenerate piece name as components cell values are literal.
                            Piece piece = _itemCreatorUpdater.CreatePiece<Piece>(composite, ItemAndPieceType.Individual, material, composite.CompositePiece.Name);

                            // Quantity, lengths, width and the costing flags are copied as-is from
                            // the file, without recalculation.
                            piece.Quantity = compositeItemPiece.Quantity;
                            piece.ActualMeasurement = compositeItemPiece.ActualLength;
                            piece.StockLength = compositeItemPiece.CostLength;
                            piece.Length = compositeItemPiece.Length;
                            piece.Width = compositeItemPiece.Width;
                            piece.IsAlternateLengthCosting = compositeItemPiece.UseAlternateLengthCosting;
                            piece.IsRoundedToStockLength = compositeItemPiece.RoundToStockLength;

                            // A ply of 0 leaves the ply count set when the piece was created.
                            if (compositeItemPiece.Ply != 0) piece.PlyCount = (byte)compositeItemPiece.Ply;

                            // Pieces are attached only after all their fields are set.
                            composite.CompositePiece.Pieces.Add(piece);
                        }
                        catch (Exception ex)
                        {
                            // One bad piece fails the whole import; pieces already added stay on
                            // this composite, which is never added to the container.
                            brokenRule = new BrokenRule(ex);
                            return false;
                        }
                    }

                    // Report group data is set after the pieces exist, using the composite piece's
                    // material categories.
                    SetItemReportGroupData(composite, composite.ApplicationCategoryId, composite.CompositePiece.MaterialCategoriesID);
                    SetItemPricingAndOtherData(composite, itemToImport, orderTransaction, out brokenRule);
                    if (brokenRule != null) return false;

                    // Adding the composite and setting its tracking points come after pricing, as
                    // in the other paths.
                    ItemBC.AddItemToParent(composite, itemContainer);
                    _itemManagerBC.SetTrackingPointsForItem(composite, _facility);
                }
                catch (Exception ex)
                {
                    brokenRule = new BrokenRule(ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Populates the container with non model aggregate item type.
        /// </summary>
        private bool PopulateContainerWithNonModelAggregateItems(Structure structure, OrderTransaction orderTransaction, IItemContainer itemContainer, List<ImportExportEntity> itemsToImport, out BrokenRule brokenRule)
        {
            // Same flow as the other material paths, plus a check that skips materials already
            // present as aggregates in the structure.
            brokenRule = null;
            // Loaded only when there is something to import; with an empty list the loop never
            // runs, so the null value is never read.
            List<AggregateItem> itemsIncludedInStructure = null;
            if (itemsToImport.Any())
                itemsIncludedInStructure = _structureManagerBC.GetItems(structure).OfType<AggregateItem>().ToList();

            // Existing aggregates are read once, before the loop, so two records with the same
            // material in one file both get added.
            foreach (ImportExportEntity itemToImport in itemsToImport)
            {
                try
                {
                    // A record of another type makes this cast throw, and the catch reports it as
                    // a broken rule.
                    ImportExportAggregateItem importExportAggregateItem = (ImportExportAggregateItem)itemToImport.Item;
                    Guid? materialCatId = FindMatCatId(importExportAggregateItem.MaterialCategoryName);
                    Guid? applicationCatId = FindAppCatId(importExportAggregateItem.ApplicationCategoryName);
                    // Depends on the material category id resolved just above.
                    Guid? materialCostCategoryId = FindMaterialCostCategoryId(null, importExportAggregateItem.MaterialCostCategoryName, materialCatId, structure);

                    IMaterialProduct material = FindMaterial(itemToImport.Name, importExportAggregateItem.LabelSuffix, importExportAggregateItem.Description, importExportAggregateItem.MaterialCategoryName, importExportAggregateItem.ApplicationCategoryName, materialCostCategoryId, importExportAggregateItem.MaterialName, importExportAggregateItem.UserDefinedMaterial, applicationCatId, materialCatId, structure);

                    // With no material, the record becomes a manual item, as in the individual and
                    // composite paths.
                    if (material == null)
                    {
                        // Substitute manual item for this item and recursively call into PopulateContainerWithNonModelManualItems().
                        ImportExportEntity substituteManualItem = CreateSubstituteManualImportExportItem(itemToImport);

                        // Expect at most one return because list has one item and item type is manual.
                        if (!PopulateContainerWithNonModelManualItems(structure, orderTransaction, itemContainer, new List<ImportExportEntity> { substituteManualItem }, out brokenRule))
                            return false;

                        // The manual path has already added the substitute item.
                        continue;
                    }

                    // Do not include the aggregate item if it is already included.
                    if (itemsIncludedInStructure.Any(agg => agg.Piece != null && material.MaterialKey.EntityID == agg.Piece.MaterialId))
                        continue;

                    // Aggregates are created from the material alone with quantity 1; lengths and
                    // ply from the file are applied below.
                    AggregateItem aggregateItem = _itemCreatorUpdater.ConvertMaterial2AggregateItem(material, 1, _facility, _controller.PricingEngine, orderTransaction.Id, structure.Id) as AggregateItem;

                    // Update the aggregate item properties
                    aggregateItem.Name = itemToImport.Name;
                    // Item and piece types are forced to aggregate, whatever type the record
                    // carries.
                    aggregateItem.ItemType = ItemAndPieceType.Aggregate;
                    aggregateItem.ApplicationCategoryId = applicationCatId;
                    aggregateItem.Piece.PieceType = ItemAndPieceType.Aggregate;
                    // The cost length becomes the stock length and the actual length becomes the
                    // actual measurement, as in the composite path.
                    aggregateItem.Piece.StockLength = importExportAggregateItem.CostLength;
                    aggregateItem.Piece.ActualMeasurement = importExportAggregateItem.ActualLength;
                    // A ply of 0 keeps the ply count set when the item was created.
                    if (importExportAggregateItem.Ply != 0) aggregateItem.Piece.PlyCount = (byte)importExportAggregateItem.Ply;


                    // Uses the application category set above and the piece's material categories.
                    SetItemReportGroupData(aggregateItem, aggregateItem.ApplicationCategoryId, aggregateItem.Piece.MaterialCategoriesID);
                    // Failure shows only as a non-null out value and stops the method at once.
                    SetItemPricingAndOtherData(aggregateItem, itemToImport, orderTransaction, out brokenRule);
                    if (brokenRule != null) return false;

                    // Added to the container only after pricing succeeds.
                    ItemBC.AddItemToParent(aggregateItem, itemContainer);
                    _itemManagerBC.SetTrackingPointsForItem(aggregateItem, _facility);
                }
                catch (Exception ex)
                {
                    // Any exception for this record ends the whole method with that exception as
                    // the broken rule.
                    brokenRule = new BrokenRule(ex);
                    return false;
                }

            }

            // Reached only when every record was added, skipped as a duplicate, or replaced by a
            // manual item.
            return true;
        }

        /// <summary>
        /// Populates the specified item container with the non model manual items.
        /// </summary>
        private bool PopulateContainerWithNonModelManualItems(Structure structure, OrderTransaction orderTransaction, IItemContainer itemContainer, List<ImportExportEntity> itemsToImport, out BrokenRule brokenRule)
        {
            // Also serves as the fallback for the other paths, which call it with a one-record
            // list holding a substitute manual record.
            brokenRule = null;
            foreach (ImportExportEntity itemToImport in itemsToImport)
            {
                try
                {
                    // Manual records need no material lookup; only the two category names are
                    // resolved to ids.
                    ImportExportManualItem importExportManualItem = (ImportExportManualItem)itemToImport.Item;
                    Guid? materialCatId = FindMatCatId(importExportManualItem.MaterialCategoryName);
                    Guid? applicationCatId = FindAppCatId(importExportManualItem.ApplicationCategoryName);

                    // The item is built from the record's material name and material category id;
                    // the result is cast with "as", so any other type leads to an exception caught
                    // below.
                    IndividualItem manualItem = _itemCreatorUpdater.CreateManualEntryItem(importExportManualItem.MaterialName, materialCatId, 0, 0, _facility, _controller.PricingEngine, orderTransaction.Id, structure.Id) as IndividualItem;

                    // Type is forced to manual for every record, including substitutes made from
                    // other kinds.
                    manualItem.ItemType = ItemAndPieceType.Manual;
                    manualItem.ApplicationCategoryId = applicationCatId;

                    // Without an application or material category, the raw category name from the file is kept
                    // as the manual category, so the information is not lost.
                    if (!applicationCatId.HasValue || !materialCatId.HasValue)
                        manualItem.ManualCategory = importExportManualItem.MaterialCategoryName;

                    // The record's name is applied after creation, replacing whatever name the
                    // creator set.
                    manualItem.Name = itemToImport.Name;

                    // The category ids found above are passed straight through and may be null.
                    SetItemReportGroupData(manualItem, applicationCatId, materialCatId);
                    SetItemPricingAndOtherData(manualItem, itemToImport, orderTransaction, out brokenRule);
                    // A pricing failure stops the loop; items already added stay in the container.
                    if (brokenRule != null) return false;

                    // Container membership and tracking points come last, once the item is fully
                    // set up.
                    ItemBC.AddItemToParent(manualItem, itemContainer);
                    _itemManagerBC.SetTrackingPointsForItem(manualItem, _facility);
                }
                catch (Exception ex)
                {
                    brokenRule = new BrokenRule(ex);
                    return false;
                }
            }
            // True only when every manual record was added without error.
            return true;
        }
    }
}
