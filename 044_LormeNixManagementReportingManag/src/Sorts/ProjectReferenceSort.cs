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
    /// Class representing the ProjectReferenceSort
    /// </summary>
    public class ProjectReferenceSort : DataSort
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
        /// Initializes a new instance of the <see cref="ProjectReferenceSort" /> class
        /// </summary>
        public ProjectReferenceSort()
            : base(new Guid("77152815-0056-4055-B171-BC7EB6716F77"), ResourceHelper.GetResourceString("SortName_ProjectReference"), DataContextType.Project, false)
        {
        }

        /// <summary>
        /// Prepares the collection for sorting
        /// </summary>
        /// <param name="itemsToBeSorted">List of items to be sorted</param>
        /// <param name="configurationData">Configuration data</param>
        public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
        {
            // Start from an empty list so that Compare returns 0 for every pair when nothing is
            // fetched.
            this._list = new List<Tuple<long, string>>();
            // The data provider is only queried when there is at least one item to sort.
            if (itemsToBeSorted.Any())
            {
                // Each tuple maps a project id to its reference, and only the first tuple for an
                // id is used.
                this._list = DataProviderManagerBC.Instance.GetCommonEntityReference(itemsToBeSorted);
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
            // Parts whose application data is ItemInfo are ordered by SortOrder rather than by
            // this reference list.
            return this.sortSettings.Compare(this._list, part1, part2);
        }
    }
}
