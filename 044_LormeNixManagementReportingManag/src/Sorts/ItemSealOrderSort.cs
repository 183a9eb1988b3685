/*
 * Orders item context parts by a group item sort order. Prepare fetches (id, int order) pairs
 * through DataProviderManagerBC.GetGroupItemSortOrder and stores them with the order turned into
 * text. This gives the same (long, string) shape that SortSettings.Compare receives along with
 * both parts.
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
	public class ItemSealOrderSort : DataSort
	{
		private IList<Tuple<long, string>> _list;
		private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase);
			private SortSettings sortSettings = new SortSettings();

		public ItemSealOrderSort()
			: base(new System.Guid("BBED5A24-E86D-40C3-8882-9BDA07B0C75C"),
				   ResourceHelper.GetResourceString("SortName_ItemSealOrder"),
				   DataContextType.Item, false)
		{
		}
		
		public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
		{
			this._list = new List<Tuple<long, string>>();
			// The empty default keeps the loop harmless when no items are given.
			IList<Tuple<long, int>> values = new List<Tuple<long, int>>();

			if (itemsToBeSorted.Any())
			{
				values = DataProviderManagerBC.Instance.GetGroupItemSortOrder(itemsToBeSorted.ToList());
			}
			
			foreach (var value in values)
			{
				// The order is kept as its decimal text, so (5, 12) is stored as (5, "12").
				this._list.Add(new Tuple<long, string>(value.Item1, value.Item2.ToString()));
			}
		}
        
		public override int Compare(DataContextPart part1, DataContextPart part2)
		{
			return sortSettings.Compare(this._list, part1, part2);
		}
	}
}
