namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    using System;

    using Structure.Reporting.OfsDataProvider;
    using Structure.Reporting.OfsDataProvider.ReportingStrings;

    /// <summary>
    /// A row of the point master dataset
    /// </summary>
    public class PointMasterRow : BaseReportingRow
    {
        /// <summary>
        /// Gets or sets a value for the edge spacing of the point
        /// </summary>
        public float EdgeSpacing
        {
            // Every accessor in this row reads containedFields by a string key that must match the
            // key added in the constructor exactly; a mismatch throws a KeyNotFoundException only
            // when that property is used.
            get { return (float)this.containedFields["EdgeSpacing"].Value; }
            set { this.containedFields["EdgeSpacing"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the end gap value for the park
        /// </summary>
        public float EndGap
        {
            get { return (float)this.containedFields["EndGap"].Value; }
            set { this.containedFields["EndGap"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the field spacing value for the park
        /// </summary>
        public float FieldSpacing
        {
            get { return (float)this.containedFields["FieldSpacing"].Value; }
            set { this.containedFields["FieldSpacing"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the layer value of the park.
        /// </summary>
        public string Layer
        {
            get { return (string)this.containedFields["Layer"].Value; }
            set { this.containedFields["Layer"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the ID of the Parked Rod
        /// </summary>
        public Guid ID
        {
            // The getter casts straight to Guid, so a field value set to null or another type
            // throws here, not at the point of assignment.
            get { return (Guid)this.containedFields["ID"].Value; }
            set { this.containedFields["ID"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the label for the point
        /// </summary>
        public string Label
        {
            get { return (string)this.containedFields["Label"].Value; }
            set { this.containedFields["Label"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the Level ID IDs for the PARK.
        /// </summary>
        public Guid LevelID
        {
            // Guid.Empty is the default until set, so a row with no level assigned still reads
            // without error.
            get { return (Guid)this.containedFields["LevelID"].Value; }
            set { this.containedFields["LevelID"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the id of the material assigned to the point.
        /// </summary>
        public Guid MaterialID
        {
            get { return (Guid)this.containedFields["MaterialID"].Value; }
            set { this.containedFields["MaterialID"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the name of the material assigned to the point.
        /// </summary>
        public string MaterialName
        {
            get { return (string)this.containedFields["MaterialName"].Value; }
            set { this.containedFields["MaterialName"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the point's material type
        /// </summary>
        public string MaterialType
        {
            get { return (string)this.containedFields["MaterialType"].Value; }
            set { this.containedFields["MaterialType"].Value = value; }
        }

        /// <summary>
        /// Gets or sets a value representing the ID of the ref unit material
        /// </summary>
        public Guid MFRefUnitID
        {
            get { return (Guid)this.containedFields["MFRefUnitID"].Value; }
            set { this.containedFields["MFRefUnitID"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the ID of the TPark that the PARK belongs to..
        /// </summary>
        public Guid ParentID
        {
            get { return (Guid)this.containedFields["ParentID"].Value; }
            set { this.containedFields["ParentID"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the Part Code of a PARK.
        /// </summary>
        public string PartCode
        {
            get { return (string)this.containedFields["PartCode"].Value; }
            set { this.containedFields["PartCode"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the PERIMETER definition of a PARK	
        /// </summary>
        public string PerimeterRows
        {
            get { return (string)this.containedFields["PerimeterRows"].Value; }
            set { this.containedFields["PerimeterRows"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the price of the material
        /// </summary>
        public float PriceEach
        {
            // The float casts need the stored value to be a boxed float; a boxed double or int put
            // into the field fails this unboxing cast even though the number would fit.
            get { return (float)this.containedFields["PriceEach"].Value; }
            set { this.containedFields["PriceEach"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the Price Per Unit Each
        /// </summary>
        public float PricePerCostMethod
        {
            // Stored under the key PricePerCostMethod but labelled with the PricePerUnitEach
            // strings in the constructor, so a search by one name does not find the other.
            get { return (float)this.containedFields["PricePerCostMethod"].Value; }
            set { this.containedFields["PricePerCostMethod"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the pricing model used to build the points cost out
        /// </summary>
        public string PricingMethod
        {
            get { return (string)this.containedFields["PricingMethod"].Value; }
            set { this.containedFields["PricingMethod"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the display name of the type on the rod.
        /// </summary>
        public string TypeDisplayName
        {
            get { return (string)this.containedFields["TypeDisplayName"].Value; }
            set { this.containedFields["TypeDisplayName"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the name of the type on the rod
        /// </summary>
        public string TypeName
        {
            get { return (string)this.containedFields["TypeName"].Value; }
            set { this.containedFields["TypeName"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the original material name of the type applied to the rod
        /// </summary>
        public string OriginalMaterialName
        {
            get { return (string)this.containedFields["OriginalMaterialName"].Value; }
            set { this.containedFields["OriginalMaterialName"].Value = value; }
        }

        /// <summary>
        /// Constructor for a point master row, will also add the datasource specific fields.
        /// </summary>
        public PointMasterRow()
        {
            // The keys here fix both the set of fields a point row exposes and the spelling every
            // accessor relies on; adding a property means adding its field here too, and adding
            // the same key twice throws from Dictionary.Add.
            this.containedFields.Add("EdgeSpacing", new DataSetInternalField("EdgeSpacing", ReportStrings.ID.PointMasterTable_EdgeSpacing_Name, ReportStrings.ID.PointMasterTable_EdgeSpacing_Descp, typeof(float), 0f));
            this.containedFields.Add("EndGap", new DataSetInternalField("EndGap", ReportStrings.ID.PointMasterTable_EndGap_Name, ReportStrings.ID.PointMasterTable_EndGap_Descp, typeof(float), 0f));
            this.containedFields.Add("FieldSpacing", new DataSetInternalField("FieldSpacing", ReportStrings.ID.PointMasterTable_FieldSpacing_Name, ReportStrings.ID.PointMasterTable_FieldSpacing_Descp, typeof(float), 0f));
            this.containedFields.Add("Layer", new DataSetInternalField("Layer", ReportStrings.ID.PointMasterTable_Layer_Name, ReportStrings.ID.PointMasterTable_Layer_Descp, typeof(string), string.Empty));
            this.containedFields.Add("ID", new DataSetInternalField("ID", ReportStrings.ID.PointMasterTable_ID_Name, ReportStrings.ID.PointMasterTable_ID_Descp, typeof(Guid), Guid.Empty));
            this.containedFields.Add("Label", new DataSetInternalField("Label", ReportStrings.ID.PointMasterTable_Label_Name, ReportStrings.ID.PointMasterTable_Label_Descp, typeof(string), string.Empty));
            this.containedFields.Add("LevelID", new DataSetInternalField("LevelID", ReportStrings.ID.PointMasterTable_LevelMasterID_Name, ReportStrings.ID.PointMasterTable_LevelMasterID_Descp, typeof(Guid), Guid.Empty));
            this.containedFields.Add("MaterialID", new DataSetInternalField("MaterialID", ReportStrings.ID.PointMasterTable_MaterialID_Name, ReportStrings.ID.PointMasterTable_MaterialID_Descp, typeof(Guid), Guid.Empty));
            this.containedFields.Add("MaterialName", new DataSetInternalField("MaterialName", ReportStrings.ID.PointMasterTable_MaterialName_Name, ReportStrings.ID.PointMasterTable_MaterialName_Descp, typeof(string), string.Empty));
            this.containedFields.Add("MaterialType", new DataSetInternalField("MaterialType", ReportStrings.ID.PointMasterTable_MaterialType_Name, ReportStrings.ID.PointMasterTable_MaterialType_Descp, typeof(string), string.Empty));
            this.containedFields.Add("MFRefUnitID", new DataSetInternalField("MFRefUnitID", ReportStrings.ID.PointMasterTable_MFRefUnitID_Name, ReportStrings.ID.PointMasterTable_MFRefUnitID_Descp, typeof(Guid), Guid.Empty));
            this.containedFields.Add("ParentID", new DataSetInternalField("ParentID", ReportStrings.ID.PointMasterTable_ParentID_Name, ReportStrings.ID.PointMasterTable_ParentID_Descp, typeof(Guid), Guid.Empty));
            this.containedFields.Add("PartCode", new DataSetInternalField("PartCode", ReportStrings.ID.PointMasterTable_PartCode_Name, ReportStrings.ID.PointMasterTable_PartCode_Descp, typeof(string), string.Empty));
            this.containedFields.Add("PerimeterRows", new DataSetInternalField("PerimeterRows", ReportStrings.ID.PointMasterTable_PerimeterRows_Name, ReportStrings.ID.PointMasterTable_PerimeterRows_Descp, typeof(string), string.Empty));
            this.containedFields.Add("PriceEach", new DataSetInternalField("PriceEach", ReportStrings.ID.PointMasterTable_PriceEach_Name, ReportStrings.ID.PointMasterTable_PriceEach_Descp, typeof(float), 0f));
            // The key and the string IDs use different names for this one field, as noted at the
            // property.
            this.containedFields.Add("PricePerCostMethod", new DataSetInternalField("PricePerCostMethod", ReportStrings.ID.PointMasterTable_PricePerUnitEach_Name, ReportStrings.ID.PointMasterTable_PricePerUnitEach_Descp, typeof(float), 0f));
            this.containedFields.Add("PricingMethod", new DataSetInternalField("PricingMethod", ReportStrings.ID.PointMasterTable_PricingMethod_Name, ReportStrings.ID.PointMasterTable_PricingMethod_Descp, typeof(string), string.Empty));
            this.containedFields.Add("TypeDisplayName", new DataSetInternalField("TypeDisplayName", ReportStrings.ID.PointMasterTable_TypeDisplayName_Name, ReportStrings.ID.PointMasterTable_TypeDisplayName_Descp, typeof(string), string.Empty));
            this.containedFields.Add("TypeName", new DataSetInternalField("TypeName", ReportStrings.ID.PointMasterTable_TypeName_Name, ReportStrings.ID.PointMasterTable_TypeName_Descp, typeof(string), string.Empty));
            // This field passes its name string ID before its description string ID, the same
            // as every other field in this row.
            this.containedFields.Add("OriginalMaterialName", new DataSetInternalField("OriginalMaterialName", ReportStrings.ID.PointMasterTable_OriginalMaterialName_Name, ReportStrings.ID.PointMasterTable_OriginalMaterialName_Descp, typeof(string), string.Empty));
        }

        /// <summary>
        /// Copies another record into this one....
        /// </summary>
        /// <param name="rowToCopy"></param>
        public PointMasterRow(PointMasterRow rowToCopy)
            : this()
        {
            // All twenty fields are copied by property; a field added to the constructor but not
            // listed here keeps its default in the copy.
            EdgeSpacing = rowToCopy.EdgeSpacing;
            EndGap = rowToCopy.EndGap;
            FieldSpacing = rowToCopy.FieldSpacing;
            Layer = rowToCopy.Layer;
            ID = rowToCopy.ID;
            Label = rowToCopy.Label;
            LevelID = rowToCopy.LevelID;
            MaterialID = rowToCopy.MaterialID;
            MaterialName = rowToCopy.MaterialName;
            MaterialType = rowToCopy.MaterialType;
            MFRefUnitID = rowToCopy.MFRefUnitID;
            ParentID = rowToCopy.ParentID;
            PartCode = rowToCopy.PartCode;
            PerimeterRows = rowToCopy.PerimeterRows;
            PriceEach = rowToCopy.PriceEach;
            PricePerCostMethod = rowToCopy.PricePerCostMethod;
            PricingMethod = rowToCopy.PricingMethod;
            TypeDisplayName = rowToCopy.TypeDisplayName;
            TypeName = rowToCopy.TypeName;
            // The strings are shared with the source row, which is harmless because strings cannot
            // be changed in place.
            OriginalMaterialName = rowToCopy.OriginalMaterialName;
        }
    }
}
