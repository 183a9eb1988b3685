/*
 * Builds the SettingInfo report data set, whose rows hold four float load values for the roof top
 * and bottom chords, live and dead. Unlike the truss-based row types, these rows carry no truss
 * GUID or order. The table creates blank rows through NewRow and clones and adds rows through
 * GetNewCopiedRow. Each row stores its values as named entries in the inherited containedFields
 * collection, which the parameterless constructor fills, and its properties unbox them as float.
 */
using System;
using System.Collections.Generic;

using Daldaren.Security;

using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;


namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class SettingInfoTable : BaseReportingTable
    {
        // Constructors -------------------------------------------------------

        public SettingInfoTable() { }


        // Public access ------------------------------------------------------
        public override IDataRow NewRow()
        {
            // The new row is not added to the table; all four loads start at 0.0f.
            return new SettingInfoRow();
        }

        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // Null or any other row type fails this test, so the method returns null without
            // calling Add.
            if (rowToCopy is SettingInfoRow)
            {
                SettingInfoRow newRow = new SettingInfoRow(rowToCopy as SettingInfoRow);
                Add(newRow);
                // Returned only after Add, so each successful copy is also added to this table.
                return newRow;
            }
            return null;
        }

        public override String DataSetName
        {
            get
            {
                // A fixed literal, unlike the three text properties below, which are looked up by
                // ID through ReportStrings.Text.
                return "SettingInfo";
            }
        }


        public override String DataSetDisplayName
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.SettingInfo_Title);
            }
        }

        public override String DataSetDescription
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.SettingInfo_Description);
            }
        }

        public override String DataSetCategory
        {
            get
            {                
                return ReportStrings.Text(ReportStrings.ID.SettingInfo_Category);
            }
        }

        public override Boolean ValidLicensing
        {
            get
            {
                return SecurityChecker.IsStructure;
            }
        }

        public override Boolean IsVisible
        {
            get { return true; }
        }

        public override List<QueryParameterDescriptor> QueryParameters
        {
            // A new empty list on each read: no query parameters are offered for this data set.
            get { return new List<QueryParameterDescriptor>(); }
        }
    }

    public class SettingInfoRow : BaseReportingRow
    {
        // Constructors -------------------------------------------------------

        public SettingInfoRow()
        {
            // The default is the float literal 0.0f, not 0.0, because the getters unbox with a
            // float cast, and unboxing a boxed double as float throws InvalidCastException.
            containedFields.Add("RoofLoadingTopChordLiveLoad", new DataSetInternalField("RoofLoadingTopChordLiveLoad", ReportStrings.ID.SettingInfo_RoofLoadingTopChordLiveLoad, ReportStrings.ID.SettingInfo_RoofLoadingTopChordLiveLoad_Description, typeof(float), 0.0f));
            containedFields.Add("RoofLoadingTopChordDeadLoad", new DataSetInternalField("RoofLoadingTopChordDeadLoad", ReportStrings.ID.SettingInfo_RoofLoadingTopChordDeadLoad, ReportStrings.ID.SettingInfo_RoofLoadingTopChordDeadLoad_Description, typeof(float), 0.0f));
            containedFields.Add("RoofLoadingBottomChordLiveLoad", new DataSetInternalField("RoofLoadingBottomChordLiveLoad", ReportStrings.ID.SettingInfo_RoofLoadingBottomChordLiveLoad, ReportStrings.ID.SettingInfo_RoofLoadingBottomChordLiveLoad_Description, typeof(float), 0.0f));
            containedFields.Add("RoofLoadingBottomChordDeadLoad", new DataSetInternalField("RoofLoadingBottomChordDeadLoad", ReportStrings.ID.SettingInfo_RoofLoadingBottomChordDeadLoad, ReportStrings.ID.SettingInfo_RoofLoadingBottomChordDeadLoad_Description, typeof(float), 0.0f));
        }

        // The "copy constructor"
        public SettingInfoRow(SettingInfoRow rowToCopy)
            : this()
        {
            // Safe to assign only because this() has already created all four entries the setters
            // look up by name. A null rowToCopy throws NullReferenceException on this first read.
            RoofLoadingTopChordLiveLoad = rowToCopy.RoofLoadingTopChordLiveLoad;
            RoofLoadingTopChordDeadLoad = rowToCopy.RoofLoadingTopChordDeadLoad;
            RoofLoadingBottomChordLiveLoad = rowToCopy.RoofLoadingBottomChordLiveLoad;
            RoofLoadingBottomChordDeadLoad = rowToCopy.RoofLoadingBottomChordDeadLoad;
        }

        // Public access ------------------------------------------------------

        public float RoofLoadingTopChordLiveLoad
        {
            // The entry's key must match the one added in the constructor exactly; a mismatch
            // fails at lookup when the property is first used.
            get { return (float)containedFields["RoofLoadingTopChordLiveLoad"].Value; }
            set { containedFields["RoofLoadingTopChordLiveLoad"].Value = value; }
        }

        public float RoofLoadingTopChordDeadLoad
        {
            get { return (float)containedFields["RoofLoadingTopChordDeadLoad"].Value; }
            set { containedFields["RoofLoadingTopChordDeadLoad"].Value = value; }
        }

        public float RoofLoadingBottomChordLiveLoad
        {
            get { return (float)containedFields["RoofLoadingBottomChordLiveLoad"].Value; }
            set { containedFields["RoofLoadingBottomChordLiveLoad"].Value = value; }
        }

        public float RoofLoadingBottomChordDeadLoad
        {
            get { return (float)containedFields["RoofLoadingBottomChordDeadLoad"].Value; }
            set { containedFields["RoofLoadingBottomChordDeadLoad"].Value = value; }
        }
    }
}
