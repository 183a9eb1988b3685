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
    /// Class representing the ProductionGroupTypeSort
    /// </summary>
    public class ProductionGroupTypeSort : DataSort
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
        /// Initializes a new instance of the <see cref="ProductionGroupTypeSort" /> class
        /// </summary>
        public ProductionGroupTypeSort()
            : base(new Guid("FCEEFCD9-B6E3-44AF-8A9B-C67D51597ECA"), ResourceHelper.GetResourceString("SortName_ProductionGroupType"), DataContextType.ProductionGroup, false)
        {
        }

        /// <summary>
        /// Prepares the collection for sorting
        /// </summary>
        /// <param name="itemsToBeSorted">List of items to be sorted</param>
        /// <param name="configurationData">Configuration data</param>
        public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
        {
            // Start from an empty list so that Compare finds no values when there is nothing to
            // sort.
            this._list = new List<Tuple<long, int, string>>();
            // The data provider is only queried when there is at least one item to sort.
            if (itemsToBeSorted.Any())
            {
                // The tuples are matched on both the id and the group type, so the type column in
                // this result must use the codes 3 and 4.
                this._list = DataProviderManagerBC.Instance.GetStructureProductionById(itemsToBeSorted);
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
            // Both group type codes come from SortSettings.GetGroupType, so a production group and
            // a delivery group with the same id get separate values.
            return this.sortSettings.CompareForGroups(this._list, part1, part2, sortSettings.GetGroupType(part1), sortSettings.GetGroupType(part2));
        }
    }
}
