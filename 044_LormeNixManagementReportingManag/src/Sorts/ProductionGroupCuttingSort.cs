/*
 * Orders production group context parts using (long, int, string) tuples from
 * DataProviderManagerBC.GetProductionGroupCuttingSort, fetched once per batch in Prepare. Compare
 * differs from the other sorts: it also asks SortSettings.GetGroupType for each part. It then
 * passes both group types, the list and the two parts to SortSettings.CompareForGroups.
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
	public class ProductionGroupCuttingSort : DataSort
	{
		private IList<Tuple<long, int, string>> _list;
		private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase);
			private SortSettings sortSettings = new SortSettings();

		public ProductionGroupCuttingSort()
			: base(new System.Guid("7977CAB0-24FD-43C1-86C5-8F9CED1BD822"),
				   ResourceHelper.GetResourceString("SortName_ProductionGroupCuttingSortFile"),
				   DataContextType.ProductionGroup, false)
		{
		}

		public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
		{
			// Reset on every Prepare, so tuples from an earlier batch never remain.
			this._list = new List<Tuple<long, int, string>>();

			// An empty batch skips the call and leaves an empty list.
			if (itemsToBeSorted.Any())
			{
				this._list = DataProviderManagerBC.Instance.GetProductionGroupCuttingSort(itemsToBeSorted);
			}
		}

		public override int Compare(DataContextPart part1, DataContextPart part2)
		{
			// Group types are looked up again on every comparison, one for each part.
			return sortSettings.CompareForGroups(this._list,
												 part1,
												 part2,
												 sortSettings.GetGroupType(part1),
												 sortSettings.GetGroupType(part2));
		}
	}
}
