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
    /// Class representing the SetTypeSort
    /// </summary>
    public class SetTypeSort : DataSort
    {
        /// <summary>
        /// List of settings to sort the data
        /// </summary>
        private IList<Tuple<long, string>> _list;

        /// <summary>
        /// Sorts a context part
        /// </summary>
        private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(System.StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// Sort settings
        /// </summary>
        private SortSettings sortSettings = new SortSettings();

        /// <summary>
        /// Initializes a new instance of the <see cref="SetTypeSort" /> class
        /// </summary>
        public SetTypeSort()
            : base(new Guid("75384A6A-B4ED-4A66-B137-07943F60F16A"), ResourceHelper.GetResourceString("SortName_SetType"), DataContextType.Set, false)
        {
        }

        /// <summary>
        /// Prepares the collection for sorting
        /// </summary>
        /// <param name="itemsToBeSorted">List of items to be sorted</param>
        /// <param name="configurationData">Configuration data</param>
        public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
        {
            // The list is rebuilt on every call, so values from an earlier sort never carry over.
            this._list = new List<Tuple<long, string>>();
            // Starting with an empty result lets the loop below run safely when nothing is
            // fetched.
            IList<Tuple<long, string, string>> resultSet = new List<Tuple<long, string, string>>();
            if (itemsToBeSorted.Any())
            {
                // The same query also feeds SetReferenceSort; here the third item of each result
                // is the set type.
                resultSet = DataProviderManagerBC.Instance.GetSetDataSort(itemsToBeSorted);
            }

            foreach (var item in resultSet)
            {
                // Only the id and the type are kept, which matches the two-item overload of
                // SortSettings.Compare.
                this._list.Add(new Tuple<long, string>(item.Item1, item.Item3));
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
            // Parts whose application data is ItemInfo are ordered by SortOrder instead of by the
            // type.
            return this.sortSettings.Compare(this._list, part1, part2);
        }
    }
}
