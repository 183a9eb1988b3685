using System;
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
