using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.Security;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// The Bill Of Materials table.
    /// </summary>
    public class BillOfMaterialsTable : BaseReportingTable
    {
        /// <summary>
        /// The data set name.
        /// </summary>
        public override string DataSetName
        {
            // This name is a fixed key rather than a translated string; other code may look the
            // data set up by it, so it should not be renamed lightly.
            get { return @"BillOfMaterials"; }
        }

        /// <summary>
        /// The data set display name.
        /// </summary>
        public override string DataSetDisplayName
        {
            get { return ReportStrings.Text(ReportStrings.ID.ID_1109_UI_REORT_BILL_OF_MATERIALS_TABLE_NAME); }
        }

        /// <summary>
        /// The data set description.
        /// </summary>
        public override string DataSetDescription
        {
            get { return ReportStrings.Text(ReportStrings.ID.ID_1110_UI_REORT_BILL_OF_MATERIALS_TABLE_INFO); }
        }

        /// <summary>
        /// The data set category.
        /// </summary>
        public override string DataSetCategory
        {
            get { return ReportStrings.Text(ReportStrings.ID.ID_1111_UI_REPORT_MATERIAL_COORDINATES); }
        }

        /// <summary>
        /// Determines whether the data set has a valid license for the current user.
        /// Some data sets contain proprietary information and cannot be viewed
        /// without the proper license.
        /// </summary>
        public override bool ValidLicensing
        {
            // Unlike the bracing check table, this data set needs the StrongBOM option, so a user
            // with only the Basic license does not pass this check.
            get { return SecurityChecker.IsOptionSelected(LicenseCategory.StrongBOM); }
        }

        /// <summary>
        /// Whether the dataset should be visible to users.
        /// </summary>
        public override bool IsVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Defines query parameters for the data set.
        /// </summary>
        public override List<QueryParameterDescriptor> QueryParameters
        {
            // A new empty list is built on every read, so no query parameters are offered and
            // changes to the returned list are not kept.
            get { return new List<QueryParameterDescriptor>(); }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public BillOfMaterialsTable()
        {
        }

        /// <summary>
        /// Creates a new row.
        /// </summary>
        /// <returns></returns>
        public override IDataRow NewRow()
        {
            return new BillOfMaterialsRow();
        }

        /// <summary>
        /// Clones an existing row, and adds it to a the data set.
        /// </summary>
        /// <param name="rowToCopy"></param>
        /// <returns></returns>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // Any row that is not a BillOfMaterialsRow, including null, fails this type test, so
            // nothing is added and the caller gets null back.
            if (rowToCopy is BillOfMaterialsRow)
            {
                // The copy is a separate row built by the copy constructor, so later changes to it
                // do not write into the fields of rowToCopy.
                BillOfMaterialsRow newRow = new BillOfMaterialsRow(rowToCopy as BillOfMaterialsRow);

                // The copy is added to this table before it is returned, so callers must not add
                // it a second time.
                base.Add(newRow);

                return newRow;
            }

            return null;
        }
    }
}
