using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The rows a data set gave a report, with the data region that owns them (if any), the
    /// native units their values are in and the check value of the data they came from.
    /// </summary>
    [Serializable]
    public class Rows
    {
        public Rows(Report report, DataRegion owner)
        {
            Report = report;
            Owner = owner;
            Data = new List<Row>();
        }

        public Report Report { get; }

        public DataRegion Owner { get; }

        public List<Row> Data { get; set; }

        public Guid NativeUnitsSet { get; set; }

        public string DataSetCheckValue { get; set; }

        /// <summary>
        /// The groupings of the owner region, outermost first, once its rows are grouped.
        /// </summary>
        [NonSerialized]
        private List<Grouping> _groupings = new List<Grouping>();

        internal List<Grouping> Groupings { get { return _groupings; } }

        /// <summary>
        /// The row of the data region around the owner, which ParentFields read.
        /// </summary>
        [NonSerialized]
        private Row _parentRow;

        internal Row ParentRow
        {
            get { return _parentRow; }
            set { _parentRow = value; }
        }

        /// <summary>
        /// The columns (field numbers) the query did not return.
        /// </summary>
        [NonSerialized]
        private HashSet<int> _missingColumns = new HashSet<int>();

        internal HashSet<int> MissingColumns
        {
            get { return _missingColumns; }
            set { _missingColumns = value ?? new HashSet<int>(); }
        }

        /// <summary>
        /// The group instance of the innermost grouping that holds the row, or null.
        /// </summary>
        internal GroupEntry GetInnermostGroupEntry(Row row)
        {
            for (int i = _groupings.Count - 1; i >= 0; i--)
            {
                GroupEntry entry = row.GetGroupEntry(_groupings[i]);
                if (entry != null)
                    return entry;
            }
            return null;
        }
    }
}
