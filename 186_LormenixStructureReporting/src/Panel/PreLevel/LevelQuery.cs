/*
 * Builds one report row for each distinct containing-level name among the IWoodWall entities found
 * under the context parts, using the name as both Name and Value. Rows appear in the order each
 * name is first met.
 */
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LormeNix.Structure.Reporting.Panel.PreLevel
{
    public class LevelQuery : BasePanelQuery
    {
        public override string ReportingEngineKey
        {
            get
            {
                return "PreLevel";
            }
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get
            {
                // No context type is preferred for this query.
                return new DataContextType[0];
            }
        }

        public override IReportingTable CreateTable()
        {
            return new PreLevelTable();
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            PreLevelTable preLevelTable = (PreLevelTable)dataTable;
            IJob jobInfo;
            string xrefJobID;
            IJobPortalEx jobPortal;
            JobUtils.GetJobInfo(out jobPortal, out jobInfo, out xrefJobID);
            // Names already emitted are kept here. Contains is a linear search, so each wall costs
            // a scan of the names seen so far.
            Collection<string> collection = new Collection<string>();
            foreach (IWoodWall woodWall in (IEnumerable<IEntity>)
              new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, new Type[1] {
                typeof (IWoodWall)
              }).Select<Tuple<IEntity, IJobPortalEx>, IEntity>((Func<Tuple<IEntity, IJobPortalEx>, IEntity>) (e => e.Item1))))
            {
                // Matching is by name alone, so two levels that share a name produce a single row.
                string entityName = woodWall.ContainingLevel.EntityName;
                if (!collection.Contains(entityName))
                {
                    collection.Add(entityName);
                    PreLevelRow row = new PreLevelRow();
                    row.Name = entityName;
                    row.Value = entityName;
                    preLevelTable.Add((IDataRow)row);
                    // ThisRow is set to the row itself after it has been added to the table.
                    row.ThisRow = row;
                }
            }
        }

        public LevelQuery()
        {
        }
    }
}
