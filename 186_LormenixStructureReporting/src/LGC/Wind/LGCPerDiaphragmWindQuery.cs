/*
 * Declares the per-diaphragm LGC wind query, keyed "Wind.LGC.PerDiaphragm", which prefers the
 * Diaphragm context and creates an LGCPerDiaphragmWindTable that its DoQuery leaves without rows.
 */
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.LGC.Wind
{
    internal class LGCPerDiaphragmWindQuery : BaseQuery
    {
        public override string ReportingEngineKey => "Wind.LGC.PerDiaphragm";

        protected override IEnumerable<DataContextType> PreferredReportingType => new[]
        {
            DataContextType.Diaphragm //Diaphragm
        };

        public override IReportingTable CreateTable()
        {
            return new LGCPerDiaphragmWindTable();
        }

        /// <summary>
        /// The body is empty, so the table returned by CreateTable comes back with no rows whatever
        /// the context parts hold.
        /// </summary>
        protected override void DoQuery(IReportingTable table, IEnumerable<DataContextPart> allParts)
        {
        }
    }
}
