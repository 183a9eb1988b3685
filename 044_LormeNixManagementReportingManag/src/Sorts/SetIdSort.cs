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
    /// Class representing the SetIdSort
    /// </summary>
    public class SetIdSort : DataSort
    {
        /// <summary>
        /// List of settings to sort the data
        /// </summary>
        private IList<long> _list;

        /// <summary>
        /// Sorts a context part
        /// </summary>
        private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(System.StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// Sort settings
        /// </summary>
        private SortSettings sortSettings = new SortSettings();

        /// <summary>
        /// Initializes a new instance of the <see cref="SetIdSort" /> class
        /// </summary>
        public SetIdSort()
            : base(new Guid("03480C1E-C063-4210-918E-A47F00FC2AE5"), ResourceHelper.GetResourceString("SortName_SetId"), DataContextType.Set, false)
        {
        }

        /// <summary>
        /// Prepares the collection for sorting
        /// </summary>
        /// <param name="itemsToBeSorted">List of items to be sorted</param>
        /// <param name="configurationData">Configuration data</param>
        public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
        {
            // The list is rebuilt on every call, so ids from an earlier sort never carry over.
            this._list = new List<long>();
            // The value of id after a failed parse is never used.
            long id = 0;
            // Parts whose context id is not a whole number are skipped.
            foreach (var part in itemsToBeSorted)
            {
                // The parsed ids are collected here, but Compare below never reads this list.
                if (long.TryParse(ManagementContextManager.GetContextId(part.ContextValue), out id))
                {
                    this._list.Add(id);
                }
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
            // Set ids are compared as strings with the natural comparer, so "2" sorts before "10".
            return this.sortSettings.Compare(part1, part2);
        }
    }
}
