/*
 * Builds the rows of the stacking placement report table. DoQuery first resolves the bundles in
 * scope and takes the job's units, which the Fill helpers read afterwards, so that assignment must
 * come first. It then collects the walls of each distinct level that holds a bundle, once per
 * level, and writes one row per wall. Bundle columns are filled only when the wall's bundle is one
 * of the queried bundles. A second pass adds rows for the dummy panels and empty rows inside each
 * bundle, and every row points to itself through ThisRow.
 */
using LormeNix.Structure.Reporting.DataSets.DataSet;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Shared;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LormeNix.Structure.Reporting.Panel.StackingPlacement
{
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
	/// This class queries for Stacking Placement report data
	/// </summary>
	public class StackingPlacementQuery : BasePanelQuery
	{
		/// <summary>
		/// unique identifier for the data source
		/// </summary>
		public override string ReportingEngineKey
        {
			// The key that ties this query to its data source in the reporting engine.
			get { return "StackingPlacement"; }

		}

		/// <summary>
		/// a list of all data context types supported
		/// </summary>
		protected override System.Collections.Generic.IEnumerable<DataContextType> PreferredReportingType
		{
			get { return new[] { DataContextType.modeledWallDataObject }; }
		}

		/// <summary>
		///  Pass in the field name and return the the implementer if the field should be compared in perJobUpdate.
		///  <remarks>This is only used in perJobUpdate</remarks>
		/// </summary>
		///  <param name="fieldName">field name, which is the path</param>
		///  <param name="newJob">new job or existing job</param>
		///  <returns>true, should be compared; false, should be skipped</returns>
		public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
		{
            StackingPlacementRow tmpSpRow = new StackingPlacementRow();

            //you can check the fieldName that is passed in to see if you should be compare it or skip it
            if (fieldName == "BundleUniqueID")
            {
                // Only BundleUniqueID is skipped in per-job comparison, whatever the value of
                // newJob; every other field is compared.
                return false;
            }

            return true;
        }

		/// <summary>
		/// Creates the custom table associated with the StackingPlacementTable.
		/// </summary>
		/// <returns>The custom data table.</returns>
		public override IReportingTable CreateTable()
		{
			return new StackingPlacementTable();
		}

        /// <summary>
        /// Fills the fields that depend on whether the wall is stacked. BundleRow is not set here;
        /// DoQuery sets it from GetBundleInfo.
        /// </summary>
        private void FillPanelData(IWoodWall panel, StackingPlacementRow placementRow)
        {
            if (panel.IsStacked)
            {
                int bundleRow;
                float wallOffset;
                string wallGapType;

                // The place in the bundle is looked up through the wall's associated stacked
                // panel, not the wall itself.
                WallUtils.FindPlaceInBundle(panel.AssociatedStackedPanel as IBundleRowMember, out bundleRow, out wallOffset, out wallGapType);

                placementRow.WallGapType = wallGapType;
                // The offset is converted with the units field, which DoQuery has already replaced
                // with the job's units.
                placementRow.WallOffset = ConvertUtils.ConvertDistanceToReportInternal(units, wallOffset); 
                IStackedPanelEx stackedPanel = panel.AssociatedStackedPanel;
                placementRow.DriverInstructions = stackedPanel.ParentBundleEx.DriverInstructions;
                placementRow.Bundle = stackedPanel.ParentBundleEx;

            }
            else
            {
               // Unstacked walls carry no driver instructions and no bundle reference.
               placementRow.DriverInstructions = string.Empty;
               placementRow.Bundle = null;
            }

            // Plan points are copied for stacked and unstacked walls alike, one WPF Point per
            // polygon point, in the same order.
            PolygonN panelPoly = panel.PlanPolygon;
            Point[] planPoints = new Point[panelPoly.Points.Length];
            for (int i = 0; i < panelPoly.Points.Length; i++)
            {
                FPoint p = (panelPoly.Points.GetValue(i) as FPoint);
                planPoints[i] = new Point(p.X, p.Y);
            }

            placementRow.WallPlanPoints = planPoints;
            placementRow.IsEmptyRow = false;
        }

        /// <summary>
        /// Fills a row for a dummy panel in a bundle. It is always marked stacked with a count of
        /// "0". Its empty plan point array means it draws nothing and adds no bounds to the plan.
        /// </summary>
        private void FillFalsePanelData(IDummyPanel dummyPanel, StackingPlacementRow row)
        {

            int bundleRow;
            float wallOffset;
            string wallGapType;
            // The dummy panel itself is passed here, unlike FillPanelData, which passes the wall's
            // stacked panel.
            WallUtils.FindPlaceInBundle(dummyPanel, out bundleRow, out wallOffset, out wallGapType);

            row.WallGapType = wallGapType;
            row.WallOffset = ConvertUtils.ConvertDistanceToReportInternal(units, wallOffset);

            row.DriverInstructions = (dummyPanel.ParentBundle as IBundleEx).DriverInstructions;
            row.WallContainedLevel = (dummyPanel.ContainingLevel).EntityName;
            row.WallName = dummyPanel.EntityName;
            row.BundleRow = bundleRow;
            row.IsWallStacked = true;
            row.IsEmptyRow = false;
            row.CountInBundle = "0";
            row.WallPlanPoints = new Point[0];

        }

        /// <summary>
        /// Fills a row that stands for an empty row in a bundle. Its thickness comes from the empty
        /// row's height, converted to report units, and it has no gap type, a zero offset and no
        /// plan points.
        /// </summary>
        private void FillEmptyRowData(IEmptyRow emptyRow, StackingPlacementRow row)
        {
            row.IsEmptyRow = true;
            row.DriverInstructions = (emptyRow.ParentBundle as IBundleEx).DriverInstructions;
            row.EmptyRowThickness = ConvertUtils.ConvertDistanceToReportInternal(units, emptyRow.Height);
            row.WallContainedLevel = (emptyRow.ContainingLevel).EntityName;
            row.WallName = emptyRow.EntityName;
            // The row number is used as the parent bundle returns it, with no one added.
            row.BundleRow = emptyRow.ParentBundle.RowNumber(emptyRow);
            row.IsWallStacked = true;
            row.CountInBundle = "0";
            row.WallGapType = string.Empty;
            row.WallOffset = 0;
            row.WallPlanPoints = new Point[0];
        }

        /// <summary>
        /// Counts the distinct bundle names among stacked walls and returns the count as a string.
        /// For example, walls in bundles A, A and B give "2".
        /// </summary>
        private string GetNumberOfBundles(EntityCollection reportPanels)
        {
            List<string> bundleNames = new List<string>();

            foreach (IWoodWall entity in reportPanels)
            {
                if (entity.IsStacked)
                {
                    string bundleName;
                    WallUtils.GetBundleName(entity, out bundleName);

                    if (!bundleNames.Contains(bundleName))
                    {
                        bundleNames.Add(bundleName);
                    }
                }
            }

            return bundleNames.Count.ToString();
        }

        /// <summary>
        /// Holds the default units until DoQuery replaces them with the job's units.
        /// </summary>
        private Units units = UnitsFactory.DefaultInstance;

		/// <summary>
		/// Responsible for finding all data based on the references passed into the function.
		/// </summary>
		/// <param name="dataTable">The StackingPlacementTable to populate.</param>
		/// <param name="allParts">A list of references to the data.</param>
		protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
		{
            StackingPlacementTable realTable = dataTable as StackingPlacementTable;

            IJob job;
            string jobName;
            IJobPortalEx jobPortal;

            JobUtils.GetJobInfo(out jobPortal, out job, out jobName);
            units = job.UnitConvert;

            EntityCollection bundles;
            // When every part is a modeled wall, the bundles are found from those walls; otherwise
            // the parts' IBundleEx entities are taken as the bundles. An empty part list also
            // takes the wall path, because All returns true on an empty sequence.
            if (allParts.All((part) => part.ContextType == DataContextType.modeledWallDataObject))
            {
                bundles = LormeNix.Structure.Reporting.Panel.Utils.WallUtils.GetBundles(new EntityCollection(from e in JobUtils.GetEntitiesFromParent(allParts, typeof(IWoodWall)) select e.Item1));
            }
            else
            {
                bundles = new EntityCollection(from e in JobUtils.GetEntitiesFromParent(allParts, typeof(IBundleEx)) select e.Item1);
            }

            //ok, this is to make sure there is no duplicate level in the collection 
            List<Guid> levelIDs = new List<Guid>();
            // Collects the ID of every queried bundle; later a wall gets bundle columns only if
            // its bundle ID is in this list.
            List<Guid> bundleIDs = new List<Guid>();
            List<Tuple<IEntity, IJobPortalEx>> panels = new List<Tuple<IEntity, IJobPortalEx>>();
            foreach (IBundleEx bundle in bundles)
            {
                // Walls are gathered once per level. If two bundles sit on the same level, that
                // level's walls are added only on the first of them.
                if (!levelIDs.Contains(bundle.ContainingLevel.ID))
                {
                    levelIDs.Add(bundle.ContainingLevel.ID);

                    foreach (IWoodWall wall in EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent)bundle.ContainingLevel, typeof(IWoodWall), true))
                    {
                        panels.Add(new Tuple<IEntity,IJobPortalEx>(wall,jobPortal));
                    }
                    // The filter runs over the whole list built so far each time a new level is
                    // added.
                    panels = JobUtils.FilterEntitiesByType(panels, "panelized");
                }
                bundleIDs.Add(bundle.ID);
            }

            // Every row gets the same bundle count: the number of bundles in scope, not the number
            // of stacked walls.
            string numberOfBundles = bundles.Count.ToString();

            // Makes one row per gathered wall, including walls that belong to no queried bundle.
            foreach (IWoodWall panel in new EntityCollection(from p in panels select p.Item1))
            {
                StackingPlacementRow spRow = new StackingPlacementRow();

                string bundleName;
                string countInBundle;
                string bundleID;
                int bundleRow;
                WallUtils.GetBundleInfo(panel, out bundleName, out countInBundle, out bundleRow, PanelSortOrder.Bundle, units, out bundleID);

           
                spRow.JobName = jobName;
                spRow.WallContainedLevel = panel.ContainingLevel.EntityName;
                spRow.WallName = panel.EntityName;
                spRow.MFBaseUnit = WallUtils.MFBaseUnitName(panel);
                spRow.MFRefUnit = WallUtils.MFReferenceUnitName(panel);
                spRow.BundleCount = numberOfBundles;

                Guid temp;
                // The bundle ID must parse as a Guid and be one of the queried bundles. Otherwise
                // the wall is shown as "<None>", row -1 and not stacked, even if the panel itself
                // is stacked.
                if (Guid.TryParse(bundleID, out temp) && bundleIDs.Contains(temp))
                {
                    spRow.BundleName = bundleName;
                    spRow.CountInBundle = countInBundle;
                    spRow.IsWallStacked = panel.IsStacked;
                    // The bundle row is shifted by one, so row 0 from GetBundleInfo is stored as
                    // 1.
                    spRow.BundleRow = bundleRow + 1;
                    spRow.BundleUniqueID = bundleID;
                }
                else
                {
                    spRow.BundleName = "<None>";
                    spRow.CountInBundle = String.Empty;
                    spRow.IsWallStacked = false;
                    spRow.BundleRow = -1;
                    spRow.BundleUniqueID = string.Empty;
                }

                // Fill in the Panel Specific info for the spRow
                FillPanelData(panel, spRow);

                // The self reference lets the drawing item read the row through its
                // "=Fields!ThisRow.Value" property and reach the whole table from it.
                spRow.ThisRow = spRow;
                realTable.Add(spRow);

            }

            // Second pass: adds the dummy panels and empty rows of each bundle, which are not
            // walls and so are missed by the first pass.
            foreach (IBundle currentBundle in bundles)
            {
                foreach (IEntity e in EntityEnumerableUtilities.Filter(currentBundle.Entities, true, typeof(IDummyPanel), typeof(IEmptyRow)))
                {
                    IBundleEntity reportPanel = (IBundleEntity)e;

                    StackingPlacementRow spRow = new StackingPlacementRow();
                    spRow.BundleName = currentBundle.EntityName;
                    spRow.Bundle = currentBundle;

                    spRow.MFBaseUnit = WallUtils.MFBaseUnitName(currentBundle);
                    spRow.MFRefUnit = WallUtils.MFReferenceUnitName(currentBundle);
                    spRow.JobName = jobName;
                    spRow.BundleCount = numberOfBundles;
                    spRow.ThisRow = spRow;
                    // The bundle's ID string is the key the drawing item compares to group rows by
                    // bundle.
                    spRow.BundleUniqueID = currentBundle.ID.ToString();

                    // The filter above yields only these two types; each branch fills the fields
                    // specific to that type.
                    if (reportPanel is IDummyPanel)
                    {
                        FillFalsePanelData(reportPanel as IDummyPanel, spRow);
                    }
                    else if (reportPanel is IEmptyRow)
                    {
                        FillEmptyRowData(reportPanel as IEmptyRow, spRow);
                    }

                    realTable.Add(spRow);
                }

            }
		}
	}
}
