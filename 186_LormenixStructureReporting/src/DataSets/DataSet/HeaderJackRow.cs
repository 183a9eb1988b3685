/*
 * Defines one row of the HeaderJack report data set as a fixed set of named, typed fields kept in
 * the inherited containedFields collection. The parameterless constructor registers all 21 fields,
 * each with its key, two ReportStrings IDs, a declared type and a starting value. Every property
 * then reads or writes the Value of the entry whose key matches its own name. The copy constructor
 * builds a fresh row through that constructor and copies each property across, so a copy gets its
 * own field entries instead of sharing the source's.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// Nothing is held in fields of this class itself, so the key string a property uses must match
    /// the key added in the constructor exactly, or its lookup finds no entry.
    /// </summary>
    public class HeaderJackRow : BaseReportingRow
    {
        #region Row Properties

        /// <summary>
        /// Every property below follows this pattern: the getter casts Value straight to the
        /// property's type, so the entry must hold that type, and on an untouched row a string
        /// property reads as an empty string rather than null.
        /// </summary>
        public string JobName
        {
            get { return (string)containedFields["JobName"].Value; }
            set { containedFields["JobName"].Value = value; }
        }

        public string LevelName
        {
            get { return (string)containedFields["LevelName"].Value; }
            set { containedFields["LevelName"].Value = value; }
        }

        public string MFBaseUnit
        {
            get { return (string)containedFields["MFBaseUnit"].Value; }
            set { containedFields["MFBaseUnit"].Value = value; }
        }

        public string MFRefUnit
        {
            get { return (string)containedFields["MFRefUnit"].Value; }
            set { containedFields["MFRefUnit"].Value = value; }
        }

        public string PartTypeName
        {
            get { return (string)containedFields["PartTypeName"].Value; }
            set { containedFields["PartTypeName"].Value = value; }
        }

        /// <summary>
        /// The integer fields MbrQty, AssemblyGroup, AssemblyQty and PartTypeID start at -1, so an
        /// unassigned count reads -1, not 0; the direct cast expects an int to have been stored.
        /// </summary>
        public int MbrQty
        {
            get { return (int)containedFields["MbrQty"].Value; }
            set { containedFields["MbrQty"].Value = value; }
        }

        /// <summary>
        /// The float fields start at 0.0f rather than -1, so a length of zero looks the same as one
        /// that was never assigned.
        /// </summary>
        public float PartActualLength
        {
            get { return (float)containedFields["PartActualLength"].Value; }
            set { containedFields["PartActualLength"].Value = value; }
        }

        public string PartMaterial
        {
            get { return (string)containedFields["PartMaterial"].Value; }
            set { containedFields["PartMaterial"].Value = value; }
        }

        public int AssemblyGroup
        {
            get { return (int)containedFields["AssemblyGroup"].Value; }
            set { containedFields["AssemblyGroup"].Value = value; }
        }

        public int AssemblyQty
        {
            get { return (int)containedFields["AssemblyQty"].Value; }
            set { containedFields["AssemblyQty"].Value = value; }
        }

        public string Style
        {
            get { return (string)containedFields["Style"].Value; }
            set { containedFields["Style"].Value = value; }
        }

        public string Label
        {
            get { return (string)containedFields["Label"].Value; }
            set { containedFields["Label"].Value = value; }
        }

        public int PartTypeID
        {
            get { return (int)containedFields["PartTypeID"].Value; }
            set { containedFields["PartTypeID"].Value = value; }
        }

        public string ComponentID
        {
            get { return (string)containedFields["ComponentID"].Value; }
            set { containedFields["ComponentID"].Value = value; }
        }

        public string OpeningID
        {
            get { return (string)containedFields["OpeningID"].Value; }
            set { containedFields["OpeningID"].Value = value; }
        }

        public string BundleName
        {
            get { return (string)containedFields["BundleName"].Value; }
            set { containedFields["BundleName"].Value = value; }
        }

        public string PartTypeDisplayName
        {
            get { return (string)containedFields["PartTypeDisplayName"].Value; }
            set { containedFields["PartTypeDisplayName"].Value = value; }
        }

        public string BundleUniqueID
        {
            get { return (string)containedFields["BundleUniqueID"].Value; }
            set { containedFields["BundleUniqueID"].Value = value; }
        }

        /// <summary>
        /// Stored independently of PartActualLength; nothing in this row derives one from the
        /// other.
        /// </summary>
        public float HeaderTotalLength
        {
            get { return (float)containedFields["HeaderTotalLength"].Value; }
            set { containedFields["HeaderTotalLength"].Value = value; }
        }

        public float HeaderTotalWidth
        {
            get { return (float)containedFields["HeaderTotalWidth"].Value; }
            set { containedFields["HeaderTotalWidth"].Value = value; }
        }

        public string HeaderID
        {
            get { return (string)containedFields["HeaderID"].Value; }
            set { containedFields["HeaderID"].Value = value; }
        }
        #endregion



        /// <summary>
        /// Creates the entries that every property depends on, so no property can be read or
        /// written until this body has run. Each Add passes the key, two ReportStrings IDs, the
        /// value type and the starting value: empty string for text, -1 for ints, 0.0f for floats.
        /// </summary>
        public HeaderJackRow() : base()
        {
            containedFields.Add("JobName", new DataSetInternalField("JobName", ReportStrings.ID.FLD_HEADER_JACK_JOB_NAME, ReportStrings.ID.FLDD_HEADER_JACK_JOB_NAME, typeof(string), string.Empty));
            containedFields.Add("LevelName", new DataSetInternalField("LevelName", ReportStrings.ID.FLD_HEADER_JACK_LEVEL_NAME, ReportStrings.ID.FLDD_HEADER_JACK_LEVEL_NAME, typeof(string), string.Empty));
            containedFields.Add("MFBaseUnit", new DataSetInternalField("MFBaseUnit", ReportStrings.ID.FLD_HEADER_JACK_MF_BASE_UNIT, ReportStrings.ID.FLDD_HEADER_JACK_MF_BASE_UNIT, typeof(string), string.Empty));
            containedFields.Add("MFRefUnit", new DataSetInternalField("MFRefUnit", ReportStrings.ID.FLD_HEADER_JACK_MF_REF_UNIT, ReportStrings.ID.FLDD_HEADER_JACK_MF_REF_UNIT, typeof(string), string.Empty));
            containedFields.Add("PartTypeName", new DataSetInternalField("PartTypeName", ReportStrings.ID.FLD_HEADER_JACK_PART_TYPE_NAME, ReportStrings.ID.FLDD_HEADER_JACK_PART_TYPE_NAME, typeof(string), string.Empty));
            // The default is an int literal, matching typeof(int), so the MbrQty getter's int cast
            // succeeds on a row that was never assigned.
            containedFields.Add("MbrQty", new DataSetInternalField("MbrQty", ReportStrings.ID.FLD_HEADER_JACK_MBR_QTY, ReportStrings.ID.FLDD_HEADER_JACK_MBR_QTY, typeof(int), -1));
            // The f suffix makes the default a float rather than a double, matching typeof(float)
            // and the PartActualLength getter's float cast.
            containedFields.Add("PartActualLength", new DataSetInternalField("PartActualLength", ReportStrings.ID.FLD_HEADER_JACK_PART_ACTUAL_LENGTH, ReportStrings.ID.FLDD_HEADER_JACK_PART_ACTUAL_LENGTH, typeof(float), 0.0f));
            containedFields.Add("PartMaterial", new DataSetInternalField("PartMaterial", ReportStrings.ID.FLD_HEADER_JACK_PART_MATERIAL, ReportStrings.ID.FLDD_HEADER_JACK_PART_MATERIAL, typeof(string), string.Empty));
            containedFields.Add("AssemblyGroup", new DataSetInternalField("AssemblyGroup", ReportStrings.ID.FLD_HEADER_JACK_ASSEMBLY_GROUP, ReportStrings.ID.FLDD_HEADER_JACK_ASSEMBLY_GROUP, typeof(int), -1));
            containedFields.Add("AssemblyQty", new DataSetInternalField("AssemblyQty", ReportStrings.ID.FLD_HEADER_JACK_ASSEMBLY_QTY, ReportStrings.ID.FLDD_HEADER_JACK_ASSEMBLY_QTY, typeof(int), -1));
            containedFields.Add("Style", new DataSetInternalField("Style", ReportStrings.ID.FLD_HEADER_JACK_STYLE, ReportStrings.ID.FLDD_HEADER_JACK_STYLE, typeof(string), string.Empty));
            containedFields.Add("Label", new DataSetInternalField("Label", ReportStrings.ID.FLD_HEADER_JACK_LABEL, ReportStrings.ID.FLDD_HEADER_JACK_LABEL, typeof(string), string.Empty));
            containedFields.Add("PartTypeID", new DataSetInternalField("PartTypeID", ReportStrings.ID.FLD_HEADER_JACK_PART_TYPE_ID, ReportStrings.ID.FLDD_HEADER_JACK_PART_TYPE_ID, typeof(int), -1));
            containedFields.Add("ComponentID", new DataSetInternalField("ComponentID", ReportStrings.ID.FLD_HEADER_JACK_COMPONENT_ID, ReportStrings.ID.FLDD_HEADER_JACK_COMPONENT_ID, typeof(string), string.Empty));
            containedFields.Add("OpeningID", new DataSetInternalField("OpeningID", ReportStrings.ID.FLD_HEADER_JACK_OPENING_ID, ReportStrings.ID.FLDD_HEADER_JACK_OPENING_ID, typeof(string), string.Empty));
            containedFields.Add("BundleName", new DataSetInternalField("BundleName", ReportStrings.ID.FLD_HEADER_JACK_BUNDLE_NAME, ReportStrings.ID.FLDD_HEADER_JACK_BUNDLE_NAME, typeof(string), string.Empty));
            containedFields.Add("PartTypeDisplayName", new DataSetInternalField("PartTypeDisplayName", ReportStrings.ID.FLD_HEADER_JACK_PART_TYPE_DISPLAY_NAME, ReportStrings.ID.FLDD_HEADER_JACK_PART_TYPE_DISPLAY_NAME, typeof(string), string.Empty));
            containedFields.Add("BundleUniqueID", new DataSetInternalField("BundleUniqueID", ReportStrings.ID.FLD_HEADER_JACK_BUNDLE_UNIQUE_ID, ReportStrings.ID.FLDD_HEADER_JACK_BUNDLE_UNIQUE_ID, typeof(string), string.Empty));
            containedFields.Add("HeaderTotalLength", new DataSetInternalField("HeaderTotalLength", ReportStrings.ID.FLD_HEADER_JACK_HEADER_TOTAL_LENGTH, ReportStrings.ID.FLDD_HEADER_JACK_HEADER_TOTAL_LENGTH, typeof(float), 0.0f));
            containedFields.Add("HeaderTotalWidth", new DataSetInternalField("HeaderTotalWidth", ReportStrings.ID.FLD_HEADER_JACK_HEADER_TOTAL_WIDTH, ReportStrings.ID.FLDD_HEADER_JACK_HEADER_TOTAL_WIDTH, typeof(float), 0.0f));
            containedFields.Add("HeaderID", new DataSetInternalField("HeaderID", ReportStrings.ID.FLD_HEADER_JACK_HEADER_ID, ReportStrings.ID.FLDD_HEADER_JACK_HEADER_ID, typeof(string), string.Empty));
        }

        /// <summary>
        /// Chains to this() first so all 21 entries exist before the setters below write to them; a
        /// null rowToCopy fails on the first property read. For example, a source with MbrQty 4 and
        /// HeaderID "H1" yields a copy with the same values, and setting the copy's MbrQty to 5
        /// afterwards leaves the source at 4, because the copy has its own entries.
        /// </summary>
        public HeaderJackRow(HeaderJackRow rowToCopy) : this()
        {
            this.JobName = rowToCopy.JobName;
            this.LevelName = rowToCopy.LevelName;
            this.MFBaseUnit = rowToCopy.MFBaseUnit;
            this.MFRefUnit = rowToCopy.MFRefUnit;
            this.PartTypeName = rowToCopy.PartTypeName;
            this.MbrQty = rowToCopy.MbrQty;
            this.PartActualLength = rowToCopy.PartActualLength;
            this.PartMaterial = rowToCopy.PartMaterial;
            this.AssemblyGroup = rowToCopy.AssemblyGroup;
            this.AssemblyQty = rowToCopy.AssemblyQty;
            this.Style = rowToCopy.Style;
            this.Label = rowToCopy.Label;
            this.PartTypeID = rowToCopy.PartTypeID;
            this.ComponentID = rowToCopy.ComponentID;
            this.OpeningID = rowToCopy.OpeningID;
            this.BundleName = rowToCopy.BundleName;
            this.PartTypeDisplayName = rowToCopy.PartTypeDisplayName;
            this.BundleUniqueID = rowToCopy.BundleUniqueID;
            this.HeaderTotalLength = rowToCopy.HeaderTotalLength;
            this.HeaderTotalWidth = rowToCopy.HeaderTotalWidth;
            this.HeaderID = rowToCopy.HeaderID;
        }
    }
}
