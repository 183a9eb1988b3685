/*
 * Reporting table for the APLinearDesignMaster data set: it exposes a fixed key, localized display
 * text, no query parameters, and a visibility flag tied to the running program configuration. Rows
 * are APLinearDesignMasterRow instances, made empty by NewRow or copied by GetNewCopiedRow.
 */
using System;
using System.Collections.Generic;

using LormeNix.Geometry.Objects;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;


namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class APLinearDesignMasterTable : BaseReportingTable
    {
        /// <summary>
        /// Fixed, non-localized key for the data set, unlike the display name, description and
        /// category below, which are looked up in ReportStrings.
        /// </summary>
        public override string DataSetName
        {
            get { return "APLinearDesignMaster"; }
        }

        public override string DataSetDisplayName
        {
            get { return ReportStrings.Text(ReportStrings.ID.APLinearDesignMaster_DisplayName); }
        }

        public override string DataSetDescription
        {
            get { return ReportStrings.Text(ReportStrings.ID.APLinearDesignMaster_DisplayDescription); }
        }

        public override string DataSetCategory
        {
            get { return ReportStrings.Text(ReportStrings.ID.APLinearDesignMaster_DisplayCategory); }
        }

        public override Boolean ValidLicensing
        {
            get { return true; }
        }

        public override Boolean IsVisible
        {
            // Visible only when the current program configuration is Invest, so the data set is
            // hidden under any other configuration.
            get { return Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Invest); }
        }

        public override List<LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor> QueryParameters
        {
            get
            {
                // A new empty list is built on each read, so callers never share it and the data
                // set takes no query parameters.
                List<LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor> queryParameters = new List<LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor>();

                return queryParameters;
            }
        }

        public APLinearDesignMasterTable() { }

        public override IDataRow NewRow()
        {
            return new APLinearDesignMasterRow();
        }

        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // Only rows of this table's own row type are copied; any other row, or null, gives
            // null and the table is left unchanged.
            if (rowToCopy is APLinearDesignMasterRow)
            {
                APLinearDesignMasterRow newRow = new APLinearDesignMasterRow(rowToCopy as APLinearDesignMasterRow);
                // The copy is added to this table before it is returned, so the caller does not
                // add it again.
                this.Add(newRow);

                return newRow;
            }

            return null;
        }
    }
}
