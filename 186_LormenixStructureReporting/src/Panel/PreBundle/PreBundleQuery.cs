/*
 * Builds the "PreBundle" report table with one row per distinct bundle name. It finds the bundle
 * entities among the parents of the given parts. The base panel query calls CreateTable to get the
 * table and then DoQuery to fill it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.CRIUtil.Beam;
using LormeNix.Structure.Reporting.Panel.CRIUtil.CommonWall;
using LormeNix.Structure.Reporting.Panel.CRIUtil.FloorContainer;
using LormeNix.Structure.Reporting.Panel.CRIUtil.Truss;
using LormeNix.Structure.Reporting.Panel.CRIUtil.WoodWall;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Calc.Beam;
using Daldaren.ServiceInterfaces.Calc.CommonWall;
using Daldaren.ServiceInterfaces.Objects;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceInterfaces.WoodWall;
using DataSet = LormeNix.Structure.Reporting.DataSets.DataSet;

namespace LormeNix.Structure.Reporting.Panel.PreBundle
{
    public class PreBundleQuery : BasePanelQuery
    {
        public override string ReportingEngineKey
        {
            get { return "PreBundle"; }
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            // Only the Stacking data context is offered as the preferred reporting type.
            get { return new[] { DataContextType.Stacking }; }
        }

        public override IReportingTable CreateTable()
        {
            return new DataSet.PreBundleTable();
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            DataSet.PreBundleTable ReportTable = dataTable as DataSet.PreBundleTable;

            IJob job;
            string sModelDir;
            IJobPortalEx portal;
            JobUtils.GetJobInfo(out portal, out job, out sModelDir);

            // Holds the names already written, so that each bundle name yields a single row.
            Collection<string> bundleNames = new Collection<string>();

            // Asks for parent entities of type IBundleEx of all parts and keeps the entity (Item1)
            // of each returned tuple.
            foreach (IBundle oEntity in new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, new[] { typeof(IBundleEx) }).Select(e => e.Item1)))
            {
                string name = oEntity.EntityName;

                // Duplicates are skipped and the first occurrence wins. For example, parts from
                // bundles B1, B1 and B2 yield two rows, B1 then B2, in encounter order.
                if (!bundleNames.Contains(name))
                {
                    bundleNames.Add(name);

                    DataSet.PreBundleRow row = new DataSet.PreBundleRow();

                    row.Name = name;
                    // Name and Value both carry the bundle name.
                    row.Value = name;

                    ReportTable.Add(row);
                    // The row is set to point at itself only after it is added to the table.
                    row.ThisRow = row;
                }
            }

        }
    }
}
