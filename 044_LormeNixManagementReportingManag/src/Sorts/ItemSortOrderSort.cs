/*
 * Orders item context parts by an item sort order that depends on the enclosing context. Unlike
 * the other Prepare overrides, this one takes an outerContextPart and forwards it with the items
 * to DataProviderManagerBC.GetItemSortOrder. The returned (long, string) pairs are copied into
 * _list, which Compare passes with both parts to SortSettings.Compare.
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
	public class ItemSortOrderSort : DataSort
	{
		private IList<Tuple<long, string>> _list;
		private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase);
			private SortSettings sortSettings = new SortSettings();

		public ItemSortOrderSort()
			: base(new System.Guid("0621AB7A-6E46-4C6F-849D-A0338F6E6210"),
				   ResourceHelper.GetResourceString("SortName_ItemSortOrder"),
				   DataContextType.Item, false)
		{
		}
		
		/// <summary>
		/// Must run before Compare; each call replaces the list from the previous batch.
		/// </summary>
		public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData, DataContextPart outerContextPart)
		{
			this._list = new List<Tuple<long, string>>();
            // The empty default leaves _list empty when the batch has no items.
            IList<Tuple<long, string>> values = new List<Tuple<long, string>>();
			
			if (itemsToBeSorted.Any())
			{
                values = DataProviderManagerBC.Instance.GetItemSortOrder(itemsToBeSorted.ToList(), outerContextPart);
			}

			// Each pair is copied into a new tuple, so _list is a separate list from the one the
			// service returned.
			foreach (Tuple<long, string> value in values)
			{
				this._list.Add(new Tuple<long, string>(value.Item1, value.Item2));
			}
		}

		public override int Compare(DataContextPart part1, DataContextPart part2)
		{
			return sortSettings.Compare(this._list, part1, part2);
		}
	}
}
