/*
 * Describes a reporting data set with a fixed name, localized display text and no query
 * parameters, whose rows are PlanViewMaterialListRow objects that it creates or copies into the
 * table.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	public class PlanViewMaterialListTable : OfsDataProvider.BaseReportingTable
	{
		public override string DataSetName => "PlanViewMaterialList";

		public override string DataSetDisplayName => ReportStrings.Text(ReportStrings.ID.PlanViewMaterialList_DisplayName);

		public override string DataSetDescription => ReportStrings.Text(ReportStrings.ID.PlanViewMaterialList_Description);

		public override string DataSetCategory => ReportStrings.Text(ReportStrings.ID.PlanViewMaterialList_Category);

		public override bool ValidLicensing => true;

		public override bool IsVisible => true;

		/// <summary>
		/// Each read builds a new empty list, so the data set takes no query parameters.
		/// </summary>
		public override List<QueryParameterDescriptor> QueryParameters => new List<QueryParameterDescriptor>();

		/// <summary>
		/// Unlike GetNewCopiedRow, this method does not call Add itself.
		/// </summary>
		public override OfsDataProvider.IDataRow NewRow()
		{
			return new PlanViewMaterialListRow();
		}

		public override OfsDataProvider.IDataRow GetNewCopiedRow(OfsDataProvider.IDataRow rowToCopy)
		{
			// Null and rows of any other type fail this check and yield null without touching the
			// table.
			if (rowToCopy is PlanViewMaterialListRow)
			{
				PlanViewMaterialListRow planViewMaterialListRow = new PlanViewMaterialListRow(rowToCopy as PlanViewMaterialListRow);
				Add(planViewMaterialListRow);
				return planViewMaterialListRow;
			}
			return null;
		}
	}
}
