/*
 * Orders invoice group context parts using a cached list of (long, int, string) tuples. Prepare
 * fetches that list once per batch from DataProviderManagerBC.GetProjectTreeSortOrder. Compare
 * hands it and the two parts to SortSettings.CompareValues, so Prepare has to run before any
 * Compare call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Sorts
{
	public class InvoiceGroupSortOrderSort : DataSort
	{
		private IList<Tuple<long, int, string>> _list;
		private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase);
			private SortSettings sortSettings = new SortSettings();

		public InvoiceGroupSortOrderSort()
			: base(new System.Guid("24612E42-0305-45B6-A1C6-8B0511F22DD4"),
				   ResourceHelper.GetResourceString("SortName_InvoiceGroupSortOrder"),
				   DataContextType.InvoiceGroup, false)
		{
		}
		
		public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
		{
			// Reset on every Prepare, so tuples from an earlier batch never remain.
			this._list = new List<Tuple<long, int, string>>();

			// With no items the service is not called and the list stays empty rather than null.
			if (itemsToBeSorted.Any())
			{
				this._list = DataProviderManagerBC.Instance.GetProjectTreeSortOrder(itemsToBeSorted);
			}
		}
		
		public override int Compare(DataContextPart part1, DataContextPart part2)
		{
			return sortSettings.CompareValues(this._list, part1, part2);
		}
	}
}
