/*
 * Sorts order transaction context parts by id. Prepare turns each part's context id, read through
 * ManagementContextManager.GetContextId, into a list of longs. Compare passes the two parts
 * straight to SortSettings.Compare.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Sorts
{
	public class OrderTransactionIdSort : DataSort
	{
		private IList<long> _list;
		private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase);
			private SortSettings sortSettings = new SortSettings();

		public OrderTransactionIdSort()
			: base(new System.Guid("E0380EAC-073F-4D51-A10B-934D3165B942"),
				   ResourceHelper.GetResourceString("SortName_OrderTransactionId"),
				   DataContextType.Transaction, false)
		{
		}
		
		public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
		{
			// Reset on every Prepare, so ids from an earlier batch never remain.
			this._list = new List<long>();
			long temp = 0; //Temp variable to check the string can be converted to the long. It is used as an out parameter
			
			foreach (var item in itemsToBeSorted)
			{
				// Ids that fail to parse are skipped: "42" adds 42, while a non-numeric id adds
				// nothing, so the list can be shorter than the input.
				if (long.TryParse(ManagementContextManager.GetContextId(item.ContextValue), out temp))
				{
					this._list.Add(temp);
				}
			}
		}

		public override int Compare(DataContextPart part1, DataContextPart part2)
		{
			return sortSettings.Compare(part1, part2);
		}
	}
}
