/*
 * Describes the additional-materials data set to the reporting engine: its fixed name, localized
 * display name, description, category, and licensing and visibility flags. It declares no query
 * parameters. Rows are produced as AdditionalMaterialsRow instances, either blank through NewRow
 * or, through GetNewCopiedRow, as copies that are also added to this table.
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
using LormeNix.Materials.API;
using LormeNix.Materials.Model;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	public class AdditionalMaterialsTable : BaseReportingTable
	{
		public AdditionalMaterialsTable()
		{
		}

		public override string DataSetName
		{
			get
			{
				// Note that this name cannot have spaces.
				return "AdditionalMaterials";
			}
		}

		public override string DataSetDisplayName
		{
			get
			{
				return ReportStrings.Text(ReportStrings.ID.AdditionalMat_AdditionalMats );
			}
		}

		public override string DataSetDescription
		{
			get
			{
				return ReportStrings.Text(ReportStrings.ID.AdditionalMat_AdditionalMatsDesc);
			}
		}

		public override string DataSetCategory
		{
			get
			{
				return ReportStrings.Text(ReportStrings.ID.RepFac_GeneralCategory);
			}
		}

		public override bool ValidLicensing
		{
			get
			{
				// Always true, so no license option is checked for this data set.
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
				// A new empty list on every call, so a caller that changes the returned list does
				// not affect later calls.
				return new List<QueryParameterDescriptor>();
			}
		}

		public override IDataRow NewRow()
		{
			return new AdditionalMaterialsRow();
		}

		public override IDataRow GetNewCopiedRow( IDataRow rowToCopy)
		{
			// Only an AdditionalMaterialsRow is copied. Any other row type, or null, fails the is
			// test and yields null without adding anything to the table.
			if (rowToCopy is AdditionalMaterialsRow)
			{
				AdditionalMaterialsRow newRow = new AdditionalMaterialsRow(rowToCopy as AdditionalMaterialsRow);
				Add(newRow);

				return newRow;
			}

			return null;

		}

	}//End AdditionalMaterialsTable Class

}//End LormeNix.Structure.Reporting.DataSets.DataSet namespace
