/*
 * Produces one row per sheet member in each selected wall panel. Each row holds full-sheet and cut
 * dimensions, flags that classify the cut as square, ripped or cross-cut, a layer number and an
 * inventory cost. DoQuery filters IWoodWall entities by IncludedWallTypes. For each panel it
 * generates elevation view identifiers, reads bundle info and walks the panel's cutlist sheets,
 * handing each one to FillSheetData. The costing type is read from Parameters on first use and
 * cached for every later sheet, and the units field is switched to the job's converter before any
 * conversion runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Entity;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace LormeNix.Structure.Reporting.Panel.Sheathing
{
    public class SheathingQuery : BasePanelQuery
    {
        private Units units = UnitsFactory.DefaultInstance;
        public override string ReportingEngineKey { get { return "Sheathing"; } }
        protected override IEnumerable<DataContextType> PreferredReportingType { get { return new DataContextType[] { DataContextType.Wall }; } }
        /// <summary>
        /// BundleUniqueID and PanelUniqueID are left out of comparison. Every other field name
        /// returns true, whatever newJob is.
        /// </summary>
        public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
        {
            new SheathingRow();
            if (fieldName == "BundleUniqueID" || fieldName == "PanelUniqueID")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns "all" when the parameter is absent; otherwise returns the parameter value
        /// exactly as given.
        /// </summary>
        private string IncludedWallTypes
        {
            get
            {
                string val = "all";
                if (Parameters.Contains(ReportConstStrings.GetParameterString("IncludeWallTypes")))
                {
                    string filter = GeneralUtils.GetStringParameterValue(Parameters, ReportConstStrings.GetParameterString("IncludeWallTypes"));
                    val = filter;
                }
                return val;
            }
        }

        /// <summary>
        /// A separate flag is needed because GetCostingType may return null; without it a cached
        /// null would trigger a new parameter lookup on every sheet.
        /// </summary>
        private bool costInitialized = false;
        private Daldaren.Materials.CostingType? costType = null;
        private Daldaren.Materials.CostingType? CostType
        {
            get
            {
                if (!costInitialized)
                {
                    costType = GeneralUtils.GetCostingType(Parameters);
                    costInitialized = true;
                }
                return costType;
            }
        }

        public override IReportingTable CreateTable()
        {
            return new SheathingTable();
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            SheathingTable table = dataTable as SheathingTable;

            string filterString = IncludedWallTypes;

            IJob job;
            string jobName;
            IJobPortalEx jobPortal;
            JobUtils.GetJobInfo(out jobPortal, out job, out jobName);
            // Every later distance conversion in this query and in FillSheetData uses the job's
            // units.
            units = job.UnitConvert;

            // Get Wall Panels
            EntityCollection wallPanels = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, filterString, typeof(IWoodWall)).Select(e => e.Item1));

            string bundleName;
            string overallLevelName;
            WallUtils.GetBundleAndLevelNames(wallPanels, out overallLevelName, out bundleName);

            // The panel order is taken from the "GroupBySelected" parameter and passed to
            // GetBundleInfo.
            PanelSortOrder sortOrder = WallUtils.GetPanelSortOrder(GeneralUtils.GetStringParameterValue(Parameters, ReportConstStrings.GetParameterString("GroupBySelected")));
            // Fetched once per job and attached to every row.
            LengthRoundingSettings roundingSettings = WallUtils.GetRoundingSettings(job);

            foreach (IWoodWall panel in wallPanels)
            {
                // Runs on each panel before its cutlist sheets are enumerated and their labels and
                // polygons are read in FillSheetData.
                panel.GenerateElevationViewIdentifiers(true);

                string panelBundleName;
                string panelBundleMemberNum;
                string bundleUniqueID;                
                WallUtils.GetBundleInfo(panel, out panelBundleName, out panelBundleMemberNum, sortOrder, units, out bundleUniqueID);

                // Computed once per panel and shared by all of its sheet rows.
                String prefixBase = WallUtils.MFBaseUnitName(panel);
                String prefixRef = WallUtils.MFReferenceUnitName(panel);

                // Add Row for each Sheet
                foreach (ISheetMember sheet in panel.GetAllEntitiesInCutlistOfType(true, typeof(ISheetMember)))
                {
                    SheathingRow currentRow = new SheathingRow();

                    currentRow.JobName = jobName;
                    currentRow.LevelName = ((IEntity)panel.ContainingLevel).EntityName;
                    currentRow.BundleName = panelBundleName;
                    currentRow.BundleUniqueID = bundleUniqueID;
                    currentRow.BundleMemberNumber = panelBundleMemberNum;
                    currentRow.MFBaseUnit = prefixBase;
                    currentRow.MFRefUnit = prefixRef;
                    currentRow.WallName = ((IEntity)panel).EntityName;
                    // The panel's ID as text; ShouldFieldBeCompared excludes it from comparison.
                    currentRow.PanelUniqueID = panel.ID.ToString();
                    currentRow.LengthRoundingSettings = roundingSettings;

                    FillSheetData(currentRow, sheet, panel);

                    table.Add(currentRow);
                }
            }
        }

        private void FillSheetData(SheathingRow sheetRow, ISheetMember sheet, IWoodWall wall)
        {
            // Tolerance for the side-length equality checks below; lengths closer than this count
            // as equal.
            float precision = Units.ToleranceDistance;

            sheetRow.MaterialName = sheet.SheetMaterialName;
            sheetRow.PartLabel = wall.GetCutListMemberLabel(sheet);

            float fullSheetArea = WallUtils.AreaOfFullSheet(sheet);
            float fullSheetHeight = WallUtils.HeightOfFullSheet(sheet);
            float fullSheetWidth = WallUtils.WidthOfFullSheet(sheet);

            sheetRow.AreaOfFullSheet = ConvertUtils.ConvertDistanceToReportInternal(units, fullSheetArea);
            sheetRow.HeightOfFullSheet = ConvertUtils.ConvertDistanceToReportInternal(units, fullSheetHeight);
            sheetRow.WidthOfFullSheet = ConvertUtils.ConvertDistanceToReportInternal(units, fullSheetWidth);            
            
            sheetRow.Thickness = ConvertUtils.ConvertDistanceToReportInternal(units, sheet.Thickness);

            bool isVertical;
            float height, width, left, top, right, bottom;
            // Returns the sheet's height and width, the four edge lengths (left and right heights,
            // top and bottom widths) and whether the sheet is vertical, all in internal units.
            WallUtils.GetSheetDimensions(sheet, out height, out width, out left, out top, out right, out bottom, out isVertical);                      

            sheetRow.Height = ConvertUtils.ConvertDistanceToReportInternal(units, height);
            sheetRow.Width = ConvertUtils.ConvertDistanceToReportInternal(units, width);
            // The area is height times width, multiplied before conversion.
            sheetRow.Area = ConvertUtils.ConvertDistanceToReportInternal(units, height * width);

            sheetRow.LeftHeight = ConvertUtils.ConvertDistanceToReportInternal(units, left);
            sheetRow.TopWidth = ConvertUtils.ConvertDistanceToReportInternal(units, top);
            sheetRow.RightHeight = ConvertUtils.ConvertDistanceToReportInternal(units, right);
            sheetRow.BottomWidth = ConvertUtils.ConvertDistanceToReportInternal(units, bottom);
            sheetRow.IsVertical = isVertical;

            // checkLeft and checkTop test whether opposite edges match. checkHeight and checkWidth
            // test whether the cut dimensions match the full sheet.
            bool checkLeft = Math.Abs(left - right) <= precision;
            bool checkTop = Math.Abs(top - bottom) <= precision;
            bool checkHeight = Math.Abs(height - fullSheetHeight) <= precision;
            bool checkWidth = Math.Abs(width - fullSheetWidth) <= precision;
            

            PolygonN poly = sheet.ElevationViewPolygon;

            // Square means four corners with equal opposite edges; a four-point sheet whose left
            // edge is longer than its right is not square.
            sheetRow.IsSquare = poly.NumPoints == 4 && checkLeft && checkTop;

            // Because || binds looser than ^, any sheet without four points is ripped. Otherwise
            // the sheet is ripped when exactly one axis is full-size with equal sides. Example:
            // full height with equal sides but reduced width gives true ^ false, so it is ripped.
            // A full sheet gives true ^ true, so it is not ripped.
            sheetRow.IsRipped = poly.NumPoints != 4 || (checkHeight && checkLeft) ^ (checkWidth && checkTop);

            // Cross-cut when neither axis is full-size with equal sides. A sheet reduced in both
            // height and width qualifies; a full-height sheet that is only narrowed does not.
            sheetRow.IsCrossCut = (!checkHeight || !checkLeft) && (!checkWidth || !checkTop);

            // Offsets below tolerance go in layer 1; every larger offset goes in layer 2.
            sheetRow.Layer = sheet.Offset < Units.ToleranceDistance ? 1 : 2;

            // CostType triggers the one-time parameter read on the first sheet.
            InventoryCost sheetInventoryCost = WallUtils.GetInventoryCost(sheet.MaterialSelection, sheet.ContainingJob, CostType);

            if (sheetInventoryCost != null)
            {
                sheetRow.PerCost = sheetInventoryCost.ItemCost;
                sheetRow.CostMethod = (int)sheetInventoryCost.Method;
            }
            else
            {
                // With no inventory cost, the cost is zero and CostMethod holds CostingType.MAX as
                // its value.
                sheetRow.PerCost = 0.0f;
                sheetRow.CostMethod = (int)CostingType.MAX;
            }
        }
    }
}
