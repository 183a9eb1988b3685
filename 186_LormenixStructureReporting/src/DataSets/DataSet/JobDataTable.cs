/*
 * Describes the JobData report data set to the reporting engine: how it creates and copies
 * JobDataRow instances, its fixed name, its looked-up title, description and category, and two
 * query parameters. Licensing never hides it, and it is always visible.
 */
using System;
using System.Collections.Generic;

using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class JobDataTable : BaseReportingTable
    {
        // Constructors -------------------------------------------------------

        public JobDataTable() { }

        // Public access ------------------------------------------------------

        public override IDataRow NewRow()
        {
            // Returns a blank row without adding it to the table; only GetNewCopiedRow calls Add.
            return new JobDataRow();
        }

        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // A null argument or any other row type fails this test, so the method returns null
            // and adds nothing.
            if (rowToCopy is JobDataRow)
            {
                JobDataRow newRow = new JobDataRow(rowToCopy as JobDataRow);
                Add(newRow);
                return newRow;
            }
            return null;
        }

        public override String DataSetName
        {
            get
            {
                return "JobData";
            }
        }

        public override String DataSetDisplayName
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.LormeNixJob_Title);
            }
        }

        public override String DataSetDescription
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.QueryLormeNixJobInfo);
            }
        }

        public override String DataSetCategory
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.JobTabDescription);
            }
        }

        public override Boolean ValidLicensing
        {
            get
            {
                // This data should always be present, regardless of licensing.
                return true;
            }
        }

        public override Boolean IsVisible
        {
            get { return true; }
        }

        public override List<QueryParameterDescriptor> QueryParameters
        {
            get
            {
                // Built fresh on each read, so callers cannot change the set. There are two
                // entries, keyed "IncludeMBAAttributes" and "IncludeBracingCheck", and each pairs
                // its key with a prompt title and a prompt body looked up through
                // ReportStrings.Text.
                return new List<QueryParameterDescriptor>
				{
					new QueryParameterDescriptor("IncludeMBAAttributes", ReportStrings.Text(ReportStrings.ID.ShowMBADispatchLevels_Prompt_Title), ReportStrings.Text(ReportStrings.ID.ShowMBADispatchLevels_Prompt_Body)),
					new QueryParameterDescriptor("IncludeBracingCheck", ReportStrings.Text(ReportStrings.ID.ShowBracingCheckIcon_Prompt_Title), ReportStrings.Text(ReportStrings.ID.ShowBracingCheckIcon_Prompt_Body))
				};
            }
        }
    }
}
