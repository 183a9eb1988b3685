/*
 * Builds the column schema and the matching row values that the reporting data provider exposes
 * for line items, ancillaries, groups, materials and components. Each schema method declares its
 * columns by passing four parallel lists (names, types, descriptions, display-name keys) to
 * AddField. Its data counterpart appends one entity's values to a List<object> in the same order,
 * so a value reaches its column only by position. Larger helpers are built from smaller ones: item
 * rows start with the integer Id, then item values, then pricing and note blocks, and component
 * values are chosen per data set. On the way, a per-item print quantity map can replace stored
 * quantities, and nominal volumes are also emitted after passing through the shared volume
 * converter.
 */
#region *** Using Directives ***
using System.Windows;
using System.Windows.Data;

using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessManagers;

using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Transaction;
using LormeNix.Common.Data.Interfaces;
using LormeNix.Common.DataAccessTransactionAndIO.IO;
using LormeNix.Common.DataAccessTransactionAndIO.Transaction;
using LormeNix.Foundation.Units;

using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Units.UI;


using LormeNix.Management.ApplicationFramework.Unity.Interface;

using LormeNix.Management.BusinessLogic;
using LormeNix.Management.BusinessLogic.Rulesets;
using LormeNix.Management.BusinessLogic.Workflows;
using LormeNix.Management.DataAccess.ReportData;
using LormeNix.Management.DataAccessIO.IO.Integrations;
using LormeNix.Management.DataAccessIO.IO.ComputerAccess;
using LormeNix.Management.Interfaces.Managers;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.ManagementGeometry;
using LormeNix.Management.Settings;
using LormeNix.Materials.API.Entities;

using LormeNix.Materials.API.Entities.Managers;
using LormeNix.Materials.API.Entities.Material;
using LormeNix.Materials.API.Entities.MaterialCategories;
using LormeNix.ModelApp.Interfaces.Entities;
using LormeNix.ModelApp.Interfaces.TrussGeometry;

using LormeNix.Production.Interfaces.Entities.BandingPack;

using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Geometry.Details;

using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;

using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.DataSource;
using LormeNix.Reporting.ReportEngine.SapphireConnector.ManagementEntities;
using LormeNix.Reporting.ReportEngine.SapphireConnector.ManagementEntities.ManagementGeometry;
using LormeNix.Reporting.ReportEngine.ViewObjectModel;

using LormeNix.Reporting.SystemHelper;

using LormeNix.Truss.Helper.Interfaces.Geometry;
using LormeNix.Truss.Helper.Interfaces.Geometry.Entities;
using LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Items;
using LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Lines;
using LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Lines.Joints;
using LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Lines.Segments;
using LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Loads;
using LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Nails;
using LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Plates;
using LormeNix.Truss.Helper.Interfaces.Geometry.Entities.TrussGeometry;


using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using System.Linq;
using System.Text;
using LormeNix.Common.BusinessManagers;
using LormeNix.Defaults.Interfaces;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.ApplicationFramework.DataAccess;
using LormeNix.Management.ApplicationFramework.Entities;
using LormeNix.Management.Reporting.ManagementOutputDataProvider;
using LormeNix.ProjectManagement.BusinessEntities.Ancillaries;
using LormeNix.ProjectManagement.BusinessEntities.Loads;
using LormeNix.ProjectManagement.BusinessEntities.ProjectTakeoffGroups;
using LormeNix.Production.Interfaces.Entities;
using LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Text;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ModelApp.Interfaces.TrussGeometry._3D;
#endregion

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    public partial class DataProviderManagerBC : IExposeManagementDataProvider, IDataProviderManagerBC
    {
        #region*** get/set/add fields***

        /// <summary>
        /// Add components breakdown fields for item fields which are common.
        /// </summary>
        /// <param name="fieldNames">field Names</param>
        /// <param name="fieldTypes">field Types</param>
        /// <param name="fieldDescriptions">field Descriptions</param>
        /// <param name="fieldDisplayNames">field Display Names</param>
        /// <param name="dataSetType">data set type</param>
        internal void AddComponentsBreakdownFieldsForComponentItem(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames, ReportingDataSetsEnum dataSetType)
        {
            // All four breakdown columns are typed Single. Whatever fills them on the data side
            // must supply four values in this same order, with LumberCost first.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "LumberCost", "ResultField_LumberCost");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "PlateCost", "ResultField_PlateCost");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "PosiStrutQty", "ResultField_PosiStrutQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "PosiStrutCost", "ResultField_PosiStrutCost");
        }

        /// <summary>
        /// Add data for "ComponentItem" related fields which are common.
        /// </summary>
        /// <param name="fieldData">field data</param>
        /// <param name="item">ComponentItemData</param>
        /// <param name="dataSetType">data set type</param>
        internal void AddBaseItemFieldsData(List<object> fieldData, ItemBaseData item, ReportingDataSetsEnum dataSetType)
        {
            // The item must not be null. Unlike the ancillary helper, every property here is read
            // directly, so a null item throws before any value is added. The integer Id comes
            // first, matching the AddCommonIntIdFields call at the start of AddBaseItemFields.
            AddCommonIntIdFieldsData(fieldData, item);
            // The next seventeen values, SetId through IsBOMItem, line up one for one with the
            // seventeen AddField calls in AddBaseItemFields. Inserting or reordering a value here
            // without the same change there shifts every later column.
            fieldData.Add(item.SetId);
            fieldData.Add(item.StructureId);
            fieldData.Add(item.Quantity);
            fieldData.Add(item.SortOrder);
            fieldData.Add(item.Reference);
            fieldData.Add(item.ReferenceSuffix);
            fieldData.Add(item.Product);
            fieldData.Add(item.TotalSellingPrice);
            fieldData.Add(item.UnitCost);
            fieldData.Add(item.TotalCost);
            fieldData.Add(item.MarkupCalculationMethod);
            fieldData.Add(item.StructurePricingMultiplier);
            fieldData.Add(item.IsSpecialOrder);
            fieldData.Add(item.IsPackaged);
            fieldData.Add(item.StructureDeliveryGroupId);
            fieldData.Add(item.StructureProdGroupId);
            fieldData.Add(item.IsBOMItem);
            // The same dataSetType is passed to AddPricingFields in the schema method, so the
            // pricing data and pricing columns are built from identical input.
            AddPricingData(fieldData, item.Pricing, dataSetType);
            // Note values close the row after pricing, mirroring AddNoteFields as the last schema
            // call.
            AddNoteData(fieldData, item.Note);
        }

        /// <summary>
        /// Add "ComponentItem" related fields which are common.
        /// </summary>
        /// <param name="fieldNames">field Names</param>
        /// <param name="fieldTypes">field Types</param>
        /// <param name="fieldDescriptions">field Descriptions</param>
        /// <param name="fieldDisplayNames">field Display Names</param>
        /// <param name="dataSetType">data set type</param>
        internal void AddBaseItemFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames, ReportingDataSetsEnum dataSetType)
        {
            // The schema order is Id (long), then item columns, then the pricing block, then the
            // note block. AddBaseItemFieldsData must append its values in exactly this order.
            AddCommonIntIdFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
            // SetId, StructureDeliveryGroupId and StructureProdGroupId are declared long?, so a
            // null cell is allowed for them. StructureId is a plain long.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(long?), "SetId", "ResultField_ParentSetId");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(long), "StructureId", "ResultField_ParentStructureId");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(int), "Quantity", "CommonField_Quantity");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(int), "SortOrder", "ItemField_SortOrder");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Reference", "ResultField_Reference");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "ReferenceSuffix", "ResultField_ReferenceSuffix");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Product", "ItemField_Product");
            // TotalSellingPrice, UnitCost and TotalCost are decimal columns, whereas the breakdown
            // costs declared in AddComponentsBreakdownFieldsForComponentItem are Single.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "TotalSellingPrice", "CommonField_TotalSellingPrice");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "UnitCost", "ResultField_UnitCost");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "TotalCost", "ResultField_TotalCost");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "MarkupCalculationMethod", "ItemField_MarkupCalculationMethod");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(int), "StructurePricingMultiplier", "ItemField_StructurePricingMultiplier");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "IsSpecialOrder", "ItemField_IsSpecialOrder");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "IsPackaged", "ItemField_IsPackaged");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(long?), "StructureDeliveryGroupId", "ItemField_StructureDeliveryGroupId");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(long?), "StructureProdGroupId", "ItemField_StructureProdGroupId");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "IsBOMItem", "ItemField_IsBOMItem");
            // dataSetType is forwarded so the pricing columns receive the same input as
            // AddPricingData in the data method.
            AddPricingFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, dataSetType);
            AddNoteFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
        }

        /// <summary>
        /// Add "BandingPackItem and ExtrusionAncillaryItem" related fields common to both classes.
        /// </summary>
        /// <param name="fieldData">field data</param>
        /// <param name="item">BandingPackItem or ExtrusionAncillaryItem</param>
        internal void AddAncillaryAndComponentCommonFieldsData(List<object> fieldData, ItemComponentAndAncillaryCommonData item)
        {
            // A null item is tolerated. Every slot is still added, as null for reference or
            // nullable values and 0 for numeric ones, so the row keeps the thirteen-column width
            // declared by AddAncillaryAndComponentCommonFields.
            fieldData.Add(item?.BandingPackId);
            fieldData.Add(item?.BandingPackItemOrder);
            fieldData.Add(item?.Description);
            // With item null, "?? 0" gives 0 for CalculatedQuantity and UserQuantity instead of
            // null. Otherwise the item's own values pass through.
            fieldData.Add(item?.CalculatedQuantity ?? 0);
            fieldData.Add(item?.UserQuantity ?? 0);

            // The raw NominalVolume fills the column the schema names NominalSizeTimberDim. The
            // next value is the same volume passed through the volume converter, which fills
            // NominalVolumeInExternalUnits.
            fieldData.Add(item?.NominalVolume ?? 0);
            fieldData.Add(item == null ? 0 : Convert.ToDouble(((IValueConverter)_volumeConverter).Convert(item.NominalVolume, null, "Medium", null)));
            fieldData.Add(item?.ActualVolume ?? 0);
            // ShippingWeightDim goes in raw. ShippingVolume on the next line is converted with the
            // parameter "VolumeSpecial", which differs from the nominal-volume parameter. For a
            // null item both give 0.
            fieldData.Add(item?.ShippingWeightDim ?? 0);
            fieldData.Add(item == null ? 0 : Convert.ToDouble(((IValueConverter)_volumeConverter).Convert(item.ShippingVolume, null, "VolumeSpecial", null)));
            // Ply is added as null when the item is null.
            fieldData.Add(item?.Ply);

            // This computes the print quantity. An entry in _printItemQuantities for the item's Id
            // takes precedence; otherwise the stored ItemBaseData.Quantity is used, and a null
            // item gives 0. For example, if the map holds 3 for Id 42, item 42 prints 3 even when
            // its stored quantity is 5, while item 43 with no entry prints its own quantity.
            int quantity = 0;
            if (item != null)
            {
                if (_printItemQuantities.ContainsKey(item.Id))
                {
                    quantity = _printItemQuantities[item.Id];
                }
                else
                {
                    quantity = item.ItemBaseData.Quantity;
                }
            }
            // This value fills the PrintQuantity column, which is declared int.
            fieldData.Add(quantity);

            // ChangeOverValue comes last, matching the final AddField call in the schema method.
            fieldData.Add(item?.ChangeOverValue);

        }

        /// <summary>
        /// Add "BandingPackItem and ExtrusionAncillaryItem" related fields common to both classes.
        /// </summary>
        /// <param name="fieldNames">field Names</param>
        /// <param name="fieldTypes">field Types</param>
        /// <param name="fieldDescriptions">field Descriptions</param>
        /// <param name="fieldDisplayNames">field Display Names</param>
        internal void AddAncillaryAndComponentCommonFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
        {
            // Thirteen columns are declared here, matching the thirteen values
            // AddAncillaryAndComponentCommonFieldsData appends, in the same order. BandingPackId
            // and BandingPackItemOrder are nullable, so a null item or an unset value can pass
            // through.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(long?), "BandingPackId", "ItemField_ParentBandingPackId");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(int?), "BandingPackItemOrder", "ItemField_ParentBandingPackItemOrder");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Description", "ResultField_Description");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "CalculatedQuantity", "ItemField_CalculatedQuantity");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "UserQuantity", "ItemField_UserQuantity");
            // The column named NominalSizeTimberDim receives the item's raw NominalVolume, and the
            // next column receives the converted volume.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "NominalSizeTimberDim", "ItemField_NominalSizeTimber");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "NominalVolumeInExternalUnits", "ResultField_ConvertedNominalVolume");
            // ActualVolume is declared float, while the neighbouring volume columns are double.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(float), "ActualVolume", "ResultField_ActualVolume");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "ShippingWeightDim", "ItemField_ShippingWeight");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "ShippingVolume", "ItemField_ShippingVolume");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "Ply", "ResultField_Ply");
            // PrintQuantity is not read from a single item property. Its value comes from the
            // print-quantity lookup in the data method.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(int), "PrintQuantity", "ItemField_PrintQuantity");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "ChangeOverValue", "ItemField_ChangeOverValue");
        }

        /// <summary>
        /// Add "ReportGroup related fields which are common for both componentItem and ancillary item.
        /// </summary>
        /// <param name="fieldData">field data</param>
        /// <param name="item">ItemBaseData</param>
        internal void AddAllLineItemFieldsData(List<object> fieldData, ItemBaseData item)
        {
            // There is no null check here, so callers must pass a non-null item. The seven values
            // follow the column order of AddAllLineItemFields.
            fieldData.Add(item.ReportGroup);
            fieldData.Add(item.OptionalFg);
            fieldData.Add(item.ReportHeader);
            fieldData.Add(item.GroupOrder);
            fieldData.Add(item.ItemSettings);
            fieldData.Add(item.OrganizingRule);
            fieldData.Add(item.GroupComposition);
        }

        /// <summary>
        /// Add "ComponentItem related fields which are common for both componentItem and ancillary item.
        /// </summary>
        /// <param name="fieldNames">field Names</param>
        /// <param name="fieldTypes">field Types</param>
        /// <param name="fieldDescriptions">field Descriptions</param>
        /// <param name="fieldDisplayNames">field Display Names</param>
        internal void AddAllLineItemFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
        {
            // These calls go through Instance.AddField rather than the AddField the other schema
            // methods use. The seven columns must stay in the order in which
            // AddAllLineItemFieldsData appends its values.
            Instance.AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "ReportGroup", "ReportGroupsField_ReportGroup");
            // OptionalFg is the only bool column in this group, and GroupOrder is the only int;
            // the remaining five are strings.
            Instance.AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "OptionalFg", "ReportGroupsField_OptionalFg");
            Instance.AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "ReportHeader", "ReportGroupsField_ReportHeader");
            Instance.AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(int), "GroupOrder", "ReportGroupsField_GroupOrder");
            Instance.AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "ItemSettings", "ReportGroupsField_ItemSettings");
            Instance.AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "OrganizingRule", "ReportGroupsField_OrganizingRule");
            Instance.AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "GroupComposition", "ReportGroupsField_GroupComposition");
        }

        /// <summary>
        /// This will add the common fields for group data sets
        /// </summary>
        /// <param name="fieldData">The object that contains the details of the field data</param>
        /// <param name="group">The class from which to get the data</param>
        internal void AddCommonFieldsDataForGroups(List<object> fieldData, GroupData group)
        {
            // Group rows begin with the integer Id and put the note block before Reference,
            // whereas item rows put notes last. AddCommonFieldsForGroups keeps this same order.
            AddCommonIntIdFieldsData(fieldData, group);
            AddNoteData(fieldData, group.Note);
            fieldData.Add(group.Reference);
            fieldData.Add(group.Description);
            // ItemOrderInParent fills the last group column, which the schema names SortOrder.
            fieldData.Add(group.ItemOrderInParent);
        }

        /// <summary>
        /// This will add the common fields for group data sets
        /// </summary>
        /// <param name="fieldNames">The names of the fields that will be added</param>
        /// <param name="fieldTypes">The types of the fields that will be added</param>
        /// <param name="fieldDescriptions">The description of the fields that will be added</param>
        /// <param name="fieldDisplayNames">Diaplay names for the fields that will be added</param>
        internal void AddCommonFieldsForGroups(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
        {
            // The order must match AddCommonFieldsDataForGroups: Id, then note fields, then
            // Reference, Description and SortOrder.
            AddCommonIntIdFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
            AddNoteFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Reference", "ResultField_Reference");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Description", "ResultField_Description");
            // This SortOrder column is filled from the group's ItemOrderInParent value.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(int), "SortOrder", "ItemField_SortOrder");

        }

        /// <summary>
        /// Adds the Fields Data For Materials
        /// </summary>
        /// <param name="material">material Data</param>
        /// <param name="fieldData">fieldData</param>
        internal void AddFieldsDataForMaterials(List<object> fieldData, MaterialData material)
        {
            // The material must not be null, because every property is read directly. The row
            // starts with the integer Id, followed by thirty-seven values, each landing in the
            // column at the same position in AddFieldsForMaterials.
            AddCommonIntIdFieldsData(fieldData, material);
            fieldData.Add(material.ItemId);
            fieldData.Add(material.SetId);
            fieldData.Add(material.StructureId);
            // TransactionId fills the column the schema names OrderTransactionId.
            fieldData.Add(material.TransactionId);
            fieldData.Add(material.Quantity);
            fieldData.Add(material.Name);
            fieldData.Add(material.Alias);
            fieldData.Add(material.Description);
            fieldData.Add(material.Usage);
            fieldData.Add(material.StockLength);
            fieldData.Add(material.Area);
            // NominalVolume appears twice. Here it is raw, in the column named
            // NominalSizeTimberDim. On the next line it is converted with the "Medium" parameter,
            // the same conversion used for ancillary nominal volume.
            fieldData.Add(material.NominalVolume);
            fieldData.Add(Convert.ToDouble(((IValueConverter)_volumeConverter).Convert(material.NominalVolume, null, "Medium", null)));
            fieldData.Add(material.ActualVolume);
            fieldData.Add(material.CostPer);
            fieldData.Add(material.UnitCost);
            fieldData.Add(material.Cost);
            fieldData.Add(material.PlateType);
            fieldData.Add(material.Width);
            fieldData.Add(material.ActualWidth);
            fieldData.Add(material.Depth);
            fieldData.Add(material.Weight);
            fieldData.Add(material.ActualLength);
            fieldData.Add(material.MaterialCategory);
            fieldData.Add(material.Product);
            fieldData.Add(material.Grade);
            fieldData.Add(material.Size);
            fieldData.Add(material.Species);
            // SortOrder sits between Species and SpeciesShortName, so the schema's SortOrder
            // declaration must stay at exactly that position.
            fieldData.Add(material.SortOrder);
            fieldData.Add(material.SpeciesShortName);
            // MaterialId and SubcomponentId are declared as Guid columns, in contrast to the long
            // Id at the start of the row.
            fieldData.Add(material.MaterialId);
            fieldData.Add(material.SubcomponentId);
            fieldData.Add(material.WeightActual);
            fieldData.Add(material.SheetQuantity);
            fieldData.Add(material.IsFactoryFitted);
            fieldData.Add(material.IsRoundToStockLength);
            fieldData.Add(material.MaterialGroupName);
        }

        /// <summary>
        /// Adds the Fields For Materials
        /// </summary>
        /// <param name="fieldNames">field Names</param>
        /// <param name="fieldTypes">field Types</param>
        /// <param name="fieldDescriptions">field Descriptions</param>
        /// <param name="fieldDisplayNames">field Display Names</param>
        internal void AddFieldsForMaterials(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
        {
            // This declares one column per value in AddFieldsForMaterials, starting with the long
            // Id. Most measurements are Single, while the two nominal-volume columns are double.
            AddCommonIntIdFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(long), "ItemId", "MaterialField_ItemId");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(long?), "SetId", "MaterialField_SetId");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(long), "StructureId", "MaterialField_StructureId");
            // The column is named OrderTransactionId but is filled from the material's
            // TransactionId.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(long), "OrderTransactionId", "MaterialField_OrderTransactionId");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "Quantity", "MaterialField_Quantity");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Name", "MaterialField_Name");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Alias", "MaterialField_Alias");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Description", "MaterialField_Description");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Usage", "MaterialField_Usage");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "StockLength", "MaterialField_StockLength");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "Area", "MaterialField_Area");
            // This column carries the raw NominalVolume; its description key is
            // MaterialField_NominalVolume.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "NominalSizeTimberDim", "MaterialField_NominalVolume");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "NominalVolumeInExternalUnits", "ResultField_ConvertedNominalVolume");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "ActualVolume", "MaterialField_ActualVolume");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "CostPer", "MaterialField_CostPer");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "UnitCost", "MaterialField_UnitCost");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "Cost", "MaterialField_Cost");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "PlateType", "MaterialField_PlateType");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "Width", "MaterialField_Width");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "ActualWidth", "MaterialField_ActualWidth");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "Depth", "MaterialField_Depth");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "Weight", "MaterialField_Weight");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "ActualLength", "MaterialField_ActualLength");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "MaterialCategory", "MaterialField_MaterialCategory");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Product", "MaterialField_Product");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Grade", "MaterialField_Grade");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Size", "MaterialField_Size");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Species", "MaterialField_Species");
            // SortOrder reuses the ItemField_SortOrder description key instead of a MaterialField
            // key.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(int), "SortOrder", "ItemField_SortOrder");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "SpeciesShortName", "MaterialField_SpeciesShortName");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Guid), "MaterialId", "MaterialField_MaterialId");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Guid), "SubcomponentId", "MaterialField_SubcomponentId");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "WeightActual", "MaterialField_WeightActual");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Single), "SheetQuantity", "MaterialField_SheetQuantity");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "IsFactoryFitted", "MaterialField_IsFactoryFitted");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "IsRoundToStockLength", "MaterialField_IsRoundToStockLength");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "MaterialGroupName", "MaterialField_MaterialGroupName");
        }

        /// <summary>
        /// Adds the Common Id Fields Data
        /// </summary>
        /// <param name="fieldData">The object that contains the details of the field data</param>
        /// <param name="idData">The class from which to get the data</param>
        internal void AddCommonIdFieldsData(List<object> fieldData, IdData idData)
        {
            // This is the Guid-keyed counterpart of AddCommonIntIdFieldsData. It pairs with
            // AddCommonIdFields, which declares Id as Guid.
            fieldData.Add(idData.Id);
        }

        /// <summary>
        /// Adds the Common Integer Id Fields Data
        /// </summary>
        /// <param name="fieldData">The object that contains the details of the field data</param>
        /// <param name="intData">The class from which to get the data</param>
        internal void AddCommonIntIdFieldsData(List<object> fieldData, IntData intData)
        {
            // This pairs with AddCommonIntIdFields, which declares Id as long. Item, group and
            // material rows all start with this value.
            fieldData.Add(intData.Id);
        }

        /// <summary>
        /// Adds the Common Id Fields
        /// </summary>
        /// <param name="fieldNames">field Names</param>
        /// <param name="fieldTypes">field Types</param>
        /// <param name="fieldDescriptions">field Descriptions</param>
        /// <param name="fieldDisplayNames">field Display Names</param>
        internal void AddCommonIdFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
        {
            // Id is typed Guid here; use this together with AddCommonIdFieldsData so the type of
            // the value matches the type of the column.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(Guid), "Id", "ResultField_Id");
        }

        /// <summary>
        /// Adds the Common Integer Id Fields
        /// </summary>
        /// <param name="fieldNames">field Names</param>
        /// <param name="fieldTypes">field Types</param>
        /// <param name="fieldDescriptions">field Descriptions</param>
        /// <param name="fieldDisplayNames">field Display Names</param>
        internal void AddCommonIntIdFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
        {
            // Id is typed long here; the item, group and material schemas each call this first.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(long), "Id", "ResultField_Id");
        }

        /// <summary>
        /// Add components data for "ComponentItem" related fields if common.
        /// </summary>
        /// <param name="fieldData">field data</param>
        /// <param name="componentItem">ComponentItemData</param>
        /// <param name="dataSetType">data set type</param>
        internal void AddComponentItemFieldsData(List<object> fieldData, ComponentItemData componentItem, ReportingDataSetsEnum dataSetType)
        {
            // A null componentItem still yields a full row, with numbers defaulting to 0 and
            // references to null.
            fieldData.Add(componentItem?.SetupQuantity ?? 0);
            fieldData.Add(componentItem?.TrussFileLocation);
            // Instead of null, a missing component gets an image adapter built over an empty piece
            // list, so the image cell holds an adapter object in both cases.
            fieldData.Add(componentItem == null ? new ManagementGeometryFrameImageAdapter(new List<ComponentPieceData>()) : componentItem.Image);
            fieldData.Add(componentItem?.AssemblyWorkstation);
            // Breakdown values are added through an overload that takes the data list and the
            // piece details. The data set argument is fixed to CreditReturnToSupplier rather than
            // taken from dataSetType.
            AddComponentsBreakdownFieldsForComponentItem(fieldData, componentItem?.PieceDetailsData, ReportingDataSetsEnum.CreditReturnToSupplier);
            // Only these four data sets get the five shipping and rotation values. For any other
            // data set they are left out, so ProductionMethod moves five positions earlier, and
            // the matching column list must omit those five columns as well.
            if (dataSetType == ReportingDataSetsEnum.CreditInstoreReturn || dataSetType == ReportingDataSetsEnum.CreditReturnToSupplier || dataSetType == ReportingDataSetsEnum.Roof || dataSetType == ReportingDataSetsEnum.Floor)
            {
                fieldData.Add(componentItem?.ShippingLength ?? 0);
                fieldData.Add(componentItem?.ShippingHeight ?? 0);
                fieldData.Add(componentItem?.AlternateHeight ?? 0);
                fieldData.Add(componentItem?.AlternateLength ?? 0);
                fieldData.Add(componentItem?.RotationAngle ?? 0);
            }
            // ProductionMethod is the final value whichever branch ran.
            fieldData.Add(componentItem?.ProductionMethod);
        }

        /// <summary>
        /// Add data for "Component" related fields which are common.
        /// </summary>
        /// <param name="fieldData">field data</param>
        /// <param name="component">Component</param>
        /// <param name="dataset">data set type</param>
        internal void AddComponentFieldsData(List<object> fieldData, Component component, ReportingDataSetsEnum dataset)
        {
            // The data set decides which groups of component values follow, and each case must
            // match the column groups declared for that data set. CreditInstoreReturn takes every
            // group: the common groups, then roof, floor and wall, in that order.
            switch (dataset)
            {
                case ReportingDataSetsEnum.CreditInstoreReturn:
                    GetCommonRoofFloorWallFieldsData(fieldData, component);
                    GetCommonRoofFloorFieldsData(fieldData, component);
                    GetRoofFieldsData(fieldData, component);
                    GetFloorFieldsData(fieldData, component);
                    GetWallFieldsData(fieldData, component);
                    break;
                case ReportingDataSetsEnum.Roof:
                    GetCommonRoofFloorWallFieldsData(fieldData, component);
                    GetCommonRoofFloorFieldsData(fieldData, component);
                    GetRoofFieldsData(fieldData, component);
                    break;
                case ReportingDataSetsEnum.Floor:
                    GetCommonRoofFloorWallFieldsData(fieldData, component);
                    GetCommonRoofFloorFieldsData(fieldData, component);
                    GetFloorFieldsData(fieldData, component);
                    break;
                case ReportingDataSetsEnum.Wall:
                    GetCommonRoofFloorWallFieldsData(fieldData, component);
                    GetWallFieldsData(fieldData, component);
                    break;
                default:
                    GetCommonRoofFloorWallFieldsData(fieldData, component);
                    // Any other data set gets the common group plus four values read through
                    // as-casts. A component that is not a ComponentRoofFloor yields BaseSpan 0.
                    // One that is not a ComponentWall yields an empty BundleName and 0 for row and
                    // position.
                    ComponentRoofFloor roofFloor = component as ComponentRoofFloor;
                    ComponentWall wall = component as ComponentWall;
                    fieldData.Add(roofFloor?.BaseSpan ?? 0);
                    fieldData.Add(wall?.BundleName ?? string.Empty);
                    fieldData.Add(wall?.BundleRow ?? 0);
                    fieldData.Add(wall?.BundlePosition ?? 0);
                    break;
            }
        }

        /// <summary>
        /// Sets the values for the roofs properties for use in report printing
        /// </summary>
        /// <param name="fieldData">The object that contains the details of the field data</param>
        /// <param name="component">The class that is the item that is roof component</param>
        private void GetRoofFieldsData(List<object> fieldData, Component component)
        {
            // Each value is read through an as-cast, so a component of another type still fills
            // every slot, with 0. This keeps the column count fixed when CreditInstoreReturn runs
            // the roof, floor and wall helpers on the same component.
            ComponentRoofFloor roofFloor = component as ComponentRoofFloor;
            fieldData.Add(roofFloor?.LeftHeelButtCut ?? 0);
            fieldData.Add(roofFloor?.RightHeelButtCut ?? 0);

            // The heel butt cuts come from the ComponentRoofFloor cast, and the attic, pitch and
            // chord values from this separate ComponentRoof cast. A component that matches the
            // first cast but not this one gets real heel cuts and zeros for the rest.
            ComponentRoof roof = component as ComponentRoof;
            fieldData.Add(roof?.AtticRoomHeightDim ?? 0);
            fieldData.Add(roof?.AtticRoomWidthDim ?? 0);
            fieldData.Add(roof?.OutsideGableStudPly ?? 0);
            // PitchBreaks is added here and again after PitchBreaksBottom, so it fills two
            // positions. Removing either one shifts the chord segment values out of their columns.
            fieldData.Add(roof?.PitchBreaks ?? 0);
            fieldData.Add(roof?.PitchBreaksTop ?? 0);
            fieldData.Add(roof?.PitchBreaksBottom ?? 0);
            fieldData.Add(roof?.PitchBreaks ?? 0);
            // Chord segment counts close the roof group, in the order total, top, bottom.
            fieldData.Add(roof?.ChordSegments ?? 0);
            fieldData.Add(roof?.ChordSegmentsTop ?? 0);
            fieldData.Add(roof?.ChordSegmentsBottom ?? 0);


        }

        #endregion
    }
}
