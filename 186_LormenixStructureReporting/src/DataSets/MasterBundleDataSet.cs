/*
 * Describes the columns of the bundle master report data set and holds no data itself.
 * GetDataSetItems builds sixteen field descriptors. Each one gives a column key, a pair of
 * ReportStrings IDs, a CLR type and a default value. The properties supply the set's fixed key,
 * its string IDs and two flags. Nothing is kept in fields, so every member rebuilds its result
 * from literals on each call, and the members can be read in any order.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;


namespace LormeNix.Structure.Reporting.DataSets
{
    public class MasterBundleDataSet : IDataSetCreator
    {
        public List<DataSetField> GetDataSetItems()
        {
            // A new list is built on every call, so a caller may reorder or extend it without
            // affecting the next caller. Keys are listed alphabetically. Each default is a value
            // of its column's type, such as 0.0f for float, Guid.Empty for Guid and string.Empty
            // for string. The LevelID, MFRefUnitID and ParentID keys also appear in the other
            // master data sets.
            return new List<DataSetField>
            {
	        new DataSetField("BoardFootage", ReportStrings.ID.DATASET_BOARD_FOOTAGE_NAME, ReportStrings.ID.DATASET_BOARD_FOOTAGE_DESC, typeof(float), 0.0f),
	        new DataSetField("BoardFootageActualLength", ReportStrings.ID.DATASET_BOARD_FOOTAGE_ACTUAL_LENGTH_NAME, ReportStrings.ID.DATASET_BOARD_FOOTAGE_ACTUAL_LENGTH_DESC, typeof(float), 0.0f),
	        new DataSetField("BoardFootageSheathing", ReportStrings.ID.DATASET_BOARD_FOOTAGE_SHEATH_NAME, ReportStrings.ID.DATASET_BOARD_FOOTAGE_SHEATH_DESC, typeof(float), 0.0f),
	        new DataSetField("Depth", ReportStrings.ID.DATASET_BUNDLE_DEPTH_NAME, ReportStrings.ID.DATASET_BUNDLE_DEPTH_DESC, typeof(float), 0.0f),
	        new DataSetField("DriverInstructions", ReportStrings.ID.DATASET_DRIVER_INSTRUCTIONS_NAME, ReportStrings.ID.DATASET_DRIVER_INSTRUCTIONS_DESC, typeof(string), string.Empty),
	        new DataSetField("Height", ReportStrings.ID.DATASET_BUNDLE_HEIGHT_NAME, ReportStrings.ID.DATASET_BUNDLE_HEIGHT_DESC, typeof(float), 0.0f),
	        new DataSetField("ID", ReportStrings.ID.DATASET_BUNDLE_ID_NAME, ReportStrings.ID.DATASET_BUNDLE_ID_DESC, typeof(Guid), Guid.Empty),
	        new DataSetField("ImageData", ReportStrings.ID.DATASET_IMAGE_DATA_NAME, ReportStrings.ID.DATASET_IMAGE_DATA_DESC, typeof(object), string.Empty),
	        new DataSetField("LevelID", ReportStrings.ID.DATASET_BUNDLE_LEVEL_ID_NAME, ReportStrings.ID.DATASET_BUNDLE_LEVEL_ID_DESC, typeof(Guid), Guid.Empty),
	        new DataSetField("MFRefUnitID", ReportStrings.ID.DATASET_BUNDLE_MF_REF_UNIT_ID_NAME, ReportStrings.ID.DATASET_BUNDLE_MF_REF_UNIT_ID_DESC, typeof(Guid), Guid.Empty),
	        new DataSetField("Name", ReportStrings.ID.DATASET_BUNDLE_NAME_NAME, ReportStrings.ID.DATASET_BUNDLE_NAME_DESC, typeof(string), string.Empty),
	        new DataSetField("PanelCount", ReportStrings.ID.DATASET_PANEL_COUNT_NAME, ReportStrings.ID.DATASET_PANEL_COUNT_DESC, typeof(int), 0),
	        new DataSetField("ParentID", ReportStrings.ID.DATASET_BUNDLE_PARENT_ID_NAME, ReportStrings.ID.DATASET_BUNDLE_PARENT_ID_DESC, typeof(Guid), Guid.Empty),
	        new DataSetField("TotalWallLength", ReportStrings.ID.DATASET_BUNDLE_TOTAL_WALL_LENGTH_NAME, ReportStrings.ID.DATASET_BUNDLE_TOTAL_WALL_LENGTH_DESC, typeof(float), 0.0f),
	        new DataSetField("Weight", ReportStrings.ID.DATASET_BUNDLE_WEIGHT_NAME, ReportStrings.ID.DATASET_BUNDLE_WEIGHT_DESC, typeof(float), 0.0f),
	        new DataSetField("Width", ReportStrings.ID.DATASET_BUNDLE_WIDTH_NAME, ReportStrings.ID.DATASET_BUNDLE_WIDTH_DESC, typeof(float), 0.0f)
            };
        }
        /// <summary>
        /// The key "BundleMaster" does not follow the class name, so anything matching on it must
        /// use this exact string.
        /// </summary>
        public string DataSetName { get { return "BundleMaster"; } }
        /// <summary>
        /// Each of these three getters returns a fresh empty list. This set therefore declares no
        /// table interfaces, row interfaces or query parameters, and anything a caller adds is gone
        /// on the next read.
        /// </summary>
        public List<Type> TableInterfaces { get { return new List<Type>(); } }
        public List<Type> RowInterfaces { get { return new List<Type>(); } }
        public List<QueryParameterField> QueryParameters { get { return new List<QueryParameterField>(); } }
        /// <summary>
        /// The display name, description and category are only string IDs, so the text itself is
        /// looked up through ReportStrings and not held here.
        /// </summary>
        public ReportStrings.ID DisplayName { get { return ReportStrings.ID.DATASET_BUNDLE_MASTER_NAME; } }
        public ReportStrings.ID Description { get { return ReportStrings.ID.DATASET_BUNDLE_MASTER_DESC; } }
        public ReportStrings.ID Category { get { return ReportStrings.ID.DATASET_BUNDLE_MASTER_CATEGORY; } }
        /// <summary>
        /// Both flags are constant true, and no licensing or visibility check is made in this
        /// class.
        /// </summary>
        public bool ValidLicensing { get { return true; } }
        public bool IsVisible { get { return true; } }
    }
}
