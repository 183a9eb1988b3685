using Daldaren.ServiceInterfaces;

// The truss report table, which no part declares: written from its caller (part 088's report data,
// which ranks the tables in the layout quote's order by the truss's label).
namespace Daldaren.Entity
{
    /// <summary>
    /// The table of a job's report that lists a truss: the truss by its reference (its label, the
    /// key of the layout quote's sorting), with its rank in the layout quote's order.
    /// </summary>
    [ReportTableName("TrussSuperTable")]
    public class TrussSuperTable : IReportTable
    {
        public TrussSuperTable(string trsref)
        {
            Trsref = trsref;
        }

        /// <summary>The truss's reference: its label.</summary>
        public string Trsref { get; }

        /// <summary>The truss's 0-based rank in the layout quote's order (part 323's LayoutOneSorting).</summary>
        public int LayoutOneSorting { get; set; }
    }
}
