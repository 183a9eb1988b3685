/*
 * Builds one report row per bundle for the "Bundle.Bundle" report key. DoQuery gets job info,
 * collects bundles either from walls through WallUtils.GetBundles, when every part is a wall
 * context, or straight from bundle entities otherwise. It then fills each row's header fields and
 * passes the row to FillBundleInfo, which sums wall length and board footage over the bundle's
 * stacked panels. Both methods share the units field for conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;
using LormeNix.Structure.Reporting.DataSets;
using LormeNix.Structure.Reporting.OfsDataProvider;
using Daldaren.Shared;
using Daldaren.ModeledWall.Interface;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.General.Utils;

namespace LormeNix.Structure.Reporting.Panel.Bundle
{
    public class BundleQuery : BasePanelQuery
    {
        /// <summary>
        /// One Units instance reused for every conversion in DoQuery and FillBundleInfo.
        /// </summary>
        Units units = UnitsFactory.DefaultInstance;

        public BundleQuery()
        {}

        public override string ReportingEngineKey
        {
            get { return "Bundle.Bundle"; }
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get { return new DataContextType[] { DataContextType.Wall }; }
        }

        /// <summary>
        /// Returns false only for BundleUniqueID, which holds the entity ID for that run. Every
        /// other name, including unknown ones, is compared, and newJob is ignored. The row exists
        /// only so nameof yields the property name.
        /// </summary>
        public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
        {
            BundleRow row = new BundleRow();

            if (fieldName == nameof(row.BundleUniqueID))
            {
                return false;
            }

            return true;
        }

        public override IReportingTable CreateTable()
        {
            return new BundleTable();
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            BundleTable bundleTable = (BundleTable)dataTable;

            IJob job;
            string jobName;
            IJobPortalEx iJobPortalEx;

            JobUtils.GetJobInfo(out iJobPortalEx, out job, out jobName);

            EntityCollection rootEntities;
            //Use wall UI if we're running under Wall, stacking UI if we are running under Stacking
            if (allParts.All(part => part.ContextType == DataContextType.Wall))
            {
                // All() is true for an empty allParts, so an empty input takes this wall branch.
                IEnumerable<Tuple<IEntity, IJobPortalEx>> walls = JobUtils.GetEntitiesFromParent(allParts, typeof(IWoodWall));
                rootEntities = WallUtils.GetBundles(new EntityCollection(walls.Select(e => e.Item1)));
            }
            else
            {
                rootEntities = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, typeof(IBundleEx)).Select(e => e.Item1));
            }

            // Both flags are read once per query and copied onto every row, so all rows of a run
            // agree.
            bool showPlacement = GeneralUtils.GetBoolParameterValue(this.Parameters, ReportConstStrings.GetParameterString("IncludePlacement"));
            bool showSummary = GeneralUtils.GetBoolParameterValue(this.Parameters, ReportConstStrings.GetParameterString("IncludeSummary"));

            foreach (IBundle bundle in rootEntities)
            {
                BundleRow row = new BundleRow();
                row.BundleName = bundle.EntityName;
                row.JobName = jobName;
                row.MFBaseUnit = WallUtils.MFBaseUnitName(bundle);
                row.MFRefUnit = WallUtils.MFReferenceUnitName(bundle);
                row.BundleLevelName = ((IEntity)bundle.ContainingLevel).EntityName;
                // Weight and AdditionalWeight are summed before conversion, so the row shows their
                // combined mass.
                row.BundleWeight = ConvertUtils.ConvertMassToReportInternal(units, bundle.Properties.Weight + bundle.Properties.AdditionalWeight);
                row.BundleHeight = ConvertUtils.ConvertDistanceToReportInternal(units, bundle.Height);
                row.BundleWidth = ConvertUtils.ConvertDistanceToReportInternal(units, bundle.Width);
                row.BundleDepth = ConvertUtils.ConvertDistanceToReportInternal(units, bundle.Depth);
                row.ShowPlacement = showPlacement;
                row.ShowSummary = showSummary;

                // ShowStacking passes this ID to PanelQuery.GetAssociatedRows to find the panel
                // rows it draws.
                row.BundleUniqueID = bundle.ID.ToString();
                // The row points to itself so the report can hand the whole object to ShowStacking
                // through its "=Fields!ThisRow.Value" DataRow property.
                row.ThisRow = row;

                FillBundleInfo(row, bundle);

                bundleTable.Add(row);
            }
        }

        private void FillBundleInfo(BundleRow row, IBundle bundle)
        {
            // PanelCount is the number of stacked panels this call finds; the loop below walks the
            // same collection.
            EntityCollection panels = EntityEnumerableUtilities.GetAllEntitiesOfType(bundle, typeof(IStackedPanel), true);
            row.PanelCount = panels.Count;

            // Totals build up in internal units and are converted once after the loop; a bundle
            // with no panels reports zeros.
            float wallLength = 0, boardFootage = 0;
            float boardFootage_ActualLength = 0, boardFootage_Sheathing = 0;
            foreach (IStackedPanel panel in panels)
            {
                wallLength += (panel.Entity as CommonWall).WallLength;
                boardFootage += WallUtils.GetWallBoardFootage(panel.Entity as IWoodWall);
                boardFootage_ActualLength += WallUtils.GetWallBoardFootage_ActualLength(panel.Entity as IWoodWall);
                boardFootage_Sheathing += WallUtils.GetWallBoardFootage_Sheathing(panel.Entity as IWoodWall);
            }

            // The three board footage totals go through the same distance converter as wall
            // length.
            row.TotalWallBoardFoot = ConvertUtils.ConvertDistanceToReportInternal(units, boardFootage);
            row.TotalWallBoardFootageActualLength = ConvertUtils.ConvertDistanceToReportInternal(units, boardFootage_ActualLength);
            row.TotalWallBoardFootageSheathing = ConvertUtils.ConvertDistanceToReportInternal(units, boardFootage_Sheathing);
            row.TotalWallLength = ConvertUtils.ConvertDistanceToReportInternal(units, wallLength);
        }
    }
}
