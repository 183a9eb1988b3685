/*
 * Describes the FloorPanelItems report data set as a fixed schema. GetDataSetItems returns one
 * field entry per column, each pairing a column name with display and description string IDs, a
 * value type and a default value. The properties below supply the data set's name, its display,
 * description and category string IDs, and two flags that are constantly true. Only the column
 * layout and its metadata are declared here; no row values are produced.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.Utils;

namespace LormeNix.Structure.Reporting.DataSets
{
    public class FloorPanelItemsDataset : IDataSetCreator
    {
        /// <summary>
        /// Builds a fresh list on each call, so a caller that adds or removes entries changes only
        /// its own copy. Guid columns default to Guid.Empty and string columns to string.Empty, so
        /// those columns never start as null; Portal is the only entry with a null default.
        /// </summary>
        public List<DataSetField> GetDataSetItems()
        {
            return new List<DataSetField>
            {
                new DataSetField("Portal", ReportStrings.ID.IDS_PORTAL, ReportStrings.ID.IDS_PORTAL_DESCRIPTION, typeof(object), null),
                new DataSetField("ThisRow", ReportStrings.ID.IDS_TABLE_THIS_ROW, ReportStrings.ID.IDS_TABLE_THIS_ROW_DESCRIPTION, typeof(IDataRow), this,false),
                new DataSetField("PanelLabel", ReportStrings.ID.IDS_VALUE_OBJECT_PANEL_LABEL, ReportStrings.ID.IDS_DESC_OBJECT_PANEL_LABEL, typeof(string), string.Empty),
                new DataSetField("PanelID", ReportStrings.ID.IDS_VALUE_OBJECT_PANEL_ID, ReportStrings.ID.IDS_DESC_OBJECT_PANEL_ID, typeof(Guid), Guid.Empty),
                new DataSetField("FloorContainerLabel", ReportStrings.ID.IDS_VALUE_OBJECT_PANEL_ITEM_CONTAINER_LABEL, ReportStrings.ID.IDS_DESC_OBJECT_PANEL_ITEM_CONTAINER_LABEL, typeof(string), string.Empty),
                new DataSetField("FloorContainerID", ReportStrings.ID.IDS_VALUE_OBJECT_PANEL_ITEM_CONTAINER_ID, ReportStrings.ID.IDS_DESC_OBJECT_PANEL_ITEM_CONTAINER_ID, typeof(Guid), Guid.Empty),
                new DataSetField("Level", ReportStrings.ID.IDS_VALUE_OBJECT_PANEL_ITEM_LEVEL, ReportStrings.ID.IDS_DESC_OBJECT_PANEL_ITEM_LEVEL, typeof(string), string.Empty),
                new DataSetField("LevelID", ReportStrings.ID.IDS_VALUE_OBJECT_PANEL_ITEM_LEVEL_ID, ReportStrings.ID.IDS_DESC_OBJECT_PANEL_ITEM_LEVEL_ID, typeof(Guid), Guid.Empty),
                new DataSetField("ItemLabel", ReportStrings.ID.IDS_VALUE_OBJECT_PANEL_ITEM_LABEL, ReportStrings.ID.IDS_DESC_OBJECT_PANEL_ITEM_LABEL, typeof(string), string.Empty),
                new DataSetField("ItemType", ReportStrings.ID.IDS_VALUE_OBJECT_PANEL_ITEM_TYPE, ReportStrings.ID.IDS_DESC_OBJECT_PANEL_ITEM_TYPE, typeof(string), string.Empty),
                new DataSetField("ItemQuantity", ReportStrings.ID.IDS_VALUE_OBJECT_PANEL_ITEM_QUANTITY, ReportStrings.ID.IDS_DESC_OBJECT_PANEL_ITEM_QUANTITY, typeof(short), 0)

            };
        }

        public string DataSetName => "FloorPanelItems";

        public List<Type> TableInterfaces => new List<Type>();

        /// <summary>
        /// Unlike the two master data sets, this one lists no row interface; each of these getters
        /// returns a new empty list.
        /// </summary>
        public List<Type> RowInterfaces => new List<Type>();

        public List<QueryParameterField> QueryParameters => new List<QueryParameterField>();

        public ReportStrings.ID DisplayName => ReportStrings.ID.IDS_PANItems;
        public ReportStrings.ID Description => ReportStrings.ID.IDS_PANItems_DESCRIPTION;
        public ReportStrings.ID Category => ReportStrings.ID.IDS_PANItems_CATERGORY;

        public bool ValidLicensing => true;

        public bool IsVisible => true;
    }
}
