/*
 * Describes the columns of the component master report data set. GetDataSetItems returns
 * thirty-six field descriptors, each with a column key, two ReportStrings IDs, a CLR type and a
 * default value. The properties give the fixed key "ComponentMaster", the display string IDs and
 * constant flags. The class keeps no state, so each member computes its result from literals on
 * every call and they may be read in any order. The layout mixes Guid identifier columns, int
 * counts and group numbers, float measurements, bool flags, and string or object text columns.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;


namespace LormeNix.Structure.Reporting.DataSets
{
    /// <summary>
    /// Implements IDataSetCreator with literal values only, so no member depends on anything passed
    /// in or held between calls.
    /// </summary>
    public class MasterComponentDataSet : IDataSetCreator
    {
        /// <summary>
        /// Takes no input and never returns null or an empty list. With thirty-six entries it is
        /// the largest of the master layouts shown alongside it, against sixteen for bundles and
        /// stacked items and five for multi-family.
        /// </summary>
        public List<DataSetField> GetDataSetItems()
        {
            // A fresh list is allocated on each call, so edits by one caller never reach another.
            // Every default is a zero-like value of its declared type: 0 for int, 0.0f for float,
            // false for bool, Guid.Empty for Guid, and string.Empty for string and object columns.
            // A new entry should keep its type and default in step the same way. Keys here are not
            // strictly alphabetical, since ImageData precedes ID.
            return new List<DataSetField>
            {
	        new DataSetField("AssemblyGroup", ReportStrings.ID.DATASET_COMPONENT_ASSEMBLY_GROUP_NAME, ReportStrings.ID.DATASET_COMPONENT_ASSEMBLY_GROUP_DESC, typeof(int), 0),
	        new DataSetField("CompGroupNum", ReportStrings.ID.DATASET_COMPONENT_GROUP_NUM_NAME, ReportStrings.ID.DATASET_COMPONENT_GROUP_NUM_DESC, typeof(int), 0),
	        new DataSetField("CompHeight", ReportStrings.ID.DATASET_COMPONENT_HEIGHT_NAME, ReportStrings.ID.DATASET_COMPONENT_HEIGHT_DESC, typeof(float), 0.0f),
	        new DataSetField("FirstHeaderCripple", ReportStrings.ID.DATASET_FIRST_HEADER_CRIPPLE_NAME, ReportStrings.ID.DATASET_FIRST_HEADER_CRIPPLE_DESC, typeof(float), 0.0f),
	        new DataSetField("FirstSillCripple", ReportStrings.ID.DATASET_FIRST_SILL_CRIPPLE_NAME, ReportStrings.ID.DATASET_FIRST_SILL_CRIPPLE_DESC, typeof(float), 0.0f),
	        new DataSetField("HeaderCrippleSpacing", ReportStrings.ID.DATASET_HEADER_CRIPPLE_SPACING_NAME, ReportStrings.ID.DATASET_HEADER_CRIPPLE_SPACING_DESC, typeof(float), 0.0f),
	        new DataSetField("HeaderHeight", ReportStrings.ID.DATASET_HEADER_HEIGHT_NAME, ReportStrings.ID.DATASET_HEADER_HEIGHT_DESC, typeof(float), 0.0f),
	        new DataSetField("ImageData", ReportStrings.ID.DATASET_COMPONENT_IMAGE_DATA_NAME, ReportStrings.ID.DATASET_COMPONENT_IMAGE_DATA_DESC, typeof(object), string.Empty),
	        new DataSetField("ID", ReportStrings.ID.DATASET_COMPONENT_ID_NAME, ReportStrings.ID.DATASET_COMPONENT_ID_DESC, typeof(Guid), Guid.Empty),
	        new DataSetField("IsCustomComponent", ReportStrings.ID.DATASET_IS_CUSTOM_COMPONENT_NAME, ReportStrings.ID.DATASET_IS_CUSTOM_COMPONENT_DESC, typeof(bool), false),
	        new DataSetField("IsStudComponent", ReportStrings.ID.DATASET_IS_STUD_COMPONENT_NAME, ReportStrings.ID.DATASET_IS_STUD_COMPONENT_DESC, typeof(bool), false),
	        new DataSetField("LeftFlushHeaderCripplePly", ReportStrings.ID.DATASET_COMP_LEFT_FLUSH_HEADER_CRIPPLE_PLY_NAME, ReportStrings.ID.DATASET_COMP_LEFT_FLUSH_HEADER_CRIPPLE_PLY_DESC, typeof(int), 0),
	        new DataSetField("LeftFlushSillCripplePly", ReportStrings.ID.DATASET_COMP_LEFT_FLUSH_SILL_CRIPPLE_PLY_NAME, ReportStrings.ID.DATASET_COMP_LEFT_FLUSH_SILL_CRIPPLE_PLY_DESC, typeof(int), 0),
	        new DataSetField("LeftMost", ReportStrings.ID.DATASET_COMP_LEFT_MOST_NAME, ReportStrings.ID.DATASET_COMP_LEFT_MOST_DESC, typeof(float), 0.0f),
	        new DataSetField("LeftShoulderID", ReportStrings.ID.DATASET_LEFT_SHOULDER_ID_NAME, ReportStrings.ID.DATASET_LEFT_SHOULDER_ID_DESC, typeof(int), 0),
	        new DataSetField("LevelID", ReportStrings.ID.DATASET_COMP_LEVEL_ID_NAME, ReportStrings.ID.DATASET_COMP_LEVEL_ID_DESC, typeof(Guid), Guid.Empty),
	        new DataSetField("MeasureCrippleFrom", ReportStrings.ID.DATASET_MEASURE_CRIPPLE_FROM_NAME, ReportStrings.ID.DATASET_MEASURE_CRIPPLE_FROM_DESC, typeof(object), string.Empty),
	        new DataSetField("MFRefUnitID", ReportStrings.ID.DATASET_REF_UNIT_ID_NAME, ReportStrings.ID.DATASET_REF_UNIT_ID_DESC, typeof(Guid), Guid.Empty),
	        new DataSetField("Name", ReportStrings.ID.DATASET_COMPONENT_NAME, ReportStrings.ID.DATASET_COMPONENT_DESC, typeof(string), string.Empty),
	        new DataSetField("NoBlockThroughCripple", ReportStrings.ID.DATASET_NO_BLOCK_THROUGH_CRIPPLE_NAME, ReportStrings.ID.DATASET_NO_BLOCK_THROUGH_CRIPPLE_DESC, typeof(bool), false),
	        new DataSetField("NonFlushFillerCripple", ReportStrings.ID.DATASET_NON_FLUSH_FILLER_CRIPPLE_NAME, ReportStrings.ID.DATASET_NON_FLUSH_FILLER_CRIPPLE_DESC, typeof(float), 0.0f),
	        new DataSetField("NonFlushHeaderCripple", ReportStrings.ID.DATASET_NON_FLUSH_HEADER_CRIPPLE_NAME, ReportStrings.ID.DATASET_NON_FLUSH_HEADER_CRIPPLE_DESC, typeof(float), 0.0f),
	        new DataSetField("NonFlushSillCripple", ReportStrings.ID.DATASET_NON_FLUSH_SILL_CRIPPLE_NAME, ReportStrings.ID.DATASET_NON_FLUSH_SILL_CRIPPLE_DESC, typeof(float), 0.0f),
	        new DataSetField("PanelUniqueID", ReportStrings.ID.DATASET_PANEL_UNIQUE_ID_NAME, ReportStrings.ID.DATASET_PANEL_UNIQUE_ID_DESC, typeof(Guid), Guid.Empty),
	        new DataSetField("PartCount", ReportStrings.ID.DATASET_PART_COUNT_NAME, ReportStrings.ID.DATASET_PART_COUNT_DESC, typeof(int), 0),
	        new DataSetField("ReferenceSide", ReportStrings.ID.DATASET_REFERENCE_SIDE_NAME, ReportStrings.ID.DATASET_REFERENCE_SIDE_DESC, typeof(string), string.Empty),
	        new DataSetField("RightFlushHeaderCripplePly", ReportStrings.ID.DATASET_RIGHT_FLUSH_HEADER_CRIPPLE_PLY_NAME, ReportStrings.ID.DATASET_RIGHT_FLUSH_HEADER_CRIPPLE_PLY_DESC, typeof(float), 0.0f),
	        new DataSetField("RightFlushSillCripplePly", ReportStrings.ID.DATASET_RIGHT_FLUSH_SILL_CRIPPLE_PLY_NAME, ReportStrings.ID.DATASET_RIGHT_FLUSH_SILL_CRIPPLE_PLY_DESC, typeof(float), 0.0f),
	        new DataSetField("RightMost", ReportStrings.ID.DATASET_RIGHT_MOST_NAME, ReportStrings.ID.DATASET_RIGHT_MOST_DESC, typeof(float), 0.0f),
	        new DataSetField("RightShoulderID", ReportStrings.ID.DATASET_RIGHT_SHOULDER_ID_NAME, ReportStrings.ID.DATASET_RIHT_SHOULDER_ID_DESC, typeof(int), 0),
	        new DataSetField("RoughHeight", ReportStrings.ID.DATASET_COMPONENT_ROUGH_HEIGHT_NAME, ReportStrings.ID.DATASET_COMPONENT_ROUGH_HEIGHT_DESC, typeof(float), 0.0f),
	        new DataSetField("RoughWidth", ReportStrings.ID.DATASET_COMPONENT_ROUGH_WIDTH_NAME, ReportStrings.ID.DATASET_COMPONENT_ROUGH_WIDTH_DESC, typeof(float), 0.0f),
	        new DataSetField("SillCrippleSpacing", ReportStrings.ID.DATASET_SILL_CRIPPLE_SPACING_NAME, ReportStrings.ID.DATASET_SILL_CRIPPLE_SPACING_DESC, typeof(float), 0.0f),
	        new DataSetField("TypeName", ReportStrings.ID.DATASET_COMPONENT_TYPE_NAME, ReportStrings.ID.DATASET_COMPONENT_TYPE_DESC, typeof(string), string.Empty),
	        new DataSetField("VerticalOffset", ReportStrings.ID.DATASET_COMPONENT_VERTICAL_OFFSET_NAME, ReportStrings.ID.DATASET_COMPONENT_VERTICAL_OFFSET_DESC, typeof(float), 0.0f),
	        new DataSetField("Width", ReportStrings.ID.DATASET_COMPONENT_WIDTH_NAME, ReportStrings.ID.DATASET_COMPONENT_WIDTH_DESC, typeof(float), 0.0f)
            };
        }
        /// <summary>
        /// "ComponentMaster" is the literal key for this set and does not match the class name, so
        /// it must be matched as written.
        /// </summary>
        public string DataSetName { get { return "ComponentMaster"; } }
        /// <summary>
        /// Each of these getters allocates a new empty list. The set therefore declares no table
        /// interfaces, row interfaces or query parameters, and changes a caller makes to a returned
        /// list are not seen later.
        /// </summary>
        public List<Type> TableInterfaces { get { return new List<Type>(); } }
        public List<Type> RowInterfaces { get { return new List<Type>(); } }
        public List<QueryParameterField> QueryParameters { get { return new List<QueryParameterField>(); } }
        /// <summary>
        /// All three IDs come from the DATASET_COMPONENT_MASTER group, following the same naming as
        /// the other master sets. The visible text is resolved through ReportStrings and not stored
        /// here.
        /// </summary>
        public ReportStrings.ID DisplayName { get { return ReportStrings.ID.DATASET_COMPONENT_MASTER_NAME; } }
        public ReportStrings.ID Description { get { return ReportStrings.ID.DATASET_COMPONENT_MASTER_DESC; } }
        public ReportStrings.ID Category { get { return ReportStrings.ID.DATASET_COMPONENT_MASTER_CATEGORY; } }
        /// <summary>
        /// Both flags are hard-coded true, so this set is never hidden or refused on licensing
        /// grounds by its own code.
        /// </summary>
        public bool ValidLicensing { get { return true; } }
        public bool IsVisible { get { return true; } }
    }
}
