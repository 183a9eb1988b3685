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
    /// Class representing the ProductionGroupSortOrderSort
    /// </summary>
    public class ProductionGroupSortOrderSort : DataSort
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
        /// Initializes a new instance of the <see cref="ProductionGroupSortOrderSort" /> class
        /// </summary>
        public ProductionGroupSortOrderSort()
            : base(new Guid("3BC94E42-F30B-4478-861F-CA1A2D290B4C"), ResourceHelper.GetResourceString("SortName_ProductionGroupSortOrder"), DataContextType.ProductionGroup, false)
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
            // The data provider is only queried when there is at least one item, which avoids a
            // fetch for an empty report.
            if (itemsToBeSorted.Any())
            {
                // Each tuple holds an id, a group type code and the sort value, and
                // CompareForGroups matches on both the id and the type code.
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
            // Both group type codes come from the local GetGroupType (12 and 9), not from
            // SortSettings.GetGroupType (3 and 4), so they must agree with the codes in this
            // query's result.
            return this.sortSettings.CompareForGroups(this._list, part1, part2, this.GetGroupType(part1), this.GetGroupType(part2));
        }

        /// <summary>
        /// Gets the group type of the specific context part based on its context value
        /// </summary>
        /// <param name="part">Data part</param>
        /// <returns>Group type of the specific context part</returns>
        private int GetGroupType(DataContextPart part)
        {
            // The type is read from the second comma-separated field of the context value.
            var businessObjectType = SortSettings.GetBusinessObjectType(part);
            if (businessObjectType.HasValue)
            {
                // A type other than these two falls through to -1, so its part gets a null value
                // and sorts with the parts that have no data.
                switch (businessObjectType.GetValueOrDefault())
                {
                    case LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.ProductionGroup:
                        // The code must match the type column in the project tree sort order
                        // result for production groups.
                        return 12;
                    case LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.DeliveryGroup:
                        // The code must match the type column in the project tree sort order
                        // result for delivery groups.
                        return 9;
                }
            }

            // -1 also covers a context value with no comma, and it never matches a row.
            return -1;
        }
    }
}
