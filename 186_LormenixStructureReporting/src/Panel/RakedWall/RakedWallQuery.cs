/*
 * Builds a per-member cut report for wall panels that have a sloped rake segment. DoQuery reads
 * the job and a wall-type filter from Parameters and collects matching IWoodWall entities from the
 * parts. It keeps only panels with a sloped rake, then emits one RakedWallRow for each
 * consolidated material list item of each kept panel. Bundle and level names are worked out over
 * the filtered set only, so panels without a rake do not affect them.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Woodwall.Utilities;

namespace LormeNix.Structure.Reporting.Panel.RakedWall
{
    public class RakedWallQuery : BasePanelQuery
    {
        /// <summary>
        /// Starts at the default converter and is replaced by the job's converter in DoQuery before
        /// any length is converted.
        /// </summary>
        private Units units = UnitsFactory.DefaultInstance;
        public override string ReportingEngineKey { get { return "RakedWall"; } }
        protected override IEnumerable<DataContextType> PreferredReportingType { get { return new DataContextType[] { DataContextType.Wall }; } }

        public override IReportingTable CreateTable()
        {
            return new RakedWallTable();
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            // Relies on the table being the RakedWallTable that CreateTable returns.
            RakedWallTable table = dataTable as RakedWallTable;

            IJob job;
            string jobName;
            JobUtils.GetJobInfo(out job, out jobName);
            // Member lengths are converted with the job's own units rather than the default
            // instance.
            units = job.UnitConvert;            
            string filterString = GeneralUtils.GetStringParameterValue(Parameters, ReportConstStrings.GetParameterString("WallTypes"));

            // Get Wall Panels
            EntityCollection wallPanels = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, filterString, typeof(IWoodWall)).Select(e => e.Item1));
            EntityCollection rakedWallPanels = new EntityCollection();

            foreach (IWoodWall panel in wallPanels)
            {
                // Queried with both flag values, so a panel qualifies if either call reports a
                // sloped rake segment.
                if (panel.ContainsSlopedRakeSeg(true) || panel.ContainsSlopedRakeSeg(false))
                {
                    rakedWallPanels.Add(panel);
                }
            }

            string bundleName;
            string overallLevelName;
            // Computed from rakedWallPanels, not wallPanels, so the overall names reflect only the
            // panels that produce rows.
            WallUtils.GetBundleAndLevelNames(rakedWallPanels, out overallLevelName, out bundleName);

            PanelSortOrder sortOrder = WallUtils.GetPanelSortOrder(GeneralUtils.GetStringParameterValue(Parameters, ReportConstStrings.GetParameterString("SortOrder")));
            foreach (IWoodWall panel in rakedWallPanels)
            {
                string panelBundleName;
                string bundleOverallLevelName;
                string panelBundleMemberNum;
                string bundleUniqueID;                
                // Receives rakedWallPanels as the panel set, together with the "SortOrder" result
                // and the job units, so bundle details are derived within the raked subset.
                WallUtils.GetBundleInfo(panel, rakedWallPanels, out panelBundleName, out bundleOverallLevelName, out panelBundleMemberNum, sortOrder, units, out bundleUniqueID);

                // Refreshes the list before MaterialListItems is enumerated below, so rows are
                // built from the updated items.
                panel.UpdateMaterialListItems();                

                // Add Member Row
                foreach (ConsolidatedMaterialListItem member in panel.MaterialListItems)
                {
                    // One row per consolidated item; identical members share a row and their count
                    // is carried in MemberQuantity.
                    RakedWallRow currentRow = new RakedWallRow();

                    currentRow.OverallBundleName = bundleName;
                    currentRow.OverallLevelName = overallLevelName;
                    currentRow.BundleOverallLevelName = bundleOverallLevelName;
                    currentRow.JobName = jobName;
                    currentRow.LevelName = ((IEntity)panel.ContainingLevel).EntityName;
                    currentRow.BundleName = panelBundleName;
                    currentRow.MFBaseUnit = WallUtils.MFBaseUnitName(panel);
                    currentRow.MFRefUnit = WallUtils.MFReferenceUnitName(panel);
                    currentRow.BundleMemberNumber = panelBundleMemberNum;
                    currentRow.PanelName = ((IEntity)panel).EntityName;
                    currentRow.MemberLabel = member.Label.Text;
                    currentRow.MemberName = WoodWallUtilities.MemberTypeDisplayName(member.type, member.reductions);
                    currentRow.MemberMaterial = member.DisplayName;
                    currentRow.MemberQuantity = member.quantity;
                    // Only the length goes through unit conversion; the bevel and miter cut values
                    // are copied unchanged.
                    currentRow.MemberLength = ConvertUtils.ConvertDistanceToReportInternal(units, member.length);
                    currentRow.MemberLeftBevel = member.startBevelCuts;
                    currentRow.MemberRightBevel = member.endBevelCuts;
                    currentRow.MemberLeftMiter = member.startAngleCuts;
                    currentRow.MemberRightMiter = member.endAngleCuts;

                    table.Add(currentRow);
                }
            }
        }
    }
}
