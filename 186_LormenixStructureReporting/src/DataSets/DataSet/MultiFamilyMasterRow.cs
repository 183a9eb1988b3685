/*
 * Defines one report row for the MultiFamilyMaster data set, holding two strings and three Guids
 * in the inherited containedFields collection keyed by field name. The default constructor
 * registers each field with its localized string IDs, type and default, and the typed properties
 * read and cast those entries. The copy constructor runs the default constructor first so the
 * entries exist, then copies each value through the properties.
 */
using System;

using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class MultiFamilyMasterRow : BaseReportingRow
    {
        /// <summary>
        /// Each key string here must match the one registered in the constructor. A mismatch is not
        /// caught at compile time and only fails when that property is used.
        /// </summary>
        public string MFBaseUnit
        {
            set { containedFields["MFBaseUnit"].Value = value; }
            get { return (string)containedFields["MFBaseUnit"].Value; }
        }
        public string MFRefUnit
        {
            set { containedFields["MFRefUnit"].Value = value; }
            get { return (string)containedFields["MFRefUnit"].Value; }
        }
        public Guid MFRefUnitID
        {
            set { containedFields["MFRefUnitID"].Value = value; }
            get { return (Guid)containedFields["MFRefUnitID"].Value; }
        }
        public Guid ParentID
        {
            set { containedFields["ParentID"].Value = value; }
            get { return (Guid)containedFields["ParentID"].Value; }
        }
        public Guid LevelID
        {
            set { containedFields["LevelID"].Value = value; }
            get { return (Guid)containedFields["LevelID"].Value; }
        }


        /// <summary>
        /// Strings default to string.Empty and Guids to Guid.Empty, so the boxed defaults match the
        /// (string) and (Guid) casts in the getters.
        /// </summary>
        public MultiFamilyMasterRow()
        {
            containedFields.Add("MFBaseUnit", new DataSetInternalField("MFBaseUnit",
                    ReportStrings.ID.IDS_MFBASEUNIT_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_MFBASEUNIT_COLUMN_DESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("MFRefUnit", new DataSetInternalField("MFRefUnit",
                    ReportStrings.ID.IDS_MFREFUNIT_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_MFREFUNIT_COLUMN_DESCRIPTION, typeof(string), string.Empty));
            containedFields.Add("MFRefUnitID", new DataSetInternalField("MFRefUnitID",
                    ReportStrings.ID.IDS_MFREFUNITID_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_MFREFUNITID_COLUMN_DESCRIPTION, typeof(Guid), Guid.Empty));
            containedFields.Add("ParentID", new DataSetInternalField("ParentID",
                    ReportStrings.ID.IDS_PARENTID_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_PARENTID_COLUMN_DESCRIPTION, typeof(Guid), Guid.Empty));
            containedFields.Add("LevelID", new DataSetInternalField("LevelID",
                    ReportStrings.ID.IDS_LEVELID_COLUMN_DISPLAY_NAME,
                    ReportStrings.ID.IDS_LEVELID_COLUMN_DESCRIPTION, typeof(Guid), Guid.Empty));

        }
        /// <summary>
        /// A null rowToCopy throws on the first read. A field added to the default constructor
        /// needs its own line here, or the copy keeps the default value for it.
        /// </summary>
        public MultiFamilyMasterRow(MultiFamilyMasterRow rowToCopy)
            : this()
        {
            MFBaseUnit = rowToCopy.MFBaseUnit;
            MFRefUnit = rowToCopy.MFRefUnit;
            MFRefUnitID = rowToCopy.MFRefUnitID;
            ParentID = rowToCopy.ParentID;
            LevelID = rowToCopy.LevelID;

        }
    }
}
