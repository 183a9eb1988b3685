/*
 * Defines a report row whose columns live as named entries in the inherited containedFields
 * collection. Each entry is a DataSetInternalField that carries a key, a display-name and a
 * description string ID, a column type and a default value. The parameterless constructor
 * registers every column once. Each typed property then reads or writes the Value of the entry
 * under the same key, unboxing the stored object on read. The copying constructor runs the
 * parameterless one first so every entry exists, then copies each column through the properties.
 * The key strings in the properties must match the keys registered in the constructor exactly, or
 * a property has no entry to read or write.
 */
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Interface;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utility;
using Daldaren;
using DaldaRen.MSLibrary.Wrappers;
using System;
using System.Windows;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// Row shape for area and member data: measurements, identifiers, material, pricing and layout
    /// columns. Its columns exist only after the parameterless constructor has added them, so every
    /// way of building a row, including copying, goes through that constructor.
    /// </summary>
    public class AreaMasterRow : BaseReportingRow
    {
        #region Column Properties ////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// The getter unboxes with a direct cast, which succeeds only when the boxed value is
        /// exactly a float. The seeded (float)0 and the float-typed setter keep that true. A double
        /// or int placed in the entry by other means would make the cast throw
        /// InvalidCastException.
        /// </summary>
        public float Area
        {
            get { return (float)containedFields["Area"].Value; }
            set { containedFields["Area"].Value = value; }
        }

        public float AreaOfFullMember
        {
            get { return (float)containedFields["AreaOfFullMember"].Value; }
            set { containedFields["AreaOfFullMember"].Value = value; }
        }

        /// <summary>
        /// The entry is seeded with a boxed false, so this reads false until set rather than
        /// failing to unbox.
        /// </summary>
        public bool Full
        {
            get { return (bool)containedFields["Full"].Value; }
            set { containedFields["Full"].Value = value; }
        }

        public float Height
        {
            get { return (float)containedFields["Height"].Value; }
            set { containedFields["Height"].Value = value; }
        }

        /// <summary>
        /// Guid is a value type and the entry is seeded with a Guid value, so this getter never has
        /// null to unbox, even on a fresh row.
        /// </summary>
        public Guid ID
        {
            get { return (Guid)containedFields["ID"].Value; }
            set { containedFields["ID"].Value = value; }
        }

        /// <summary>
        /// A string cast of a null Value returns null instead of throwing, so assigning null here
        /// reads back as null rather than the seeded empty string.
        /// </summary>
        public string Label
        {
            get { return (string)containedFields["Label"].Value; }
            set { containedFields["Label"].Value = value; }
        }

        /// <summary>
        /// The unboxing cast needs exactly a boxed int; the seeded (int)0 and the int setter keep
        /// that true.
        /// </summary>
        public int Layer
        {
            get { return (int)containedFields["Layer"].Value; }
            set { containedFields["Layer"].Value = value; }
        }

        public Guid LevelID
        {
            get { return (Guid)containedFields["LevelID"].Value; }
            set { containedFields["LevelID"].Value = value; }
        }

        public Guid MaterialID
        {
            get { return (Guid)containedFields["MaterialID"].Value; }
            set { containedFields["MaterialID"].Value = value; }
        }

        public string MaterialName
        {
            get { return (string)containedFields["MaterialName"].Value; }
            set { containedFields["MaterialName"].Value = value; }
        }

        /// <summary>
        /// The constructor seeds this entry with null. Unboxing null to an enum throws
        /// NullReferenceException, so reading this property before a value has been assigned fails.
        /// </summary>
        public Daldaren.Materials.MaterialType MaterialType
        {
            get { return (Daldaren.Materials.MaterialType)containedFields["MaterialType"].Value; }
            set { containedFields["MaterialType"].Value = value; }
        }

        public bool MemberIsVertical
        {
            get { return (bool)containedFields["MemberIsVertical"].Value; }
            set { containedFields["MemberIsVertical"].Value = value; }
        }

        public Guid MFRefUnitID
        {
            get { return (Guid)containedFields["MFRefUnitID"].Value; }
            set { containedFields["MFRefUnitID"].Value = value; }
        }

        public float NominalBoardFootage
        {
            get { return (float)containedFields["NominalBoardFootage"].Value; }
            set { containedFields["NominalBoardFootage"].Value = value; }
        }

        public float NominalLinearFootage
        {
            get { return (float)containedFields["NominalLinearFootage"].Value; }
            set { containedFields["NominalLinearFootage"].Value = value; }
        }

        /// <summary>
        /// Seeded with 0 like the other float columns; the paired OverlapString is kept as a
        /// separate column, and nothing here derives one from the other.
        /// </summary>
        public float OverlapDistance
        {
            get { return (float)containedFields["OverlapDistance"].Value; }
            set { containedFields["OverlapDistance"].Value = value; }
        }

        public string OverlapString
        {
            get { return (string)containedFields["OverlapString"].Value; }
            set { containedFields["OverlapString"].Value = value; }
        }

        public Guid ParentID
        {
            get { return (Guid)containedFields["ParentID"].Value; }
            set { containedFields["ParentID"].Value = value; }
        }

        public string PartCode
        {
            get { return (string)containedFields["PartCode"].Value; }
            set { containedFields["PartCode"].Value = value; }
        }

        public float PriceEach
        {
            get { return (float)containedFields["PriceEach"].Value; }
            set { containedFields["PriceEach"].Value = value; }
        }

        public float PricePerCostMethod
        {
            get { return (float)containedFields["PricePerCostMethod"].Value; }
            set { containedFields["PricePerCostMethod"].Value = value; }
        }

        public string PricingMethod
        {
            get { return (string)containedFields["PricingMethod"].Value; }
            set { containedFields["PricingMethod"].Value = value; }
        }

        /// <summary>
        /// System.Windows.Rect is a struct. Reading it unboxes a copy, so changing X or Width on
        /// the returned value does not change the row; assign a whole Rect back through the setter.
        /// The default Rect.Empty has infinite position and negative-infinite size, not a zero-size
        /// rectangle at the origin.
        /// </summary>
        public Rect Rect
        {
            get { return (Rect)containedFields["Rect"].Value; }
            set { containedFields["Rect"].Value = value; }
        }

        public int SortOrder
        {
            get { return (int)containedFields["SortOrder"].Value; }
            set { containedFields["SortOrder"].Value = value; }
        }

        public float StartDistance
        {
            get { return (float)containedFields["StartDistance"].Value; }
            set { containedFields["StartDistance"].Value = value; }
        }

        public string StartModifier
        {
            get { return (string)containedFields["StartModifier"].Value; }
            set { containedFields["StartModifier"].Value = value; }
        }

        public float SquareFootage
        {
            get { return (float)containedFields["SquareFootage"].Value; }
            set { containedFields["SquareFootage"].Value = value; }
        }

        /// <summary>
        /// Like MaterialType, this entry is seeded with null, so reading it before a MemberType
        /// value is assigned throws NullReferenceException while unboxing.
        /// </summary>
        public Daldaren.Member.MemberType Type
        {
            get { return (Daldaren.Member.MemberType)containedFields["Type"].Value; }
            set { containedFields["Type"].Value = value; }
        }

        public float Thickness
        {
            get { return (float)containedFields["Thickness"].Value; }
            set { containedFields["Thickness"].Value = value; }
        }

        /// <summary>
        /// Need to use this property for the Enum's value, or else Crystal Report Runtime
        /// will store the first enums asked of getting the enum type's value.  Also, it stores the
        /// enum in it's localized form.  This is a bug in the Addin.  This only works with enums.
        /// </summary>
        public object TypeEnum
        {
            // Returns the stored object without a cast. The null default reads back as null, and
            // any boxed enum value passes through unchanged whatever its type.
            get { return containedFields["TypeEnum"].Value; }
            set { containedFields["TypeEnum"].Value = value; }
        }

        public string TypeName
        {
            get { return (string)containedFields["TypeName"].Value; }
            set { containedFields["TypeName"].Value = value; }
        }

        public float Width
        {
            get { return (float)containedFields["Width"].Value; }
            set { containedFields["Width"].Value = value; }
        }

        /// <summary>
        /// Seeded with 0f, which boxes the same float type as (float)0 in the other columns, so the
        /// float unboxing cast works before any value is set.
        /// </summary>
        public float CubicVolume
        {
            get { return (float)containedFields["CubicVolume"].Value; }
            set { containedFields["CubicVolume"].Value = value; }
        }

        public float NominalCubicVolume
        {
            get { return (float)containedFields["NominalCubicVolume"].Value; }
            set { containedFields["NominalCubicVolume"].Value = value; }
        }

        public string OriginalMaterialName
        {
            get { return (string)containedFields["OriginalMaterialName"].Value; }
            set { containedFields["OriginalMaterialName"].Value = value; }
        }

        #endregion

        #region constructors /////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Each default must already be a boxed value of the declared column type. For example,
        /// writing 0 instead of (float)0 would box an int, and the float getter would then throw
        /// InvalidCastException on a fresh row. The Add calls run in the order written, so that
        /// order is the order in which entries enter containedFields.
        /// </summary>
        public AreaMasterRow()
        {
            containedFields.Add("Area", new DataSetInternalField("Area", ReportStrings.ID.DocID_Reporting_Fields_Area, ReportStrings.ID.DocID_Reporting_Fields_Area_desc, typeof(float), (float)0));
            containedFields.Add("AreaOfFullMember", new DataSetInternalField("AreaOfFullMember", ReportStrings.ID.DocID_Reporting_Fields_AreaOfFullMember, ReportStrings.ID.DocID_Reporting_Fields_AreaOfFullMember_desc, typeof(float), (float)0));
            containedFields.Add("Full", new DataSetInternalField("Full", ReportStrings.ID.DocID_Reporting_Fields_Full, ReportStrings.ID.DocID_Reporting_Fields_Full_desc, typeof(bool), (bool)false));
            containedFields.Add("Height", new DataSetInternalField("Height", ReportStrings.ID.DocID_Reporting_Fields_Height, ReportStrings.ID.DocID_Reporting_Fields_Height_desc, typeof(float), (float)0));
            containedFields.Add("ID", new DataSetInternalField("ID", ReportStrings.ID.DocID_Reporting_Fields_ID, ReportStrings.ID.DocID_Reporting_Fields_ID_desc, typeof(Guid), Guid.Empty));
            containedFields.Add("Label", new DataSetInternalField("Label", ReportStrings.ID.DocID_Reporting_Fields_Label, ReportStrings.ID.DocID_Reporting_Fields_Label_desc, typeof(string), string.Empty));
            containedFields.Add("Layer", new DataSetInternalField("Layer", ReportStrings.ID.DocID_Reporting_Fields_Layer, ReportStrings.ID.DocID_Reporting_Fields_Layer_desc, typeof(int), (int)0));
            containedFields.Add("LevelID", new DataSetInternalField("LevelID", ReportStrings.ID.DocID_Reporting_Fields_LevelID, ReportStrings.ID.DocID_Reporting_Fields_LevelID_desc, typeof(Guid), Guid.Empty));
            containedFields.Add("MaterialID", new DataSetInternalField("MaterialID", ReportStrings.ID.DocID_Reporting_Fields_MaterialID, ReportStrings.ID.DocID_Reporting_Fields_MaterialID_desc, typeof(Guid), Guid.Empty));
            containedFields.Add("MaterialName", new DataSetInternalField("MaterialName", ReportStrings.ID.DocID_Reporting_Fields_MaterialName, ReportStrings.ID.DocID_Reporting_Fields_MaterialName_desc, typeof(string), string.Empty));
            // MaterialType is declared as an enum column but seeded with null, so it has no usable
            // value until the setter runs.
            containedFields.Add("MaterialType", new DataSetInternalField("MaterialType", ReportStrings.ID.DocID_Reporting_Fields_MaterialType, ReportStrings.ID.DocID_Reporting_Fields_MaterialType_desc, typeof(Daldaren.Materials.MaterialType), null));
            containedFields.Add("MemberIsVertical", new DataSetInternalField("MemberIsVertical", ReportStrings.ID.DocID_Reporting_Fields_MemberIsVertical, ReportStrings.ID.DocID_Reporting_Fields_MemberIsVertical_desc, typeof(bool), (bool)false));
            containedFields.Add("MFRefUnitID", new DataSetInternalField("MFRefUnitID", ReportStrings.ID.DocID_Reporting_Fields_MFRefUnitID, ReportStrings.ID.DocID_Reporting_Fields_MFRefUnitID_desc, typeof(Guid), Guid.Empty));
            containedFields.Add("NominalBoardFootage", new DataSetInternalField("NominalBoardFootage", ReportStrings.ID.DocID_Reporting_Fields_NominalBoardFootage, ReportStrings.ID.DocID_Reporting_Fields_NominalBoardFootage_desc, typeof(float), (float)0));
            containedFields.Add("NominalLinearFootage", new DataSetInternalField("NominalLinearFootage", ReportStrings.ID.DocID_Reporting_Fields_NominalLinearFootage, ReportStrings.ID.DocID_Reporting_Fields_NominalLinearFootage_desc, typeof(float), (float)0));
            containedFields.Add("OverlapDistance", new DataSetInternalField("OverlapDistance", ReportStrings.ID.DocID_Reporting_Fields_OverlapDistance, ReportStrings.ID.DocID_Reporting_Fields_OverlapDistance_desc, typeof(float), (float)0));
            containedFields.Add("OverlapString", new DataSetInternalField("OverlapString", ReportStrings.ID.DocID_Reporting_Fields_OverlapString, ReportStrings.ID.DocID_Reporting_Fields_OverlapString_desc, typeof(string), string.Empty));
            containedFields.Add("ParentID", new DataSetInternalField("ParentID", ReportStrings.ID.DocID_Reporting_Fields_ParentID, ReportStrings.ID.DocID_Reporting_Fields_ParentID_desc, typeof(Guid), Guid.Empty));
            containedFields.Add("PartCode", new DataSetInternalField("PartCode", ReportStrings.ID.DocID_Reporting_Fields_PartCode, ReportStrings.ID.DocID_Reporting_Fields_PartCode_desc, typeof(string), string.Empty));
            containedFields.Add("PriceEach", new DataSetInternalField("PriceEach", ReportStrings.ID.DocID_Reporting_Fields_PriceEach, ReportStrings.ID.DocID_Reporting_Fields_PriceEach_desc, typeof(float), (float)0));
            containedFields.Add("PricePerCostMethod", new DataSetInternalField("PricePerCostMethod", ReportStrings.ID.DocID_Reporting_Fields_PricePerCostMethod, ReportStrings.ID.DocID_Reporting_Fields_PricePerCostMethod_desc, typeof(float), (float)0));
            containedFields.Add("PricingMethod", new DataSetInternalField("PricingMethod", ReportStrings.ID.DocID_Reporting_Fields_PricingMethod, ReportStrings.ID.DocID_Reporting_Fields_PricingMethod_desc, typeof(string), string.Empty));
            // Rect.Empty is the seed value; code reading Rect should not expect a zero-width
            // rectangle from a fresh row.
            containedFields.Add("Rect", new DataSetInternalField("Rect", ReportStrings.ID.DocID_Reporting_Fields_Rect, ReportStrings.ID.DocID_Reporting_Fields_Rect_desc, typeof(Rect), Rect.Empty));
            containedFields.Add("SortOrder", new DataSetInternalField("SortOrder", ReportStrings.ID.DocID_Reporting_Fields_SortOrder, ReportStrings.ID.DocID_Reporting_Fields_SortOrder_desc, typeof(int), (int)0));
            containedFields.Add("StartDistance", new DataSetInternalField("StartDistance", ReportStrings.ID.DocID_Reporting_Fields_StartDistance, ReportStrings.ID.DocID_Reporting_Fields_StartDistance_desc, typeof(float), (float)0));
            containedFields.Add("StartModifier", new DataSetInternalField("StartModifier", ReportStrings.ID.DocID_Reporting_Fields_StartModifier, ReportStrings.ID.DocID_Reporting_Fields_StartModifier_desc, typeof(string), string.Empty));
            containedFields.Add("SquareFootage", new DataSetInternalField("SquareFootage", ReportStrings.ID.DocID_Reporting_Fields_SquareFootage, ReportStrings.ID.DocID_Reporting_Fields_SquareFootage_desc, typeof(float), (float)0));
            // Type is seeded with null in the same way as MaterialType.
            containedFields.Add("Type", new DataSetInternalField("Type", ReportStrings.ID.DocID_Reporting_Fields_Type, ReportStrings.ID.DocID_Reporting_Fields_Type_desc, typeof(Daldaren.Member.MemberType), null));
            containedFields.Add("Thickness", new DataSetInternalField("Thickness", ReportStrings.ID.DocID_Reporting_Fields_Thickness, ReportStrings.ID.DocID_Reporting_Fields_Thickness_desc, typeof(float), (float)0));
            // TypeEnum is declared as typeof(object) with a null default, matching its untyped
            // property, so any value can be stored in it.
            containedFields.Add("TypeEnum", new DataSetInternalField("TypeEnum", ReportStrings.ID.DocID_Reporting_Fields_TypeEnum, ReportStrings.ID.DocID_Reporting_Fields_TypeEnum_desc, typeof(object), null));
            containedFields.Add("TypeName", new DataSetInternalField("TypeName", ReportStrings.ID.DocID_Reporting_Fields_TypeName, ReportStrings.ID.DocID_Reporting_Fields_TypeName_desc, typeof(string), string.Empty));
            containedFields.Add("Width", new DataSetInternalField("Width", ReportStrings.ID.DocID_Reporting_Fields_Width, ReportStrings.ID.DocID_Reporting_Fields_Width_desc, typeof(float), (float)0));
            containedFields.Add("CubicVolume", new DataSetInternalField("CubicVolume", ReportStrings.ID.DocID_Reporting_Fields_CubicVolume, ReportStrings.ID.DocID_Reporting_Fields_CubicVolume, typeof(float), 0f));
            containedFields.Add("NominalCubicVolume", new DataSetInternalField("NominalCubicVolume", ReportStrings.ID.DocID_Reporting_Fields_NominalCubicVolume, ReportStrings.ID.DocID_Reporting_Fields_NominalCubicVolume, typeof(float), 0f));
            containedFields.Add("OriginalMaterialName", new DataSetInternalField("OriginalMaterialName", ReportStrings.ID.DocID_Report_G2_Fields_OriginalMaterialName_long, ReportStrings.ID.DocID_Report_G2_Fields_OriginalMaterialName, typeof(string), string.Empty));


        }

        /// <summary>
        /// Calls this() first so that every entry exists before the setters write into it. Columns
        /// are copied one at a time. Numbers, Guids, enums and Rect are value types, so the copy
        /// holds its own values, and strings are immutable. TypeEnum's object reference is shared.
        /// A null rowToCopy throws NullReferenceException on the first read. A column added to the
        /// parameterless constructor but not here keeps its default in the copy.
        /// </summary>
        public AreaMasterRow(AreaMasterRow rowToCopy) : this()
        {
            this.Area = rowToCopy.Area;
            this.AreaOfFullMember = rowToCopy.AreaOfFullMember;
            this.Full = rowToCopy.Full;
            this.Height = rowToCopy.Height;
            this.ID = rowToCopy.ID;
            this.Label = rowToCopy.Label;
            this.Layer = rowToCopy.Layer;
            this.LevelID = rowToCopy.LevelID;
            this.MaterialID = rowToCopy.MaterialID;
            this.MaterialName = rowToCopy.MaterialName;
            // This read, and the reads of Type below, throw if the source row never had those enum
            // columns assigned, because their seeded value is null.
            this.MaterialType = rowToCopy.MaterialType;
            this.MemberIsVertical = rowToCopy.MemberIsVertical;
            this.MFRefUnitID = rowToCopy.MFRefUnitID;
            this.NominalBoardFootage = rowToCopy.NominalBoardFootage;
            this.NominalLinearFootage = rowToCopy.NominalLinearFootage;
            this.OverlapDistance = rowToCopy.OverlapDistance;
            this.OverlapString = rowToCopy.OverlapString;
            this.ParentID = rowToCopy.ParentID;
            this.PartCode = rowToCopy.PartCode;
            this.PriceEach = rowToCopy.PriceEach;
            this.PricePerCostMethod = rowToCopy.PricePerCostMethod;
            this.PricingMethod = rowToCopy.PricingMethod;
            // The source's Rect is unboxed into a copy and boxed again, so later changes to one
            // row's Rect do not affect the other.
            this.Rect = rowToCopy.Rect;
            this.SortOrder = rowToCopy.SortOrder;
            this.StartDistance = rowToCopy.StartDistance;
            this.StartModifier = rowToCopy.StartModifier;
            this.SquareFootage = rowToCopy.SquareFootage;
            this.Type = rowToCopy.Type;
            this.Thickness = rowToCopy.Thickness;
            // TypeEnum is copied as an untyped reference with no cast, so a null source value
            // copies as null without error.
            this.TypeEnum = rowToCopy.TypeEnum;
            this.TypeName = rowToCopy.TypeName;
            this.Width = rowToCopy.Width;
            // The volume and original-name columns are copied last, matching the order in which
            // the constructor registers them.
            this.CubicVolume = rowToCopy.CubicVolume;
            this.NominalCubicVolume = rowToCopy.NominalCubicVolume;
            this.OriginalMaterialName = rowToCopy.OriginalMaterialName;
        }
        #endregion
    }

}
