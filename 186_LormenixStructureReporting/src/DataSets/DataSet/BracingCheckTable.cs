using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.Security;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	/// <summary>
	/// The Bracing Check table.
	/// </summary>
	public class BracingCheckTable : BaseReportingTable
	{
		/// <summary>
		/// The data set name.
		/// </summary>
		public override string DataSetName
		{
			// This fixed, untranslated name is a key for the data set, while the display name
			// below is translated.
			get { return @"BracingCheck"; }
		}

		/// <summary>
		/// The data set display name.
		/// </summary>
		public override string DataSetDisplayName
		{
			get { return ReportStrings.Text(ReportStrings.ID.ID_171_UI_REPORT_BRACING_CHECK_NAME); }
		}

		/// <summary>
		/// The data set description.
		/// </summary>
		public override string DataSetDescription
		{
			get { return ReportStrings.Text(ReportStrings.ID.ID_172_UI_REPORT_BRACING_CHECK_DESCRIPTION); }
		}

		/// <summary>
		/// The data set category.
		/// </summary>
		public override string DataSetCategory
		{
			get { return ReportStrings.Text(ReportStrings.ID.ID_173_UI_REPORT_BRACING_CHECK_CATEGORY); }
		}

		/// <summary>
		/// Determines whether the data set has a valid license.
		/// Some data sets contain proprietary information and cannot be viewed
		/// without the proper license.
		/// </summary>
		public override bool ValidLicensing
		{
			// This data set needs only the Basic license option, not the StrongBOM option that the
			// bill of materials table requires.
			get { return SecurityChecker.IsOptionSelected(LicenseCategory.Basic); }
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
			// A new empty list is returned on every read, so this data set has no query
			// parameters.
			get { return new List<QueryParameterDescriptor>(); }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public BracingCheckTable()
		{
		}

		/// <summary>
		/// Creates a new row.
		/// </summary>
		/// <returns></returns>
		public override IDataRow NewRow()
		{
			return new BracingCheckRow();
		}

		/// <summary>
		/// Clones an existing row, and adds it to a the data set.
		/// </summary>
		/// <param name="rowToCopy"></param>
		/// <returns></returns>
		public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
		{
			// This follows the same rule as the bill of materials table: a row of any other type,
			// or null, gives back null and nothing is added.
			if (rowToCopy is BracingCheckRow)
			{
				// The copy constructor of BracingCheckRow builds a separate row, so changes to the
				// copy do not alter rowToCopy.
				BracingCheckRow newRow = new BracingCheckRow(rowToCopy as BracingCheckRow);

				// The copy is added to this table before it is returned, so it must not be added a
				// second time.
				base.Add(newRow);

				return newRow;
			}

			return null;
		}
	}
}
