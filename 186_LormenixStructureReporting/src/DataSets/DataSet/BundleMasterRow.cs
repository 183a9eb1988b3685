/*
 * Defines one report row for the BundleMaster data set. Its values live in the inherited
 * containedFields collection, keyed by field name, rather than in C# fields. The default
 * constructor registers every field with its key, its localized display-name and description
 * string IDs, its type and its default value. Each typed property reads or writes the matching
 * entry and casts the value on read. The copy constructor builds a fresh row through the default
 * constructor and then copies each value through the properties. BundleMasterTable uses both
 * constructors to create empty rows and appended copies.
 */
using System;

using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// Each property's key string must match the key registered in the constructor exactly. A
    /// misspelling in either place is not caught at compile time and only shows up at run time,
    /// when that property is used.
    /// </summary>
    public class BundleMasterRow : BaseReportingRow
    {
        /// <summary>
        /// The getter unboxes the stored object with a cast to float, so the value under this key
        /// must be a boxed float. The constructor's 0.0f default meets this; a default of 0 would
        /// box an int and make the first read throw InvalidCastException.
        /// </summary>
        public float BoardFootage
        {
            set { containedFields["BoardFootage"].Value = value; }
            get { return (float)containedFields["BoardFootage"].Value; }
        }
        public float BoardFootageActualLength
        {
            set { containedFields["BoardFootageActualLength"].Value = value; }
            get { return (float)containedFields["BoardFootageActualLength"].Value; }
        }
        public float BoardFootageSheathing
        {
            set { containedFields["BoardFootageSheathing"].Value = value; }
            get { return (float)containedFields["BoardFootageSheathing"].Value; }
        }
        public float Depth
        {
            set { containedFields["Depth"].Value = value; }
            get { return (float)containedFields["Depth"].Value; }
        }
        /// <summary>
        /// The string getters cast with (string), which passes null through. A null set here
        /// therefore reads back as null, not as the string.Empty default.
        /// </summary>
        public string DriverInstructions
        {
            set { containedFields["DriverInstructions"].Value = value; }
            get { return (string)containedFields["DriverInstructions"].Value; }
        }
        public float Height
        {
            set { containedFields["Height"].Value = value; }
            get { return (float)containedFields["Height"].Value; }
        }
        /// <summary>
        /// ID, LevelID, MFRefUnitID and ParentID hold Guids that start as Guid.Empty. A row reports
        /// that value for any of them that was never set.
        /// </summary>
        public Guid ID
        {
            set { containedFields["ID"].Value = value; }
            get { return (Guid)containedFields["ID"].Value; }
        }
        /// <summary>
        /// ImageData is the only property returned without a cast, so it accepts any object. Until
        /// it is set, it holds the string.Empty default registered in the constructor, not null.
        /// </summary>
        public Object ImageData
        {
            set { containedFields["ImageData"].Value = value; }
            get { return containedFields["ImageData"].Value; }
        }
        public Guid LevelID
        {
            set { containedFields["LevelID"].Value = value; }
            get { return (Guid)containedFields["LevelID"].Value; }
        }
        public Guid MFRefUnitID
        {
            set { containedFields["MFRefUnitID"].Value = value; }
            get { return (Guid)containedFields["MFRefUnitID"].Value; }
        }
        public string Name
        {
            set { containedFields["Name"].Value = value; }
            get { return (string)containedFields["Name"].Value; }
        }
        /// <summary>
        /// PanelCount is registered as Int32 with the int literal 0 as its default. That matches
        /// the (int) unboxing cast in the getter.
        /// </summary>
        public int PanelCount
        {
            set { containedFields["PanelCount"].Value = value; }
            get { return (int)containedFields["PanelCount"].Value; }
        }
        public Guid ParentID
        {
            set { containedFields["ParentID"].Value = value; }
            get { return (Guid)containedFields["ParentID"].Value; }
        }
        public float TotalWallLength
        {
            set { containedFields["TotalWallLength"].Value = value; }
            get { return (float)containedFields["TotalWallLength"].Value; }
        }
        public float Weight
        {
            set { containedFields["Weight"].Value = value; }
            get { return (float)containedFields["Weight"].Value; }
        }
        public float Width
        {
            set { containedFields["Width"].Value = value; }
            get { return (float)containedFields["Width"].Value; }
        }


        /// <summary>
        /// Adds the sixteen field entries the properties depend on. No property works on a row
        /// until these entries exist, which is why the copy constructor chains here first.
        /// </summary>
        public BundleMasterRow()
        {
            // Each entry takes the key (repeated as the field's own name), the string IDs for the
            // column's display name and description, the column type and the initial value.
            containedFields.Add("BoardFootage", new DataSetInternalField("BoardFootage",
                    ReportStrings.ID.IDS_BOARDFOOTAGE_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_BOARDFOOTAGE_COLUMN_DESCRIPTION, typeof(float), 0.0f));
            containedFields.Add("BoardFootageActualLength", new DataSetInternalField("BoardFootageActualLength",
                    ReportStrings.ID.IDS_BOARDFOOTAGEACTUALLENGTH_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_BOARDFOOTAGEACTUALLENGTH_COLUMN_DESCRIPTION, typeof(float), 0.0f));
            containedFields.Add("BoardFootageSheathing", new DataSetInternalField("BoardFootageSheathing",
                    ReportStrings.ID.IDS_BOARDFOOTAGESHEATHING_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_BOARDFOOTAGESHEATHING_COLUMN_DESCRIPTION, typeof(float), 0.0f));
            containedFields.Add("Depth", new DataSetInternalField("Depth",
                    ReportStrings.ID.IDS_DEPTH_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_DEPTH_COLUMN_DESCRIPTION, typeof(float), 0.0f));
            containedFields.Add("DriverInstructions", new DataSetInternalField("DriverInstructions",
                    ReportStrings.ID.IDS_DRIVERINSTRUCTIONS_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_DRIVERINSTRUCTIONS_COLUMN_DESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("Height", new DataSetInternalField("Height",
                    ReportStrings.ID.IDS_HEIGHT_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_HEIGHT_COLUMN_DESCRIPTION, typeof(float), 0.0f));
            containedFields.Add("ID", new DataSetInternalField("ID",
                    ReportStrings.ID.IDS_ID_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_ID_COLUMN_DESCRIPTION, typeof(Guid), Guid.Empty));
            // The column type is Object but the initial value is string.Empty. A consumer reading
            // the column metadata sees Object, while an untouched row holds an empty string.
            containedFields.Add("ImageData", new DataSetInternalField("ImageData",
                    ReportStrings.ID.IDS_IMAGEDATA_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_IMAGEDATA_COLUMN_DESCRIPTION, typeof(Object), string.Empty));
            containedFields.Add("LevelID", new DataSetInternalField("LevelID",
                    ReportStrings.ID.IDS_LEVELID_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_LEVELID_COLUMN_DESCRIPTION, typeof(Guid), Guid.Empty));
            containedFields.Add("MFRefUnitID", new DataSetInternalField("MFRefUnitID",
                    ReportStrings.ID.IDS_MFREFUNITID_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_MFREFUNITID_COLUMN_DESCRIPTION, typeof(Guid), Guid.Empty));
            containedFields.Add("Name", new DataSetInternalField("Name",
                    ReportStrings.ID.IDS_NAME_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_NAME_COLUMN_DESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("PanelCount", new DataSetInternalField("PanelCount",
                    ReportStrings.ID.IDS_PANELCOUNT_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_PANELCOUNT_COLUMN_DESCRIPTION, typeof(Int32), 0));
            containedFields.Add("ParentID", new DataSetInternalField("ParentID",
                    ReportStrings.ID.IDS_PARENTID_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_PARENTID_COLUMN_DESCRIPTION, typeof(Guid), Guid.Empty));
            containedFields.Add("TotalWallLength", new DataSetInternalField("TotalWallLength",
                    ReportStrings.ID.IDS_TOTALWALLLENGTH_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_TOTALWALLLENGTH_COLUMN_DESCRIPTION, typeof(float), 0.0f));
            containedFields.Add("Weight", new DataSetInternalField("Weight",
                    ReportStrings.ID.IDS_WEIGHT_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_WEIGHT_COLUMN_DESCRIPTION, typeof(float), 0.0f));
            containedFields.Add("Width", new DataSetInternalField("Width",
                    ReportStrings.ID.IDS_WIDTH_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_WIDTH_COLUMN_DESCRIPTION, typeof(float), 0.0f));

        }
        /// <summary>
        /// Runs the default constructor to create this instance's own field entries, then assigns
        /// each value from rowToCopy through the typed properties. A null rowToCopy throws
        /// NullReferenceException on the first read. A field added to the default constructor also
        /// needs a line here, or the copy keeps its default value.
        /// </summary>
        public BundleMasterRow(BundleMasterRow rowToCopy)
            : this()
        {
            // The getters run on rowToCopy at this point, so a source value stored with the wrong
            // boxed type makes the copy fail partway through.
            BoardFootage = rowToCopy.BoardFootage;
            BoardFootageActualLength = rowToCopy.BoardFootageActualLength;
            BoardFootageSheathing = rowToCopy.BoardFootageSheathing;
            Depth = rowToCopy.Depth;
            DriverInstructions = rowToCopy.DriverInstructions;
            Height = rowToCopy.Height;
            ID = rowToCopy.ID;
            ImageData = rowToCopy.ImageData;
            LevelID = rowToCopy.LevelID;
            MFRefUnitID = rowToCopy.MFRefUnitID;
            Name = rowToCopy.Name;
            PanelCount = rowToCopy.PanelCount;
            ParentID = rowToCopy.ParentID;
            TotalWallLength = rowToCopy.TotalWallLength;
            Weight = rowToCopy.Weight;
            Width = rowToCopy.Width;

        }
    }
}
