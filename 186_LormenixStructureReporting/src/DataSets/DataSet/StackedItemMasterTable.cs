/*
 * Describes the StackedItemMaster report data set: a fixed name, a localized display name and
 * description, the General category, always licensed and visible, and no query parameters. NewRow
 * returns a fresh StackedItemMasterRow without adding it, while GetNewCopiedRow both copies the
 * row and adds the copy.
 */
using System.Collections.Generic;

using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    #region DataSet Classes

	public class StackedItemMasterTable : BaseReportingTable
	{
		public StackedItemMasterTable() : base()
		{
		}

	    public override string DataSetName
		{
			get { return "StackedItemMaster"; }
		}

		public override string DataSetDisplayName
		{
			get { return ReportStrings.Text(ReportStrings.ID.IDS_DATASET_STACKEDITEMMASTER); }
		}

		public override string DataSetDescription
		{
			get { return ReportStrings.Text(ReportStrings.ID.IDS_DESCRIPTION_STACKEDITEMMASTER); }
		}

		public override string DataSetCategory
		{
			get { return ReportStrings.Text(ReportStrings.ID.IDS_DATASETCATEGORY_GENERAL); }
		}

		public override bool ValidLicensing
		{
			get { return true; }
        }

	    public override bool IsVisible
	    {
	        get { return true; }
	    }

		/// <summary>
		/// Builds a new empty list on every read, so changes a caller makes to it are not kept.
		/// </summary>
		public override List<QueryParameterDescriptor> QueryParameters
		{
			get
			{
			    return new List<QueryParameterDescriptor>();
			}
		}

		public override IDataRow NewRow()
		{
			return new StackedItemMasterRow();
		}

		/// <summary>
		/// The as-cast yields null for a null argument or any other row type; in that case nothing
		/// is added and null is returned, so callers must check the result.
		/// </summary>
		public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
		{
			StackedItemMasterRow newRow =  ((rowToCopy as StackedItemMasterRow) == null) ? null : new StackedItemMasterRow(rowToCopy as StackedItemMasterRow);
			if (newRow != null)
				base.Add(newRow);

			return newRow;
		}
	}
    #endregion
}
