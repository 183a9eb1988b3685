/*
 * Holds a report's tables in the order they were added, each wrapping one table strategy together
 * with the report's general information, and exposes them for enumeration. AddTable ignores a null
 * strategy, so callers can pass a strategy that was not built without adding an empty entry.
 */
namespace LanvaNor.Tables
{
    using LanvaNor.Models;

    using System.Collections;
    using System.Collections.Generic;

    public class ReportTables : IEnumerable<ReportTable>
    {
        private readonly List<ReportTable> _reportTables;

        private readonly ReportGeneralInformation _reportGeneralInformation;

        public ReportTables(ReportGeneralInformation reportGeneralInformation)
        {
            this._reportGeneralInformation = reportGeneralInformation;
            this._reportTables = new List<ReportTable>();
        }


        public IEnumerator<ReportTable> GetEnumerator()
        {
            return this._reportTables.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void AddTable(TableStrategy strategy)
        {
            if (strategy != null)
            {
                ReportTable reportTable = new ReportTable(this._reportGeneralInformation) { TableStrategy = strategy };
                this._reportTables.Add(reportTable);
            }
        }
    }

}
