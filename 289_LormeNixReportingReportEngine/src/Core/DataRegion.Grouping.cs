using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Core
{
    public abstract partial class DataRegion
    {
        /// <summary>
        /// Puts the rows from start to end in group order, level by level: the rows of a group
        /// instance together, instances in the order their first row came, or in the order of
        /// the level's sorting, and the rows inside the innermost instance in detailSorting's.
        /// </summary>
        internal static void OrderRows(Report report, List<Row> rows, int start, int end, IList<KeyValuePair<Grouping, Sorting>> levels, int level, Sorting detailSorting)
        {
            if (end <= start)
                return;
            if (level >= levels.Count)
            {
                detailSorting?.SortRows(report, rows, start, end);
                return;
            }

            Grouping grouping = levels[level].Key;
            Sorting sorting = levels[level].Value;
            var buckets = new List<List<Row>>();
            var keys = new List<object[]>();
            for (int i = start; i <= end; i++)
            {
                object[] values = grouping.GetGroupValues(report, rows[i]);
                int index = keys.FindIndex(k => SameValues(k, values));
                if (index < 0)
                {
                    keys.Add(values);
                    buckets.Add(new List<Row>());
                    index = buckets.Count - 1;
                }
                buckets[index].Add(rows[i]);
            }

            if (sorting != null && sorting.Items.Count > 0 && buckets.Count > 1)
            {
                List<Row> firsts = buckets.ConvertAll(b => b[0]);
                sorting.SortRows(report, firsts, 0, firsts.Count - 1);
                buckets.Sort((a, b) => firsts.IndexOf(a[0]).CompareTo(firsts.IndexOf(b[0])));
            }

            int position = start;
            foreach (List<Row> bucket in buckets)
            {
                int bucketStart = position;
                foreach (Row row in bucket)
                    rows[position++] = row;
                OrderRows(report, rows, bucketStart, position - 1, levels, level + 1, detailSorting);
            }
        }

        private static bool SameValues(object[] left, object[] right)
        {
            if (left.Length != right.Length)
                return false;
            for (int i = 0; i < left.Length; i++)
            {
                if (!Equals(left[i], right[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The instances of a grouping over rows already in group order; each row learns its
        /// instance, and the rows learn the grouping.
        /// </summary>
        internal static List<GroupEntry> GroupRows(Report report, Rows rows, int start, int end, Grouping grouping, Sorting sorting)
        {
            List<GroupEntry> entries = grouping.BuildEntries(report, sorting, rows.Data, start, end);
            foreach (GroupEntry entry in entries)
            {
                for (int i = entry.StartRow; i <= entry.EndRow; i++)
                    rows.Data[i].SetGroupEntry(grouping, entry);
            }
            if (!rows.Groupings.Contains(grouping))
                rows.Groupings.Add(grouping);
            return entries;
        }
    }
}
