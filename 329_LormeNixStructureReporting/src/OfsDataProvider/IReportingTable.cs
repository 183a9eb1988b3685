/*
 * Represents a reporting dataset as a table of IDataRow rows sharing internal fields. It can
 * build, copy, merge and clear rows, and exposes read-only metadata describing the dataset for
 * display, querying, licensing and visibility.
 */
using LormeNix.Reporting.ReportEngine.DataProvider;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
	public interface IReportingTable
	{
		IDataRow GetNewCopiedRow(IDataRow rowToCopy);
		IDataRow NewRow();
		void Add(IDataRow rowToAdd);
		IDataRow GetRow(int rowToGet);
		IEnumerable<IDataRow> DataRows
		{
			get;
		}
		IEnumerable<DataSetInternalField> DataFields
		{
			get;
		}
		void Clear();
		void Merge(IReportingTable tableToMerge);
		void AddDefaultRow();
		void AddInternalField(DataSetInternalField fieldToAdd);
		string DataSetName { get; }
		List<QueryParameterDescriptor> QueryParameters { get; }
		string DataSetDisplayName { get; }
		string DataSetDescription { get; }
		string DataSetCategory { get; }
		bool ValidLicensing { get; }
		bool IsVisible { get; }
	}
}
