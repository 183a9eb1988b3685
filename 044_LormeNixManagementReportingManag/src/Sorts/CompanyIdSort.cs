namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Sorts
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Reporting.ReportEngine.DataCollation;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// Sorts by company Id.
    /// </summary>
    public class CompanyIdSort : DataSort
    {
        #region Fields

        /// <summary>
        /// Both tuple parts are strings, so the customer key is kept as text.
        /// </summary>
        private IList<Tuple<string, string>> _list;
        private SortSettings _sortSettings = new SortSettings();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LormeNix.Management.Reporting.ManagementOutputDataProvider.Sorts.CompanyIdSort"/> class.
        /// </summary>
        public CompanyIdSort()
            : base(
                new Guid("561487BC-8351-4B97-8750-8584FD0AC519"),
                ResourceHelper.GetResourceString("SortName_CompanyId"),
                DataContextType.Customer,
                false)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Prepares the items for sorting.
        /// </summary>
        /// <param name="itemsToBeSorted">Reference to the <see cref="ReadOnlyCollection&lt;DataContextPart&gt;"/>.</param>
        /// <param name="configurationData">Configuration specific to the sorts.</param>
        public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
        {
            // The list starts empty, so Compare always has a list even when nothing is to be
            // sorted.
            _list = new List<Tuple<string, string>>();

            // The company Id lookup is skipped for an empty selection, sparing a data call.
            if (itemsToBeSorted.Any())
            {
                _list = DataProviderManagerBC.Instance.GetCustomerCompanyIdSort(itemsToBeSorted);
            }
        }

        /// <summary>
        /// Compares two <see cref="DataContextPart"/>s and decides which one is lower than the other.
        /// </summary>
        /// <param name="part1">Reference to the first <see cref="DataContextPart"/> to compare.</param>
        /// <param name="part2">Reference to the second <see cref="DataContextPart"/> to compare.</param>
        /// <returns>A value indicating whether the first part is less than, equal to or greater than the second part.</returns>
        public override int Compare(DataContextPart part1, DataContextPart part2)
        {
            // Company Ids are compared as strings, not as numbers.
            return _sortSettings.CompareStrings(_list, part1, part2);
        }

        #endregion
    }
}
