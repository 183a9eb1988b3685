/*
 * Builds the production report for wood wall panels. Each wall among the reported parts yields one
 * panel row of job, bundle, size, weight and trenching data. It also yields many copies of that
 * row, one per plate, stud, component member, blocking piece, brace, sheet, hardware component,
 * connecting wall, opening and receptacle. DoQuery calls the Populate methods in a fixed order;
 * each copies the shared panel row through the table and fills its own fields. Positions are
 * mirrored with MirrorElevation when a panel starts at its right end. DoQuery sets the units and
 * labelList fields first, and PlateSorter and SheathingSorter order parts before their rows are
 * numbered.
 */
using System;
using Daldaren.Shared;
using LormeNix.Reporting.ReportEngine.DataContext;
using DataContext = LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Member;
using Daldaren.Interfaces;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledWall.Interface;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Geometry.Objects;
using Daldaren.Geometry;
using LormeNix.Structure.Reporting.Panel.Elevation;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using Daldaren.Woodwall.Utilities;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using Daldaren.Entity.Wall.Blocking;
using LormeNix.Utilities;
using LormeNix.Materials.Common.Application;
using LormeNix.Settings;
using Daldaren.Materials;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.AutoDimension;
using LormeNix.Structure.Reporting.Utils.Legend;

namespace LormeNix.Structure.Reporting.Panel.Production
{
    public class ProductionQuery : BasePanelQuery
    {
        /// <summary>
        /// Gets the reporting engine key.
        /// </summary>
        /// <value>The reporting engine key.</value>
        public override string ReportingEngineKey
        {
            get { return "Production"; }
        }

        /// <summary>
        /// Asks for detail-part data contexts only; the list holds that single entry and is built
        /// anew on each read.
        /// </summary>
        protected override IEnumerable<DataContext.DataContextType> PreferredReportingType
        {
            get { return new List<DataContext.DataContextType> { DataContext.DataContextType.DetailParts }; }
        }

        /// <summary>
        /// Gets a value indicating whether the field is compared.
        /// It is compared if the field is valid.
        /// It is not compared if the field is invalid,
        /// as this means that the field does not hold a valid value for the response.
        /// </summary>
        /// <value>
        /// <c>true</c> if [field compared]; otherwise, <c>false</c>.
        /// </value>
        public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
        {
            // If a field is not considered valid then it is NOT compared.
            ProductionRow productionRow = new ProductionRow();
            // Only the two unique-ID fields are left out of comparison. Every other field name,
            // including one this class never fills, is compared, and the result does not depend on
            // newJob. Both IDs are filled in DoQuery, one from the panel's ID and one from
            // WallUtils.GetBundleInfo.
            switch (fieldName)
            {
                case "BundleUniqueID": // Bundle Unique ID doesn't need to be compared
                case "PanelUniqueID": // Panel Unique ID doesn't need to be compared
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the reporting table
        /// </summary>
        /// <returns></returns>
        public override IReportingTable CreateTable()
        {
            // DoQuery casts the table it receives back to ProductionTable with "as", so the table
            // made here must be of that type or the cast yields null.
            return new ProductionTable();
        }

        /// <summary>
        /// Replaced with the job's UnitConvert at the start of each DoQuery. Every distance and
        /// mass conversion in this class reads this field, so it must be set before the Populate
        /// calls.
        /// </summary>
        private Units units = UnitsFactory.DefaultInstance;
        /// <summary>
        /// Holds the part labels that already received label data for the current panel. DoQuery
        /// replaces it for each panel and AddLabelInfo adds to it, so a label's data goes on the
        /// first row carrying that label and is skipped on later ones.
        /// </summary>
        private List<string> labelList = new List<string>();
        /// <summary>
        /// Gets the datatable.
        /// </summary>
        /// <returns></returns>
        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContext.DataContextPart> allParts)
        {
            // Gathers job info once. Then, for every wood wall of the selected wall types, it
            // fills a panel row, passes it to each Populate method in turn and adds it to the
            // table last. Shoulder assembly groups are computed across all selected walls before
            // the loop and handed to every wall's component handling.
            ProductionTable table = dataTable as ProductionTable;
            JobUtils.GetJobInfo(out IJobPortalEx jobPortal, out IJob job, out string jobName);
            units = job.UnitConvert;

            // Walls are selected by the wall-type parameter and the IWoodWall type. Each comes
            // paired with a job portal that ends up in row.Portal.
            string wallTypeString = GeneralUtils.WallTypesParam(Parameters);
            List<Tuple<IEntity, IJobPortalEx>> wallTuples = JobUtils.GetEntitiesFromParent(allParts, wallTypeString, typeof(IWoodWall));
            // The sort order parameter feeds GetBundleInfo, which returns the bundle name, the
            // count text stored as CountInBundle, and the unique bundle string for each panel.
            PanelSortOrder sortOrder = WallUtils.GetPanelSortOrder(GeneralUtils.GetStringParameterValue(Parameters, ReportConstStrings.GetParameterString("SortOrder")));

            List<ShoulderAssemblyGroup> shoulderGroups = ShoulderAssemblyUtility.GetShoulderAssemblyGroups(new EntityCollection(wallTuples.Select(e => e.Item1)));

            foreach (Tuple<IEntity, IJobPortalEx> wallTup in wallTuples)
            {
                IWoodWall panel = (IWoodWall)wallTup.Item1;
                string bundleName, bundleType, bundleUniqueString;
                WallUtils.GetBundleInfo(panel, out bundleName, out bundleType, sortOrder, units, out bundleUniqueString);
                // Called before the Populate methods read MaterialListEntry values for member
                // names, bevels and angle cuts.
                panel.UpdateMaterialListItems();

                // A fresh list for each panel, so a label already handled on an earlier panel
                // still gets its data on this one.
                labelList = new List<string>();

                // The panel row holds the fields shared by every row of this panel. The Populate
                // methods copy it, and the non-raked stud branch also writes to it directly.
                ProductionRow row = new ProductionRow();
                row.JobName = jobName;
                row.BundleName = bundleName;
                row.MFBaseUnit = WallUtils.MFBaseUnitName(panel);
                row.MFRefUnit = WallUtils.MFReferenceUnitName(panel);
                row.CountInBundle = bundleType;
                row.WallName = panel.Label.Text;
                // ContainingLevel is taken as set here, through the null-forgiving operator.
                row.LevelName = panel.ContainingLevel!.EntityName;
                row.ProductionInfo = panel.Properties.ProductionNotes;
                // A wall counts as raked if any sloped or stepped rake segment check is true, with
                // either boolean argument. PopulateStudInformation branches on this flag.
                row.IsWallRaked = panel.ContainsSlopedRakeSeg(true) || panel.ContainsSlopedRakeSeg(false) || panel.ContainsSteppedRakeSeg(true) || panel.ContainsSteppedRakeSeg(false);
                // Each Contains flag is true when the recursive cut-list search finds at least one
                // entity of that type. WallContainsSheathing later gates
                // PopulateSheathingInformation.
                row.WallContainsBlocking = panel.GetAllEntitiesInCutlistOfType(true, typeof(Daldaren.Entity.Wall.Blocking.IBlockingRow)).Count > 0;
                row.WallContainsStripBracing = panel.GetAllEntitiesInCutlistOfType(true, typeof(IStripBraceMember)).Count > 0;
                row.WallContainsSheathing = panel.GetAllEntitiesInCutlistOfType(true, typeof(ISheetMember)).Count > 0;
                row.WallContainsStackedOpenings = WallContainsStackedOpenings(panel);
                // WallHeight is read through the CommonWall type, so the panel must also be a
                // CommonWall for this line to succeed.
                row.WallHeight = ConvertUtils.ConvertDistanceToReportInternal(units, (panel as Daldaren.Entity.CommonWall).WallHeight);
                row.WallObj = panel;
                row.Portal = wallTup.Item2;
                row.BoardFootage = WallUtils.GetWallBoardFootage(panel);
                row.BoardFootageActualLength = WallUtils.GetWallBoardFootage_ActualLength(panel);
                row.BoardFootageSheathing = WallUtils.GetWallBoardFootage_Sheathing(panel);

                // These two IDs are the fields ShouldFieldBeCompared excludes from comparison.
                row.PanelUniqueID = panel.ID.ToString();
                row.BundleUniqueID = bundleUniqueString;

                row.MeasureCrippleFrom = panel.AutoDimensionProps.DimensionFirstCrippleFrom;

                row.TopPlateTrenchDepth = ConvertUtils.ConvertDistanceToReportInternal(units, panel.Properties.PlateTrenchingProps.TopPlateTrenchDepth);
                row.BotPlateTrenchDepth = ConvertUtils.ConvertDistanceToReportInternal(units, panel.Properties.PlateTrenchingProps.BotPlateTrenchDepth);
                // Shipping weight goes through the mass conversion rather than the distance
                // conversion used for the other measures.
                row.Weight = ConvertUtils.ConvertMassToReportInternal(units, panel.TotalShippingWeight());

                List<WallComponent> dimensionableComps;
                row.WallContainsComponents = GetWallComponents(panel, row.IsWallRaked, shoulderGroups, out dimensionableComps); //Need to populate component row first for the opening reference gets updated appropriately

                // Scans the panel's complete auto-dimension profile from the dimension manager. If
                // several segments have the Diagonal purpose, the last one's length is kept; if
                // none do, PanelDiagonal is left unset.
                foreach (AutoDimensionSegment dim in ((jobPortal.AllManagers.FindManager(typeof(IDimensionManager)) as IDimensionManager).GetCompleteAutoDimensionForEntity(panel) as IAutoDimensionContainer)!.AutoDimProfile)
                {
                    if (dim.Purpose == DimensionPurpose.Diagonal)
                    {
                        row.PanelDiagonal = ConvertUtils.ConvertDistanceToReportInternal(units, dim.DimensionSegment.Length());
                    }
                }

                // Order matters here. Non-raked stud data is written onto row itself, so rows
                // copied before PopulateStudInformation, the plate rows, lack it, while rows
                // copied afterwards carry it. Components use the dimensionable list filled by
                // GetWallComponents above.
                PopulatePlateInformation(panel, table, row);
                PopulateStudInformation(panel, table, row);
                PopulateComponentInformation(panel, dimensionableComps, shoulderGroups, table, row);
                PopulateBlockingInformation(panel, table, row);
                PopulateStripBraceInformation(panel, table, row);
                PopulateHoldownInformation(panel, table, row);
                PopulateShearPanelInformation(panel, table, row);
                PopulatePortalInformation(panel, table, row);
                PopulateStudTieInformation(panel, table, row);
                PopulateNailingRegionInformation(panel, table, row);
                PopulateSheathingInformation(panel, table, row);
                PopulateDrawingOnlyInfo(panel, table, row);
                PopulateReceptacleInformation(panel, table, row);
                WallUtils.AddSheathingFastenerGeneralInfo(panel, row, table);

                // The panel row's own bottom points are the wall's bottom plate outline, taken
                // with a 0.0 argument.
                row.BottomPoints = ConvertUtils.ConvertPolygonToPoints(panel.GetBottomPlateViewPoly(0.0f), units);

                // Added after all part rows were made from it, so in the non-raked case it also
                // holds the stud summary.
                table.Add(row);
            }
        }

        private void PopulatePlateInformation(IWoodWall panel, ProductionTable table, ProductionRow row)
        {
            // Writes either one combined plate row or sorted per-plate rows. The combined case
            // needs exactly one top and one bottom plate, equal in length within
            // Units.ToleranceDistance, with the same selected material and matching start and end
            // bevel and angle cuts. Any difference sends both plates down the separate path below.
            WallUtils.GetPlates(panel, out List<IWoodWallMember> topPlates, out List<IWoodWallMember> bottomPlates);

            if (topPlates.Count == 1 && bottomPlates.Count == 1)
            {
                IWoodWallMember topPlate = topPlates[0];
                IWoodWallMember bottomPlate = bottomPlates[0];

                if (Math.Abs(topPlate.LongestLength() - bottomPlate.LongestLength()) < Units.ToleranceDistance &&
                    topPlate.Properties.MaterialPicker.SelectedInstanceMaterial == bottomPlate.Properties.MaterialPicker.SelectedInstanceMaterial)
                {
                    MaterialListItem platesMatListItem = topPlate.MaterialListEntry;
                    MaterialListItem bottomplateMatListItem = bottomPlate.MaterialListEntry;

                    if (platesMatListItem.startBevelCuts == bottomplateMatListItem.startBevelCuts &&
                        platesMatListItem.endBevelCuts == bottomplateMatListItem.endBevelCuts &&
                        platesMatListItem.startAngleCuts == bottomplateMatListItem.startAngleCuts &&
                        platesMatListItem.endAngleCuts == bottomplateMatListItem.endAngleCuts)
                    {
                        // The combined row is flagged as both first top and first bottom plate. It
                        // takes length, material name and cuts from the top plate, which equal the
                        // bottom plate's by the checks above. It uses the picker's material name
                        // rather than the list entry's display name and sets neither IsTopPlate
                        // nor IsBottomPlate.
                        ProductionRow sometimesCombinedRow = table.GetNewCopiedRow(row) as ProductionRow;
                        sometimesCombinedRow!.IsFirstBottomPlate = true;
                        sometimesCombinedRow.IsFirstTopPlate = true;
                        sometimesCombinedRow.PlateLength = ConvertUtils.ConvertDistanceToReportInternal(units, topPlate.LongestLength());
                        sometimesCombinedRow.PlateMaterialName = topPlate.Properties.MaterialPicker.SelectedMaterialName;
                        sometimesCombinedRow.PlateLeftMiter = platesMatListItem.startAngleCuts;
                        sometimesCombinedRow.PlateRightMiter = platesMatListItem.endAngleCuts;
                        sometimesCombinedRow.PlateLeftBevel = platesMatListItem.startBevelCuts;
                        sometimesCombinedRow.PlateRightBevel = platesMatListItem.endBevelCuts;

                        // Two further copies carry only each plate's drawing and label data from
                        // AddDrawingInfo.
                        ProductionRow topRow = table.GetNewCopiedRow(row) as ProductionRow;
                        ProductionRow bottomRow = table.GetNewCopiedRow(row) as ProductionRow;

                        AddDrawingInfo(panel, topPlate, topRow);
                        AddDrawingInfo(panel, bottomPlate, bottomRow);

                        // Returning here skips the sorting and AddPlateInfo calls below, so a
                        // combined pair is not listed again as two plates.
                        return;
                    }
                }
            }

            // Sorting fixes PlateSortOrder and which plate is flagged first. PlateSorter puts
            // outer plates after the others and orders the rest by X from the panel's starting
            // end.
            topPlates.Sort(new PlateSorter(true, panel.StartsAtRightEnd));
            bottomPlates.Sort(new PlateSorter(false, panel.StartsAtRightEnd));

            AddPlateInfo(panel, topPlates, true, table, row);
            AddPlateInfo(panel, bottomPlates, false, table, row);
        }

        private void AddPlateInfo(IWoodWall panel, List<IWoodWallMember> plates, bool isTop, ProductionTable table, ProductionRow row)
        {
            // One row per plate in sorted order. Index 0 gets its side's IsFirst flag, and every
            // row gets IsTopPlate or IsBottomPlate.
            for (int i = 0; i < plates.Count; i++)
            {
                ProductionRow plateRow = table.GetNewCopiedRow(row) as ProductionRow;
                if (isTop)
                {
                    plateRow!.IsTopPlate = true;
                    if (i == 0)
                    {
                        plateRow.IsFirstTopPlate = true;
                    }
                }
                else
                {
                    plateRow!.IsBottomPlate = true;
                    if (i == 0)
                    {
                        plateRow.IsFirstBottomPlate = true;
                    }
                }

                IWoodWallMember plate = plates[i];
                plateRow.PlateLength = ConvertUtils.ConvertDistanceToReportInternal(units, plate.LongestLength());
                // Zero-padded to five digits so a text sort keeps index order: 7 becomes 00007 and
                // stays before 00012.
                plateRow.PlateSortOrder = i.ToString().PadLeft(5, '0');
                MaterialListItem platesMatListItem = plate.MaterialListEntry;
                plateRow.PlateMaterialName = platesMatListItem.DisplayName;
                plateRow.PlateLeftMiter = platesMatListItem.startAngleCuts;
                plateRow.PlateRightMiter = platesMatListItem.endAngleCuts;
                plateRow.PlateLeftBevel = platesMatListItem.startBevelCuts;
                plateRow.PlateRightBevel = platesMatListItem.endBevelCuts;

                // Offset of the plate from the wall's left end; values within tolerance of zero
                // set nothing. A positive offset sets IsPlateHeld, a negative one leaves it false,
                // and PlateHoldExtend stores the magnitude. So -0.5 gives IsPlateHeld false and a
                // converted 0.5.
                float extendLength = plate.GetOffsetFromEnd(plate.ParentWall.LeftEnd);
                if (Math.Abs(extendLength) > Units.ToleranceDistance)
                {
                    plateRow.IsPlateHeld = extendLength > 0;
                    plateRow.PlateHoldExtend = Math.Abs(ConvertUtils.ConvertDistanceToReportInternal(units, extendLength));
                }

                AddDrawingInfo(panel, plate, plateRow);
            }
        }

        private void PopulateStudInformation(IWoodWall panel, ProductionTable table, ProductionRow row)
        {
            // Plates are needed in both branches: the raked branch finds where each stud meets
            // them, and the other branch uses their heights to bound the common stud length.
            WallUtils.GetPlates(panel, out List<IWoodWallMember> topPlates, out List<IWoodWallMember> bottomPlates);

            if (row.IsWallRaked)
            {
                if ((panel.CommonStudsComponent != null) && (panel.CommonStudsComponent!.InternalEntities.Count > 0))
                {
                    // The reason we have to do this is because for rakes this engine is unable to come up with a top/bottom start value and that is a valid value for report creation
                    // Nothing is "incorrect" about that, we just cannot fit it into the existing rows elegantly
                    // As such each stud gets a separate row, need to ensure each has its own material list
                    IWoodWallMember[] studs = panel.GetAllEntitiesInCutlistOfType(panel.CommonStudsComponent!.Entities, true, typeof(IWoodWallMember)).Cast<IWoodWallMember>().ToArray();
                    // Each stud gets its own row with its cuts, sort position and plate starts.
                    // StudSortOrder is the stud's start X, mirrored for right-start panels so it
                    // counts from the panel's start.
                    foreach (IWoodWallMember stud in studs)
                    {
                        ProductionRow studRow = table.GetNewCopiedRow(row) as ProductionRow;

                        studRow!.StudMaterial = stud.MaterialListEntry.DisplayName;
                        studRow.StudLength = ConvertUtils.ConvertDistanceToReportInternal(units, stud.LongestLength());
                        studRow.StudLeftBevel = stud.MaterialListEntry.startBevelCuts;
                        studRow.StudRightBevel = stud.MaterialListEntry.endBevelCuts;
                        studRow.StudLeftMiter = stud.MaterialListEntry.startAngleCuts;
                        studRow.StudRightMiter = stud.MaterialListEntry.endAngleCuts;
                        studRow.StudSortOrder = (panel.StartsAtRightEnd ? panel.MirrorElevation(stud.CenterSegment.StartPoint.X) : stud.CenterSegment.StartPoint.X);

                        // Layout start is the common studs' first stud location, the same on every
                        // stud row of the panel.
                        studRow.StudLayoutStart = ConvertUtils.ConvertDistanceToReportInternal(units, panel.CommonStudsComponent.Properties.FirstStudLocation);

                        // The stud is located along the plates by a line through its left segment,
                        // or through its mirrored right segment for right-start panels.
                        LineEq studLine = new LineEq(panel.StartsAtRightEnd ? panel.MirrorElevation(stud.RightSegment) : stud.LeftSegment);
                        // StudDistanceAlongPlate throws ApplicationException when no plate in the
                        // list meets this line, and nothing here catches it, so it leaves DoQuery.
                        float topPlateStart = StudDistanceAlongPlate(panel, topPlates, studLine);
                        float botPlateStart = StudDistanceAlongPlate(panel, bottomPlates, studLine);

                        studRow.StudTopPlateStart = ConvertUtils.ConvertDistanceToReportInternal(units, topPlateStart);
                        studRow.StudBottomPlateStart = ConvertUtils.ConvertDistanceToReportInternal(units, botPlateStart);

                        AddDrawingInfo(panel, stud, studRow);

                        studRow.RowContainsStudInfo = true;
                    }
                }
            }
            else if (panel.CommonStudsComponent != null) // no need to split rows for studs that are all the same height
            {
                // Summary values go on the panel row itself rather than on a copy. The per-stud
                // copies below add only each stud's material name and drawing data.
                MaterialSelectionBase materialManager = panel.Properties.MaterialProperties.GetMaterialPicker(Daldaren.Member.MemberType.CommonStud);

                // Stud length is the gap between the lowest top-plate bottom and the highest
                // bottom-plate top. A top plate with its bottom at 97.125 and a bottom plate with
                // its top at 1.5 give 95.625 before unit conversion.
                float lowestBottom = float.MaxValue;
                float highestTop = float.MinValue;
                foreach (IWoodWallMember topPlate in topPlates)
                {
                    lowestBottom = Math.Min(lowestBottom, topPlate.BottomHeight);
                }
                foreach (IWoodWallMember bottomPlate in bottomPlates)
                {
                    highestTop = Math.Max(highestTop, bottomPlate.TopHeight);
                }

                // StudCount is the number of internal entities in the common studs component.
                row.StudCount = panel.CommonStudsComponent.InternalEntities.Count;
                row.StudLength = ConvertUtils.ConvertDistanceToReportInternal(units, lowestBottom - highestTop);
                row.StudMaterial = materialManager.SelectedMaterialName;
                row.StudSpacing = ConvertUtils.ConvertDistanceToReportInternal(units, panel.CommonStudsComponent.Properties.StudSpacing);

                row.StudLayoutStart = ConvertUtils.ConvertDistanceToReportInternal(units, panel.CommonStudsComponent.Properties.FirstStudLocation);

                row.RowContainsStudInfo = true;

                foreach (IWoodWallMember stud in panel.GetAllEntitiesInCutlistOfType(panel.CommonStudsComponent!.Entities, true, typeof(IWoodWallMember)).Cast<IWoodWallMember>())
                {
                    ProductionRow studRow = table.GetNewCopiedRow(row) as ProductionRow;
                    studRow!.StudMaterial = stud.MaterialListEntry.DisplayName;

                    AddDrawingInfo(panel, stud, studRow);
                }
            }
        }

        private float StudDistanceAlongPlate(IWoodWall panel, List<IWoodWallMember> plates, LineEq studLine)
        {
            // Picks the non-loose plate whose center segment, mirrored for right-start panels,
            // crosses the stud line at the point nearest the origin (0, 0). Plates the line misses
            // are ignored; if all are missed or loose, ApplicationException is thrown.
            IWoodWallMember? closestPlate = null;
            float distance = float.MaxValue;
            FPoint point = new FPoint(0, 0);
            foreach (IWoodWallMember plate in plates)
            {
                if (!plate.IsLooseMember)
                {
                    LineSeg plateSeg = panel.StartsAtRightEnd ? panel.MirrorElevation(plate.CenterSegment) : plate.CenterSegment;
                    FPoint tempPoint = new FPoint();
                    if (plateSeg.Intersect(studLine, out tempPoint))
                    {
                        LineSeg testLine = new LineSeg(point, tempPoint);
                        float tempDistance = testLine.Length();
                        if (tempDistance < distance)
                        {
                            closestPlate = plate;
                            distance = tempDistance;
                        }
                    }
                }
            }
            if (closestPlate == null)
            {
                throw new ApplicationException("Was not able to find plates assigned to stud");
            }

            // The plate's reference edge is its left segment, or its right segment mirrored for
            // right-start panels. The result is the length from that edge's start point, or its
            // end point when mirrored, to where the stud line crosses it. On a level edge starting
            // at x 0 and crossed at x 16, that is 16.
            LineSeg refSeg = panel.StartsAtRightEnd ? closestPlate!.RightSegment : closestPlate!.LeftSegment;
            refSeg = panel.StartsAtRightEnd ? panel.MirrorElevation(refSeg) : refSeg;

            FPoint intersectPoint;
            studLine.Intersect(refSeg, out intersectPoint);
            LineSeg widthSeg = new LineSeg(panel.StartsAtRightEnd ? refSeg.EndPoint : refSeg.StartPoint, intersectPoint);
            return widthSeg.Length();
        }

        private bool IsBlockingBay(IWoodWall panel, bool start, float blockingStops, LineEq topLine, LineEq bottomLine, float minimumBlockSize)
        {
            // Decides whether a blocking row leaves no usable bay on one side. It takes the wall
            // regions toward the start or end of blockingStops, clipped between the row's bottom
            // and top lines, and subtracts every component's material regions. The result is true
            // when nothing remains or when the leftover's top edge, minus the tolerance, is
            // shorter than minimumBlockSize.
            Region2DCollection bayGrossArea = new Region2DCollection(start ? panel.WallRegions.GetEverythingTowardsStart(blockingStops) : panel.WallRegions.GetEverythingTowardsEnd(blockingStops));
            bayGrossArea = bayGrossArea.GetEverythingAbove(bottomLine).GetEverythingBelow(topLine);

            // Components are searched recursively, and the loop stops once the area is empty
            // because nothing is left to remove.
            foreach (IWoodWallComponent comp in panel.Entities.Filter<IWoodWallComponent>(true))
            {
                bayGrossArea.Remove(comp.MaterialRegions);

                if (bayGrossArea.Count == 0)
                {
                    break;
                }
            }
            // A leftover 2.0 long with a minimum of 3.0 gives 2.0 minus the tolerance, below 3.0,
            // so true. An empty area returns true before any length is measured.
            return bayGrossArea.Count <= 0 || new LineSeg(bayGrossArea.GetTopMostPoint(bayGrossArea.StartMostX), bayGrossArea.GetTopMostPoint(bayGrossArea.EndMostX)).Length() - Units.ToleranceDistance < minimumBlockSize;
        }

        private void PopulateBlockingInformation(IWoodWall panel, ProductionTable table, ProductionRow row)
        {
            // Blocking rows are found recursively. The index in this collection becomes
            // BlockingRow, so rows without members leave gaps in the numbering.
            EntityCollection blockingRows = panel.Entities.GetAllEntitiesOfType(typeof(IBlockingRow), true);
            IJob job = panel.ContainingJob;
            for (int blockRowInd = 0; blockRowInd < blockingRows.Count; blockRowInd++)
            {
                IBlockingRow blockingRow = blockingRows[blockRowInd] as IBlockingRow;
                if (blockingRow!.Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), true).Count > 0)
                {
                    // A template built with the ProductionRow copy constructor. The per-piece rows
                    // below are copied from it through the table, so each piece carries these
                    // row-level blocking fields.
                    ProductionRow blockRow = new ProductionRow(row);
                    // The X span over all members of the row sets start and end. For right-start
                    // panels the two ends swap and are mirrored, so start is measured from the
                    // panel's start.
                    float minX = float.MaxValue, maxX = float.MinValue;
                    foreach (IWoodWallMember mem in blockingRow.Entities.Filter<IWoodWallMember>(true))
                    {
                        minX = Math.Min(mem.SmallestX, minX);
                        maxX = Math.Max(mem.GreatestX, maxX);
                    }

                    blockRow.BlockingStartX = ConvertUtils.ConvertDistanceToReportInternal(units, panel.StartsAtRightEnd ? panel.MirrorElevation(maxX) : minX);
                    blockRow.BlockingStartY = ConvertUtils.ConvertDistanceToReportInternal(units, blockingRow.Properties.Height);
                    blockRow.BlockingEndX = ConvertUtils.ConvertDistanceToReportInternal(units, panel.StartsAtRightEnd ? panel.MirrorElevation(minX) : maxX);
                    // End height differs from start height only for sloped rows.
                    blockRow.BlockingEndY = ConvertUtils.ConvertDistanceToReportInternal(units, blockingRow.Properties.IsSloped ? blockingRow.Properties.EndHeight : blockingRow.Properties.Height);
                    // When not staggered, the stored stagger is -1.0 passed through the same
                    // conversion, not zero.
                    blockRow.BlockingStaggerDistance = ConvertUtils.ConvertDistanceToReportInternal(units, blockingRow.Properties.Staggered ? blockingRow.Properties.StaggerDistance : -1.0f);
                    blockRow.BlockingLetIn = blockingRow.Properties.LetIn;
                    blockRow.BlockingPlies = blockingRow.Properties.BlockingMaterialSelector.SelectedMaterialPly;
                    // Only system-generated rows report the cripple-bay setting; manual rows get
                    // false.
                    blockRow.BlockingNoBlockThroughCripple = blockingRow.SystemGenerated ? blockingRow.Properties.BlockingAtCrippleBays : false;
                    blockRow.RowContainsBlockingInfo = true;
                    blockRow.BlockingJustification = blockingRow.Properties.ReferenceSide.ToString();
                    blockRow.BlockingRow = blockRowInd;

                    // The job's blocking settings supply the minimum block length for both bay
                    // tests and are read again for each blocking row.
                    BlockingSettings parameters = job.CreatePropertiesType<DisplayBlockingSettings>().Properties;
                    // Lines through the top-most and bottom-most points of the row's material
                    // regions at its start-most and end-most X. They bound the area IsBlockingBay
                    // examines.
                    LineEq topLine = new LineEq(blockingRow.MaterialRegions.GetTopMostPoint(blockingRow.MaterialRegions.StartMostX), blockingRow.MaterialRegions.GetTopMostPoint(blockingRow.MaterialRegions.EndMostX));
                    LineEq botLine = new LineEq(blockingRow.MaterialRegions.GetBtmMostPoint(blockingRow.MaterialRegions.StartMostX), blockingRow.MaterialRegions.GetBtmMostPoint(blockingRow.MaterialRegions.EndMostX));
                    bool isFirstBay = IsBlockingBay(panel, true, minX, topLine, botLine, parameters.MinimumBlockLength);
                    bool isLastBay = IsBlockingBay(panel, false, maxX, topLine, botLine, parameters.MinimumBlockLength);

                    // The bay tests work in unmirrored X, where start means smaller X, so for
                    // right-start panels the results swap to match the mirrored start and end
                    // above.
                    if (panel.StartsAtRightEnd)
                    {
                        blockRow.BlockingIsLastBay = isFirstBay;
                        blockRow.BlockingIsFirstBay = isLastBay;
                    }
                    else
                    {
                        blockRow.BlockingIsFirstBay = isFirstBay;
                        blockRow.BlockingIsLastBay = isLastBay;
                    }

                    // One row per cut-list member of this blocking row, each copied from the
                    // template and given its own material, length, cuts and drawing data.
                    foreach (IWoodWallMember mem in panel.GetAllEntitiesInCutlistOfType(blockingRow.Entities, true, typeof(IWoodWallMember)).Cast<IWoodWallMember>())
                    {
                        ProductionRow memRow = table.GetNewCopiedRow(blockRow) as ProductionRow;
                        memRow!.BlockingCuttingMaterial = mem.MaterialListEntry.DisplayName;
                        memRow.BlockingCuttingLength = ConvertUtils.ConvertDistanceToReportInternal(units, mem.LongestLength());
                        MaterialListItem memMaterial = mem.MaterialListEntry;
                        memRow.BlockingCuttingLeftBevel = memMaterial.startBevelCuts;
                        memRow.BlockingCuttingRightBevel = memMaterial.endBevelCuts;
                        memRow.BlockingCuttingLeftMiter = memMaterial.startAngleCuts;
                        memRow.BlockingCuttingRightMiter = memMaterial.endAngleCuts;

                        AddDrawingInfo(panel, mem, memRow);
                    }
                }
            }
        }

        private void PopulateComponentInformation(IWoodWall panel, List<WallComponent> wallComps, List<ShoulderAssemblyGroup> shoulderGroups, 
                                                    ProductionTable table, ProductionRow row)
        {
            // Nothing is written when GetWallComponents found no components. Start and end use the
            // same mirroring and swap as blocking, and both are shifted back by
            // WallExtraComponentDistance. A component at 40 to 76 with an extra distance of 1.5
            // reports 38.5 to 74.5 before conversion.
            if (wallComps.Count > 0)
            {
                WallUtils.GetPlates(panel, out List<IWoodWallMember> topPlates, out List<IWoodWallMember> bottomPlates);
                float maxTransferDist = WallUtils.WallExtraComponentDistance(panel);
                // CompUniqueNum counts every component in list order, including any that yield no
                // member rows.
                int componentCounter = 0;

                foreach (WallComponent comp in wallComps)
                {
                    // A template from the copy constructor; each non-loose member below gets its
                    // own copy from the table.
                    ProductionRow compRow = new ProductionRow(row);
                    compRow.ComponentName = comp.ComponentName;
                    compRow.ComponentStart = ConvertUtils.ConvertDistanceToReportInternal(units, (panel.StartsAtRightEnd ? panel.MirrorElevation(comp.EndX) : comp.StartX) - maxTransferDist);
                    compRow.ComponentEnd = ConvertUtils.ConvertDistanceToReportInternal(units, (panel.StartsAtRightEnd ? panel.MirrorElevation(comp.StartX) : comp.EndX) - maxTransferDist);
                    compRow.ComponentVerticalOffset = ConvertUtils.ConvertDistanceToReportInternal(units, comp.VerticalOffset(bottomPlates));
                    compRow.ComponentUpDown = comp.ComponentUpDown;
                    compRow.ComponentNonFlushFillerCripple = ConvertUtils.ConvertDistanceToReportInternal(units, comp.FirstFiller);
                    compRow.ComponentNonFlushHeaderCripple = ConvertUtils.ConvertDistanceToReportInternal(units, comp.FirstHeaderCripple);
                    compRow.ComponentNonFlushSillCripple = ConvertUtils.ConvertDistanceToReportInternal(units, comp.FirstSill);
                    compRow.ComponentOpeningWidth = ConvertUtils.ConvertDistanceToReportInternal(units, comp.OpeningWidth);
                    compRow.ComponentOpeningHeight = ConvertUtils.ConvertDistanceToReportInternal(units, comp.OpeningHeight);
                    compRow.ComponentOpeningHeaderHeight = ConvertUtils.ConvertDistanceToReportInternal(units, comp.HeaderHeight);
                    compRow.ComponentTrimmerLeftID = comp.LeftShoulderID;
                    compRow.ComponentTrimmerRightID = comp.RightShoulderID;
                    compRow.CompUniqueNum = componentCounter;
                    compRow.ComponentTypeID = comp.ComponentTypeName;

                    foreach (IWoodWallMember mem in panel.GetAllEntitiesInCutlistOfType(comp.Entities, false, typeof(IWoodWallMember)).Cast<IWoodWallMember>())
                    {
                        if (!mem.IsLooseMember)
                        {
                            ProductionRow memRow = table.GetNewCopiedRow(compRow) as ProductionRow;
                            // Members inside a holdown external component are named by their
                            // holdown assembly stud type when it is not None. Every other member
                            // is named by its member type and reductions.
                            HoldownAssemblyStudType assemblyStudType = HoldownAssemblyStudType.None;
                            if (mem.Parent is IHoldownExternalComponent holdownComp)
                            {
                                assemblyStudType = holdownComp.GetHoldownAssemblyStudType(mem);
                            }
                            if (assemblyStudType != HoldownAssemblyStudType.None)
                            {
                                memRow!.ComponentCuttingPieceName = EnumDataExtractor.ExtractDisplayName(assemblyStudType);
                            }
                            else
                            {
                                memRow!.ComponentCuttingPieceName = mem.Type.MemberTypeDisplayName(mem.Properties.Reductions);
                            }
                            memRow.ComponentCuttingLength = ConvertUtils.ConvertDistanceToReportInternal(units, mem.LongestLength());
                            memRow.ComponentCuttingMaterial = mem.MaterialListEntry.DisplayName;
                            // The flat flag is set only for components without a header. It is
                            // true if either the actual or the material orientation is flat.
                            if (!comp.ContainsHeader)
                            {
                                memRow.ComponentCuttingFlat = mem.Properties.ActualOrientation == MemberOrientation.Flat || mem.Properties.MaterialOrientation == MemberOrientation.Flat;
                            }
                            MaterialListItem memMaterial = mem.MaterialListEntry;
                            memRow.ComponentLeftBevel = memMaterial.startBevelCuts;
                            memRow.ComponentRightBevel = memMaterial.endBevelCuts;
                            memRow.ComponentLeftMiter = memMaterial.startAngleCuts;
                            memRow.ComponentRightMiter = memMaterial.endAngleCuts;

                            AddDrawingInfo(panel, mem, memRow);

                            memRow.RowContainsComponentInfo = true;
                        }
                    }

                    componentCounter++;
                }
            }
        }

        private bool GetWallComponents(IWoodWall panel, bool wallIsRaked, List<ShoulderAssemblyGroup> shoulderGroups, out List<WallComponent> wallComponents)
        {
            // Builds the wall's component list with fixed option flags and adds shoulder-group
            // information to each opening component. The result is true when at least one
            // component exists.
            wallComponents = ComponentsHelper.CreateComponents(panel, true, true, false, true, true, false);

            foreach (WallComponent comp in wallComponents)
            {
                if (comp is OpeningComponent)
                { // There is now a way to actually get to this component for more information so we can populate result sheet specific information
                    (comp as OpeningComponent).AddOpeningInformation(shoulderGroups);
                }
            }

            return wallComponents.Count > 0;
        }

        private void PopulateStripBraceInformation(IWoodWall panel, ProductionTable table, ProductionRow row)
        {
            // For some reason NPlateComponents do not contain WoodWallMembers who Implement IStripBraceMember, which is what a StripPlate essentially is...
            // As such we need to do this manually
            foreach (IStripBraceMember stripMem in panel.GetAllEntitiesInCutlistOfType(true, typeof(IStripBraceMember)).Cast<IStripBraceMember>())
            {
                // One row per strip brace member found recursively in the cut list. It holds the
                // material class, strip name, strip length, let-in flag and the FTAO member info
                // added by WallUtils.
                ProductionRow stripMemRow = table.GetNewCopiedRow(row) as ProductionRow;
                stripMemRow!.StripBracingType = stripMem.Properties.MaterialClass.ToString();
                stripMemRow.StripBracingMaterial = stripMem.StripMaterialName;
                stripMemRow.StripBracingLength = ConvertUtils.ConvertDistanceToReportInternal(units, stripMem.GetStripLength());
                stripMemRow.StripBracingLetIn = stripMem.Properties.LetIn;

                WallUtils.AddFTAOMemberInfo(stripMem, stripMemRow);


                // Start and end points come from the reference segment, mirrored for right-start
                // panels. Unlike blocking, the endpoints are mirrored but not swapped.
                LineSeg referenceSeg = panel.StartsAtRightEnd ? panel.MirrorElevation(stripMem.RefSegment) : stripMem.RefSegment;
                stripMemRow.StripBracingStartX = ConvertUtils.ConvertDistanceToReportInternal(units, referenceSeg.StartPoint.X);
                stripMemRow.StripBracingStartY = ConvertUtils.ConvertDistanceToReportInternal(units, referenceSeg.StartPoint.Y);
                stripMemRow.StripBracingEndX = ConvertUtils.ConvertDistanceToReportInternal(units, referenceSeg.EndPoint.X);
                stripMemRow.StripBracingEndY = ConvertUtils.ConvertDistanceToReportInternal(units, referenceSeg.EndPoint.Y);

                AddDrawingInfo(panel, stripMem, stripMemRow);

                stripMemRow.RowContainsStripBracingInfo = true;
            }
        }

        private void PopulateSheathingInformation(IWoodWall panel, ProductionTable table, ProductionRow row)
        {
            // Runs only when DoQuery found sheet members with the same search, so index 0 exists
            // after sorting. The bottom lap is computed once from the first sorted sheet, the
            // inner-layer sheet that is left-most and then lowest, and is written to every
            // sheathing row.
            if (row.WallContainsSheathing)
            {
                EntityCollection sheathingMembers = panel.GetAllEntitiesInCutlistOfType(true, typeof(ISheetMember));
                sheathingMembers.Sort(new SheathingSorter());

                GetSheathingBottomLap(sheathingMembers[0] as ISheetMember, panel, out string overlapString, out float extendValue);

                for (int sheathMemInd = 0; sheathMemInd < sheathingMembers.Count; sheathMemInd++)
                {
                    ISheetMember sheetMem = sheathingMembers[sheathMemInd] as ISheetMember;
                    ProductionRow sheathingRow = table.GetNewCopiedRow(row) as ProductionRow;
                    sheathingRow!.SheathingType = sheetMem!.MemberType.ToString();
                    sheathingRow.SheathingMaterial = sheetMem!.SheetMaterialName;
                    // SheathingSortOrder is the sheet's index after SheathingSorter has ordered
                    // the list.
                    sheathingRow.SheathingSortOrder = sheathMemInd;

                    sheathingRow.SheathingOverlapDistance = ConvertUtils.ConvertDistanceToReportInternal(units, extendValue);
                    sheathingRow.SheathingOverlapString = overlapString;


                    // Width and height are the sheet polygon's extents: a left of 0 and a right of
                    // 48 give a width of 48.
                    float height = Math.Abs(sheetMem.SheetPolygon.Top() - sheetMem.SheetPolygon.Bottom());
                    float width = Math.Abs(sheetMem.SheetPolygon.Right() - sheetMem.SheetPolygon.Left());
                    sheathingRow.SheathingWidth = ConvertUtils.ConvertDistanceToReportInternal(units, width);
                    sheathingRow.SheathingHeight = ConvertUtils.ConvertDistanceToReportInternal(units, height);

                    // Layer 1 when the sheet's offset is below the tolerance, otherwise 2;
                    // SheathingSorter uses the same rule.
                    sheathingRow.SheathingLayer = sheetMem!.Offset < Units.ToleranceDistance ? 1 : 2;

                    // We will only be looking at the first and last sheets
                    WallUtils.IsEndSheathing(sheetMem, sheathingMembers, out bool isStartSheet, out bool isEndSheet);
                    // Hold data from WallUtils goes only on sheets that IsEndSheathing reports as
                    // start or end, and the stored distances are magnitudes.
                    if (isStartSheet)
                    {
                        WallUtils.GetSheathingHoldInformation(panel, true, out string panelJustification, out float holdValue);
                        sheathingRow.SheathingStartModifier = panelJustification;
                        sheathingRow.SheathingStartDistance = ConvertUtils.ConvertDistanceToReportInternal(units, Math.Abs(holdValue));
                    }
                    if (isEndSheet)
                    {
                        WallUtils.GetSheathingHoldInformation(panel, false, out string panelJustification, out float holdValue);
                        sheathingRow.SheathingEndModifier = panelJustification;
                        sheathingRow.SheathingEndDistance = ConvertUtils.ConvertDistanceToReportInternal(units, Math.Abs(holdValue));
                    }

                    AddDrawingInfo(panel, sheetMem, sheathingRow);

                    sheathingRow.RowContainsSheathingInfo = true;
                }
            }
        }

        private void GetSheathingBottomLap(ISheetMember bottomLeftSheathing, IWoodWall panel, out string holdExtend, out float extendValue)
        {
            EntityCollection costingObjects = new EntityCollection();

            holdExtend = string.Empty;

            // With auto sheathing active, the value is the panel's bottom edge holdback property.
            // Otherwise it is the wall's bottom Y at its start-most X minus the sheet's bottom Y
            // at its own start-most X. A wall bottom at 0 and a sheet bottom at 0.75 give -0.75.
            extendValue = 0.0f;
            if (panel.Properties.SheathingProps.AutoSheathingActive)
            {
                extendValue = panel.Properties.SheathingProps.BottomEdgePanelHoldback;
            }
            else
            {
                Region2DCollection FullElevationSheath = new Region2DCollection(bottomLeftSheathing.ElevationViewPolygon);

                FPoint btmOfMost = FullElevationSheath.GetBtmMostPoint(FullElevationSheath.StartMostX);
                FPoint BtmPly = panel.WallRegions.GetBtmMostPoint(panel.WallRegions.StartMostX);

                extendValue = BtmPly.Y - btmOfMost.Y;
            }

            // Negative beyond tolerance means Hold, positive beyond tolerance means Extend,
            // anything else Flush; only the magnitude is returned. The -0.75 above becomes Hold
            // with 0.75.
            if (extendValue + Units.ToleranceDistance < 0.0f)
            {
                holdExtend = "Hold";
            }
            else if (extendValue - Units.ToleranceDistance > 0.0f)
            {
                holdExtend = "Extend";
            }
            else
            {
                holdExtend = "Flush";
            }

            extendValue = Math.Abs(extendValue);
        }

        private void PopulateHoldownInformation(IWoodWall panel, ProductionTable table, ProductionRow row)
        {
            // Only direct components are checked by this non-recursive filter, but holdown
            // entities inside each holdown component are found recursively. Each entity gets one
            // row filled by WallUtils.AddHoldownInfo.
            foreach (IWoodWallComponent comp in panel.Entities.Filter<IWoodWallComponent>(false))
            {
                if (comp is IHoldownExternalComponent holdownComponent)
                {
                    HoldownComponentProperties compProperties = holdownComponent.HoldownExternalComponentProperties;

                    foreach (IHoldownEntity holdownEnt in comp.Entities.Filter<IHoldownEntity>(true))
                    {
                        HoldownProperties holdownProps = holdownEnt.Properties;

                        ProductionRow holdownRow = table.GetNewCopiedRow(row) as ProductionRow;

                        WallUtils.AddHoldownInfo(compProperties, holdownProps, holdownRow, null, holdownEnt, null);
                    }
                }
            }
        }

        private void PopulateShearPanelInformation(IWoodWall panel, ProductionTable table, ProductionRow row)
        {
            // One row per shear panel component, holding display names of its enum settings and
            // its selected materials; no drawing data is added.
            foreach (IShearPanelComponent comp in panel.Entities.Filter<IShearPanelComponent>(false))
            {
                ProductionRow compRow = table.GetNewCopiedRow(row) as ProductionRow;

                compRow!.ShearComponentType = EnumDataExtractor.ExtractDisplayName(comp.Properties.HFPanelTypeSelection);
                compRow.ShearModel = comp.Properties.PanelSelection.SelectedMaterialName;
                compRow.ShearPlacementType = EnumDataExtractor.ExtractDisplayName(comp.Properties.Placement);
                compRow.ShearFabricationType = EnumDataExtractor.ExtractDisplayName(comp.Properties.PanelMaterialFabricationType);
                compRow.ShearStrappingAttachment = EnumDataExtractor.ExtractDisplayName(comp.Properties.StrappingAttachment);
                compRow.ShearStrappingMaterial = comp.Properties.StrappingMaterial.SelectedMaterialName;
                compRow.ShearCavityDirection = EnumDataExtractor.ExtractDisplayName(comp.Properties.CavityJustification);
            }
        }

        private void PopulatePortalInformation(IWoodWall panel, ProductionTable table, ProductionRow row)
        {
            // One row per portal component. Left and right child properties are matched by type as
            // panel, post or beam pocket, and only the matching fields are filled. Support
            // template names are added on their own when a side is supported.
            foreach (IPortalComponent comp in panel.Entities.Filter<IPortalComponent>(false))
            {
                ProductionRow compRow = table.GetNewCopiedRow(row) as ProductionRow;

                compRow!.PortalFabricationType = EnumDataExtractor.ExtractDisplayName(comp.Properties.PanelMaterialFabricationType);
                compRow.PortalWallSide = EnumDataExtractor.ExtractDisplayName(comp.Properties.WallSide);
                compRow.PortalLeftComponent = EnumDataExtractor.ExtractDisplayName(comp.Properties.LeftProperties.Component);
                compRow.PortalLeftComponentPlacementType = EnumDataExtractor.ExtractDisplayName(comp.Properties.LeftProperties.Placement);
                compRow.PortalRightComponent = EnumDataExtractor.ExtractDisplayName(comp.Properties.RightProperties.Component);
                compRow.PortalRightComponentPlacementType = EnumDataExtractor.ExtractDisplayName(comp.Properties.RightProperties.Placement);
                compRow.PortalHeaderMaterial = comp.Properties.HeaderSelection.SelectedMaterialName;
                compRow.PortalHeaderMaterialPly = (int)comp.Properties.HeaderPlies;
                compRow.PortalHeaderHeight = comp.Properties.HeaderHeight;
                compRow.PortalLabel = comp.Label.Text;
                if (comp.Properties.LeftProperties is PortalChildPanelProperties leftPanelProperties)
                {
                    compRow.PortalLeftPanelModel = leftPanelProperties.ComponentSelection.SelectedMaterialName;
                    compRow.PortalLeftPanelStrappingAttachment = EnumDataExtractor.ExtractDisplayName(leftPanelProperties.CompStrappingAttachment);
                    compRow.PortalLeftPanelStrappingMaterial = leftPanelProperties.CompStrappingMaterial.SelectedMaterialName;
                }
                else if (comp.Properties.LeftProperties is PortalChildPostProperties leftPostProperties)
                {
                    compRow.PortalLeftPostModel = leftPostProperties.ComponentSelection.SelectedMaterialName;
                    compRow.PortalLeftPostPlies = leftPostProperties.ComponentSelection.SelectedMaterialPly;
                }
                else if (comp.Properties.LeftProperties is PortalChildBeamPocketProperties leftBeamProperties)
                {
                    compRow.PortalLeftBeamPocketTemplateName = leftBeamProperties.TemplateName;
                }
                if (comp.Properties.RightProperties is PortalChildPanelProperties rightPanelProperties)
                {
                    compRow.PortalRightPanelModel = rightPanelProperties.ComponentSelection.SelectedMaterialName;
                    compRow.PortalRightPanelStrappingAttachment = EnumDataExtractor.ExtractDisplayName(rightPanelProperties.CompStrappingAttachment);
                    compRow.PortalRightPanelStrappingMaterial = rightPanelProperties.CompStrappingMaterial.SelectedMaterialName;
                }
                else if (comp.Properties.RightProperties is PortalChildPostProperties rightPostProperties)
                {
                    compRow.PortalRightPostModel = rightPostProperties.ComponentSelection.SelectedMaterialName;
                    compRow.PortalRightPostPlies = rightPostProperties.ComponentSelection.SelectedMaterialPly;
                }
                else if (comp.Properties.RightProperties is PortalChildBeamPocketProperties rightBeamProperties)
                {
                    compRow.PortalRightBeamPocketTemplateName = rightBeamProperties.TemplateName;
                }
                if (comp.Properties.IsLeftSupported)
                {
                    // LeftSupportProperties is dereferenced with the null-forgiving operator, so
                    // IsLeftSupported being true must mean it is set; the right side follows the
                    // same rule.
                    compRow.PortalLeftBeamPocketSupportTemplateName = comp.Properties.LeftSupportProperties!.TemplateName;
                }
                if (comp.Properties.IsRightSupported)
                {
                    compRow.PortalRightBeamPocketSupportTemplateName = comp.Properties.RightSupportProperties!.TemplateName;
                }
            }
        }

        private void PopulateStudTieInformation(IWoodWall panel, ProductionTable table, ProductionRow row)
        {
            foreach (IStudTieComponent comp in panel.Entities.Filter<IStudTieComponent>(false))
            {
                // Stud tie components with no entities are skipped. System-generated ones yield at
                // most two rows, top and bottom-of-stud, each with a grouped count and name, and a
                // row is made only when its count is above zero. Manual ones get one row per stud
                // tie member with its elevation polygon.
                if (comp.Entities.Any())
                {
                    if (comp.SystemGenerated)
                    {
                        // The out parameters come back with the bottom name before the top name.
                        WallUtils.GetTopBottomStudTieCountsByName(comp.Entities, out int topCount, out int botCount, out string botName, out string topName);

                        if (topCount > 0)
                        {
                            ProductionRow topRow = table.GetNewCopiedRow(row) as ProductionRow;
                            WallUtils.AddAutoStudTieInfo(panel.Properties.AutoStudTieProps, topCount, StudTieProperties.ZLocationReference.Top, topRow, null, null, topName);
                        }
                        if (botCount > 0)
                        {
                            ProductionRow botRow = table.GetNewCopiedRow(row) as ProductionRow;
                            WallUtils.AddAutoStudTieInfo(panel.Properties.AutoStudTieProps, botCount, StudTieProperties.ZLocationReference.BottomOfStud, botRow, null, null, botName);
                        }
                    }
                    else
                    {
                        foreach (IStudTieMember studTieMem in comp.Entities.Filter<IStudTieMember>(false))
                        {
                            ProductionRow stRow = table.GetNewCopiedRow(row) as ProductionRow;
                            WallUtils.AddManualStudTieInfo(studTieMem.Properties, stRow, null, null, studTieMem.ElevationViewPolygon);
                        }
                    }
                }
            }
        }

        private void PopulateNailingRegionInformation(IWoodWall panel, ProductionTable table, ProductionRow row)
        {
            var manual = panel as IProvideNailingRegionComponents;
            // Only panels implementing IProvideNailingRegionComponents have nailing regions here.
            // Hatching properties are built over the whole collection, using labels, prefix and
            // color choice from WallUtils and the report environment, before any row is made. Rows
            // are added only for manual regions, and ReportEnvironmentService must be set.
            if (manual is not null)
            {
                NailingRegionCollection regionCollection = new NailingRegionCollection(manual);

                List<string> labels = WallUtils.GetNailingRegionLabelStrings();
                string labelPrefix = WallUtils.GetNailingRegionLabelPrefix(ReportEnvironmentService!);

                bool useColors = WallUtils.GetNailingRegionLegendUseColor(ReportEnvironmentService!);
                regionCollection.CreateUniqueHatchingPropertiesList(labels, labelPrefix, useColors);

                foreach (INailingRegion regionComp in regionCollection)
                {
                    if (regionComp.IsManualRegion)
                    {
                        ProductionRow regionRow = table.GetNewCopiedRow(row) as ProductionRow;
                        WallUtils.AddNailingRegionInfo(regionComp.Properties, regionRow);
                    }
                }
            }
        }

        private void PopulateDrawingOnlyInfo(IWoodWall panel, ProductionTable table, ProductionRow row)
        {
            foreach (ConnectionObject connection in panel.ConnectionObjects)
            {
                // The other end is whichever of supporter and supported is not this panel. Only
                // planar or voluminous connections to walls not parallel to this panel get a row,
                // holding that wall's outline and label.
                IStructural otherEnd = connection.Supporter == panel ? connection.Supported : connection.Supporter;
                if (connection.IsPlanar() || connection.IsVoluminous())
                {
                    if (otherEnd is IWall otherWall && !otherWall.IsParallel(panel))
                    {
                        IWall wall = otherEnd as IWall;
                        ProductionRow wallRow = table.GetNewCopiedRow(row) as ProductionRow;
                        FillConnectingWallInfo(wallRow, panel, wall);
                    }
                }
            }
            // Every rough opening of every opening-containing entity, found recursively, gets a
            // row of type Opening with its bottom plate extents.
            foreach (IRoughOpening opening in panel.Entities.Filter<IContainRoughOpenings>(true).Cast<IContainRoughOpenings>().SelectMany(comp => comp.ContainedRoughOpenings))
            {
                ProductionRow openingRow = table.GetNewCopiedRow(row) as ProductionRow;
                AddBottomPlateOpening(panel, opening, openingRow);
            }
        }

        private bool WallContainsStackedOpenings(IWoodWall panel)
        {
            // Collects all rough openings, then tests every ordered pair of distinct openings. The
            // first opening's hole extents are extended by 1000 on their Right side and checked
            // for overlap with the second within the tolerance. Both orders are tried, so either
            // opening of a pair can be the extended one, and the first overlap ends both loops.
            List<IRoughOpening> woodwallOpenings = new List<IRoughOpening>();
            foreach (var comp in panel.GetAllEntitiesOfType(typeof(IContainRoughOpenings), true))
            {
                foreach (IRoughOpening roughOpening in ((IContainRoughOpenings)comp).ContainedRoughOpenings)
                {
                    woodwallOpenings.Add(roughOpening);
                }
            }
            bool stacked = false;
            foreach (IRoughOpening open1 in woodwallOpenings)
            {
                foreach (IRoughOpening open2 in woodwallOpenings)
                {
                    if (open1 != open2)
                    {
                        Polygon4 poly1 = open1.CalcAbsoluteOpeningHoleExtents(panel as Daldaren.Entity.CommonWall);
                        Polygon4 poly2 = open2.CalcAbsoluteOpeningHoleExtents(panel as Daldaren.Entity.CommonWall);

                        poly1.ExtendSide(1000.0f, Polygon4.SideType.Right);
                        stacked = poly1.Intersects(poly2, Units.ToleranceDistance);

                        if (stacked)
                        {
                            break;
                        }
                    }
                }
                if (stacked)
                {
                    break;
                }
            }

            return stacked;
        }

        private void FillConnectingWallInfo(ProductionRow row, IWoodWall panel, IWall connectingWall)
        {
            PolygonN connectingOutline = panel.GetFullyOrientedConnectingWallBottomViewPoly(connectingWall);
            PolygonN wallBtmPolygon = panel.GetBottomPlateViewPoly(0.0f);
            // The label is placed relative to the center of this panel's bottom plate outline, the
            // midpoint of its left-right and top-bottom bounds. BottomPoints is then replaced by
            // the connecting wall's outline.
            FPoint centerPlyPoint = new FPoint((wallBtmPolygon.Left() + wallBtmPolygon.Right()) / 2.0f, (wallBtmPolygon.Top() + wallBtmPolygon.Bottom()) / 2.0f);

            row.BottomPlateWallLabelLocation = ShowBottomPlateViewHelper.GetConnectingWallBtmPlateLabelLocation(connectingWall, connectingOutline, centerPlyPoint);
            row.BottomPlateWallLabel = connectingWall.EntityName;
            row.BottomPoints = ConvertUtils.ConvertPolygonToPoints(connectingOutline, units);
        }

        private void AddDrawingInfo(IWoodWall panel, IWoodWallMember mem, ProductionRow row)
        {
            // Loose members get no drawing data, label or part type, so rows copied for them keep
            // the values they were copied with.
            if (mem.IsLooseMember)
            {
                return;
            }
            row.PartTypeEnum = mem.Properties.MaterialMemberType;
            row.IsTopPlateConnected = mem.VerticalMemberTouchesPlate(true);
            row.IsBottomPlateConnected = mem.VerticalMemberTouchesPlate(false);
            row.BottomPoints = ConvertUtils.ConvertPolygonToPoints(mem.BottomPlateViewPolygon, units);
            row.MemberIsVertical = mem.IsVertical;
            row.IsElevationHatched = mem.AddHatchingInElevationView;
            // Only the first elevation polygon of the member becomes ElevationPoints.
            var polygons = (PolygonN[])mem.GetElevationPolys(true).ToArray(typeof(PolygonN));
            row.ElevationPoints = ConvertUtils.ConvertPolygonToPoints(polygons[0], units);
            // The cut-list label also serves as the key AddLabelInfo checks against labelList.
            row.PartLabel = panel.GetCutListMemberLabel(mem);
            row.SheathingSheetFull = false;

            AddLabelInfo(panel, row.PartLabel, row);
        }

        private void AddDrawingInfo(IWoodWall panel, IStripBraceMember stripMem, ProductionRow row)
        {
            // Strip braces are recorded as touching both plates and not vertical, whatever their
            // geometry.
            row.PartTypeEnum = stripMem.MemberType;
            row.IsTopPlateConnected = true;
            row.IsBottomPlateConnected = true;
            row.BottomPoints = ConvertUtils.ConvertPolygonToPoints(stripMem.BottomPlateViewPolygon, units);
            row.MemberIsVertical = false;
            row.ElevationPoints = ConvertUtils.ConvertPolygonToPoints(stripMem.ElevationViewPolygon, units);
            row.PartLabel = panel.GetCutListMemberLabel(stripMem);
            row.SheathingSheetFull = false;

            AddLabelInfo(panel, row.PartLabel, row);
        }

        private void AddDrawingInfo(IWoodWall panel, ISheetMember sheetMem, ProductionRow row)
        {
            // Sheets are recorded as vertical and touching both plates. Unlike the other
            // overloads, SheathingSheetFull comes from the member here.
            row.PartTypeEnum = sheetMem.MemberType;
            row.IsTopPlateConnected = true;
            row.IsBottomPlateConnected = true;
            row.BottomPoints = ConvertUtils.ConvertPolygonToPoints(sheetMem.BottomPlateViewPolygon, units);
            row.MemberIsVertical = true;
            row.ElevationPoints = ConvertUtils.ConvertPolygonToPoints(sheetMem.ElevationViewPolygon, units);
            row.PartLabel = panel.GetCutListMemberLabel(sheetMem);
            row.SheathingSheetFull = sheetMem.IsFullSheet;

            AddLabelInfo(panel, row.PartLabel, row);
        }

        private void AddLabelInfo(IWoodWall panel, string partLabel, ProductionRow row)
        {
            // Label data is added only on the first row of a panel with this part label. The label
            // entity is matched by name, ignoring case through ToUpper, and the first match wins.
            // If none matches, the part label is still recorded, so later rows with it are not
            // searched again.
            if (!labelList.Contains(partLabel))
            {
                labelList.Add(partLabel);
                foreach (IEntity label in panel.GetAllEntitiesOfType(typeof(ILabel), true))
                {
                    if (partLabel.ToUpper() == label.EntityName.ToUpper())
                    {
                        ElevationQuery.AddLabelInfo(row, label as ILabel, units);
                        break;
                    }
                }
            }
        }

        private void AddBottomPlateOpening(IWoodWall panel, IRoughOpening roughOpening, ProductionRow row)
        {
            // The opening's bottom plate extents are taken with no padding.
            const float pad = 0.0f;

            Polygon4 poly = roughOpening.CalcBottomPlateExtents(panel, pad);

            row.BottomPoints = ConvertUtils.ConvertPolygonToPoints(new PolygonN(poly), units);

            row.PartTypeEnum = Daldaren.Member.MemberType.Opening;
        }

        private void PopulateReceptacleInformation(IWoodWall panel, ProductionTable table, ProductionRow row)
        {
            // One row per gang box component. The part label comes from the component's first
            // entity when that is a gang box; otherwise the row keeps the PartLabel it was copied
            // with. WallUtils.AddReceptacleInfo fills the row in both cases.
            foreach (IEntity receptacleComponentEnt in panel.Entities.Filter<IGangBoxComponent>(false))
            {
                IGangBoxComponent receptacleComponent = receptacleComponentEnt as IGangBoxComponent;
                IGangBox gangBox = receptacleComponent.Entities.FirstOrDefault() as IGangBox;

                ProductionRow receptacleRow = table.GetNewCopiedRow(row) as ProductionRow;
                if (gangBox is not null)
                {
                    receptacleRow!.PartLabel = panel.GetCutListMemberLabel((IDisplayInWallCutList)gangBox);
                }
                WallUtils.AddReceptacleInfo(receptacleComponent, receptacleRow, null);
            }
        }

        /// <summary>
        /// Orders plates for AddPlateInfo. A plate of the outer type for its side, TopPlate when
        /// sorting top plates and BottomPlate otherwise, sorts after any other plate. Otherwise the
        /// smaller SmallestX comes first, reversed when the wall starts at the right end. With
        /// SmallestX 0 and 96, a left-start wall puts 0 first and a right-start wall puts 96 first.
        /// </summary>
        internal class PlateSorter : Comparer<IWoodWallMember>
        {
            bool sortingTopPlate;
            bool wallFromRight;

            public PlateSorter(bool isTopPlate, bool wallStartsAtRightEnd)
            {
                sortingTopPlate = isTopPlate;
                wallFromRight = wallStartsAtRightEnd;
            }

            public override int Compare(IWoodWallMember x, IWoodWallMember y)
            {
                // The same reference compares as 0.
                if (x == y)
                {
                    return 0;
                }

                if (IsOuterPlate(x) && !IsOuterPlate(y))
                {
                    return 1;
                }
                if (IsOuterPlate(y) && !IsOuterPlate(x))
                {
                    return -1;
                }

                if (x.SmallestX < y.SmallestX)
                {
                    return wallFromRight ? 1 : -1;
                }

                return wallFromRight ? -1 : 1;
            }

            private bool IsOuterPlate(IWoodWallMember plate)
            {
                // && binds tighter than ||, so this reads as two separate side-and-type tests.
                if (sortingTopPlate && plate.Properties.MaterialMemberType == Daldaren.Member.MemberType.TopPlate ||
                    !sortingTopPlate && plate.Properties.MaterialMemberType == Daldaren.Member.MemberType.BottomPlate)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Orders sheets for the sheathing rows. Inner-layer sheets, with offset below the
        /// tolerance, come before outer ones, then sheets are ordered by left edge. Sheets whose
        /// left edges lie within tolerance are ordered by bottom, lowest first, so two inner sheets
        /// at left 0 with bottoms 0 and 48 come out bottom 0 first.
        /// </summary>
        internal class SheathingSorter : IComparer
        {
            public int Compare(object x, object y)
            {
                if (x == y)
                {
                    return 0;
                }

                ISheetMember sheetMem1 = x as ISheetMember;
                ISheetMember sheetMem2 = y as ISheetMember;

                float sheetMem1X = sheetMem1.ElevationViewPolygon.Left();
                float sheetMem2X = sheetMem2.ElevationViewPolygon.Left();

                int t1 = sheetMem1.Offset < Units.ToleranceDistance ? 1 : 2;
                int t2 = sheetMem2.Offset < Units.ToleranceDistance ? 1 : 2;


                if (t1 != t2)
                {
                    return t1 < t2 ? -1 : 1;
                }

                if (Math.Abs(sheetMem1X - sheetMem2X) < Units.ToleranceDistance)
                {
                    float sheetMem1Y = sheetMem1.ElevationViewPolygon.Bottom();
                    float sheetMem2Y = sheetMem2.ElevationViewPolygon.Bottom();
                    return sheetMem1Y < sheetMem2Y ? -1 : 1;
                }

                return sheetMem1X < sheetMem2X ? -1 : 1;
            }
        }
    }
}
