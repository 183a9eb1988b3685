/*
 * Holds one row of the floor panel master data set, keeping each value in the inherited
 * containedFields collection keyed by nameof of its property. The parameterless constructor
 * registers all eleven fields with caption and description string IDs, type and default. The typed
 * properties then cast the stored Value on read and overwrite it on write. The copy constructor
 * runs that registration first, then transfers each value from the source row except ThisRow,
 * which always points at the new row.
 */
using System;
using LormeNix.Structure.Reporting.DataSets.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class FloorPanelMasterRow : BaseReportingRow, IFloorPanelViewDataRow
    {
        /// <summary>
        /// Each property needs a matching entry registered in the constructor under the same nameof
        /// key. Its getter's cast requires the stored Value to be of the property's type.
        /// </summary>
        public string Label { get => (string) containedFields[nameof(Label)].Value; set => containedFields[nameof(Label)].Value = value; }
        public string Level { get => (string) containedFields[nameof(Level)].Value; set => containedFields[nameof(Level)].Value = value; }
        public Guid LevelID { get => (Guid) containedFields[nameof(LevelID)].Value; set => containedFields[nameof(LevelID)].Value = value; }
        public string Sheathing { get => (string) containedFields[nameof(Sheathing)].Value; set => containedFields[nameof(Sheathing)].Value = value; }
        public float Spacing { get => (float) containedFields[nameof(Spacing)].Value; set => containedFields[nameof(Spacing)].Value = value; }
        public float Weight { get => (float) containedFields[nameof(Weight)].Value; set => containedFields[nameof(Weight)].Value = value; }
        public float PanelArea { get => (float) containedFields[nameof(PanelArea)].Value; set => containedFields[nameof(PanelArea)].Value = value; }
        /// <summary>
        /// ThisRow exposes the row itself as a named field value, and the constructor stores this
        /// as its default.
        /// </summary>
        public IDataRow ThisRow { get => (IDataRow) containedFields[nameof(ThisRow)].Value; set => containedFields[nameof(ThisRow)].Value = value; }
        public string PanelUniqueID { get => (string)containedFields[nameof(PanelUniqueID)].Value; set => containedFields[nameof(PanelUniqueID)].Value = value; }
        public object Portal { get => containedFields[nameof(Portal)].Value; set => containedFields[nameof(Portal)].Value = value; }
        public object PanelObj { get => containedFields[nameof(PanelObj)].Value; set => containedFields[nameof(PanelObj)].Value = value; }

        public FloorPanelMasterRow()
        {
            containedFields.Add(nameof(Label), new DataSetInternalField(nameof(Label), ReportStrings.ID.DS_FloorPanelMasterTable_Label, ReportStrings.ID.DS_FloorPanelMasterTable_LabelDescr, typeof(string), string.Empty));
            containedFields.Add(nameof(Level), new DataSetInternalField(nameof(Level), ReportStrings.ID.DS_FloorPanelMasterTable_Level, ReportStrings.ID.DS_FloorPanelMasterTable_LevelDescr, typeof(string), string.Empty));
            containedFields.Add(nameof(LevelID), new DataSetInternalField(nameof(LevelID), ReportStrings.ID.DS_FloorPanelMasterTable_LevelID, ReportStrings.ID.DS_FloorPanelMasterTable_LevelIDDescr, typeof(Guid), Guid.Empty));
            containedFields.Add(nameof(Sheathing), new DataSetInternalField(nameof(Sheathing), ReportStrings.ID.DS_FloorPanelMasterTable_Sheathing, ReportStrings.ID.DS_FloorPanelMasterTable_SheathingDescr, typeof(string), string.Empty));
            containedFields.Add(nameof(Spacing), new DataSetInternalField(nameof(Spacing), ReportStrings.ID.DS_FloorPanelMasterTable_Spacing, ReportStrings.ID.DS_FloorPanelMasterTable_SpacingDescr, typeof(float), 0.0f));
            // Weight uses the same string ID for caption and description, unlike the other fields
            // here.
            containedFields.Add(nameof(Weight), new DataSetInternalField(nameof(Weight), ReportStrings.ID.DS_FloorPanelMasterTable_Weight, ReportStrings.ID.DS_FloorPanelMasterTable_Weight, typeof(float), 0.0f));
            containedFields.Add(nameof(PanelArea), new DataSetInternalField(nameof(PanelArea), ReportStrings.ID.DS_FloorPanelMasterTable_PanelArea, ReportStrings.ID.DS_FloorPanelMasterTable_PanelAreaDescr, typeof(float), 0.0f));
            // The ThisRow entry defaults to this, which makes it self-referential from
            // construction. It is the only entry in this row that receives the extra false
            // argument.
            containedFields.Add(nameof(ThisRow), new DataSetInternalField(nameof(ThisRow), ReportStrings.ID.DS_Commons_ThisRow, ReportStrings.ID.DS_Commons_ThisRowDescr, typeof(IDataRow), this, false));
            // PanelUniqueID, Portal and PanelObj take their captions from the shared DS_Commons
            // IDs that the decking row also uses.
            containedFields.Add(nameof(PanelUniqueID), new DataSetInternalField(nameof(PanelUniqueID), ReportStrings.ID.DS_Commons_PanelID, ReportStrings.ID.DS_Commons_PanelIDDescr, typeof(string), string.Empty));
            containedFields.Add(nameof(Portal), new DataSetInternalField(nameof(Portal), ReportStrings.ID.DS_Commons_Portal, ReportStrings.ID.DS_Commons_PortalDescr, typeof(object), null));
            containedFields.Add(nameof(PanelObj), new DataSetInternalField(nameof(PanelObj), ReportStrings.ID.DS_Commons_Panel, ReportStrings.ID.DS_Commons_PanelDescr, typeof(object), null));
        }
        /// <summary>
        /// this() must run before the assignments so the keys exist. A null rowToCopy throws at the
        /// first property read.
        /// </summary>
        public FloorPanelMasterRow(FloorPanelMasterRow rowToCopy) : this()
        {
            Label = rowToCopy.Label;
            Level = rowToCopy.Level;
            LevelID = rowToCopy.LevelID;
            Sheathing = rowToCopy.Sheathing;
            Spacing = rowToCopy.Spacing;
            Weight = rowToCopy.Weight;
            PanelArea = rowToCopy.PanelArea;
            // Rebinds ThisRow to the copy instead of taking the source's value, so the copy's
            // self-reference never leads back to rowToCopy.
            ThisRow = this;
            PanelUniqueID = rowToCopy.PanelUniqueID;
            Portal = rowToCopy.Portal;
            PanelObj = rowToCopy.PanelObj;
        }
    }
}
