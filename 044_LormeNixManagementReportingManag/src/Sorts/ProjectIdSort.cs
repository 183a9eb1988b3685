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
    /// Class representing the ProjectIdSort
    /// </summary>
    public class ProjectIdSort : DataSort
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
        /// Initializes a new instance of the <see cref="ProjectIdSort" /> class
        /// </summary>
        public ProjectIdSort()
            : base(new Guid("0A793C03-0E97-4598-9491-3E4B36BEC4DF"), ResourceHelper.GetResourceString("SortName_ProjectId"), DataContextType.Project, false)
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
            // Project ids are compared as strings with the natural comparer, so "2" sorts before
            // "10".
            return this.sortSettings.Compare(part1, part2);
        }
    }
}
