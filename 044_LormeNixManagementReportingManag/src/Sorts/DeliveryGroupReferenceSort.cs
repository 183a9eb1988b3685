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
    /// Sorts by delivery group reference.
    /// </summary>
    public class DeliveryGroupReferenceSort : DataSort
    {
        #region Fields

        /// <summary>
        /// Each entry holds an Id, a numeric value and a reference text.
        /// </summary>
        private IList<Tuple<long, int, string>> _list;
        /// <summary>
        /// This comparer is not used by the comparison below.
        /// </summary>
        private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase);
        private SortSettings sortSettings = new SortSettings();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LormeNix.Management.Reporting.ManagementOutputDataProvider.Sorts.DeliveryGroupReferenceSort"/> class.
        /// </summary>
        public DeliveryGroupReferenceSort()
            : base(
                new Guid("D99226D7-8203-4F29-B7DA-477F503381D8"),
                ResourceHelper.GetResourceString("SortName_DeliveryGroupReference"),
                DataContextType.DeliveryGroup,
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
            _list = new List<Tuple<long, int, string>>();
            // The group reference lookup is skipped for an empty selection, sparing a data call.
            if (itemsToBeSorted.Any())
            {
                _list = DataProviderManagerBC.Instance.GetProductionAndDeliveryGroupReferenceSort(itemsToBeSorted);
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
            // The values loaded in Prepare drive this comparison, so Prepare must run first.
            return sortSettings.CompareValues(_list, part1, part2);
        }

        #endregion
    }
}
