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
    }
}
