/*
 * Holds one row of the floor decking list master data set. It keeps every value in the inherited
 * containedFields collection rather than in backing fields. The parameterless constructor
 * registers each field once under its nameof key, along with string IDs for its caption and
 * description, its type and a default. Each typed property then reads by casting the stored Value
 * and writes by replacing it. The copy constructor runs that registration first through this(),
 * then copies the values over property by property, so a copy starts with the same field set as a
 * fresh row.
 */
using LormeNix.Structure.Reporting.DataSets.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.Shared;
using System;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class FloorDeckingListMasterRow : BaseReportingRow, IDeckingSheetViewDataRow
    {
        /// <summary>
        /// Each property reads and writes one containedFields entry. The getter casts the stored
        /// Value to the property's type, so a value of any other type stored under that key fails
        /// at the cast. The key comes from nameof, so it stays tied to both the property name and
        /// the entry added in the constructor.
        /// </summary>
        public float DeckingSheetMaxLength { get => (float) containedFields[nameof(DeckingSheetMaxLength)].Value; set => containedFields[nameof(DeckingSheetMaxLength)].Value = value; }
        public float DeckingSheetMaxWidth { get => (float) containedFields[nameof(DeckingSheetMaxWidth)].Value; set => containedFields[nameof(DeckingSheetMaxWidth)].Value = value; }
        public object Portal { get => containedFields[nameof(Portal)].Value; set => containedFields[nameof(Portal)].Value = value; }
        /// <summary>
        /// ThisRow holds a reference to the row itself, kept as a field so it can be reached by
        /// name like any other value.
        /// </summary>
        public IDataRow ThisRow { get => (IDataRow) containedFields[nameof(ThisRow)].Value; set => containedFields[nameof(ThisRow)].Value = value; }
        public object DeckingSheetObj { get => containedFields[nameof(DeckingSheetObj)].Value; set => containedFields[nameof(DeckingSheetObj)].Value = value; }
        public string DeckingSheetImageShapeType { get => (string) containedFields[nameof(DeckingSheetImageShapeType)].Value; set => containedFields[nameof(DeckingSheetImageShapeType)].Value = value; }
        public string DeckingSheetUniqueID { get => (string)containedFields[nameof(DeckingSheetUniqueID)].Value; set => containedFields[nameof(DeckingSheetUniqueID)].Value = value; }

        public string Label { get => (string) containedFields[nameof(Label)].Value; set => containedFields[nameof(Label)].Value = value; }
        public string Material { get => (string) containedFields[nameof(Material)].Value; set => containedFields[nameof(Material)].Value = value; }
        public short Quantity { get => (short) containedFields[nameof(Quantity)].Value; set => containedFields[nameof(Quantity)].Value = value; }
        public float PolygonWidth { get => (float) containedFields[nameof(PolygonWidth)].Value; set => containedFields[nameof(PolygonWidth)].Value = value; }
        public float PolygonLength { get => (float) containedFields[nameof(PolygonLength)].Value; set => containedFields[nameof(PolygonLength)].Value = value; }
        public string PanelLabel { get => (string) containedFields[nameof(PanelLabel)].Value; set => containedFields[nameof(PanelLabel)].Value = value; }
        public Guid PanelID { get => (Guid) containedFields[nameof(PanelID)].Value; set => containedFields[nameof(PanelID)].Value = value; }
        public string FloorContainerLabel { get => (string) containedFields[nameof(FloorContainerLabel)].Value; set => containedFields[nameof(FloorContainerLabel)].Value = value; }
        public Guid FloorContainerID { get => (Guid) containedFields[nameof(FloorContainerID)].Value; set => containedFields[nameof(FloorContainerID)].Value = value; }
        public string Level { get => (string) containedFields[nameof(Level)].Value; set => containedFields[nameof(Level)].Value = value; }
        public Guid LevelID { get => (Guid) containedFields[nameof(LevelID)].Value; set => containedFields[nameof(LevelID)].Value = value; }
        /// <summary>
        /// Every property above reads its entry by the same nameof key, so a property added without
        /// a matching Add here has no entry to read or write.
        /// </summary>
        public FloorDeckingListMasterRow()
        {
            // The default maximum length is eight times Units.TolTwelveInchToInternal and the
            // width below is four times it. So for any factor f, a new row starts with a length of
            // 8f, exactly twice its 4f width.
            containedFields.Add(nameof(DeckingSheetMaxLength), new DataSetInternalField(nameof(DeckingSheetMaxLength), ReportStrings.ID.DS_Commons_DeckingSheetMaxLength, ReportStrings.ID.DS_Commons_DeckingSheetMaxLengthDescr,
                typeof(float), Units.TolTwelveInchToInternal * 8));
            containedFields.Add(nameof(DeckingSheetMaxWidth), new DataSetInternalField(nameof(DeckingSheetMaxWidth), ReportStrings.ID.DS_Commons_DeckingSheetMaxWidth, ReportStrings.ID.DS_Commons_DeckingSheetMaxWidthDescr,
                typeof(float), Units.TolTwelveInchToInternal * 4));
            containedFields.Add(nameof(Portal), new DataSetInternalField(nameof(Portal), ReportStrings.ID.DS_Commons_Portal, ReportStrings.ID.DS_Commons_PortalDescr, typeof(object), null));
            // The default is this, so the row refers to itself from the moment it is built. The
            // extra false argument is passed only to this entry and to the ThisRow entry of
            // FloorPanelMasterRow.
            containedFields.Add(nameof(ThisRow), new DataSetInternalField(nameof(ThisRow), ReportStrings.ID.DS_Commons_ThisRow, ReportStrings.ID.DS_Commons_ThisRowDescr, typeof(IDataRow), this, false));
            // DeckingSheetObj reuses the common Panel caption and description IDs, and
            // DeckingSheetUniqueID below reuses the common PanelID ones.
            containedFields.Add(nameof(DeckingSheetObj), new DataSetInternalField(nameof(DeckingSheetObj), ReportStrings.ID.DS_Commons_Panel, ReportStrings.ID.DS_Commons_PanelDescr, typeof(object), null));
            containedFields.Add(nameof(DeckingSheetImageShapeType), new DataSetInternalField(nameof(DeckingSheetImageShapeType), ReportStrings.ID.DS_FloorDeckingListMasterTable_ImageShapeType, ReportStrings.ID.DS_FloorDeckingListMasterTable_ImageShapeTypeDescr, typeof(string), string.Empty));
            containedFields.Add(nameof(DeckingSheetUniqueID), new DataSetInternalField(nameof(DeckingSheetUniqueID), ReportStrings.ID.DS_Commons_PanelID, ReportStrings.ID.DS_Commons_PanelIDDescr, typeof(string), string.Empty));
            // Label passes the same string ID for both caption and description, unlike its
            // neighbours, which use a separate Descr ID.
            containedFields.Add(nameof(Label), new DataSetInternalField(nameof(Label), ReportStrings.ID.DS_FloorDeckingListMasterTable_Label, ReportStrings.ID.DS_FloorDeckingListMasterTable_Label, typeof(string), string.Empty));
            containedFields.Add(nameof(Material), new DataSetInternalField(nameof(Material), ReportStrings.ID.DS_FloorDeckingListMasterTable_Sheathing, ReportStrings.ID.DS_FloorDeckingListMasterTable_SheathingDescr, typeof(string), string.Empty));
            containedFields.Add(nameof(Quantity), new DataSetInternalField(nameof(Quantity), ReportStrings.ID.DS_FloorDeckingListMasterTable_QTY, ReportStrings.ID.DS_FloorDeckingListMasterTable_QTYDescr, typeof(short), 0));
            containedFields.Add(nameof(PolygonWidth), new DataSetInternalField(nameof(PolygonWidth), ReportStrings.ID.DS_FloorDeckingListMasterTable_PolygonWidth, ReportStrings.ID.DS_FloorDeckingListMasterTable_PolygonWidthDescr, typeof(float), 0.0f));
            containedFields.Add(nameof(PolygonLength), new DataSetInternalField(nameof(PolygonLength), ReportStrings.ID.DS_FloorDeckingListMasterTable_PolygonLength, ReportStrings.ID.DS_FloorDeckingListMasterTable_PolygonLengthDescr, typeof(float), 0.0f));
            containedFields.Add(nameof(PanelLabel), new DataSetInternalField(nameof(PanelLabel), ReportStrings.ID.DS_FloorDeckingListMasterTable_PanelLabel, ReportStrings.ID.DS_FloorDeckingListMasterTable_PanelLabelDescr, typeof(string), string.Empty));
            containedFields.Add(nameof(PanelID), new DataSetInternalField(nameof(PanelID), ReportStrings.ID.DS_FloorDeckingListMasterTable_PanelID, ReportStrings.ID.DS_FloorDeckingListMasterTable_PanelIDDescr, typeof(Guid), Guid.Empty));
            containedFields.Add(nameof(FloorContainerLabel), new DataSetInternalField(nameof(FloorContainerLabel), ReportStrings.ID.DS_FloorDeckingListMasterTable_FloorContainerLabel, ReportStrings.ID.DS_FloorDeckingListMasterTable_FloorContainerLabelDescr, typeof(string), string.Empty));
            containedFields.Add(nameof(FloorContainerID), new DataSetInternalField(nameof(FloorContainerID), ReportStrings.ID.DS_FloorDeckingListMasterTable_FloorContainerID, ReportStrings.ID.DS_FloorDeckingListMasterTable_FloorContainerIDDescr, typeof(Guid), Guid.Empty));
            containedFields.Add(nameof(Level), new DataSetInternalField(nameof(Level), ReportStrings.ID.DS_FloorDeckingListMasterTable_Level, ReportStrings.ID.DS_FloorDeckingListMasterTable_LevelDescr, typeof(string), string.Empty));
            containedFields.Add(nameof(LevelID), new DataSetInternalField(nameof(LevelID), ReportStrings.ID.DS_FloorDeckingListMasterTable_LevelID, ReportStrings.ID.DS_FloorDeckingListMasterTable_LevelIDDescr, typeof(Guid), Guid.Empty));
        }
        /// <summary>
        /// this() must run first so every key exists before the setters below write into it.
        /// rowToCopy must not be null, since the first property read from it would then throw.
        /// </summary>
        public FloorDeckingListMasterRow(FloorDeckingListMasterRow rowToCopy) : this()
        {
            DeckingSheetMaxLength = rowToCopy.DeckingSheetMaxLength;
            DeckingSheetMaxWidth = rowToCopy.DeckingSheetMaxWidth;
            Portal = rowToCopy.Portal;
            // ThisRow is set to the new row instead of being copied from rowToCopy, so the copy
            // never points back at its source. This repeats what this() already stored.
            ThisRow = this;
            DeckingSheetObj = rowToCopy.DeckingSheetObj;
            DeckingSheetImageShapeType = rowToCopy.DeckingSheetImageShapeType;
            DeckingSheetUniqueID = rowToCopy.DeckingSheetUniqueID;
            Label = rowToCopy.Label;
            Material = rowToCopy.Material;
            Quantity = rowToCopy.Quantity;
            PolygonWidth = rowToCopy.PolygonWidth;
            PolygonLength = rowToCopy.PolygonLength;
            PanelLabel = rowToCopy.PanelLabel;
            PanelID = rowToCopy.PanelID;
            FloorContainerLabel = rowToCopy.FloorContainerLabel;
            FloorContainerID = rowToCopy.FloorContainerID;
            Level = rowToCopy.Level;
            LevelID = rowToCopy.LevelID;
        }
    }
}
