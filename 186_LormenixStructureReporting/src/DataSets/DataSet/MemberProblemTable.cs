/*
 * Describes the "MemberProblem" reporting dataset: a fixed internal name, localized display name,
 * description and category, permanent licensing and visibility, and two query parameters. New rows
 * are always MemberProblemRow instances, and copying produces a MemberProblemRow that is added to
 * this table before it is returned.
 */
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class MemberProblemTable : BaseReportingTable
    {
        /// <summary>
        /// Unlike the display properties below, the dataset name is a fixed literal rather than a
        /// localized string.
        /// </summary>
        public override string DataSetName => "MemberProblem"; 
        public override string DataSetDisplayName => ReportStrings.Text(ReportStrings.ID.ReportingMemberProblem_TableDisplayName);
        public override string DataSetDescription => ReportStrings.Text(ReportStrings.ID.ReportingMemberProblem_TableDescription);
        public override string DataSetCategory => ReportStrings.Text(ReportStrings.ID.ReportingMemberProblem_TableCategory);
        public override bool ValidLicensing => true;
        public override bool IsVisible => true;

        /// <summary>
        /// The getter builds a new list on every read, so the localized strings are looked up again
        /// each time and changes made to a returned list are not kept.
        /// </summary>
        public override List<LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor> QueryParameters => new List<LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor>()
        {
            // Report type parameter
            new LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor("MemberProblemReportType",
                                                                          ReportStrings.Text(ReportStrings.ID.ReportingMemberProblem_ParameterReportType),
                                                                          ReportStrings.Text(ReportStrings.ID.ReportingMemberProblem_ParameterReportTypeDescription)),

            new LormeNix.Reporting.ReportEngine.DataProvider.QueryParameterDescriptor("RunAllEntities",
                                                                          ReportStrings.Text(ReportStrings.ID.ReportingMemberProblem_ParameterRunAllEntities),
                                                                          ReportStrings.Text(ReportStrings.ID.ReportingMemberProblem_ParameterRunAllEntitiesDescription))
        };

        public MemberProblemTable() { }

        public override IDataRow NewRow()
        {
            return new MemberProblemRow();
        }

        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // Only MemberProblemRow inputs are copied, using the row's copy constructor.
            if (rowToCopy is MemberProblemRow)
            {
                MemberProblemRow problemCopy = new MemberProblemRow((rowToCopy as MemberProblemRow));
                // The copy is added to this table before it is returned, so the caller receives a
                // row that is already in the table.
                this.Add(problemCopy);

                return problemCopy;
            }

            // A null input or a row of any other type fails the type check, so null is returned
            // and nothing is added.
            return null;
        }
    }
}
