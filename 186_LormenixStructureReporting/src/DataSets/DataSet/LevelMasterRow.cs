namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    using System;

    using Structure.Reporting.OfsDataProvider;
    using Structure.Reporting.OfsDataProvider.ReportingStrings;

    /// <summary>
    /// A row of the level master dataset
    /// </summary>
    public class LevelMasterRow : BaseReportingRow
    {
        /// <summary>
        /// Gets or sets The ID of the model this row is referring to.
        /// </summary>
        public Guid ID
        {
            // The getter casts straight to Guid, so a field value set to null or another type
            // throws here, not at the point of assignment.
            get { return (Guid)containedFields["ID"].Value; }
            set { containedFields["ID"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the height of the level
        /// </summary>
        public float LevelHeight
        {
            get { return (float)this.containedFields["LevelHeight"].Value; }
            set { this.containedFields["LevelHeight"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the level name that is found on the panel
        /// </summary>
        public string LevelName
        {
            get { return (string)containedFields["LevelName"].Value; }
            set { containedFields["LevelName"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the Level Order
        /// </summary>
        public int LevelOrder
        {
            get { return (int)this.containedFields["LevelOrder"].Value; }
            set { this.containedFields["LevelOrder"].Value = value; }
        }

        /// <summary>
        /// Constructor for a level order row, will also add the datasource specific fields.
        /// </summary>
        public LevelMasterRow()
        {
            // The dictionary keys must match the strings used in the property accessors; a missing
            // key makes that property throw on read and write. The ID field reuses the panel
            // master's ID strings.
            this.containedFields.Add("ID", new DataSetInternalField("ID", ReportStrings.ID.PanelMasterTable_ID_Name, ReportStrings.ID.PanelMasterTable_ID_Descp, typeof(Guid), Guid.Empty));
            this.containedFields.Add("LevelHeight", new DataSetInternalField("LevelHeight", ReportStrings.ID.LevelMasterTable_Height_Name, ReportStrings.ID.LevelMasterTable_Height_Descp, typeof(float), 0f));
            this.containedFields.Add("LevelName", new DataSetInternalField("LevelName", ReportStrings.ID.LevelMasterTable_Name_Name, ReportStrings.ID.LevelMasterTable_Name_Descp, typeof(string), string.Empty));
            // Defaults are zero, empty and Guid.Empty, so a new row has a value in every field and
            // each getter's cast succeeds.
            this.containedFields.Add("LevelOrder", new DataSetInternalField("LevelOrder", ReportStrings.ID.LevelMasterTable_Order_Name, ReportStrings.ID.LevelMasterTable_Order_Descp, typeof(int), 0));
        }

        /// <summary>
        /// Copy from another row in this table.
        /// </summary>
        /// <param name="rowToCopy">the row you would like to copy</param>
        public LevelMasterRow(LevelMasterRow rowToCopy)
            : this()
        {
            // Each value is taken through its typed property, so a copy holds the same Guid,
            // float, string and int as the source row.
            ID = rowToCopy.ID;
            LevelHeight = rowToCopy.LevelHeight;
            LevelName = rowToCopy.LevelName;
            LevelOrder = rowToCopy.LevelOrder;
        }
    }
}
