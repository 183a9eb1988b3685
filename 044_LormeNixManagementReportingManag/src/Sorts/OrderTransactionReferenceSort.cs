/*
 * Orders order transaction context parts by reference. Prepare fetches (long, string) pairs for
 * the whole batch from DataProviderManagerBC.GetCommonEntityReference. Compare hands those pairs
 * and both parts to SortSettings.Compare, so Prepare must come first.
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
	public class OrderTransactionReferenceSort : DataSort
	{
		private IList<Tuple<long, string>> _list;
		private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase);
			private SortSettings sortSettings = new SortSettings();

		public OrderTransactionReferenceSort()
			: base(new System.Guid("A9543DF1-1EE9-47D2-917B-B878BDCF88E1"),
				   ResourceHelper.GetResourceString("SortName_OrderTransactionReference"),
				   DataContextType.Transaction, false)
		{
		}
		
		public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
		{
			// Reset on every Prepare, so pairs from an earlier batch never remain.
			this._list = new List<Tuple<long, string>>();
			// An empty batch skips the service call and leaves an empty list instead of null.
			if (itemsToBeSorted.Any())
			{
				this._list = DataProviderManagerBC.Instance.GetCommonEntityReference(itemsToBeSorted);
			}
		}
		
		public override int Compare(DataContextPart part1, DataContextPart part2)
		{
			return sortSettings.Compare(this._list, part1, part2);
		}
	}
}
