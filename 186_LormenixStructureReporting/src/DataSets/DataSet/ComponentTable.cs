/*
 * Describes the "Component" report data set: a fixed name, localized display name, description and
 * category looked up by string ID, constant visibility, a CAD licence check and four query
 * parameters. Its rows are ComponentRow instances, either created blank by NewRow or duplicated
 * from an existing ComponentRow by GetNewCopiedRow.
 */
using System.Collections.Generic;

using Daldaren.Security;

using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	public class ComponentTable : BaseReportingTable
	{
		public ComponentTable ()
		{

		}

		public override string DataSetName
		{
			get
			{
				return "Component";
			}
		}

		public override string DataSetDisplayName
		{
			get
			{
				return ReportStrings.Text (( ReportStrings.ID ) 645 );
			}
		}

		public override string DataSetDescription
		{
			get
			{
				return ReportStrings.Text (( ReportStrings.ID ) 646 );
			}
		}

		public override string DataSetCategory
		{
			get
			{
				return ReportStrings.Text (( ReportStrings.ID ) 647 );
			}
		}

		public override bool ValidLicensing
		{
			get
			{
				// Only the CAD option is passed, so availability depends on that single licence
				// category.
				return SecurityChecker.IsOptionSelected (new LicenseCategory[] { LicenseCategory.CAD });
			}
		}

		public override bool IsVisible
		{
			get
			{
				return true;
			}
		}

		public override List<QueryParameterDescriptor> QueryParameters
		{
			get
			{
				// A new list is built on every read, so changes a caller makes to it never reach
				// later reads.
				return new List<QueryParameterDescriptor>() { new QueryParameterDescriptor("ShowComponentCRI", ReportStrings.Text((ReportStrings.ID)5271), ReportStrings.Text((ReportStrings.ID)5270)),
                    new QueryParameterDescriptor("WallTypes",ReportStrings.Text((ReportStrings.ID)5273), ReportStrings.Text((ReportStrings.ID)5272)),
                    new QueryParameterDescriptor("ComponentSort", ReportStrings.Text((ReportStrings.ID)5275), ReportStrings.Text((ReportStrings.ID)5274)),
                    new QueryParameterDescriptor("MeasureCripplesFrom", ReportStrings.Text((ReportStrings.ID)5277), ReportStrings.Text((ReportStrings.ID)5276))
                };
			}
		}

		public override IDataRow NewRow ()
		{
			return new ComponentRow ();
		}

		public override IDataRow GetNewCopiedRow ( IDataRow rowToCopy )
		{
			// Only ComponentRow inputs are copied; any other row type, or null, returns null and
			// adds nothing.
			if (rowToCopy is ComponentRow copiedItem)
			{
				ComponentRow newItem = new ComponentRow (copiedItem);
				// Unlike NewRow, this also hands the copy to Add before returning it.
				Add (newItem);
				return newItem;
			}
			return null;
		}
	}
}
