/*
 * Declares a site-wide wind report query keyed "Wind.LGC.SiteWide". It names the wind design
 * perimeter as its only preferred data context, and CreateTable hands out a fresh LGC site-wide
 * wind table for results. Its DoQuery override reads no parts and adds no rows, so the table it is
 * given stays as it was.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using Daldaren.ServiceInterfaces;
using LormeNix.Structure.Reporting.Panel.Utils;
using Daldaren.Interfaces;
using Daldaren.EntityManager;
using Daldaren.Settings;
using LormeNix.Reporting.ReportEngine.DataContext;
using Daldaren.EntityManager.References;
using Daldaren.Entity;
using LormeNix.Reporting.ReportEngine.DataContext.Wind;

namespace LormeNix.Structure.Reporting.LGC.Wind
{
    class LGCWindJobDataQuery : BaseQuery
    {
        public override string ReportingEngineKey
        {
            get { return "Wind.LGC.SiteWide"; }
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get { return new DataContextType[] { DataContextType.WindDesignPerimeter }; }
        }

        public override IReportingTable CreateTable()
        {
            return new LGCSiteWideWindTable();
        }

        protected override void DoQuery(IReportingTable table, IEnumerable<DataContextPart> allParts)
        {
        }
    }
}
