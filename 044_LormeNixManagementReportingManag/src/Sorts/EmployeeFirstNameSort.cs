/*
 * Orders employee context parts by first name. Prepare asks DataProviderManagerBC.GetEmployeeInfo
 * once for all items and stores each result as a (key text, first name) pair. Compare passes that
 * list and both parts to SortSettings.CompareStrings, so Prepare must run first.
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
	public class EmployeeFirstNameSort : DataSort
	{
		private IList<Tuple<string, string>> _list;
		private SortSettings _sortSettings = new SortSettings();

		public EmployeeFirstNameSort()
			: base(new System.Guid("ED5E8804-1C76-4AF3-A877-DA35B4F6208B"),
				   ResourceHelper.GetResourceString("SortName_EmployeeFirstName"),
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
					// its first name.
					this._list.Add(new Tuple<string, string>(emp.Key.ToString(), emp.Value.FirstName));
				});
			}
		}

		public override int Compare(DataContextPart part1, DataContextPart part2)
		{
			return this._sortSettings.CompareStrings(this._list, part1, part2);
		}
	}
}
