/*
 * Declares the FloorPanelMaster report data set. GetDataSetItems lists the columns for floor panel
 * rows, and the properties bind the set to the IFloorPanelViewDataRow row interface and to its
 * display, description and category string IDs. It follows the same pattern as the decking list
 * master. Its columns are panel label, level, sheathing, spacing, weight, area and unique ID, plus
 * the shared ThisRow, Portal and panel object entries.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.DataSets.Utils;
using LormeNix.Structure.Reporting.Utils;


namespace LormeNix.Structure.Reporting.DataSets
{
    public class MasterFloorPanelDataSet : IDataSetCreator
    {
        /// <summary>
        /// Returns a newly built list on each call. Spacing, Weight and PanelArea default to 0f,
        /// the string columns to string.Empty and LevelID to Guid.Empty.
        /// </summary>
        public List<DataSetField> GetDataSetItems()
        {
            return new List<DataSetField>
            {
                new DataSetField("Label", ReportStrings.ID.IDS_PANEL_LBL_LABEL, ReportStrings.ID.IDS_PANEL_LBL_LABEL_DESCRIPTION, typeof(string), string.Empty),
                new DataSetField("Level", ReportStrings.ID.IDS_PANEL_LBL_LEVEL, ReportStrings.ID.IDS_PANEL_LBL_LEVEL_DESCRIPTION, typeof(string), string.Empty),
                new DataSetField("LevelID", ReportStrings.ID.IDS_PANEL_LBL_LEVEL_ID, ReportStrings.ID.IDS_PANEL_LBL_LEVEL_ID_DESCRIPTION, typeof(Guid), Guid.Empty),
                new DataSetField("Sheathing", ReportStrings.ID.IDS_PANEL_LBL_SHEATHING, ReportStrings.ID.IDS_PANEL_LBL_SHEATHING_DESCRIPTION, typeof(string), string.Empty),
                new DataSetField("Spacing", ReportStrings.ID.IDS_PANEL_LBL_SPACING, ReportStrings.ID.IDS_PANEL_LBL_SPACING_DESCRIPTION, typeof(float), 0f),
                new DataSetField("Weight", ReportStrings.ID.IDS_PANEL_WEIGHT, ReportStrings.ID.IDS_PANEL_WEIGHT, typeof(float), 0f),
                new DataSetField("PanelArea", ReportStrings.ID.IDS_PANEL_LBL_AREA, ReportStrings.ID.IDS_PANEL_LBL_AREA_DESCRIPTION, typeof(float), 0f),
                new DataSetField("ThisRow", ReportStrings.ID.IDS_TABLE_THIS_ROW, ReportStrings.ID.IDS_TABLE_THIS_ROW_DESCRIPTION, typeof(IDataRow), this,false),
				new DataSetField("PanelUniqueID", ReportStrings.ID.IDS_PANEL_LBL_UNIQUE_ID, ReportStrings.ID.IDS_PANEL_LBL_UNIQUE_ID_DESCRIPTION, typeof(string), string.Empty),
                new DataSetField("Portal", ReportStrings.ID.IDS_PORTAL, ReportStrings.ID.IDS_PORTAL_DESCRIPTION, typeof(object), null),
                new DataSetField("PanelObj", ReportStrings.ID.IDS_VALUE_OBJECT_PANEL, ReportStrings.ID.IDS_DESC_OBJECT_PANEL, typeof(object), null)         
            };
        }

        public string DataSetName => "FloorPanelMaster";

        public List<Type> TableInterfaces => new List<Type>();

        /// <summary>
        /// Each read yields a new one-entry list, so changing a returned list does not change the
        /// row interface set seen by later reads.
        /// </summary>
        public List<Type> RowInterfaces => new List<Type>
        {
            typeof(IFloorPanelViewDataRow)
        };

        public List<QueryParameterField> QueryParameters => new List<QueryParameterField>();

        public ReportStrings.ID DisplayName => ReportStrings.ID.IDS_CATEGORY_FLOOR_PANEL;
        public ReportStrings.ID Description => ReportStrings.ID.IDS_CATEGORY_FLOOR_PANEL_DESCRIPTION;
        public ReportStrings.ID Category => ReportStrings.ID.IDS_CATEGORY_FLOOR_PANEL_CATEGORY;

        public bool ValidLicensing => true;

        public bool IsVisible => true;
    }
}
