/*
 * Converts in-memory item objects into ADO.NET DataTables whose columns follow one fixed item
 * layout, one row per item. Each public builder walks its item collection, fills in a missing
 * parent set database id from an id-keyed lookup of EntityParentInfo records, then hands a long
 * positional argument list to AddRow. CreateDataTable and AddRow share one column order, so the
 * position of each value in AddRow's Rows.Add call decides which column it lands in. Design status
 * is stored as an int, with -1 meaning no value, and a pair of helpers converts between that int
 * and the nullable enum.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Defaults;
using LormeNix.Integration.FramingModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
    /// <summary>
    /// Stateless static factory: every table and lookup is created per call, and the only side
    /// effect is writing set and component ids back onto the items passed in.
    /// </summary>
    public class ItemDataTableFactory
    {
        /// <summary>
        /// Builds one row per individual item. Setup quantity is fixed at 0, sealed at true,
        /// link-setup-to-quantity and modifiable at false, and quick input mode at None. Unlike the
        /// other item kinds, aggregate set id, name suffix and beam location are taken from the
        /// item.
        /// </summary>
        public static DataTable CreateIndividualItemDataTable(IEnumerable<IndividualItem> items, EntityParentInfo[] entityParentInfoCollection)
        {
            // Only the item collection is required; a null parent info array is turned into an
            // empty lookup by CreateLookup.
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            var dataTable = CreateDataTable();
            // The lookup groups parent records by EntityId, so several parent records for one
            // entity are allowed and the first one is used.
            var parentLookup = CreateLookup(entityParentInfoCollection);            

            foreach (var item in items)
            {
               // Must run before AddRow because the row reads item.SetDbId. If the item has no set
               // id, its parent type is Set and the lookup has no entry for its Id, First throws
               // InvalidOperationException, including when the parent array was null.
               SetParentSetDatabaseId(item, parentLookup);

                // Arguments follow AddRow's parameter order, which mirrors the column order. A
                // null in the parent-item, component, work station and parent-item-db-id slots
                // leaves those columns empty.
                AddRow(dataTable,
                       item.Id, item.DatabaseId, null, null,
                       item.Name,
                       item.ItemType,
                       item.Description,
                       0f,
                       item.CalculatedQuantity,
                       item.Note,
                       true,
                       item.StructureDbId,
                       item.SetDbId,                       
                       item.OrderTransactionDbId,
                       item.LaborCostSchemeId,
                       item.ManualCostChangeStatus,
                       false,
                       item.ApplicationCategoryId,
                       item.WastageQuantity,
                       item.UserQuantity,
                       item.TimeStamp,
                       item.ManualCategory,
                       item.FormulaId,
                       item.ReportGroupId,
                       null,
                       item.MaterialCostCategoryId,
                       item.ItemSettingsId,
                       false,
                       QuickInputModeTypes.None,
                       item.CreatedTime,
                       item.AggregateSetDbId,
                       item.ActualVolume,
                       item.NominalVolume,
                       null,
                       item.LumberPieceCount,
                       item.PlatePieceCount,
                       item.TotalPieceCount,
                       item.DesignStatus,
                       item.MarkupCalculationMethod,
                       item.NameSuffix,
                       item.IsSpecialOrder,
                       item.IsPackageItem,
                       item.Weight,
                       item.ShippingVolume,
                       item.ChangeoverValueId,
                       item.IsBOMItem,
                       item.BeamLocation);
            }

            return dataTable;
        }

        /// <summary>
        /// Same mapping as the individual builder, but modifiability and quick input mode come from
        /// the item. Aggregate set id and beam location are left empty.
        /// </summary>
        public static DataTable CreateCompositeItemDataTable(IEnumerable<CompositeItem> items, EntityParentInfo[] entityParentInfoCollection)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            var dataTable = CreateDataTable();
            var parentLookup = CreateLookup(entityParentInfoCollection);

            foreach (var item in items)
            {
                // Fills SetDbId from the parent lookup when it is missing and the parent is a Set,
                // mutating the composite item itself.
                SetParentSetDatabaseId(item, parentLookup);
                AddRow(dataTable,
                       item.Id, item.DatabaseId, null, null,
                       item.Name,
                       item.ItemType,
                       item.Description,
                       0f,
                       item.CalculatedQuantity,
                       item.Note,
                       true,
                       item.StructureDbId,
                       item.SetDbId,
                       item.OrderTransactionDbId,
                       item.LaborCostSchemeId,
                       item.ManualCostChangeStatus,
                       false,
                       item.ApplicationCategoryId,
                       item.WastageQuantity,
                       item.UserQuantity,
                       item.TimeStamp,
                       item.ManualCategory,
                       item.FormulaId,
                       item.ReportGroupId,
                       null,
                       item.MaterialCostCategoryId,
                       item.ItemSettingsId,
                       item.IsModifiable,
                       item.QuickInputModeType,
                       item.CreatedTime,
                       null,
                       item.ActualVolume,
                       item.NominalVolume,
                       null,
                       item.LumberPieceCount,
                       item.PlatePieceCount,
                       item.TotalPieceCount,
                       item.DesignStatus,
                       item.MarkupCalculationMethod,
                       item.NameSuffix,
                       item.IsSpecialOrder,
                       item.IsPackageItem,
                       item.Weight,
                       item.ShippingVolume,
                       item.ChangeoverValueId,
                       item.IsBOMItem,
                       null);
            }

            return dataTable;
        }

        /// <summary>
        /// Aggregate items get no labor cost scheme, name suffix, aggregate set id or beam
        /// location, and are written as not modifiable with quick input mode None.
        /// </summary>
        public static DataTable CreateAggregateItemDataTable(IEnumerable<AggregateItem> items, EntityParentInfo[] entityParentInfoCollection)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            var dataTable = CreateDataTable();
            var parentLookup = CreateLookup(entityParentInfoCollection);

            foreach (var item in items)
            {
                // As with the other item kinds, a missing set id under a Set parent must have a
                // lookup entry, or First throws.
                SetParentSetDatabaseId(item, parentLookup);
                AddRow(dataTable,
                       item.Id, item.DatabaseId, null, null,
                       item.Name,
                       item.ItemType,
                       item.Description,
                       0f,
                       item.CalculatedQuantity,
                       item.Note,
                       true,
                       item.StructureDbId,
                       item.SetDbId,
                       item.OrderTransactionDbId,
                       null,
                       item.ManualCostChangeStatus,
                       false,
                       item.ApplicationCategoryId,
                       item.WastageQuantity,
                       item.UserQuantity,
                       item.TimeStamp,
                       item.ManualCategory,
                       item.FormulaId,
                       item.ReportGroupId,
                       null,
                       item.MaterialCostCategoryId,
                       item.ItemSettingsId,
                       false,
                       QuickInputModeTypes.None,
                       item.CreatedTime,
                       null,
                       item.ActualVolume,
                       item.NominalVolume,
                       null,
                       item.LumberPieceCount,
                       item.PlatePieceCount,
                       item.TotalPieceCount,
                       item.DesignStatus,
                       item.MarkupCalculationMethod,
                       null,
                       item.IsSpecialOrder,
                       item.IsPackageItem,
                       item.Weight,
                       item.ShippingVolume,
                       item.ChangeoverValueId,
                       item.IsBOMItem,
                       null);
            }

            return dataTable;
        }

        /// <summary>
        /// Component items carry their own setup quantity, sealed flag, link flag, work station,
        /// parent item ids and component id. Waste quantity is written as 0 and formula id is left
        /// empty.
        /// </summary>
        public static DataTable CreateComponentItemDataTable(IEnumerable<ComponentItem> items, EntityParentInfo[] entityParentInfoCollection)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            var dataTable = CreateDataTable();
            var parentLookup = CreateLookup(entityParentInfoCollection);

            foreach (var item in items)
            {
                // Unlike SetParentSetDatabaseId, this path checks Any() first, so an empty lookup
                // (including one built from a null array) skips the set id fill instead of
                // throwing.
                if (item.ParentType == typeof(Set) && parentLookup.Any())
                {
                    // The lookup key defaults to the component's own Id and switches to its parent
                    // item's Id when one is set. For example, a component with ParentItemsId G is
                    // resolved through the entry for G.
                    var parentId = item.Id;
                    if (item.ParentItemsId.HasValue)
                    {
                        parentId = item.ParentItemsId.Value;
                    }

                    // An existing SetDbId is kept. When the lookup is non-empty but has no entry
                    // for the chosen key, First throws InvalidOperationException.
                    if (!item.SetDbId.HasValue)
                    {
                        item.SetDbId = parentLookup[parentId].First().ParentDbId;
                    }
                }
                // Writes the component's database id back onto the item. Reading .Value throws
                // InvalidOperationException when the component has no database id, so the
                // component must already be persisted.
                item.ComponentDbID = item.Component.DatabaseId.Value;

                // The fourth argument passes the nullable component id to the ComponentItems_ID
                // column. ParentItemsDbId goes into AssociatedItems_ID, the only builder that
                // fills that column.
                AddRow(
                    dataTable,
                    item.Id,
                    item.DatabaseId,
                    item.ParentItemsId,
                    item.Component.DatabaseId,
                    item.Name,
                    item.ItemType,
                    item.Description,
                    item.SetupQuantity,
                    item.CalculatedQuantity,
                    item.Note,
                    item.IsSealed,
                    item.StructureDbId,
                    item.SetDbId,
                    item.OrderTransactionDbId,
                    item.LaborCostSchemeId,
                    item.ManualCostChangeStatus,
                    item.LinkSetupQuantityToQuantity,
                    item.ApplicationCategoryId,
                    0f,
                    item.UserQuantity,
                    item.TimeStamp,
                    item.ManualCategory,
                    null,
                    item.ReportGroupId,
                    item.AssemblyWorkStationId,
                    item.MaterialCostCategoryId,
                    item.ItemSettingsId,
                    false,
                    QuickInputModeTypes.None,
                    item.CreatedTime,
                    null,
                    item.ActualVolume,
                    item.NominalVolume,
                    item.ParentItemsDbId,
                    item.LumberPieceCount,
                    item.PlatePieceCount,
                    item.TotalPieceCount,
                    item.DesignStatus,
                    item.MarkupCalculationMethod,
                    null,
                    item.IsSpecialOrder,
                    item.IsPackageItem,
                    item.Weight,
                    item.ShippingVolume,
                    item.ChangeoverValueId,
                    item.IsBOMItem,
                    null);
            }

            return dataTable;
        }

        /// <summary>
        /// Maps the nullable enum to the int stored in the DesignStatus column: null becomes -1,
        /// and any present value becomes its underlying integer.
        /// </summary>
        public static int ConvertDesignStatusEnumToIntForDatabase(SimpleDesignStatus? designStatus)
        {
            // -1 is the stored marker for no design status and is what
            // ConvertDesignStatusDatabaseIntToEnum reads back as null.
            var designStatusEnumValue = -1;

            if (designStatus.HasValue && designStatus.HasValue)
            {
                designStatusEnumValue = (int)designStatus;
            }

            return designStatusEnumValue;
        }

        /// <summary>
        /// Inverse of the conversion above: -1 and any integer not defined in SimpleDesignStatus
        /// both return null. For example, -1 gives null, and a stored value with no matching enum
        /// member also gives null instead of an out-of-range enum.
        /// </summary>
        public static SimpleDesignStatus? ConvertDesignStatusDatabaseIntToEnum(int designStatusValue)
        {
            SimpleDesignStatus? returnValue = null;

            // Enum.IsDefined guards the cast, because casting an undefined int would otherwise
            // produce an enum value with no named member.
            if (designStatusValue != -1 && Enum.IsDefined(typeof(SimpleDesignStatus), designStatusValue))
            {
                returnValue = (SimpleDesignStatus)designStatusValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Shared by the individual, composite and aggregate builders. It only acts when the item
        /// lacks a set id and its parent type is exactly Set; a subclass of Set does not match the
        /// == comparison.
        /// </summary>
        private static void SetParentSetDatabaseId(Item item, ILookup<Guid, EntityParentInfo> parentLookup)
        {
            if (!item.SetDbId.HasValue
                && item.ParentType == typeof(Set)
                && parentLookup != null)
            {
                // Keyed by the item's own Id, not a parent item id. The ILookup indexer returns an
                // empty sequence for an unknown key, so First throws in that case.
                item.SetDbId = parentLookup[item.Id].First().ParentDbId;
            }
        }

        /// <summary>
        /// Defines the table schema. Column order is significant because AddRow fills rows by
        /// position, so inserting, removing or reordering a column here requires the same change in
        /// AddRow's Rows.Add argument list.
        /// </summary>
        private static DataTable CreateDataTable()
        {
            // No column sets AllowDBNull to false or a default value, so every column accepts
            // DBNull, which is what null arguments produce.
            return new DataTable
                   {
                       Columns =
                       {
                           { "ItemsID", typeof(Guid) },
                           { "Items_ID", typeof(long) },
                           { "AssociatedItemsId", typeof(Guid) },
                           { "ComponentItems_ID", typeof(long) },
                           { "ItemName", typeof(string) },
                           { "ItemType", typeof(byte) },
                           { "Description", typeof(string) },
                           { "SetupQuantity", typeof(float) },
                           { "CalculatedQuantity", typeof(float) },
                           { "Note", typeof(string) },
                           { "IsSealed", typeof(bool) },
                           { "Structures_ID", typeof(long) },
                           { "Sets_ID", typeof(long) },
                           { "Transactions_ID", typeof(long) },
                           { "LaborCostSchemesID", typeof(Guid) },
                           { "IsManualChange", typeof(int) },
                           { "LinkSetupQuantityToQuantity", typeof(bool) },
                           { "ApplicationCategoriesId", typeof(Guid) },
                           { "WasteQuantity", typeof(float) },
                           { "UserQuantity", typeof(float) },
                           { "RecordVersion", typeof(SqlBinary) },
                           { "ManualCategory", typeof(string) },
                           { "FormulasId", typeof(Guid) },
                           { "ItemGroupsId", typeof(Guid) },
                           { "WorkStationsId", typeof(Guid) },
                           { "MaterialCostCategoriesId", typeof(Guid) },
                           { "ItemSettingsId", typeof(Guid) },
                           { "IsModifiable", typeof(bool) },
                           { "QuickInputModeType", typeof(byte) },
                           { "CreatedTime", typeof(long) },
                           { "AggregateSets_ID", typeof(long) },
                           { "ActualVolume", typeof(double) },
                           { "NominalVolume", typeof(double) },
                           { "AssociatedItems_ID", typeof(long) },
                           { "RectangularPieces", typeof(int) },
                           { "PlatePieces", typeof(int) },
                           { "TotalPieces", typeof(int) },
                           { "DesignStatus", typeof(int) },
                           { "MarkupCalculationMethod", typeof(int) },
                           { "NameSuffix", typeof(string) },
                           { "IsSpecialOrder", typeof(int) },
                           { "IsPackageItem", typeof(int) },
                           { "Weight", typeof(double) },
                           { "ShippingVolume", typeof(double) },
                           { "ChangeoverValueId", typeof(Guid) },
                           { "IsBOMItem", typeof(int) },
                           { "BeamLocation", typeof(byte) }
                       }
                   };
        }

        /// <summary>
        /// Single place that appends a row. Parameters are listed in the same order as the columns
        /// in CreateDataTable. Nullable parameters that are null leave their column at its default,
        /// which is DBNull here.
        /// </summary>
        private static void AddRow(DataTable dataTable,
                                   Guid itemId,
                                   long? itemDBId,
                                   Guid? parentItemsId,
                                   long? componentItemId,
                                   string itemName,
                                   ItemAndPieceType itemType,
                                   string description,
                                   float setupQuantity,
                                   float calculatedQuantity,
                                   string note,
                                   bool isSealed,
                                   long structureDbId,
                                   long? setDbId,
                                   long orderTransactionDbId,
                                   Guid? laborCostSchemeId,
                                   ManualCostChangeStatus isManualChange,
                                   bool linkSetupQuantityToQuantity,
                                   Guid? applicationCategoryId,
                                   float wasteQuantity,
                                   float userQuantity,
                                   SqlBinary recordVersion,
                                   string manualCategory,
                                   Guid? formulaId,
                                   Guid? itemGroupsId,
                                   Guid? assemblyWorkStationsId,
                                   Guid? materialCostCategoriesId,
                                   Guid? itemSettingsId,
                                   bool isModifiable,
                                   QuickInputModeTypes quickInputModeType,
                                   long createdTime,
                                   long? aggregateSetsDbId,
                                   double actualVolume,
                                   double nominalVolume,
                                   long? parentItemDbId,
                                   int lumberPieces,
                                   int platePieces,
                                   int totalPieces,
                                   SimpleDesignStatus? designStatus,
                                   MarkupCalculationMethod markupCalculationMethod,
                                   string nameSuffix,
                                   bool isSpecialOrder,
                                   bool isPackageItem,
                                   double weight,
                                   double shippingVolume,
                                   Guid changeoverValueId,
                                   bool isBOMItem,
                                   FrameLocation? beamLocation)
        {
            // Design status is the one value converted before insertion, turning a null status
            // into -1 so the DesignStatus int column never stays empty.
            var designStatusValue = ConvertDesignStatusEnumToIntForDatabase(designStatus);

            // Values are matched to columns purely by position in this object array. Enum
            // arguments such as item type, quick input mode and beam location go into the byte or
            // int columns declared for them.
            dataTable.Rows.Add(itemId, itemDBId, parentItemsId, componentItemId, itemName, itemType, description,
                               setupQuantity, calculatedQuantity, note, isSealed, structureDbId, setDbId,                               
                               orderTransactionDbId, laborCostSchemeId, isManualChange, linkSetupQuantityToQuantity,
                               applicationCategoryId, wasteQuantity, userQuantity, recordVersion, manualCategory,
                               formulaId, itemGroupsId, assemblyWorkStationsId, materialCostCategoriesId,
                               itemSettingsId, isModifiable, quickInputModeType, createdTime, aggregateSetsDbId,
                               actualVolume, nominalVolume, parentItemDbId, lumberPieces, platePieces, totalPieces,
                               designStatusValue, markupCalculationMethod, nameSuffix, isSpecialOrder, isPackageItem, 
                               weight, shippingVolume, changeoverValueId, isBOMItem, beamLocation);
        }

        /// <summary>
        /// Builds the parent lookup used by every builder, keyed by EntityId. A lookup is always
        /// returned, never null.
        /// </summary>
        private static ILookup<Guid, EntityParentInfo> CreateLookup(EntityParentInfo[] entityParentInfoCollection)
        {
            if (entityParentInfoCollection == null)
            {
                // A null array yields an empty lookup, so callers can index it safely. Indexing
                // still returns an empty sequence, and calling First on it throws.
                return Enumerable.Empty<EntityParentInfo>().ToLookup(x => Guid.Empty);
            }
            // ToLookup tolerates duplicate EntityIds by grouping them, and the builders take the
            // first record in each group.
            return entityParentInfoCollection.ToLookup(e => e.EntityId);
        }
    }
}
