/*
 * Defines one report row for a stacked item, keeping each of its values as a named entry in the
 * containedFields collection inherited from BaseReportingRow rather than in ordinary backing
 * fields. The parameterless constructor registers every field with its name, the ReportStrings IDs
 * for its key and description, its value type and a default. Each typed property then reads or
 * writes the Value of the entry with the same name. The copy constructor depends on that
 * registration having run first, and then copies the values one property at a time.
 */
using System;
using LormeNix.Structure.Reporting.OfsDataProvider;
using ReportStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// Each property name, the string key used in its accessors, and the key passed to
    /// containedFields.Add in the constructor must match exactly; renaming one of them without the
    /// others leaves the property pointing at an entry that was never registered.
    /// </summary>
    public class StackedItemMasterRow : BaseReportingRow
    {
        #region Properties

        public float BoardFootage
        {
            // The getter unboxes Value with a cast to float, so it works only while the stored
            // object really is a float; a boxed double or int in this entry would make the cast
            // throw InvalidCastException rather than convert.
            get { return (float)containedFields["BoardFootage"].Value; }
            // Writing through the typed setter always stores a boxed float, which keeps the
            // getter's cast valid; code that sets Value on the field directly has to keep the same
            // type.
            set { containedFields["BoardFootage"].Value = value; }
        }

        public float BoardFootageActualLength
        {
            get { return (float)containedFields["BoardFootageActualLength"].Value; }
            set { containedFields["BoardFootageActualLength"].Value = value; }
        }

        public Guid BundleID
        {
            get { return (Guid)containedFields["BundleID"].Value; }
            set { containedFields["BundleID"].Value = value; }
        }

        public int Column
        {
            get { return (int)containedFields["Column"].Value; }
            set { containedFields["Column"].Value = value; }
        }

        public float EmptyRowThickness
        {
            get { return (float)containedFields["EmptyRowThickness"].Value; }
            set { containedFields["EmptyRowThickness"].Value = value; }
        }

        public string GapType
        {
            // GapType and ItemName start as string.Empty rather than null, so a fresh row returns
            // an empty string here; a null assigned later is stored as is, and the cast to string
            // then returns null.
            get { return (string)containedFields["GapType"].Value; }
            set { containedFields["GapType"].Value = value; }
        }

        public float Height
        {
            get { return (float)containedFields["Height"].Value; }
            set { containedFields["Height"].Value = value; }
        }

        public Guid ID
        {
            get { return (Guid)containedFields["ID"].Value; }
            set { containedFields["ID"].Value = value; }
        }

        public bool IsEmptyRow
        {
            get { return (bool)containedFields["IsEmptyRow"].Value; }
            set { containedFields["IsEmptyRow"].Value = value; }
        }

        public string ItemName
        {
            get { return (string)containedFields["ItemName"].Value; }
            set { containedFields["ItemName"].Value = value; }
        }

        public float Length
        {
            get { return (float)containedFields["Length"].Value; }
            set { containedFields["Length"].Value = value; }
        }

        public Guid ModelID
        {
            get { return (Guid)containedFields["ModelID"].Value; }
            set { containedFields["ModelID"].Value = value; }
        }

        public float Offset
        {
            get { return (float)containedFields["Offset"].Value; }
            set { containedFields["Offset"].Value = value; }
        }

        public int RowInBundle
        {
            get { return (int)containedFields["RowInBundle"].Value; }
            set { containedFields["RowInBundle"].Value = value; }
        }

        public float Thickness
        {
            get { return (float)containedFields["Thickness"].Value; }
            set { containedFields["Thickness"].Value = value; }
        }

        public float Weight
        {
            get { return (float)containedFields["Weight"].Value; }
            set { containedFields["Weight"].Value = value; }
        }

        #endregion

        #region Contruction

        /// <summary>
        /// This must run before any property is read or written, because each accessor looks its
        /// entry up by name and these Add calls are what create the entries.
        /// </summary>
        public StackedItemMasterRow()
            : base()
        {
            // Each default is a literal of exactly the declared type, such as 0.0f for float and 0
            // for int, so the boxed object matches the getter's cast; writing 0 instead of 0.0f
            // for a float field would box an int and make that getter throw.
            containedFields.Add("BoardFootage", new DataSetInternalField("BoardFootage", ReportStrings.ID.Metric_Stacked_Item_BF_key, ReportStrings.ID.Metric_Stacked_Item_BF_description, typeof(float), 0.0f));
            containedFields.Add("BoardFootageActualLength", new DataSetInternalField("BoardFootageActualLength", ReportStrings.ID.Metric_Stacked_Item_BFAL_key, ReportStrings.ID.Metric_Stacked_Item_BFAL_description, typeof(float), 0.0f));
            containedFields.Add("BundleID", new DataSetInternalField("BundleID", ReportStrings.ID.Property_Stacked_Item_Bundle_ID_key, ReportStrings.ID.Property_Stacked_Item_Bundle_ID_description, typeof(Guid), Guid.Empty));
            containedFields.Add("Column", new DataSetInternalField("Column", ReportStrings.ID.Property_Stacked_Item_Column_key, ReportStrings.ID.Property_Stacked_Item_Column_description, typeof(int), 0));
            containedFields.Add("EmptyRowThickness", new DataSetInternalField("EmptyRowThickness", ReportStrings.ID.Property_Stacked_Item_Empty_thickness_key, ReportStrings.ID.Property_Stacked_Item_Empty_thickness_description, typeof(float), 0.0f));
            containedFields.Add("GapType", new DataSetInternalField("GapType", ReportStrings.ID.Property_Stacked_Item_Gap_type_key, ReportStrings.ID.Property_Stacked_Item_Gap_type_description, typeof(string), string.Empty));
            containedFields.Add("Height", new DataSetInternalField("Height", ReportStrings.ID.Property_Stacked_Item_Height_key, ReportStrings.ID.Property_Stacked_Item_Height_description, typeof(float), 0.0f));
            containedFields.Add("ID", new DataSetInternalField("ID", ReportStrings.ID.Metric_Stacked_Item_Unique_ID_key, ReportStrings.ID.Metric_Stacked_Item_Unique_ID_description, typeof(Guid), Guid.Empty));
            containedFields.Add("IsEmptyRow", new DataSetInternalField("IsEmptyRow", ReportStrings.ID.Property_Stacked_Item_Is_empty_row_key, ReportStrings.ID.Property_Stacked_Item_Is_empty_row_description, typeof(bool), false));
            containedFields.Add("ItemName", new DataSetInternalField("ItemName", ReportStrings.ID.Property_Stacked_Item_Item_name_key, ReportStrings.ID.Property_Stacked_Item_Item_name_description, typeof(string), string.Empty));
            containedFields.Add("Length", new DataSetInternalField("Length", ReportStrings.ID.Property_Stacked_Item_Length_key, ReportStrings.ID.Property_Stacked_Item_Length_description, typeof(float), 0.0f));
            containedFields.Add("ModelID", new DataSetInternalField("ModelID", ReportStrings.ID.Property_Stacked_Item_Model_ID_key, ReportStrings.ID.Property_Stacked_Item_Model_ID_description, typeof(Guid), Guid.Empty));
            containedFields.Add("Offset", new DataSetInternalField("Offset", ReportStrings.ID.Property_Stacked_Item_Offset_key, ReportStrings.ID.Property_Stacked_Item_Offset_description, typeof(float), 0.0f));
            containedFields.Add("RowInBundle", new DataSetInternalField("RowInBundle", ReportStrings.ID.Property_Stacked_Item_Row_in_bundle_key, ReportStrings.ID.Property_Stacked_Item_Row_in_bundle_description, typeof(int), 0));
            containedFields.Add("Thickness", new DataSetInternalField("Thickness", ReportStrings.ID.Property_Stacked_Item_Thickness_key, ReportStrings.ID.Property_Stacked_Item_Thickness_description, typeof(float), 0.0f));
            containedFields.Add("Weight", new DataSetInternalField("Weight", ReportStrings.ID.Property_Stacked_Item_Weight_key, ReportStrings.ID.Property_Stacked_Item_Weight_description, typeof(float), 0.0f));
        }

        /// <summary>
        /// Builds a separate row with the same values: this() first registers all sixteen fields
        /// with their defaults, and then each setter below overwrites one of them.
        /// </summary>
        public StackedItemMasterRow(StackedItemMasterRow rowToCopy)
            : this()
        {
            // A null rowToCopy fails with NullReferenceException on this first read. Every copied
            // value is a float, int, bool or Guid, which copy by value, or a string, which is
            // immutable, so the copy holds no mutable object shared with the source.
            BoardFootage = rowToCopy.BoardFootage;
            BoardFootageActualLength = rowToCopy.BoardFootageActualLength;
            BundleID = rowToCopy.BundleID;
            Column = rowToCopy.Column;
            EmptyRowThickness = rowToCopy.EmptyRowThickness;
            GapType = rowToCopy.GapType;
            Height = rowToCopy.Height;
            ID = rowToCopy.ID;
            IsEmptyRow = rowToCopy.IsEmptyRow;
            ItemName = rowToCopy.ItemName;
            Length = rowToCopy.Length;
            ModelID = rowToCopy.ModelID;
            Offset = rowToCopy.Offset;
            RowInBundle = rowToCopy.RowInBundle;
            Thickness = rowToCopy.Thickness;
            // A field that is registered in the constructor but left out of this list keeps its
            // default in every copy without raising any error.
            Weight = rowToCopy.Weight;
        }

        #endregion
    }
}
