/*
 * Builds the level master table for reporting. Every BribeLio entity found in the supplied parts
 * becomes one row holding its ID, name, sort number and a computed level height.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
    // ReSharper disable once UnusedMember.Global
    class LevelQuery : BaseQuery
    {
        public override string ReportingEngineKey
        {
            get { return "Level_Master"; }
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get { return new[] { DataContextType.Level }; }
        }

        public override IReportingTable CreateTable()
        {
            return new LevelMasterTable();
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            var levelDataTable = dataTable as LevelMasterTable;

            // Only the entity of each returned pair is used, and rows are added in the order the
            // entities are returned.
            foreach (BribeLio level in JobUtils.GetEntitiesFromParent(allParts, typeof(BribeLio)).Select(e => e.Item1))
            {
                var levelRow = new LevelMasterRow();

                levelRow.ID = level.ID;
                // The two enum arguments choose the reference surfaces: TopOfFloorSheathing below
                // the level and AbovePlatform within it. Changing either one changes the reported
                // height.
                levelRow.LevelHeight = level.Properties.CalculateLevelHeight(SurfaceBelowLevel.TopOfFloorSheathing,SurfaceWithinLevel.AbovePlatform);
                levelRow.LevelName = level.Name;
                levelRow.LevelOrder = level.SortedNumber;
                levelDataTable.Add(levelRow);
            }
        }

    }
}
