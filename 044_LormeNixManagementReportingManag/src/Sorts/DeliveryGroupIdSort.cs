namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Sorts
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using LormeNix.Foundation.Utilities.Comparers;
    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Reporting.ReportEngine.DataCollation;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// Sorts by delivery group Id.
    /// </summary>
    public class DeliveryGroupIdSort : DataSort
    {
        #region Fields

        /// <summary>
        /// Filled by Prepare; it must run before sorting begins.
        /// </summary>
        private IList<long> _list;
        /// <summary>
        /// This comparer is not used by the comparison below.
        /// </summary>
        private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase);
        private SortSettings sortSettings = new SortSettings();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LormeNix.Management.Reporting.ManagementOutputDataProvider.Sorts.DeliveryGroupIdSort"/> class.
        /// </summary>
        public DeliveryGroupIdSort()
            : base(
                new Guid("31898675-8F86-4CD7-81CE-5EEB81E4AD2A"),
                ResourceHelper.GetResourceString("SortName_DeliveryGroupId"),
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
            // Each Prepare call starts a fresh list, so Ids from a previous sort run are not kept.
            _list = new List<long>();

            long orderGroupId = 0;
            foreach (var context in itemsToBeSorted)
            {
                // Contexts whose Id does not parse as a number are left out of the list without an
                // error.
                if (long.TryParse(ManagementContextManager.GetContextId(context.ContextValue), out orderGroupId))
                {
                    _list.Add(orderGroupId);
                }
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
            // The comparison uses only the two parts and does not read the prepared Id list.
            return sortSettings.Compare(part1, part2);
        }

        #endregion
    }
}
