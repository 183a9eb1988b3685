/*
 * Records the row range of one group instance and the entries nested inside it, and decides
 * whether the group's sorting adds anything beyond its grouping. EndRow is -1 until assigned, and
 * CountGroups totals the entries at every depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Reporting.Utilities.MathHelper;
namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Class for counting number of sub items within a particular group item
    /// </summary>
    internal class GroupEntry
    {
        internal GroupEntry(Grouping grouping, Sorting sorting, int startRow)
        {
            _group = grouping;
            _sort = sorting;
            _startRow = startRow;
            _endRow = -1;
            _nestedGroups = new List<GroupEntry>();

            // The sort is dropped, so Sort returns null, only when both are present, their counts
            // match, and every sort item is ascending on a string FunctionField whose Fld matches
            // the group expression at the same index. Two empty lists also drop it, while any
            // mismatch keeps the sorting as given.
            if (grouping == null || sorting == null)
                return;
            if (sorting.Items.Count != grouping.GroupExpressions.Items.Count)
                return;
            for (int i = 0; i < sorting.Items.Count; i++)
            {
                SortBy si = sorting.Items[i];
                if (si.Direction == SortDirectionEnum.Descending)
                    return;

                FunctionField sf = si.SortExpression.Expr as FunctionField;
                if (sf == null || sf.GetTypeCode() != TypeCode.String)
                    return;

                FunctionField gf = grouping.GroupExpressions.Items[i].Expression.Expr as FunctionField;
                if (gf == null || sf.Fld != gf.Fld)
                    return;
            }
            _sort = null;
        }

        private Grouping _group;
        private Sorting _sort;
        private int _startRow;
        private int _endRow;
        private List<GroupEntry> _nestedGroups;

        internal int StartRow
        {
            get { return _startRow; }
            set { _startRow = value; }
        }
        internal int EndRow
        {
            get { return _endRow; }
            set { _endRow = value; }
        }
        internal List<GroupEntry> NestedGroups
        {
            get { return _nestedGroups; }
            set { _nestedGroups = value; }
        }

        internal Grouping Group
        {
            get { return _group; }
        }
        internal Sorting Sort
        {
            get { return _sort; }
        }

        // count the number of sub instances
        internal static int CountGroups(List<GroupEntry> groups)
        {
            // Counts every entry at every depth; for example, two groups where the first holds
            // three nested ones give 2 + 3 = 5. A null list counts as 0.
            if (groups != null)
            {
                int count = groups.Count;
                foreach (GroupEntry ge in groups)
                {
                    if (ge.NestedGroups != null)
                        count += GroupEntry.CountGroups(ge.NestedGroups);
                }
                return count;
            }

            return 0;
        }
    }
}
