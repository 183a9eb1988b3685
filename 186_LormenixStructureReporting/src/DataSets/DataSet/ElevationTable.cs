using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.Security;
using System.Collections.Generic;
using System.Data;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	public class ElevationTable : BaseReportingTable, Panel.Utils.ICreateNotchingRows, Panel.Utils.ICreateSheathingFastenerGeneralRows
	{
		#region Reporting Table Implementation

		/// <summary>
		/// Get the name of this data set
		/// </summary>
		public override string DataSetName
		{
			// This fixed name identifies the data set, unlike the display name below, which comes
			// from the localized report strings.
			get { return "Elevation"; }
		}

		public override string DataSetDisplayName
		{
			get { return ReportStrings.Text(ReportStrings.ID.RPT_DT_TABLE_ELEVATION); }
		}

		public override string DataSetDescription
		{
			get { return ReportStrings.Text(ReportStrings.ID.RPT_DT_TABLE_ELEVATION_DESC); }
		}

		public override string DataSetCategory
		{
			get { return ReportStrings.Text(ReportStrings.ID.RPT_DT_LABEL_TABLE_CATEGORY_SHOP_FLOOR); }
		}

		/// <summary>
		/// Checks if the dataset's category is licensed by comparing it to the list of the
		/// user's license categories.
		/// </summary>
		/// <returns>true if can be licensed. false if the category is not one of the user's licensed categories.</returns>
		public override bool ValidLicensing
		{
			// Licensing depends only on the Structure option; the category shown to users has no
			// effect on it.
			get { return SecurityChecker.IsOptionSelected(LicenseCategory.Structure); }
		}

		/// <summary>
		/// Indicates if this data set should be shown.
		/// </summary>
		/// <returns>true indicates visible. false indicates hidden</returns>
		public override bool IsVisible
		{
			get { return true; }
		}

		public override List<QueryParameterDescriptor> QueryParameters
		{
			get
			{
				// A new list is built on every read, so changes made to the returned list are not
				// kept by the table.
				return new List<QueryParameterDescriptor>
				{
					new QueryParameterDescriptor("IncludeLaborWorkTypes", ReportStrings.Text(ReportStrings.ID.RPT_DT_PARM_NAME_WALL_LABOR_INCLUDE_LABOR), ReportStrings.Text(ReportStrings.ID.RPT_DT_PARM_DESC_WALL_LABOR_INCLUDE_ADDITIONAL_LABOR)),
					new QueryParameterDescriptor("BundleOrderSelected", ReportStrings.Text(ReportStrings.ID.RPT_DT_PARM_NAME_BUNDLE_DEFINED_ORDER), ReportStrings.Text(ReportStrings.ID.RPT_DT_PARM_DESC_BUNDLE_DEFINED_ORDER)),
					new QueryParameterDescriptor("WallTypeSelected", ReportStrings.Text(ReportStrings.ID.RPT_DT_PARM_NAME_BUNDLE_WALL_TYPE), ReportStrings.Text(ReportStrings.ID.RPT_DT_PARM_DESC_BUNDLE_WALL_TYPE))
				};
			}
		}
		public ElevationTable()
			: base()
		{
		}

		/// <summary>
		/// Create a new concrete row object (ElevationRow in this case) from the current table schema .
		/// </summary>
		public override IDataRow NewRow()
		{
			return new ElevationRow();
		}

		public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
		{
			ElevationRow newRow = null;

			// Rows of any other type are neither copied nor added, so callers get null back and
			// must check for it before using the result.
			if (rowToCopy is ElevationRow)
			{
				newRow = new ElevationRow(rowToCopy as ElevationRow);
				// The copy is added to this table before it is returned, so callers must not add
				// it again or it will appear twice.
				Add(newRow);
			}

			return newRow;
		}
		#endregion
	}
}
