/*
 * Describes the stacked-item master report data set. GetDataSetItems yields sixteen field
 * descriptors: board footage values, keys such as BundleID, Column, RowInBundle and Offset,
 * dimensions, weight, and the IsEmptyRow and EmptyRowThickness columns. The properties report the
 * fixed key "StackedItemMaster", its string IDs and constant flags. No state is held, so results
 * are rebuilt from literals on each call and members can be read in any order.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;


namespace LormeNix.Structure.Reporting.DataSets
{
    /// <summary>
    /// Follows the same shape as the bundle master set. The BoardFootage, BoardFootageActualLength,
    /// Height, ID and Weight keys appear in both, but each uses its own STACKED_ITEM string IDs.
    /// </summary>
    public class MasterStackedItemDataSet : IDataSetCreator
    {
        public List<DataSetField> GetDataSetItems()
        {
            // A new list is built per call. Keys are in alphabetical order, and each default is a
            // zero-like value of the column's type: 0 for int, 0.0f for float, false for bool,
            // Guid.Empty for Guid and string.Empty for string. A new entry should follow the same
            // pattern so its type and default stay in step.
            return new List<DataSetField>
            {
	        new DataSetField("BoardFootage", ReportStrings.ID.DATASET_STACKED_ITEM_BOARD_FOOTAGE_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_BOARD_FOOTAGE_DESC, typeof(float), 0.0f),
	        new DataSetField("BoardFootageActualLength", ReportStrings.ID.DATASET_STACKED_ITEM_BOARD_FOOTAGE_ACTUAL_LENGTH_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_BOARD_FOOTAGE_ACTUAL_LENGTH_DESC, typeof(float), 0.0f),
	        new DataSetField("BundleID", ReportStrings.ID.DATASET_STACKED_ITEM_BUNDLE_ID_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_BUNDLE_ID_DESC, typeof(Guid), Guid.Empty),
	        new DataSetField("Column", ReportStrings.ID.DATASET_STACKED_ITEM_COLUMN_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_COLUMN_DESC, typeof(int), 0),
	        new DataSetField("EmptyRowThickness", ReportStrings.ID.DATASET_STACKED_ITEM_EMPTY_ROW_THICKNESS_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_EMPTY_ROW_THICKNESS_DESC, typeof(float), 0.0f),
	        new DataSetField("GapType", ReportStrings.ID.DATASET_STACKED_ITEM_GAP_TYPE_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_GAP_TYPE_DESC, typeof(string), string.Empty),
	        new DataSetField("Height", ReportStrings.ID.DATASET_STACKED_ITEM_HEIGHT_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_HEIGHT_DESC, typeof(float), 0.0f),
	        new DataSetField("ID", ReportStrings.ID.DATASET_STACKED_ITEM_ID_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_ID_DESC, typeof(Guid), Guid.Empty),
	        new DataSetField("IsEmptyRow", ReportStrings.ID.DATASET_STACKED_ITEM_IS_EMPTY_ROW_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_IS_EMPTY_ROW_DESC, typeof(bool), false),
	        new DataSetField("ItemName", ReportStrings.ID.DATASET_STACKED_ITEM_NAME_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_NAME_DESC, typeof(string), string.Empty),
	        new DataSetField("Length", ReportStrings.ID.DATASET_STACKED_ITEM_LENGTH_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_LENGTH_DESC, typeof(float), 0.0f),
	        new DataSetField("ModelID", ReportStrings.ID.DATASET_STACKED_ITEM_MODEL_ID_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_MODEL_ID_DESC, typeof(Guid), Guid.Empty),
	        new DataSetField("Offset", ReportStrings.ID.DATASET_STACKED_ITEM_OFFSET_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_OFFSET_DESC, typeof(float), 0.0f),
	        new DataSetField("RowInBundle", ReportStrings.ID.DATASET_STACKED_ITEM_ROW_IN_BUNDLE_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_ROW_IN_BUNDLE_DESC, typeof(int), 0),
	        new DataSetField("Thickness", ReportStrings.ID.DATASET_STACKED_ITEM_THICKNESS_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_THICKNESS_DESC, typeof(float), 0.0f),
	        new DataSetField("Weight", ReportStrings.ID.DATASET_STACKED_ITEM_WEIGHT_NAME, ReportStrings.ID.DATASET_STACKED_ITEM_WEIGHT_DESC, typeof(float), 0.0f)
            };
        }
        /// <summary>
        /// The literal key "StackedItemMaster" differs from the class name, so it must be used
        /// exactly as written.
        /// </summary>
        public string DataSetName { get { return "StackedItemMaster"; } }
        /// <summary>
        /// Fresh empty lists are returned here, so the set declares no table interfaces, row
        /// interfaces or query parameters, and caller edits do not persist.
        /// </summary>
        public List<Type> TableInterfaces { get { return new List<Type>(); } }
        public List<Type> RowInterfaces { get { return new List<Type>(); } }
        public List<QueryParameterField> QueryParameters { get { return new List<QueryParameterField>(); } }
        public ReportStrings.ID DisplayName { get { return ReportStrings.ID.DATASET_STACKED_ITEM_MASTER_NAME; } }
        public ReportStrings.ID Description { get { return ReportStrings.ID.DATASET_STACKED_ITEM_MASTER_DESC; } }
        public ReportStrings.ID Category { get { return ReportStrings.ID.DATASET_STACKED_ITEM_MASTER_CATEGORY; } }
        /// <summary>
        /// Constant true, so this set applies no licensing or visibility restriction of its own.
        /// </summary>
        public bool ValidLicensing { get { return true; } }
        public bool IsVisible { get { return true; } }
    }
}
