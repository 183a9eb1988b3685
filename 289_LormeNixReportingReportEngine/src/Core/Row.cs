using System;
using System.Collections.Generic;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// One row of data: the values of its fields, by column number, in the rows it belongs to.
    /// </summary>
    [Serializable]
    public class Row
    {
        public Row(Rows rows, int columnCount)
        {
            R = rows;
            Data = new object[columnCount];
        }

        public Rows R { get; }

        public object[] Data { get; set; }

        /// <summary>
        /// The group instances the row belongs to in its data region, by grouping.
        /// </summary>
        [NonSerialized]
        private Dictionary<Grouping, GroupEntry> _groupEntries;

        internal GroupEntry GetGroupEntry(Grouping grouping)
        {
            return grouping != null && _groupEntries != null && _groupEntries.TryGetValue(grouping, out GroupEntry entry) ? entry : null;
        }

        internal void SetGroupEntry(Grouping grouping, GroupEntry entry)
        {
            if (_groupEntries == null)
                _groupEntries = new Dictionary<Grouping, GroupEntry>();
            _groupEntries[grouping] = entry;
        }

        /// <summary>
        /// A copy of the row for the rows of another data region, sharing its values.
        /// </summary>
        internal Row CopyTo(Rows rows)
        {
            return new Row(rows, 0) { Data = Data };
        }

        /// <summary>The row's position in its rows, which names it among them ("" when it has none).</summary>
        public string RowKey
        {
            get
            {
                int index = R == null || R.Data == null ? -1 : R.Data.IndexOf(this);
                return index < 0 ? string.Empty : index.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
