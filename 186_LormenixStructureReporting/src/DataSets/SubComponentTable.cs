/*
 * Describes the sub-component library data set to the reporting engine through a fixed internal
 * name, a localized display name, description and category, a licence check and three query
 * parameters. It also creates the set's rows as SubComponentRow objects, either empty or copied
 * from an existing row.
 */
using Daldaren.Security;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Structure.Reporting.DataSets
{
    public class SubComponentTable : BaseReportingTable
    {
        #region Properties
        /// <summary>
        /// The name is a fixed key, unlike the display name, description and category, which come
        /// from localized strings.
        /// </summary>
        public override string DataSetName
        {
            get { return "SubComponent"; }
        }
        public override string DataSetDisplayName
        {
            get
            {
                return (ReportStrings.Text(ReportStrings.ID.SubComponentLabel));
            }
        }

        public override string DataSetDescription
        {
            get
            {
                return (ReportStrings.Text(ReportStrings.ID.SubComponentDescription));
            }
        }

        public override string DataSetCategory
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.Library);
            }
        }

        /// <summary>
        /// Valid only while the LibraryData licence option is selected; the check runs again on
        /// every read.
        /// </summary>
        public override bool ValidLicensing
        {
            get
            {
                return SecurityChecker.IsOptionSelected(LicenseCategory.LibraryData);
            }
        }

        public override bool IsVisible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A new list is built on each read, so changes to a returned list do not reach later
        /// reads. The parameter names are fixed keys, while their summary and description texts are
        /// localized.
        /// </summary>
        public override List<QueryParameterDescriptor> QueryParameters
        {
            get
            {
                return new List<QueryParameterDescriptor>
                {
                    new QueryParameterDescriptor("IncludeWallTypes",
                        ReportStrings.Text(ReportStrings.ID.IncludeWallTypes_Summary),
                        ReportStrings.Text(ReportStrings.ID.IncludeWallTypes_Description)),
                    new QueryParameterDescriptor("IncludeMultiPlyStuds",
                        ReportStrings.Text(ReportStrings.ID.IncludeMultiPlyStuds_Summary),
                        ReportStrings.Text(ReportStrings.ID.IncludeMultiPlyStuds_Summary)),
                    new QueryParameterDescriptor("BundleSorting",
                        ReportStrings.Text(ReportStrings.ID.BundleSorting_Summary),
                        ReportStrings.Text(ReportStrings.ID.BundleSorting_Description))
                };
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns a new empty row without adding it to the table, unlike GetNewCopiedRow.
        /// </summary>
        public override IDataRow NewRow()
        {
            return new SubComponentRow();
        }

        /// <summary>
        /// Only a SubComponentRow is copied, and the copy is added to this table before it is
        /// returned. Any other row type, and also null, returns null without adding anything.
        /// </summary>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            if (rowToCopy is SubComponentRow)
            {
                var row = new SubComponentRow(rowToCopy as SubComponentRow);
                Add(row);
                return row;
            }
            return null;
        }
        #endregion
    }
}
