/*
 * Orders order transaction context parts using a cached list of (long, int, string) tuples.
 * Prepare fetches that list once per batch from DataProviderManagerBC.GetProjectTreeSortOrder.
 * Compare hands it and the two parts to SortSettings.CompareValues, so Prepare has to run before
 * any Compare call.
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

	public class OrderTransactionSortOrderSort : DataSort
	{
		private IList<Tuple<long, int, string>> _list;
		private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase);
			private SortSettings sortSettings = new SortSettings();

		public OrderTransactionSortOrderSort()
			: base(new System.Guid("C9D6C5CA-EE58-4E1A-AE2E-61C40C2E4688"),
				   ResourceHelper.GetResourceString("SortName_OrderTransactionSortOrder"),
				   DataContextType.Transaction, false)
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
