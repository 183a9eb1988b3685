namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Sorts
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using LormeNix.Foundation.Utilities.Comparers;
    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Reporting.ReportEngine.DataCollation;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// Class representing the SetSortOrderSort
    /// </summary>
    public class SetSortOrderSort : DataSort
    {
        /// <summary>
        /// List of settings to sort the data
        /// </summary>
        private IList<Tuple<long, int, string>> _list;

        /// <summary>
        /// Sorts a context part
        /// </summary>
        private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(System.StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// Sort settings
        /// </summary>
        private SortSettings sortSettings = new SortSettings();

        /// <summary>
        /// Initializes a new instance of the <see cref="SetSortOrderSort" /> class
        /// </summary>
        public SetSortOrderSort()
            : base(new Guid("F64B375A-0E91-41AC-A28E-4326D97D1FD8"), ResourceHelper.GetResourceString("SortName_SetSortOrder"), DataContextType.Set, false)
        {
        }

        /// <summary>
        /// Prepares the collection for sorting
        /// </summary>
        /// <param name="itemsToBeSorted">List of items to be sorted</param>
        /// <param name="configurationData">Configuration data</param>
        public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
        {
            // Start from an empty list so that every value is null when nothing is fetched.
            this._list = new List<Tuple<long, int, string>>();
            // The data provider is only queried when there is at least one item to sort.
            if (itemsToBeSorted.Any())
            {
                // This is the same query that ProductionGroupSortOrderSort uses, but here the type
                // column is ignored.
                this._list = DataProviderManagerBC.Instance.GetProjectTreeSortOrder(itemsToBeSorted);
            }
        }

        /// <summary>
        /// Compares two data parts
        /// </summary>
        /// <param name="part1">Data part 1 to be compared</param>
        /// <param name="part2">Data part 2 to be compared</param>
        /// <returns>Comparison status</returns>
        public override int Compare(DataContextPart part1, DataContextPart part2)
        {
            // CompareValues matches on the id alone, so when one id appears with several types,
            // the first tuple found wins.
            return this.sortSettings.CompareValues(this._list, part1, part2);
        }
    }
}
