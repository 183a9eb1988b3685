/*
 * Declares the FloorDeckingListMaster report data set. GetDataSetItems returns the column schema
 * for decking sheet rows, and the properties tie the set to the IDeckingSheetViewDataRow row
 * interface and to its display, description and category string IDs. Besides per-sheet columns
 * such as label, material, quantity and polygon size, each row carries its owning panel, floor
 * container and level, each as a label plus Guid pair. The two leading columns hold sheet size
 * limits whose defaults are computed from Units rather than left at zero.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.DataSets.Utils;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Shared;


namespace LormeNix.Structure.Reporting.DataSets
{
    public class MasterFloorDeckingListDataset : IDataSetCreator
    {
        /// <summary>
        /// Returns a new list on every call. The entries follow the order of the list literal: the
        /// two size limits first, then the shared Portal and ThisRow columns, then the sheet data.
        /// </summary>
        public List<DataSetField> GetDataSetItems()
        {
            return new List<DataSetField>
            {

                new DataSetField("DeckingSheetMaxLength",ReportStrings.ID.IDS_DECKING_SHEET_MAX_LENGTH, ReportStrings.ID.IDS_DECKING_SHEET_MAX_LENGTH_DESCRIPTION,typeof(float),  Units.TolTwelveInchToInternal * 8.0f),

                new DataSetField("DeckingSheetMaxWidth",ReportStrings.ID.IDS_DECKING_SHEET_MAX_WIDTH, ReportStrings.ID.IDS_DECKING_SHEET_MAX_WIDTH_DESCRIPTION,typeof(float),  Units.TolTwelveInchToInternal * 4.0f),
                              
                new DataSetField("Portal", ReportStrings.ID.IDS_PORTAL, ReportStrings.ID.IDS_PORTAL_DESCRIPTION, typeof(object), null),
                new DataSetField("ThisRow", ReportStrings.ID.IDS_TABLE_THIS_ROW, ReportStrings.ID.IDS_TABLE_THIS_ROW_DESCRIPTION, typeof(IDataRow), this,false),
                new DataSetField("DeckingSheetObj", ReportStrings.ID.IDS_VALUE_OBJECT_PANEL, ReportStrings.ID.IDS_DESC_OBJECT_PANEL, typeof(object), null), 
                new DataSetField("DeckingSheetImageShapeType", ReportStrings.ID.IDS_DECKING_SHEET_IMAGE_SHAPE_TYPE, ReportStrings.ID.IDS_DECKING_SHEET_IMAGE_SHAPE_TYPE_DESCRIPTION, typeof(string), string.Empty),
                new DataSetField("DeckingSheetUniqueID", ReportStrings.ID.IDS_PANEL_LBL_UNIQUE_ID, ReportStrings.ID.IDS_PANEL_LBL_UNIQUE_ID_DESCRIPTION, typeof(string), string.Empty),
                new DataSetField("Label", ReportStrings.ID.IDS_DECKING_SHEET_LABEL, ReportStrings.ID.IDS_DECKING_SHEET_LABEL, typeof(string), string.Empty),
                new DataSetField("Material", ReportStrings.ID.IDS_DECKING_SHEET_MATERIAL, ReportStrings.ID.IDS_DECKING_SHEET_MATERIAL_DESCRIPTION, typeof(string), string.Empty),
                new DataSetField("Quantity", ReportStrings.ID.IDS_DECKING_SHEET_QUANTITY, ReportStrings.ID.IDS_DECKING_SHEET_QUANTITY_DESCRIPTION, typeof(short), 0),
                new DataSetField("PolygonWidth", ReportStrings.ID.IDS_DECKING_SHEET_POLYGON_WIDTH, ReportStrings.ID.IDS_DECKING_SHEET_POLYGON_WIDTH_DESCRIPTION, typeof(float), 0f),
                new DataSetField("PolygonLength", ReportStrings.ID.IDS_DECKING_SHEET_POLYGON_LENGTH, ReportStrings.ID.IDS_DECKING_SHEET_POLYGON_LENGTH_DESCRIPTION, typeof(float), 0f),
                new DataSetField("PanelLabel", ReportStrings.ID.IDS_DECKING_SHEET_PANEL_LABEL, ReportStrings.ID.IDS_DECKING_SHEET_PANEL_LABEL_DESCRIPTION, typeof(string), string.Empty),
                new DataSetField("PanelID", ReportStrings.ID.IDS_DECKING_SHEET_PANEL_ID, ReportStrings.ID.IDS_DECKING_SHEET_PANEL_ID_DESCRIPTION, typeof(Guid), Guid.Empty),
                new DataSetField("FloorContainerLabel", ReportStrings.ID.IDS_DECKING_SHEET_FLOOR_CONTAINER_LABEL, ReportStrings.ID.IDS_DECKING_SHEET_FLOOR_CONTAINER_LABEL_DESCRIPTION, typeof(string), string.Empty),
                new DataSetField("FloorContainerID", ReportStrings.ID.IDS_DECKING_SHEET_FLOOR_CONTAINER_ID, ReportStrings.ID.IDS_DECKING_SHEET_FLOOR_CONTAINER_ID_DESCRIPTION, typeof(Guid), Guid.Empty),
                new DataSetField("Level", ReportStrings.ID.IDS_DECKING_SHEET_LEVEL, ReportStrings.ID.IDS_DECKING_SHEET_LEVEL_DESCRIPTION, typeof(string), string.Empty),
                new DataSetField("LevelID", ReportStrings.ID.IDS_DECKING_SHEET_LEVEL_ID, ReportStrings.ID.IDS_DECKING_SHEET_LEVEL_ID_DESCRIPTION, typeof(Guid), Guid.Empty),
            };
        }

        public string DataSetName => "FloorDeckingListMaster";

        public List<Type> TableInterfaces => new List<Type>();

        /// <summary>
        /// The getter builds a new single-entry list on each read. IDeckingSheetViewDataRow is the
        /// only row interface, while the table interface and query parameter lists stay empty.
        /// </summary>
        public List<Type> RowInterfaces => new List<Type>
        {
            typeof(IDeckingSheetViewDataRow)
        };

        public List<QueryParameterField> QueryParameters => new List<QueryParameterField>();

        public ReportStrings.ID DisplayName => ReportStrings.ID.IDS_CATEGORY_FLOOR_DECKING_SHEET;
        public ReportStrings.ID Description => ReportStrings.ID.IDS_CATEGORY_FLOOR_DECKING_SHEET_DESCRIPTION;
        public ReportStrings.ID Category => ReportStrings.ID.IDS_CATEGORY_FLOOR_DECKING_SHEET_CATEGORY;

        /// <summary>
        /// Both flags return the constant true and make no check of their own.
        /// </summary>
        public bool ValidLicensing => true;

        public bool IsVisible => true;
    }
}
