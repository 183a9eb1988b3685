/*
 * Builds the export records for single items of a product item structure, one builder per item
 * kind: component, individual, composite, aggregate and manual. Each builder fills the same
 * ImportExportEntity header: the kind, the name, whether the item is tied to a framing model
 * entity, and whether it is part of the BOM. It then casts the item to its concrete class and
 * fills a kind-specific payload object. Pricing, audit history and user-defined values come from
 * the shared helpers CreateImportExportPricingDetails, GetAuditHistoryRecordsToExport and
 * PopulateUserDefinedValuesToExport. Cost scheme and cost category names are looked up in the
 * _laborCostSchemes and _materialCostCategoryList fields, so those must be loaded before any
 * builder runs.
 */
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Materials.ModelAccess;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Projects.UI.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Projects.UI.Services
{
    public partial class ImportExportService : StructureServiceBase
    {
        #region Private Methods
        /// <summary>
        /// Exports a component item. The entity kind is always ComponentItem, whatever
        /// item.ItemType says. If the item is not a ComponentItem, the header is still filled and
        /// an empty ImportExportComponentItem is attached, so the caller gets a record rather than
        /// null.
        /// </summary>
        private ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportEntity
            CreateImportExportComponentItem(Item item, IEnumerable<AuditHistoryNode> auditHistoryNodes)
        {
            var objImportExp = new ImportExportEntity();
            objImportExp.ItemType = ImportExportItemType.ComponentItem;
            objImportExp.Name = item.Name;
            // Only the first framing model reference is exported. An item with several references
            // loses all but the first, and an item with none is written with IsPartOfModel false.
            var framingModelReference = item.FramingModelReferences.FirstOrDefault();
            if (framingModelReference == null)
            {
                objImportExp.IsPartOfModel = false;
                objImportExp.ModelEntityId = Guid.Empty;
            }
            else
            {
                objImportExp.IsPartOfModel = true;
                objImportExp.ModelEntityId = framingModelReference.ModelEntitiesId;
            }
            objImportExp.IsPartOfBOM = item.IsBOMItem;
            var objItem = new ImportExportComponentItem();
            // The "as" cast yields null for any other item class. In that case every payload field
            // keeps its default, and no pricing, audit or user-defined data is exported for the
            // item.
            var objComponentItem = item as ComponentItem;
            if (objComponentItem != null)
            {
                objItem.Description = objComponentItem.Description ?? string.Empty;
                objItem.Note = objComponentItem.Note ?? string.Empty;
                // The component's product type is translated by MapProductCategory into the export
                // category. This line reads Component without a null check, so a ComponentItem
                // here must have its Component set.
                objItem.ProductCategory = MapProductCategory(objComponentItem.Component.ProductType);
                objItem.LinkSetupQtyToTotal = objComponentItem.LinkSetupQuantityToQuantity;
                objItem.SetupQty = objComponentItem.SetupQuantity;
                objItem.CalculatedQty = objComponentItem.CalculatedQuantity; //Do not format calculated quantity in import/export
                objItem.UserQty = objComponentItem.UserQuantity;
                objItem.TotalQty = objComponentItem.TotalQuantity;
                // Ids are exported as names so the file can be read without database keys. A
                // scheme id that is set but not present in _laborCostSchemes gives an empty name,
                // the same as an unset id. For example, id 7 with no key 7 in the dictionary
                // exports "".
                if (objComponentItem.LaborCostSchemeId.HasValue)
                    objItem.LaborCostSchemeName = _laborCostSchemes.ContainsKey((objComponentItem.LaborCostSchemeId.Value)) ? _laborCostSchemes[objComponentItem.LaborCostSchemeId.Value] : string.Empty;
                else
                    objItem.LaborCostSchemeName = string.Empty;
                // A null MaterialCostCategoryId, like a found id that is not in the list, exports
                // an empty name.
                var materialCostSchemeHandle = _materialCostCategoryList.FirstOrDefault(mcs => mcs.MaterialCostCategoryId == objComponentItem.MaterialCostCategoryId);
                objItem.MaterialCostCategoryName = materialCostSchemeHandle == null ? string.Empty : materialCostSchemeHandle.Name;
                // These three calls are shared by every builder, so any change to how pricing,
                // audit history or user-defined values are written affects all five item kinds at
                // once.
                objItem.PricingDetails = CreateImportExportPricingDetails(item);
                objItem.AuditHistoryRecords = GetAuditHistoryRecordsToExport(item, auditHistoryNodes);
                objItem.UserDefinedValues = this.PopulateUserDefinedValuesToExport(item);

            }
            // The payload is attached even when the cast failed, so ImportExportEntity.Item is
            // never null on return.
            objImportExp.Item = objItem;
            return objImportExp;
        }

        /// <summary>
        /// Exports an individual item. Unlike the component builder, the entity kind comes from
        /// MapItemType(item.ItemType), so the item's own type decides how the record is labelled.
        /// The payload is filled only when the item is an IndividualItem.
        /// </summary>
        private ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportEntity
            CreateImportExportIndividualItem(Item item, IEnumerable<AuditHistoryNode> auditHistoryNodes)
        {
            var objImportExp = new ImportExportEntity();
            objImportExp.ItemType = this.MapItemType(item.ItemType);
            objImportExp.Name = item.Name;
            var framingModelReference = item.FramingModelReferences.FirstOrDefault();
            if (framingModelReference == null)
            {
                objImportExp.IsPartOfModel = false;
                objImportExp.ModelEntityId = Guid.Empty;
            }
            else
            {
                objImportExp.IsPartOfModel = true;
                objImportExp.ModelEntityId = framingModelReference.ModelEntitiesId;
            }
            objImportExp.IsPartOfBOM = item.IsBOMItem;

            var objItem = new ImportExportIndividualItem();
            var objIndividualItem = item as IndividualItem;
            if (objIndividualItem != null)
            {
                objItem.Description = objIndividualItem.Description ?? string.Empty;
                objItem.LabelSuffix = objIndividualItem.NameSuffix ?? string.Empty;
                objItem.Note = objIndividualItem.Note ?? string.Empty;
                // A missing formula exports an empty name rather than null, which keeps every text
                // field in the payload non-null.
                objItem.QuantityFormulaName = objIndividualItem.Formula == null ? string.Empty : objIndividualItem.Formula.Name;
                objItem.CalculatedQty = objIndividualItem.CalculatedQuantity; //Do not format calculated quantity in import/export
                objItem.UserQty = objIndividualItem.UserQuantity;
                objItem.TotalQty = objIndividualItem.TotalQuantity;
                objItem.WastageQty = objIndividualItem.WastageQuantity;
                // Material name and user-defined flag are read straight from Piece.Material with
                // no null check. The manual builder handles a missing material differently.
                objItem.MaterialName = objIndividualItem.Piece.Material.Name;
                objItem.UserDefinedMaterial = objIndividualItem.Piece.Material.IsUserdefined;
                // Category names are resolved by the static ItemManagerBC helpers from the item
                // itself. A null result is stored as an empty string.
                objItem.MaterialCategoryName = ItemManagerBC.GetMaterialCategoryName(objIndividualItem) ?? string.Empty;
                objItem.ApplicationCategoryName = ItemManagerBC.GetApplicationCategoryName(objIndividualItem) ?? string.Empty;
                var materialCostSchemeHandle = _materialCostCategoryList.FirstOrDefault(mcs => mcs.MaterialCostCategoryId == objIndividualItem.MaterialCostCategoryId);
                objItem.MaterialCostCategoryName = materialCostSchemeHandle == null ? string.Empty : materialCostSchemeHandle.Name;
                objItem.ActualLength = objIndividualItem.Piece.ActualMeasurement;
                objItem.CostLength = objIndividualItem.Piece.StockLength;
                // A missing ply count is exported as 0. For example, a PlyCount of null gives Ply
                // 0, and a PlyCount of 2 gives 2.
                objItem.Ply = objIndividualItem.Piece.PlyCount.HasValue ? objIndividualItem.Piece.PlyCount.Value : 0;
                objItem.RoundToStockLength = objIndividualItem.Piece.IsRoundedToStockLength;
                objItem.UseAlternateLengthCosting = objIndividualItem.Piece.IsAlternateLengthCosting;
                // A null aggregate set id becomes 0. Otherwise the value is cast to int, so the
                // exported id is always an int.
                objItem.AggregateSetId = objIndividualItem.AggregateSetDbId == null ? 0 : (int)objIndividualItem.AggregateSetDbId;
                objItem.PricingDetails = CreateImportExportPricingDetails(item);
                // The report group name is fetched through ManagerBCMapper with a Get call on each
                // exported item that has a ReportGroupId. The Name of the returned group is read
                // directly, so the id is expected to resolve to a group.
                objItem.ReportGroupName = item.ReportGroupId == null ? string.Empty : ManagerBCMapper.Instance.GetManagerBC<ReportGroupManagerBC, Administration.BusinessEntities.BusinessOrganizationConfiguration.ReportGroup>().Get(item.ReportGroupId.Value).Name;
                objItem.AuditHistoryRecords = GetAuditHistoryRecordsToExport(item, auditHistoryNodes);
                objItem.UserDefinedValues = this.PopulateUserDefinedValuesToExport(item);
            }
            objImportExp.Item = objItem;
            return objImportExp;
        }

        /// <summary>
        /// Exports a composite item made of several pieces. The header kind is always
        /// CompositeItem. The payload carries the composite's overall lengths plus one detail entry
        /// per constituent piece.
        /// </summary>
        private ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportEntity
            CreateImportExportCompositeItem(Item item, IEnumerable<AuditHistoryNode> auditHistoryNodes)
        {
            var objImportExportEntity = new ImportExportEntity();
            objImportExportEntity.ItemType = ImportExportItemType.CompositeItem;
            objImportExportEntity.Name = item.Name;
            var framingModelReference = item.FramingModelReferences.FirstOrDefault();
            if (framingModelReference == null)
            {
                objImportExportEntity.IsPartOfModel = false;
                objImportExportEntity.ModelEntityId = Guid.Empty;
            }
            else
            {
                objImportExportEntity.IsPartOfModel = true;
                objImportExportEntity.ModelEntityId = framingModelReference.ModelEntitiesId;
            }
            objImportExportEntity.IsPartOfBOM = item.IsBOMItem;
            var objImportExportCompItem = new ImportExportCompositeItem();
            var objCompositeItem = item as CompositeItem;
            if (objCompositeItem != null)
            {
                objImportExportCompItem.Description = objCompositeItem.Description ?? string.Empty;
                objImportExportCompItem.LabelSuffix = objCompositeItem.NameSuffix ?? string.Empty;
                objImportExportCompItem.Note = objCompositeItem.Note ?? string.Empty;
                objImportExportCompItem.QuantityFormulaName = objCompositeItem.Formula == null ? string.Empty : objCompositeItem.Formula.Name;
                objImportExportCompItem.CalculatedQty = objCompositeItem.CalculatedQuantity;//Do not format calculated quantity in import/export 
                objImportExportCompItem.UserQty = objCompositeItem.UserQuantity;
                objImportExportCompItem.TotalQty = objCompositeItem.TotalQuantity;
                objImportExportCompItem.WastageQty = objCompositeItem.WastageQuantity;
                // The first constituent piece supplies the material name and user-defined flag for
                // the whole composite. Materials on the other pieces are not exported, and the
                // list is indexed at 0 without a count check.
                objImportExportCompItem.MaterialName = objCompositeItem.CompositePiece.Pieces[0].Material.Name;
                objImportExportCompItem.UserDefinedMaterial = objCompositeItem.CompositePiece.Pieces[0].Material.IsUserdefined;
                objImportExportCompItem.MaterialCategoryName = ItemManagerBC.GetMaterialCategoryName(objCompositeItem) ?? string.Empty;
                objImportExportCompItem.ApplicationCategoryName = ItemManagerBC.GetApplicationCategoryName(objCompositeItem) ?? string.Empty;
                var materialCostSchemeHandle = _materialCostCategoryList.FirstOrDefault(mcs => mcs.MaterialCostCategoryId == objCompositeItem.MaterialCostCategoryId);
                objImportExportCompItem.MaterialCostCategoryName = materialCostSchemeHandle == null ? string.Empty : materialCostSchemeHandle.Name;
                // The overall actual and cost lengths come from the composite's own Piece, not
                // from the constituent pieces. Per-piece lengths are written separately in the
                // loop below.
                objImportExportCompItem.ActualLength = objCompositeItem.Piece.ActualMeasurement;
                objImportExportCompItem.CostLength = objCompositeItem.Piece.StockLength;
                // The detail array is sized to the piece count before the loop, so each piece gets
                // exactly one slot. A composite with three pieces yields a three-element array
                // filled at indexes 0, 1 and 2.
                objImportExportCompItem.CompositeItemPieceDetails = new ImportExportCompositeItemPiece[objCompositeItem.CompositePiece.Pieces.Count];
                objImportExportCompItem.ReportGroupName = item.ReportGroupId == null ? string.Empty : ManagerBCMapper.Instance.GetManagerBC<ReportGroupManagerBC, Administration.BusinessEntities.BusinessOrganizationConfiguration.ReportGroup>().Get(item.ReportGroupId.Value).Name;
                // The counter i tracks the next free slot in the array. It is advanced inside the
                // assignment, so the array stays in the same order as CompositePiece.Pieces.
                var i = 0;
                foreach (var piece in objCompositeItem.CompositePiece.Pieces)
                {
                    var objImportExportCompPieceItem = new ImportExportCompositeItemPiece();
                    objImportExportCompPieceItem.Quantity = piece.Quantity;
                    objImportExportCompPieceItem.ActualLength = piece.ActualMeasurement;
                    objImportExportCompPieceItem.CostLength = piece.StockLength;
                    // Length and Width are converted to float because the piece export fields hold
                    // floats. Quantity and the actual and cost lengths are copied as they are.
                    objImportExportCompPieceItem.Length = (float)piece.Length;
                    objImportExportCompPieceItem.Width = (float)piece.Width;
                    objImportExportCompItem.CompositeItemPieceDetails[i++] = objImportExportCompPieceItem;
                }
                // Pricing, audit history and user-defined values are added after the piece
                // details. They work on the whole item, not on single pieces.
                objImportExportCompItem.PricingDetails = CreateImportExportPricingDetails(item);
                objImportExportCompItem.AuditHistoryRecords = GetAuditHistoryRecordsToExport(item, auditHistoryNodes);
                objImportExportCompItem.UserDefinedValues = this.PopulateUserDefinedValuesToExport(item);
            }
            objImportExportEntity.Item = objImportExportCompItem;
            return objImportExportEntity;
        }

        /// <summary>
        /// Exports an aggregate item. It fills the same material, quantity, length, ply and costing
        /// fields as the individual builder. It does not export an aggregate set id or a report
        /// group name, and its header kind is always AggregateItem.
        /// </summary>
        private ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportEntity
            CreateImportExportAggregateItem(Item item, IEnumerable<AuditHistoryNode> auditHistoryNodes)
        {
            var objImportExportEntity = new ImportExportEntity();
            objImportExportEntity.ItemType = ImportExportItemType.AggregateItem;
            objImportExportEntity.Name = item.Name;
            var framingModelReference = item.FramingModelReferences.FirstOrDefault();
            if (framingModelReference == null)
            {
                objImportExportEntity.IsPartOfModel = false;
                objImportExportEntity.ModelEntityId = Guid.Empty;
            }
            else
            {
                objImportExportEntity.IsPartOfModel = true;
                objImportExportEntity.ModelEntityId = framingModelReference.ModelEntitiesId;
            }
            objImportExportEntity.IsPartOfBOM = item.IsBOMItem;
            var objImportExportAggregateItem = new ImportExportAggregateItem();
            var objAggregateItem = item as AggregateItem;
            if (objAggregateItem != null)
            {
                objImportExportAggregateItem.Description = objAggregateItem.Description ?? string.Empty;
                objImportExportAggregateItem.LabelSuffix = objAggregateItem.NameSuffix ?? string.Empty;
                objImportExportAggregateItem.Note = objAggregateItem.Note ?? string.Empty;
                objImportExportAggregateItem.QuantityFormulaName = objAggregateItem.Formula == null ? string.Empty : objAggregateItem.Formula.Name;
                objImportExportAggregateItem.CalculatedQty = objAggregateItem.CalculatedQuantity;//Do not format calculated quantity in import/export
                objImportExportAggregateItem.UserQty = objAggregateItem.UserQuantity;
                objImportExportAggregateItem.TotalQty = objAggregateItem.TotalQuantity;
                objImportExportAggregateItem.WastageQty = objAggregateItem.WastageQuantity;
                objImportExportAggregateItem.MaterialName = objAggregateItem.Piece.Material.Name;
                objImportExportAggregateItem.UserDefinedMaterial = objAggregateItem.Piece.Material.IsUserdefined;
                objImportExportAggregateItem.MaterialCategoryName = ItemManagerBC.GetMaterialCategoryName(objAggregateItem) ?? string.Empty;
                objImportExportAggregateItem.ApplicationCategoryName = ItemManagerBC.GetApplicationCategoryName(objAggregateItem) ?? string.Empty;
                var materialCostSchemeHandle = _materialCostCategoryList.FirstOrDefault(mcs => mcs.MaterialCostCategoryId == objAggregateItem.MaterialCostCategoryId);
                objImportExportAggregateItem.MaterialCostCategoryName = materialCostSchemeHandle == null ? string.Empty : materialCostSchemeHandle.Name;
                objImportExportAggregateItem.ActualLength = objAggregateItem.Piece.ActualMeasurement;
                objImportExportAggregateItem.CostLength = objAggregateItem.Piece.StockLength;
                // As for individual items, a null ply count is written as 0.
                objImportExportAggregateItem.Ply = objAggregateItem.Piece.PlyCount.HasValue ? objAggregateItem.Piece.PlyCount.Value : 0;
                objImportExportAggregateItem.RoundToStockLength = objAggregateItem.Piece.IsRoundedToStockLength;
                objImportExportAggregateItem.UseAlternateLengthCosting = objAggregateItem.Piece.IsAlternateLengthCosting;
                objImportExportAggregateItem.PricingDetails = CreateImportExportPricingDetails(item);
                objImportExportAggregateItem.AuditHistoryRecords = GetAuditHistoryRecordsToExport(item, auditHistoryNodes);
                objImportExportAggregateItem.UserDefinedValues = this.PopulateUserDefinedValuesToExport(item);
            }
            objImportExportEntity.Item = objImportExportAggregateItem;
            return objImportExportEntity;
        }

        /// <summary>
        /// Exports a manual item. The header kind is always ManualItem, while the payload is read
        /// from the item as an IndividualItem. It writes quantities, names, categories and pricing,
        /// but no lengths, ply or user-defined material flag.
        /// </summary>
        private ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportEntity
            CreateImportExportManualItem(Item item, IEnumerable<AuditHistoryNode> auditHistoryNodes)
        {
            var objImportExportEntity = new ImportExportEntity();
            objImportExportEntity.ItemType = ImportExportItemType.ManualItem;
            objImportExportEntity.Name = item.Name;
            var framingModelReference = item.FramingModelReferences.FirstOrDefault();
            if (framingModelReference == null)
            {
                objImportExportEntity.IsPartOfModel = false;
                objImportExportEntity.ModelEntityId = Guid.Empty;
            }
            else
            {
                objImportExportEntity.IsPartOfModel = true;
                objImportExportEntity.ModelEntityId = framingModelReference.ModelEntitiesId;
            }
            objImportExportEntity.IsPartOfBOM = item.IsBOMItem;
            var objImportExportIndiItem = new ImportExportManualItem();
            // A manual item is expected to be an IndividualItem instance. Any other class leaves
            // the ImportExportManualItem payload empty, as in the other builders.
            var objIndividualItem = item as IndividualItem;
            if (objIndividualItem != null)
            {
                objImportExportIndiItem.Description = objIndividualItem.Description ?? string.Empty;
                objImportExportIndiItem.LabelSuffix = objIndividualItem.NameSuffix ?? string.Empty;
                objImportExportIndiItem.Note = objIndividualItem.Note ?? string.Empty;
                objImportExportIndiItem.QuantityFormulaName = objIndividualItem.Formula == null ? string.Empty : objIndividualItem.Formula.Name;
                objImportExportIndiItem.CalculatedQty = objIndividualItem.CalculatedQuantity;//Do not format calculated quantity in import/export 
                objImportExportIndiItem.UserQty = objIndividualItem.UserQuantity;
                objImportExportIndiItem.TotalQty = objIndividualItem.TotalQuantity;
                objImportExportIndiItem.WastageQty = objIndividualItem.WastageQuantity;
                // When the piece has no material, the item's Description is exported as the
                // material name, without the empty-string fallback used above. When a material
                // exists, the piece's own Name is written rather than Material.Name.
                objImportExportIndiItem.MaterialName = (objIndividualItem.Piece.Material == null) ? objIndividualItem.Description : objIndividualItem.Piece.Name;
                // The category lookups go through the same ItemManagerBC helpers as the individual
                // builder, with null results stored as empty strings.
                objImportExportIndiItem.MaterialCategoryName = ItemManagerBC.GetMaterialCategoryName(objIndividualItem) ?? string.Empty;
                objImportExportIndiItem.ApplicationCategoryName = ItemManagerBC.GetApplicationCategoryName(objIndividualItem) ?? string.Empty;
                // The cost category is matched by id in _materialCostCategoryList. The first match
                // supplies the name, and no match gives an empty string.
                var materialCostSchemeHandle = _materialCostCategoryList.FirstOrDefault(mcs => mcs.MaterialCostCategoryId == objIndividualItem.MaterialCostCategoryId);
                objImportExportIndiItem.MaterialCostCategoryName = materialCostSchemeHandle == null ? string.Empty : materialCostSchemeHandle.Name;
                objImportExportIndiItem.PricingDetails = CreateImportExportPricingDetails(item);
                objImportExportIndiItem.AuditHistoryRecords = GetAuditHistoryRecordsToExport(item, auditHistoryNodes);
                objImportExportIndiItem.UserDefinedValues = this.PopulateUserDefinedValuesToExport(item);
            }
            objImportExportEntity.Item = objImportExportIndiItem;
            return objImportExportEntity;
        }

        #endregion
    }
}
