/*
 * Orders employee context parts by alias. Prepare asks DataProviderManagerBC.GetEmployeeInfo once
 * for all items and stores each result as a (key text, alias) pair. Compare passes that list and
 * both parts to SortSettings.CompareStrings, so Prepare must run first.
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
	public class EmployeeAliasSort : DataSort
	{
		private SortSettings _sortSettings = new SortSettings();
		private IList<Tuple<string, string>> _list;

		public EmployeeAliasSort()
			: base(new System.Guid("40D16203-E7ED-42D5-AF3A-E27821136BD7"),
				   ResourceHelper.GetResourceString("SortName_EmployeeAlias"),
				   DataContextType.Employee, false)
		{
		}

		public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
		{
			this._list = new List<Tuple<string, string>>();

			// An empty batch skips the lookup and leaves an empty list.
			if (itemsToBeSorted.Any())
			{
				var emps = DataProviderManagerBC.Instance.GetEmployeeInfo(itemsToBeSorted);

				emps.ForEach((emp) =>
				{
					// The key is kept through ToString, so a key of 17 is stored as "17" beside
					// its alias.
					this._list.Add(new Tuple<string, string>(emp.Key.ToString(), emp.Value.Alias));
				});
			}
		}

		public override int Compare(DataContextPart part1, DataContextPart part2)
		{
			return this._sortSettings.CompareStrings(this._list, part1, part2);
		}
	}
}
