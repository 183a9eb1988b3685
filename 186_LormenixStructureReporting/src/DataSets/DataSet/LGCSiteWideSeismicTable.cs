/*
 * Describes the LGC site-wide seismic data set to the reporting engine, with a fixed name,
 * localized display text, no query parameters, and licensing and visibility fixed to true. Rows
 * are LGCSiteWideSeismicRow instances. NewRow returns a blank one, and GetNewCopiedRow copies a
 * row of that type through its copy constructor and adds the copy to this table.
 */
using System.Collections.Generic;
using LormeNix.Structure.Reporting.ReportFacility.Controls.Grids.Grid;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.ReportFacility;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Common;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using LormeNix.Structure.Reporting.ReportFacility.Controls;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.EntityIntf;
using Daldaren.ModelObject;
using LormeNix.Plugin.Entity;
using LormeNix.Reporting.ReportEngine.DataProvider;
using Daldaren.Calculations;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	public class LGCSiteWideSeismicTable : BaseReportingTable
	{
		public LGCSiteWideSeismicTable()
     	{
		}

		public override string DataSetName
		{
			get
			{
				// Note that this name cannot have spaces.
				return "LGCSiteWideSeismic";
			}
		}

		public override string DataSetDisplayName
		{
			get
			{
				return ReportStrings.Text( ReportStrings.ID.LGCSWSeismic_DataSetDisplayName );
			}
		}

		public override string DataSetDescription
		{
			get
			{
				return ReportStrings.Text( ReportStrings.ID.LGCSWSeismic_Desc );
			}
		}

		public override string DataSetCategory
		{
			get
			{
				// The category comes from the wall take-off string, not from the general category
				// that AdditionalMaterialsTable uses.
				return ReportStrings.Text( ReportStrings.ID.RepFac_WallTakeOff );
			}
		}

		public override bool ValidLicensing
		{
			get
			{
				return true;
			}
		}

		public override bool IsVisible
		{
			get
			{
				return true;
			}
		}

		// Passed Parameter Description
		public override List<QueryParameterDescriptor> QueryParameters
		{
			get
			{
				// A fresh empty list each call, since this data set takes no parameters.
				return new List<QueryParameterDescriptor>();
			}
		}

		public override IDataRow NewRow()
		{
			return new LGCSiteWideSeismicRow();
		}

		public override IDataRow GetNewCopiedRow( IDataRow rowToCopy)
		{
			// The copy is added to this table before it is returned. A row of another type, or
			// null, returns null and leaves the table unchanged.
			if (rowToCopy is LGCSiteWideSeismicRow)
			{
				LGCSiteWideSeismicRow newRow = new LGCSiteWideSeismicRow(rowToCopy as LGCSiteWideSeismicRow);
				Add(newRow);

				return newRow;
			}

			return null;

		}

	}//End LGCSiteWideSeismicTable Class

}//End LormeNix.Structure.Reporting.DataSets.DataSet namespace
