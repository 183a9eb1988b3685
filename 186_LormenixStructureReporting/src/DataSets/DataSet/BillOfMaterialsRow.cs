/*
 * Defines one row of the bill-of-materials data set as a set of named, typed fields held in the
 * base class's containedFields collection. The constructor registers each field under a string
 * key, together with two report string IDs, a declared type and a default value. Each property
 * then reads or writes the Value of the field with the same key and casts it to the property's
 * type. Because the getters unbox, each stored Value must be exactly the property's type, or null
 * for the two nullable lengths. The copy constructor first runs the default constructor so every
 * key exists, then copies each property from the source row; BillOfMaterialsTable.GetNewCopiedRow
 * uses it to clone a row and add the copy to the table.
 */
using System;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// The Bill Of Materials row.
    /// </summary>
    public class BillOfMaterialsRow : LormeNix.Structure.Reporting.OfsDataProvider.BaseReportingRow
    {
        #region data set fields

        /// <summary>
        /// The material type.
        /// </summary>
        public string MaterialType
        {
            // The key string here must match the key registered in the constructor character for
            // character. The cast to String is a reference cast, so a stored null comes back as
            // null rather than throwing, while a stored value of any other type throws
            // InvalidCastException.
            get { return (String)this.containedFields[@"MaterialType"].Value; }
            // The setter stores whatever string it is given, null included, without checking it,
            // and the copy constructor passes it on unchanged.
            set { this.containedFields[@"MaterialType"].Value = value; }
        }

        /// <summary>
        /// The part code.
        /// </summary>
        public string PartCode
        {
            get { return (String)this.containedFields[@"PartCode"].Value; }
            set { this.containedFields[@"PartCode"].Value = value; }
        }

        /// <summary>
        /// The material length.
        /// </summary>
        public float MaterialLength
        {
            // Unboxing to float only succeeds when the stored object is a boxed float. A boxed int
            // or double in Value throws InvalidCastException, so anything that writes Value
            // directly instead of through this setter must store a float.
            get { return (float)this.containedFields[@"MaterialLength"].Value; }
            // Assigning through this float-typed setter boxes the value as a float, which keeps
            // the getter's unboxing cast valid.
            set { this.containedFields[@"MaterialLength"].Value = value; }
        }

        /// <summary>
        /// The material quantity.
        /// </summary>
        public float MaterialQuantity
        {
            // MaterialQuantity is a float while RoundedMaterialQuantity below is an int. They are
            // separate fields, and nothing in this class derives one from the other.
            get { return (float)this.containedFields[@"MaterialQuantity"].Value; }
            set { this.containedFields[@"MaterialQuantity"].Value = value; }
        }

        /// <summary>
        /// The rounded material quantity.
        /// </summary>
        public int RoundedMaterialQuantity
        {
            // Unboxes as int, matching the int 0 default registered in the constructor. A float
            // stored here, such as 3.0f, would fail the cast even though its value is whole.
            get { return (int)this.containedFields[@"RoundedMaterialQuantity"].Value; }
            set { this.containedFields[@"RoundedMaterialQuantity"].Value = value; }
        }

        /// <summary>
        /// Whether material is in stock.
        /// </summary>
        public bool InStock
        {
            // A new row reads true here before anything is set, because the constructor registers
            // true as the default.
            get { return (bool)this.containedFields["InStock"].Value; }
            set { this.containedFields["InStock"].Value = value; }
        }

        /// <summary>
        /// The shopping cart group.
        /// </summary>
        public string ShoppingCartGroup
        {
            get { return (String)this.containedFields[@"ShoppingCartGroup"].Value; }
            set { this.containedFields[@"ShoppingCartGroup"].Value = value; }
        }

        /// <summary>
        /// The material group.
        /// </summary>
        public string MaterialGroup
        {
            get { return (String)this.containedFields[@"MaterialGroup"].Value; }
            set { this.containedFields[@"MaterialGroup"].Value = value; }
        }

        /// <summary>
        /// The cost.
        /// </summary>
        public float Cost
        {
            // Cost and Price are independent float fields that both default to 0f, and this class
            // does no arithmetic between them.
            get { return (float)this.containedFields["Cost"].Value; }
            set { this.containedFields["Cost"].Value = value; }
        }

        /// <summary>
        /// The price.
        /// </summary>
        public float Price
        {
            get { return (float)this.containedFields["Price"].Value; }
            set { this.containedFields["Price"].Value = value; }
        }

        /// <summary>
        /// The ID of the shopping cart group.
        /// </summary>
        public Guid ShoppingCartGroupID
        {
            // Guid is a value type, so the unboxing cast needs a boxed Guid. A new row returns
            // Guid.Empty here, not null.
            get { return (Guid)this.containedFields[@"ShoppingCartGroupID"].Value; }
            set { this.containedFields[@"ShoppingCartGroupID"].Value = value; }
        }

        /// <summary>
        /// The ID of the material group.
        /// </summary>
        public Guid MaterialGroupID
        {
            get { return (Guid)this.containedFields[@"MaterialGroupID"].Value; }
            set { this.containedFields[@"MaterialGroupID"].Value = value; }
        }

        /// <summary>
        /// The ID of the material type.
        /// </summary>
        public Guid MaterialTypeID
        {
            get { return (Guid)this.containedFields[@"MaterialTypeID"].Value; }
            set { this.containedFields[@"MaterialTypeID"].Value = value; }
        }

        /// <summary>
        /// The total geometric quantity.
        /// </summary>
        public float TotalGeometricQuantity
        {
            get { return (float)this.containedFields["TotalGeometricQuantity"].Value; }
            set { this.containedFields["TotalGeometricQuantity"].Value = value; }
        }

        /// <summary>
        /// The sort order of the shopping cart group.
        /// </summary>
        public UInt16 ShoppingCartGroupSort
        {
            // The default stored for this field is a 0 boxed as a UInt16, so reading this property
            // before it is set passes the unboxing cast.
            get { return (UInt16)this.containedFields[@"ShoppingCartGroupSort"].Value; }
            // Because the property is typed UInt16, a value assigned here is boxed as UInt16,
            // which keeps the getter's cast working. An int variable needs an explicit conversion
            // before it can be assigned, so values outside 0 to 65535 cannot reach this field
            // through the property.
            set { this.containedFields[@"ShoppingCartGroupSort"].Value = value; }
        }

        /// <summary>
        /// The sort order of the material group.
        /// </summary>
        public UInt16 MaterialGroupSort
        {
            // The same rule holds here: the default is a boxed UInt16 0, so this getter works
            // before a value has been assigned.
            get { return (UInt16)this.containedFields[@"MaterialGroupSort"].Value; }
            set { this.containedFields[@"MaterialGroupSort"].Value = value; }
        }

        /// <summary>
        /// The material category.
        /// </summary>
        public string MaterialCategory
        {
            get { return (String)this.containedFields[@"MaterialCategory"].Value; }
            set { this.containedFields[@"MaterialCategory"].Value = value; }
        }

        /// <summary>
        /// The material usage.
        /// </summary>
        public string Usage
        {
            get { return (String)this.containedFields[@"Usage"].Value; }
            set { this.containedFields[@"Usage"].Value = value; }
        }

        /// <summary>
        /// The material label.
        /// </summary>
        public string Label
        {
            get { return (String)this.containedFields[@"Label"].Value; }
            set { this.containedFields[@"Label"].Value = value; }
        }

        /// <summary>
        /// The material layer.
        /// </summary>
        public string Layer
        {
            get { return (String)this.containedFields[@"Layer"].Value; }
            set { this.containedFields[@"Layer"].Value = value; }
        }

        /// <summary>
        /// The material level.
        /// </summary>
        public string Level
        {
            get { return (String)this.containedFields[@"Level"].Value; }
            set { this.containedFields[@"Level"].Value = value; }
        }

        /// <summary>
        /// The material rounded length.
        /// </summary>
        public float? RoundedLength
        {
            // Casting to float? accepts both a null Value, giving null, and a boxed float, giving
            // that number. A new row returns null because the constructor registers null as the
            // default, so callers must handle the case where no length is present.
            get { return (float?)this.containedFields[@"RoundedLength"].Value; }
            // Assigning null stores null, and assigning a number stores a boxed float, which the
            // getter's float? cast can read back.
            set { this.containedFields[@"RoundedLength"].Value = value; }
        }

        /// <summary>
        /// The material actual length.
        /// </summary>
        public float? ActualLength
        {
            // Works the same way as RoundedLength: it is null until set, and no link between the
            // two lengths or with MaterialLength is enforced here.
            get { return (float?)this.containedFields[@"ActualLength"].Value; }
            set { this.containedFields[@"ActualLength"].Value = value; }
        }

        /// <summary>
        /// The rule for grouping consolidated items.
        /// </summary>
        public string ConsolidationGroupRule
        {
            get { return (String)this.containedFields[@"ConsolidationGroupRule"].Value; }
            set { this.containedFields[@"ConsolidationGroupRule"].Value = value; }
        }

        /// <summary>
        /// The material note.
        /// </summary>
        public string Note
        {
            get { return (String)this.containedFields[@"Note"].Value; }
            set { this.containedFields[@"Note"].Value = value; }
        }

        /// <summary>
        /// Inventory Unit.
        /// </summary>
        public string InventoryUnit
        {
            get { return (String)this.containedFields[@"InventoryUnit"].Value; }
            set { this.containedFields[@"InventoryUnit"].Value = value; }
        }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public BillOfMaterialsRow()
        {
            // Each field is registered under the same string that the matching property uses as
            // its key. The first argument to DataSetInternalField repeats that key, and the last
            // two give the declared type and the default Value that a fresh row starts with.
            this.containedFields.Add(
                @"MaterialType",
                new DataSetInternalField(
                     @"MaterialType",
                    ReportStrings.ID.ID_1112_UI_REPORT_MATERIAL_TYPE,
                    ReportStrings.ID.ID_1113_UI_REPORT_MATERIAL_TYPE_HEADER,
                    typeof(string),
                    string.Empty));

            this.containedFields.Add(
                @"PartCode",
                new DataSetInternalField(
                    @"PartCode",
                    ReportStrings.ID.ID_1116_UI_REPORT_MATERIAL_PART_CODE,
                    ReportStrings.ID.ID_1117_UI_REPORT_MATERIAL_PART_CODE_HEADER,
                    typeof(string),
                    string.Empty));
            // The default is written 0f so it is stored as a boxed float. A plain 0 would be
            // stored as an int, and the MaterialLength getter's unboxing cast would then throw on
            // a new row.
            this.containedFields.Add(
                @"MaterialLength",
                new DataSetInternalField(
                    @"MaterialLength",
                    ReportStrings.ID.ID_1118_UI_REPORT_MATERIAL_LENGTH,
                    ReportStrings.ID.ID_1119_UI_REPORT_MATERIAL_LENGTH_HEADER,
                    typeof(float),
                    0f));
            this.containedFields.Add(
                @"MaterialQuantity",
                new DataSetInternalField(
                    @"MaterialQuantity",
                    ReportStrings.ID.ID_1120_UI_REPORT_MATERIAL_QUANTITY,
                    ReportStrings.ID.ID_1121_UI_REPORT_MATERIAL_QUANTITY_HEADER,
                    typeof(float),
                    0f));
            // Here the declared type is int, so the default is an int 0 with no suffix, matching
            // the (int) cast in RoundedMaterialQuantity.
            this.containedFields.Add(
                @"RoundedMaterialQuantity",
                new DataSetInternalField(
                    @"RoundedMaterialQuantity",
                    ReportStrings.ID.ID_1122_UI_REPORT_MATERIAL_ROUNDED_QUANTITY,
                    ReportStrings.ID.ID_1123_UI_REPORT_MATERIAL_ROUNDED_QUANTITY_HEADER,
                    typeof(int),
                    0));
            // The InStock default is true, so a row that nobody has updated reports the material
            // as in stock.
            this.containedFields.Add(
                @"InStock",
                new DataSetInternalField(
                    @"InStock",
                    ReportStrings.ID.ID_1124_UI_REPORT_MATERIAL_INSTOCK,
                    ReportStrings.ID.ID_1125_UI_REPORT_MATERIAL_INSTOCK_HEADER,
                    typeof(bool),
                    true));
            this.containedFields.Add(
                @"ShoppingCartGroup",
                new DataSetInternalField(
                    @"ShoppingCartGroup",
                    ReportStrings.ID.ID_1128_UI_REPORT_MATERIAL_SHOPPING_GROUP,
                    ReportStrings.ID.ID_1129_UI_REPORT_MATERIAL_SHOPPING_GROUP_HEADER,
                    typeof(string),
                    string.Empty));
            this.containedFields.Add(
                @"MaterialGroup",
                new DataSetInternalField(
                    @"MaterialGroup",
                    ReportStrings.ID.ID_1130_UI_REPORT_MATERIAL_GROUP,
                    ReportStrings.ID.ID_1131_UI_REPORT_MATERIAL_GROUP_HEADER,
                    typeof(string),
                    string.Empty));
            this.containedFields.Add(
                @"Cost",
                new DataSetInternalField(
                    @"Cost",
                    ReportStrings.ID.ID_1132_UI_REPORT_MATERIAL_COST,
                    ReportStrings.ID.ID_1133_UI_REPORT_MATERIAL_COST_HEADER,
                    typeof(float),
                    0f));
            this.containedFields.Add(
                @"Price",
                new DataSetInternalField(
                    @"Price",
                    ReportStrings.ID.ID_1134_UI_REPORT_MATERIAL_PRICE,
                    ReportStrings.ID.ID_1135_UI_REPORT_MATERIAL_PRICE_HEADER,
                    typeof(float),
                    0f));
            // The three ID fields start as Guid.Empty, which is a value rather than null, so their
            // getters never see a null Value on a fresh row.
            this.containedFields.Add(
                @"ShoppingCartGroupID",
                new DataSetInternalField(
                    @"ShoppingCartGroupID",
                    ReportStrings.ID.ID_1136_UI_REPORT_MATERIAL_SHOPPING_GROUP_ID,
                    ReportStrings.ID.ID_1137_UI_REPORT_MATERIAL_SHOPPING_GROUP_ID_HEADER,
                    typeof(Guid),
                    Guid.Empty));
            this.containedFields.Add(
                @"MaterialGroupID",
                new DataSetInternalField(
                    @"MaterialGroupID",
                    ReportStrings.ID.ID_1138_UI_REPORT_MATERIAL_GROUP_ID,
                    ReportStrings.ID.ID_1139_UI_REPORT_MATERIAL_GROUP_ID_HEADER,
                    typeof(Guid),
                    Guid.Empty));
            this.containedFields.Add(
                @"MaterialTypeID",
                new DataSetInternalField(
                    @"MaterialTypeID",
                    ReportStrings.ID.ID_1140_UI_REPORT_MATERIAL_TYPE_ID,
                    ReportStrings.ID.ID_1141_UI_REPORT_MATERIAL_TYPE_ID_HEADER,
                    typeof(Guid),
                    Guid.Empty));
            this.containedFields.Add(
                @"TotalGeometricQuantity",
                new DataSetInternalField(
                    @"TotalGeometricQuantity",
                    ReportStrings.ID.ID_1142_UI_REPORT_MATERIAL_TOTAL_GEOMETRIC_QUANTITY,
                    ReportStrings.ID.ID_1143_UI_REPORT_MATERIAL_TOTAL_GEOMETRIC_QUANTITY_HEADER,
                    typeof(float),
                    0f));
            // The default value here is a UInt16 0 and not an int 0; see the getter above for why
            // this matters.
            this.containedFields.Add(
                @"ShoppingCartGroupSort",
                new DataSetInternalField(
                    @"ShoppingCartGroupSort",
                    ReportStrings.ID.ID_1144_UI_REPORT_MATERIAL_SHOPPING_GROUP_SORT,
                    ReportStrings.ID.ID_1145_UI_REPORT_MATERIAL_SHOPPING_GROUP_SORT_HEADER,
                    typeof(UInt16),
                    (UInt16)0));
            this.containedFields.Add(
                @"MaterialGroupSort",
                new DataSetInternalField(
                    @"MaterialGroupSort",
                    ReportStrings.ID.ID_1146_UI_REPORT_MATERIAL_GROUP_SORT,
                    ReportStrings.ID.ID_1147_UI_REPORT_MATERIAL_GROUP_SORT_HEADER,
                    typeof(UInt16),
                    (UInt16)0));
            this.containedFields.Add(
                @"MaterialCategory",
                new DataSetInternalField(
                    @"MaterialCategory",
                    ReportStrings.ID.ID_1114_UI_REPORT_MATERIAL_TYPE_CATEGORY,
                    ReportStrings.ID.ID_1115_UI_REPORT_MATERIAL_TYPE_CATEGORY_HEADER,
                    typeof(string),
                    string.Empty));
            this.containedFields.Add(
                @"Usage",
                new DataSetInternalField(
                    @"Usage",
                    ReportStrings.ID.ID_1148_UI_REPORT_MATERIAL_USAGE,
                    ReportStrings.ID.ID_1149_UI_REPORT_MATERIAL_USAGE_HEADER,
                    typeof(string),
                    string.Empty));
            this.containedFields.Add(
                @"Label",
               new DataSetInternalField(
                   @"Label",
                   ReportStrings.ID.ID_1150_UI_REPORT_MATERIAL_LABLE,
                   ReportStrings.ID.ID_1151_UI_REPORT_MATERIAL_LABLE_HEADER,
                   typeof(string),
                   string.Empty));
            this.containedFields.Add(
                @"Layer",
                new DataSetInternalField(
                    @"Layer",
                    ReportStrings.ID.ID_1152_UI_REPORT_MATERIAL_LAYER,
                    ReportStrings.ID.ID_1153_UI_REPORT_MATERIAL_LAYER_HEADER,
                    typeof(string),
                    string.Empty));
            this.containedFields.Add(
                @"Level",
                new DataSetInternalField(
                    @"Level",
                    ReportStrings.ID.ID_1154_UI_REPORT_MATERIAL_LEVEL,
                    ReportStrings.ID.ID_1155_UI_REPORT_MATERIAL_LEVEL_HEADER,
                    typeof(string),
                    string.Empty));
            // RoundedLength and ActualLength are the only fields whose default is null. Their
            // declared type is float?, so the getters' nullable casts accept that null.
            this.containedFields.Add(
                @"RoundedLength",
                new DataSetInternalField(
                    @"RoundedLength",
                    ReportStrings.ID.ID_1156_UI_REPORT_MATERIAL_ROUNDED_LENGTH,
                    ReportStrings.ID.ID_1157_UI_REPORT_MATERIAL_ROUNDED_LENGTH_HEADER,
                    typeof(float?),
                    null));
            this.containedFields.Add(
                @"ActualLength",
                new DataSetInternalField(
                    @"ActualLength",
                    ReportStrings.ID.ID_1158_UI_REPORT_MATERIAL_ACTUAL_LENGTH,
                    ReportStrings.ID.ID_1159_UI_REPORT_MATERIAL_ACTUAL_LENGTH_HEADER,
                    typeof(float?),
                    null));
            this.containedFields.Add(
                @"ConsolidationGroupRule",
                new DataSetInternalField(
                    @"ConsolidationGroupRule",
                    ReportStrings.ID.ID_1160_UI_REPORT_MATERIAL_CONSOLIDATION_GROUP_RULE,
                    ReportStrings.ID.ID_1161_UI_REPORT_MATERIAL_CONSOLIDATION_GROUP_RULE_HEADER,
                    typeof(string),
                    string.Empty));
            this.containedFields.Add(
                @"Note",
                new DataSetInternalField(
                    @"Note",
                    ReportStrings.ID.ID_1162_UI_REPORT_MATERIAL_NOTE,
                    ReportStrings.ID.ID_1163_UI_REPORT_MATERIAL_NOTE_HEADER,
                    typeof(string),
                    string.Empty));
            // InventoryUnit is the last field registered. A new field needs three things: an Add
            // call here, a property that uses the same key, and an assignment in the copy
            // constructor.
            this.containedFields.Add(
                @"InventoryUnit",
                new DataSetInternalField(
                    @"InventoryUnit",
                    ReportStrings.ID.ID_1164_UI_REPORT_MATERIAL_INVENTORY_UNIT,
                    ReportStrings.ID.ID_1165_UI_REPORT_MATERIAL_INVENTORY_UNIT_HEADER,
                    typeof(string),
                    string.Empty));
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public BillOfMaterialsRow(BillOfMaterialsRow rowToCopy)
            : this()
        {
            // The : this() call has already registered every field with its default, so each
            // assignment below writes into an existing entry. A null rowToCopy makes this first
            // read throw NullReferenceException before anything is copied.
            this.MaterialType = rowToCopy.MaterialType;
            this.PartCode = rowToCopy.PartCode;
            this.MaterialLength = rowToCopy.MaterialLength;
            this.MaterialQuantity = rowToCopy.MaterialQuantity;
            this.RoundedMaterialQuantity = rowToCopy.RoundedMaterialQuantity;
            this.InStock = rowToCopy.InStock;
            this.ShoppingCartGroup = rowToCopy.ShoppingCartGroup;
            this.MaterialGroup = rowToCopy.MaterialGroup;
            this.Cost = rowToCopy.Cost;
            this.Price = rowToCopy.Price;
            this.ShoppingCartGroupID = rowToCopy.ShoppingCartGroupID;
            this.MaterialGroupID = rowToCopy.MaterialGroupID;
            this.MaterialTypeID = rowToCopy.MaterialTypeID;
            this.TotalGeometricQuantity = rowToCopy.TotalGeometricQuantity;
            // Copying through the UInt16 properties keeps the stored type as UInt16 in the new
            // row, so the copy's sort getters unbox the same way as the source's.
            this.ShoppingCartGroupSort = rowToCopy.ShoppingCartGroupSort;
            this.MaterialGroupSort = rowToCopy.MaterialGroupSort;
            this.MaterialCategory = rowToCopy.MaterialCategory;
            this.Usage = rowToCopy.Usage;
            this.Label = rowToCopy.Label;
            this.Layer = rowToCopy.Layer;
            this.Level = rowToCopy.Level;
            // Copying a float? passes null through unchanged, so a source row with no rounded or
            // actual length yields a copy with none.
            this.RoundedLength = rowToCopy.RoundedLength;
            this.ActualLength = rowToCopy.ActualLength;
            this.ConsolidationGroupRule = rowToCopy.ConsolidationGroupRule;
            this.Note = rowToCopy.Note;
            // Each field declared in this class is copied by one assignment, in declaration order,
            // and a field left out of this list would keep its default in the copy. Strings are
            // copied as references to the same immutable string objects, and the value-type fields
            // are copied by value.
            this.InventoryUnit = rowToCopy.InventoryUnit;
        }
    }
}
