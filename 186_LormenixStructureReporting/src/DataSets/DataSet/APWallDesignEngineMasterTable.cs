/*
 * Supplies a reporting data set whose rows are APWallDesignEngineMasterRow objects, offered only
 * under the TrussEngineering configuration and taking no query parameters. NewRow only creates a
 * row, while GetNewCopiedRow also adds its copy to this table.
 */
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Settings;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.Utilities;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	// Inside the namespace, so that it comes before the namespace LormeNix.Configuration (part 303).
	using Configuration = LormeNix.Settings.Configuration;
	public class APWallDesignEngineMasterTable : BaseReportingTable
	{
		public override string DataSetName => "APWallDesignEngineMaster";
		public override string DataSetDisplayName => ReportStrings.Text(ReportStrings.ID.ESAP_LABEL);
		public override string DataSetDescription => ReportStrings.Text(ReportStrings.ID.ESAP_DESCRIPTION);
		public override string DataSetCategory => ReportStrings.Text(ReportStrings.ID.CATEGORY_SYSTEM);

		/// <summary>
		/// Licensing and visibility use the same configuration check, so they always agree.
		/// </summary>
		public override bool ValidLicensing => ProgramConfiguration.IsCurrentConfiguration(Configuration.TrussEngineering);
		public override bool IsVisible => ProgramConfiguration.IsCurrentConfiguration(Configuration.TrussEngineering);
		/// <summary>
		/// Each read returns a new empty list.
		/// </summary>
		public override List<QueryParameterDescriptor> QueryParameters => new List<QueryParameterDescriptor>();

		public APWallDesignEngineMasterTable() { }

		public override IDataRow NewRow()
		{
			// This method does not add the row to the table.
			return (new APWallDesignEngineMasterRow());
		}

		public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
		{
			// Null or rows of any other type fail this test, so nothing is added and null is
			// returned.
			if (rowToCopy is APWallDesignEngineMasterRow)
			{
				APWallDesignEngineMasterRow newblahRow = new APWallDesignEngineMasterRow(rowToCopy as APWallDesignEngineMasterRow);
				this.Add(newblahRow);
				return newblahRow;
			}
			return null;
		}
	}
}
