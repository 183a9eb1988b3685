/*
 * Report row for one item in a floor panel, holding the panel, its floor container and level, and
 * the item's label, type and quantity. Values live in the inherited containedFields collection,
 * keyed by field name. Each typed property reads and writes the entry under its own key, casting
 * on the way in and out. The default constructor must register every key with a default first. The
 * copy constructor reuses it and then copies values across.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class FloorPanelItemsRow : BaseReportingRow
    {
        /// <summary>
        /// Untyped field: whatever object was set is returned with no cast, null by default.
        /// </summary>
        public System.Object Portal
        {
            get { return this.containedFields["Portal"].Value; }
            set { this.containedFields["Portal"].Value = value; }
        }

        public IDataRow ThisRow
        {
            // Holds a reference to a row; by default it is the row itself, so a report can reach
            // the whole row through this one field.
            get { return (IDataRow)this.containedFields["ThisRow"].Value; }
            set { this.containedFields["ThisRow"].Value = (IDataRow)value; }
        }

        public string PanelLabel
        {
            get { return (string)this.containedFields["PanelLabel"].Value; }
            set { this.containedFields["PanelLabel"].Value = (System.String)value; }
        }

        public System.Guid PanelID
        {
            // The stored value is unboxed to Guid, so it must be a boxed Guid; a null or other
            // type there throws on read. The default Guid.Empty meets this.
            get { return (System.Guid)this.containedFields["PanelID"].Value; }
            set { this.containedFields["PanelID"].Value = (System.Guid)value; }
        }

        public string FloorContainerLabel
        {
            get { return (string)this.containedFields["FloorContainerLabel"].Value; }
            set { this.containedFields["FloorContainerLabel"].Value = (System.String)value; }
        }

        public System.Guid FloorContainerID
        {
            get { return (System.Guid)this.containedFields["FloorContainerID"].Value; }
            set { this.containedFields["FloorContainerID"].Value = (System.Guid)value; }
        }

        public string Level
        {
            get { return (string)this.containedFields["Level"].Value; }
            set { this.containedFields["Level"].Value = (System.String)value; }
        }

        public System.Guid LevelID
        {
            get { return (System.Guid)this.containedFields["LevelID"].Value; }
            set { this.containedFields["LevelID"].Value = (System.Guid)value; }
        }

        public string ItemLabel
        {
            get { return (string)this.containedFields["ItemLabel"].Value; }
            set { this.containedFields["ItemLabel"].Value = (System.String)value; }
        }

        public string ItemType
        {
            get { return (string)this.containedFields["ItemType"].Value; }
            set { this.containedFields["ItemType"].Value = (System.String)value; }
        }

        public System.Int16 ItemQuantity
        {
            // An unboxing cast, so the stored value must be a boxed Int16; a boxed value of any
            // other numeric type does not convert and throws on read.
            get { return (System.Int16)this.containedFields["ItemQuantity"].Value; }
            set { this.containedFields["ItemQuantity"].Value = (System.Int16)value; }
        }

        public FloorPanelItemsRow()
        {
            // Each key is registered with the same name the properties index by, plus string IDs
            // for display name and description, the field type and a default value. Renaming a key
            // here without changing its property breaks that property.
            containedFields.Add("Portal", new DataSetInternalField(
                    "Portal", ReportStrings.ID.FloorPanelItem_Portal_DisplayName, ReportStrings.ID.FloorPanelItem_Portal_DisplayDescription,
                    typeof(System.Object), null));
            // The default value is this row, so each new row points to itself.
            containedFields.Add("ThisRow", new DataSetInternalField(
                    "ThisRow", ReportStrings.ID.FloorPanelItem_ThisRow_DisplayName, ReportStrings.ID.FloorPanelItem_ThisRow_DisplayDescription,
                    typeof(IDataRow), this, false));
            // Text fields start as an empty string, not null.
            containedFields.Add("PanelLabel", new DataSetInternalField(
                    "PanelLabel", ReportStrings.ID.FloorPanelItem_PanelLabel_DisplayName, ReportStrings.ID.FloorPanelItem_PanelLabel_DisplayDescription,
                    typeof(System.String), String.Empty));
            // Guid.Empty marks an ID that has not been set yet; the other ID fields use the same
            // default.
            containedFields.Add("PanelID", new DataSetInternalField(
                    "PanelID", ReportStrings.ID.FloorPanelItem_PanelID_DisplayName, ReportStrings.ID.FloorPanelItem_PanelID_DisplayDescription,
                    typeof(System.Guid), Guid.Empty));
            containedFields.Add("FloorContainerLabel", new DataSetInternalField(
                    "FloorContainerLabel", ReportStrings.ID.FloorPanelItem_FloorContainerLabel_DisplayName, ReportStrings.ID.FloorPanelItem_FloorContainerLabel_DisplayDescription,
                    typeof(System.String), String.Empty));
            containedFields.Add("FloorContainerID", new DataSetInternalField(
                    "FloorContainerID", ReportStrings.ID.FloorPanelItem_FloorContainerID_DisplayName, ReportStrings.ID.FloorPanelItem_FloorContainerID_DisplayDescription,
                    typeof(System.Guid), Guid.Empty));
            containedFields.Add("Level", new DataSetInternalField(
                    "Level", ReportStrings.ID.FloorPanelItem_Level_DisplayName, ReportStrings.ID.FloorPanelItem_Level_DisplayDescription,
                    typeof(System.String), String.Empty));
            containedFields.Add("LevelID", new DataSetInternalField(
                    "LevelID", ReportStrings.ID.FloorPanelItem_LevelID_DisplayName, ReportStrings.ID.FloorPanelItem_LevelID_DisplayDescription,
                    typeof(System.Guid), Guid.Empty));
            containedFields.Add("ItemLabel", new DataSetInternalField(
                    "ItemLabel", ReportStrings.ID.FloorPanelItem_ItemLabel_DisplayName, ReportStrings.ID.FloorPanelItem_ItemLabel_DisplayDescription,
                    typeof(System.String), String.Empty));
            containedFields.Add("ItemType", new DataSetInternalField(
                    "ItemType", ReportStrings.ID.FloorPanelItem_ItemType_DisplayName, ReportStrings.ID.FloorPanelItem_ItemType_DisplayDescription,
                    typeof(System.String), String.Empty));
            containedFields.Add("ItemQuantity", new DataSetInternalField(
                    "ItemQuantity", ReportStrings.ID.FloorPanelItem_ItemQuantity_DisplayName, ReportStrings.ID.FloorPanelItem_ItemQuantity_DisplayDescription,
                    typeof(System.Int16), 0));
        }

        /// <summary>
        /// Calling this() first registers every field, so the setters below find their keys before
        /// any value is copied.
        /// </summary>
        public FloorPanelItemsRow(FloorPanelItemsRow rowToCopy)
            : this()
        {
            // The Portal object is assigned as is, not cloned, so the copy and the source refer to
            // the same object.
            this.Portal = rowToCopy.Portal;
            // ThisRow points to the new row, not the source, so that the copy keeps referring to
            // itself as a newly built row does.
            this.ThisRow = this;
            this.PanelLabel = rowToCopy.PanelLabel;
            this.PanelID = rowToCopy.PanelID;
            this.FloorContainerLabel = rowToCopy.FloorContainerLabel;
            this.FloorContainerID = rowToCopy.FloorContainerID;
            this.Level = rowToCopy.Level;
            this.LevelID = rowToCopy.LevelID;
            this.ItemLabel = rowToCopy.ItemLabel;
            this.ItemType = rowToCopy.ItemType;
            // The quantity is read through the source's Int16 property, so the source must hold a
            // boxed Int16 there.
            this.ItemQuantity = rowToCopy.ItemQuantity;
        }
    }
}
