/*
 * Describes the site-loading angle-of-rotation data set to the reporting engine. It has a fixed
 * internal name and localized display, description and category strings, reports itself as
 * licensed and visible, and takes no query parameters. Its factory methods produce
 * SiteLoadingAngleOfRotationRow objects.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	public class SiteLoadingAngleOfRotationTable : BaseReportingTable
	{
		public override string DataSetName
		{
			get { return "SiteLoadingAngleOfRotation"; }
		}

		public override string DataSetDisplayName
		{
			get { return ReportStrings.Text(ReportStrings.ID.SiteLoadingAngleOfRotation_MetaDataDisplayName); }
		}

		public override string DataSetDescription
		{
			get { return ReportStrings.Text(ReportStrings.ID.SiteLoadingAngleOfRotation_MetaDataDescription); }
		}

		public override string DataSetCategory
		{
			get { return ReportStrings.Text(ReportStrings.ID.SiteLoadingAngleOfRotation_Category); }		
		}

		public override bool ValidLicensing
		{
			get { return true; }
		}

		public override bool IsVisible
		{
			get { return true; }
		}

		public override List<QueryParameterDescriptor> QueryParameters
		{
			// A new empty list is built on every get, so anything a caller adds to it is lost.
			get { return new List<QueryParameterDescriptor>(); }
		}

		public SiteLoadingAngleOfRotationTable() : base ()
		{
		}

		/// <summary>
		/// The new row is returned without being added to this table, unlike in GetNewCopiedRow.
		/// </summary>
		public override IDataRow NewRow()
		{
			return new SiteLoadingAngleOfRotationRow();
		}

		public override IDataRow GetNewCopiedRow( IDataRow rowToCopy )
		{
			IDataRow returnRow;
			// A null or any other row type fails this test, so the method returns null and adds
			// nothing. A matching row is copied, added to this table, and then returned.
			if ( rowToCopy is SiteLoadingAngleOfRotationRow )
			{
				SiteLoadingAngleOfRotationRow row = new SiteLoadingAngleOfRotationRow( rowToCopy as SiteLoadingAngleOfRotationRow );
				this.Add( row );
				returnRow = row;
			}
			else
				returnRow = null;
			return returnRow;
		}
	}
}
