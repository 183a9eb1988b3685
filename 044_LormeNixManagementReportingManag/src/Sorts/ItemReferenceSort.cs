/*
 * Orders item context parts by item name. Prepare loads ItemInfo records for the batch through
 * DataProviderManagerBC.GetItemDataForSortAndFilter and keeps only (ItemsId, ItemName) pairs.
 * Compare passes that list and both parts to SortSettings.Compare.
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
	public class ItemReferenceSort : DataSort
	{
		private IList<Tuple<long, string>> _list;
		private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase);
			private SortSettings sortSettings = new SortSettings();

		public ItemReferenceSort()
			: base(new System.Guid("AA1BFA7A-8589-40CB-A4D9-400DEA60FBB0"),
				   ResourceHelper.GetResourceString("SortName_ItemReference"),
				   DataContextType.Item, false)
		{
		}
		
		public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
		{
			this._list = new List<Tuple<long, string>>();
			// Starts empty, so the copy loop below does nothing when the batch has no items.
			IList<ItemInfo> items = new List<ItemInfo>();

			if (itemsToBeSorted.Any())
			{
				items = DataProviderManagerBC.Instance.GetItemDataForSortAndFilter(itemsToBeSorted);
			}

			// Only the id and the name of each record are kept; any other ItemInfo data is
			// dropped.
			foreach (var item in items)
			{
				this._list.Add(new Tuple<long, string>(item.ItemsId, item.ItemName));
			}
		}
		
		public override int Compare(DataContextPart part1, DataContextPart part2)
		{
			return sortSettings.Compare(this._list, part1, part2);
		}
	}
}
