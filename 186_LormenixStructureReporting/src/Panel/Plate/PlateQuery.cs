/*
 * Turns wall panels into rows for a plate table, one panel row per wall and extra rows for
 * connecting walls, framing members, sheathing, strip braces, shear members, rough openings and
 * portals. DoQuery reads the sort-order and include-walls parameters, gathers the walls, and for
 * each wall stamps every row with the same job, level, bundle and identity values through
 * ApplyDefaultRowValues before a type-specific Fill method adds its geometry and member data.
 * Every outline ends up in BottomPoints through FillBottomPoints, which converts with the shared
 * static units. BottomPlateViewDrawingSettings is a separate immutable set of on/off flags for
 * drawing the bottom plate view.
 */
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.ServiceInterfaces;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.Panel.Elevation;
using LormeNix.Structure.Reporting.Panel.Utils;
using Daldaren.Woodwall.Utilities;
using PlateRow = LormeNix.Structure.Reporting.DataSets.DataSet.PlateRow;

namespace LormeNix.Structure.Reporting.Panel.Plate
{
    public class PlateQuery : BasePanelQuery
    {
        /// <summary>
        /// Shared by every conversion in this class, so all distances and outlines in the table use
        /// the same default units.
        /// </summary>
        private static Daldaren.Shared.Units units = Daldaren.Shared.UnitsFactory.DefaultInstance;

        /// <summary>
        /// Key under which the reporting engine finds this query.
        /// </summary>
        public override string ReportingEngineKey { get { return "Plate"; } }

        /// <summary>
        /// Asks for common panel data, the kind of parts that DoQuery searches for walls.
        /// </summary>
        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get { return new[] { DataContextType.CommonPanels }; }
        }

        /// <summary>
        /// This method allows individual reports to determine which fields they want to compare for a PlateRow.
        /// </summary>
        /// <param name="fieldName"> Field name to compare</param>
        /// <param name="newJob">Whether or not this is a new job; true = yes, false = no.</param>
        public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
        {
            PlateRow row = new PlateRow();
            // PanelUniqueID and BundleUniqueID come from entity IDs, so they are left out of
            // comparisons and every other field is compared.
            if (fieldName == "BundleUniqueID" || fieldName == "PanelUniqueID")
            {
                return false;    
            }
            return true;
        }

        /// <summary>
        /// DoQuery casts the table it is given to PlateTable, so it relies on receiving the table
        /// made here.
        /// </summary>
        public override IReportingTable CreateTable()
        {
            return new PlateTable();
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            PlateTable table = dataTable as PlateTable;
            IJob job;
            string jobName;
            IJobPortalEx jobPortal;
            JobUtils.GetJobInfo(out jobPortal, out job, out jobName);

            // The sort order is passed to GetBundleInfo and affects the bundle name, ID and count
            // placed on each row.
            PanelSortOrder order = WallUtils.GetPanelSortOrder(GeneralUtils.GetStringParameterValue(Parameters, ReportConstStrings.GetParameterString("SortOrder")));
            string includeWallsFromParent = GeneralUtils.GetStringParameterValue(Parameters, ReportConstStrings.GetParameterString("IncludeWalls"));
            // Only entities of type IWoodWall are taken from the parts, keeping the include-walls
            // parameter in mind; Item1 of each tuple is the entity.
            var tuples = JobUtils.GetEntitiesFromParent(allParts, includeWallsFromParent, typeof(IWoodWall));
            IEntityCollection collection = new EntityCollection(tuples.Select(e => e.Item1));
            foreach(IWoodWall wall in collection)
            {
                var wallName = wall.EntityName;
                var levelName = ((IEntity) wall.ContainingLevel).EntityName;
                string bundleName;
                string bundleID;
                string countInBundle;
                // Bundle values are worked out once per wall and then copied onto every row that
                // wall produces.
                WallUtils.GetBundleInfo(wall, out bundleName, out bundleID, order, units, out countInBundle);

                // The panel row is the only row that gets WallObj and the panel data from
                // FillPanelData; the other rows share only the default values.
                PlateRow row = new PlateRow();
                table.Add(row);
                row.WallObj = wall;
                ApplyDefaultRowValues(row, jobName, levelName, bundleName, wall, countInBundle, bundleID);
                FillPanelData(row, wall);
                foreach(ConnectionObject connectionObject in wall.ConnectionObjects)
                {
                    // A connection lists this wall as either supporter or supported, so the other
                    // party is whichever side is not this wall.
                    IStructural conn = connectionObject.Supporter == wall ? connectionObject.Supported : connectionObject.Supporter;
                    // Only planar or voluminous connections to a wall that is not parallel to this
                    // one give a row; other connections are skipped.
                    if (connectionObject.IsPlanar() || connectionObject.IsVoluminous())
                    {
                        if(conn is IWall && !(conn as IWall).IsParallel(wall))
                        {
                            IWall nonParallelConnectingWall = conn as IWall;
                            PlateRow connRow = new PlateRow();
                            table.Add(connRow);
                            // The connection row takes the current wall's name and bundle values,
                            // while the connecting wall appears only through its label and
                            // outline.
                            ApplyDefaultRowValues(connRow, jobName, levelName, bundleName, wall, countInBundle, bundleID); 
                            FillConnectingWallInfo(connRow,wall, nonParallelConnectingWall);
                        }
                    }

                }
                // The if/else chain below is checked in order, so an entity that matches more than
                // one interface is handled only by the first branch that fits.
                foreach(IEntity ent in wall.Entities.Filter(true, typeof(IContainRoughOpenings), typeof(IPortalWoodComponent), typeof(IWoodWallMember), typeof(ISheetMember), typeof(IStripBraceMember),typeof(IShearMember)))
                {
                    PlateRow memberRow = new PlateRow();
                    ApplyDefaultRowValues(memberRow,jobName, levelName, bundleName, wall, countInBundle, bundleID);
                    bool add = false;

                    // Loose members fail this test and, unless they match a later branch, give no
                    // row because add stays false.
                    if (ent is IWoodWallMember && !(ent as IWoodWallMember).IsLooseMember)
                    {
                        FillWoodWallMemberData(memberRow, ent as IWoodWallMember);
                        add = true;
                    }
                    else if(ent is ISheetMember)
                    {
                        FillSheetMemberData(memberRow, ent as ISheetMember);
                        add = true;
                    }
                    else if (ent is IStripBraceMember)
                    {
                        FillStripBraceMemberData(memberRow, ent as IStripBraceMember);
                        add = true;
                    }
                    else if(ent is IShearMember)
                    {
                        FillShearMemberData(memberRow, ent as IShearMember);
                        add = true;
                    }
                    else if(ent is IContainRoughOpenings)
                    {
                        // Each rough opening is added as it is filled, and a fresh row with
                        // default values is prepared for the next one. The row left over after the
                        // loop is dropped because add is still false, and a container with no
                        // openings adds nothing.
                        foreach (IRoughOpening ro in (ent as IContainRoughOpenings).ContainedRoughOpenings)
                        {
                            FillRoughOpeningInfo(memberRow, ro, wall);
                            table.Add(memberRow);
                            memberRow = new PlateRow();
                            ApplyDefaultRowValues(memberRow,jobName, levelName, bundleName, wall, countInBundle , bundleID);
                        }
                    }
                    else if(ent is IPortalWoodComponent)
                    {
                        FillPortalInfo(memberRow, ent as IPortalWoodComponent);
                        add = true;
                    }

                    if(add)
                        table.Add(memberRow);
                }
            }
        }

        /// <summary>
        /// Sets the values shared by all rows of one wall. The level, bundle and count are passed
        /// in, while the wall name, both MF unit names and the panel ID are read from the wall
        /// itself.
        /// </summary>
        private void ApplyDefaultRowValues(PlateRow row, string jobName, string levelName, string bundleName, IWoodWall wall, string countInBundle, string bundleID)
        {
            row.JobName = jobName;
            row.LevelName = levelName;
            row.BundleName = bundleName;
            row.WallName = wall.EntityName;
            row.MFBaseUnit = WallUtils.MFBaseUnitName(wall);
            row.MFRefUnit = WallUtils.MFReferenceUnitName(wall);
            // Each row holds a reference to itself in ThisRow.
            row.ThisRow = row;
            row.BundleMemberNumber = countInBundle;
            row.PanelUniqueID = wall.ID.ToString();
            row.BundleUniqueID = bundleID;
        }

        /// <summary>
        /// Fills the panel row with the bottom plate outline, stud layout, stud height, sheathing
        /// holdbacks and sheathing materials.
        /// </summary>
        private void FillPanelData(PlateRow row, IWoodWall panel)
        {
            FillBottomPoints(panel.GetBottomPlateViewPoly(), row);
            row.WallTypeName = panel.Properties.Name;
            row.WallFirstStudLoc = ConvertUtils.ConvertDistanceToReportInternal(units, panel.CommonStudsComponent.FirstStudLocation);
            row.WallStudSpacing = ConvertUtils.ConvertDistanceToReportInternal(units, panel.Properties.CommonStudProps.StudSpacing);
            // The panel counts as raked if it has a sloped rake segment on either side, tested
            // with true and false.
            row.WallIslRaked = panel.ContainsSlopedRakeSeg(true) || panel.ContainsSlopedRakeSeg(false);
            // -1 remains as the stud height whenever the panel has a sloped or stepped rake.
            row.WallStudHeight = -1f;
            row.PanelUniqueID = panel.ID.ToString();
            if (!row.WallIslRaked && !panel.ContainsSteppedRakeSeg(true) && !panel.ContainsSteppedRakeSeg(false))
            {
                // Stud height is the vertical length minus the total widths of the bottom and top
                // plates, e.g. 97.125 - 1.5 - 3.0 = 92.625 before conversion.
                row.WallStudHeight = ConvertUtils.ConvertDistanceToReportInternal(units, panel.VerticalLength -((Daldaren.Entity.Plates)panel.GetComponentOfType(WoodWallComponent.BottomPlate)).TotalPlateWidth - ((Daldaren.Entity.Plates)panel.GetComponentOfType(WoodWallComponent.TopPlate)).TotalPlateWidth);
            }

            float leftHoldback, rightHoldback, topHoldback, bottomHoldback;
            WallUtils.GetSheathingHoldbacks(panel, out leftHoldback, out rightHoldback, out topHoldback, out bottomHoldback);

            row.WallSheathingTopHoldback = topHoldback;
            row.WallSheathingBottomHoldback = bottomHoldback;
            row.WallSheathingLeftHoldback = leftHoldback;
            row.WallSheathingRightHoldback = rightHoldback;
            // The material names are set only when auto sheathing or the secondary layer is
            // active; otherwise those fields keep whatever value the row already had.
            if (panel.Properties.SheathingProps.AutoSheathingActive)
                row.WallPrimarySheathingMaterial = panel.Properties.SheathingProps.SheetZoneProps.PrimaryMaterialPicker.SelectedMaterialName;
            if (panel.Properties.SheathingProps.SheetZoneProps.SecondaryLayerActive)
                row.WallSecondarySheathingMaterial = panel.Properties.SheathingProps.SheetZoneProps.SecondaryMaterialPicker.SelectedMaterialName;

        }

        /// <summary>
        /// The label location is based on the centre of the panel's bottom plate bounds, e.g. Left
        /// 0, Right 120, Top 5.5, Bottom 0 gives (60, 2.75). The row's outline is then the
        /// connecting wall's oriented outline, not the panel's.
        /// </summary>
        private void FillConnectingWallInfo(PlateRow row, IWoodWall wall, IWall connWall)
        {
            PolygonN connWallPoly = wall.GetFullyOrientedConnectingWallBottomViewPoly(connWall);
            PolygonN bottomPoly = wall.GetBottomPlateViewPoly();
            FPoint avgPoint = new FPoint((bottomPoly.Left() + bottomPoly.Right()) / 2, (bottomPoly.Top() + bottomPoly.Bottom()) / 2);
            row.BottomPlateWallLabelLocation = ShowBottomPlateViewHelper.GetConnectingWallBtmPlateLabelLocation(connWall, connWallPoly, avgPoint);
            row.BottomPlateWallLabel = connWall.EntityName;
            FillBottomPoints(connWallPoly, row);
        }

        private void FillWoodWallMemberData(PlateRow row, IWoodWallMember wallMember)
        {
            // The caller has already filtered out loose members, so this check matters only when
            // the method is called from somewhere else.
            if (wallMember != null && !wallMember.IsLooseMember)
            {
                row.PartTypeEnum = wallMember.Properties.MaterialMemberType;
                row.IsTopPlateConnected = wallMember.VerticalMemberTouchesPlate(true);
                row.IsBottomPlateConnected = wallMember.VerticalMemberTouchesPlate(false);

                FillBottomPoints(wallMember.BottomPlateViewPolygon, row);

                // Name, material, length and the bevel and miter cuts all come from the member's
                // material list entry; only the length is unit-converted.
                MaterialListItem part = wallMember.MaterialListEntry;
                row.MemberTypeName = WoodWallUtilities.MemberTypeDisplayName(part.type, part.reductions);
                row.MemberMaterial = part.DisplayName;
                row.MemberLength = ConvertUtils.ConvertDistanceToReportInternal(units, part.length);
                row.MemberLeftBevel = part.startBevelCuts;
                row.MemberRightBevel = part.endBevelCuts;
                row.MemberLeftMiter = part.startAngleCuts;
                row.MemberRightMiter = part.endAngleCuts;
                row.MemberIsVertical = wallMember.IsVertical;
                // A member counts as a plate only when its parent is a Plates component and it is
                // one of the four bottom plate or sill types, so top plates are not included.
                row.MemberIsPlate = wallMember.ParentComponent is Daldaren.Entity.Plates &&
                    (wallMember.Properties.MaterialMemberType == Daldaren.Member.MemberType.SingleBottomSill ||
                    wallMember.Properties.MaterialMemberType == Daldaren.Member.MemberType.SingleBottomPlate ||
                    wallMember.Properties.MaterialMemberType == Daldaren.Member.MemberType.UpperBottomPlate ||
                    wallMember.Properties.MaterialMemberType == Daldaren.Member.MemberType.LowerBottomPlate);
                
                if (row.MemberIsPlate)
                {
                    // The holdback is the member's offset from the parent wall's left end. Every
                    // member that is not a plate gets 0.
                    float holdback = wallMember.GetOffsetFromEnd(wallMember.ParentWall.LeftEnd);
                    row.MemberHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, holdback);
                }
                else
                {
                    row.MemberHoldback = 0;
                }
            }
        }

        /// <summary>
        /// Sheet and strip brace members record only their member type and their own bottom plate
        /// view outline.
        /// </summary>
        private void FillSheetMemberData(PlateRow row, ISheetMember wallMember)
        {
            if (wallMember != null)
            {
                row.PartTypeEnum = wallMember.MemberType;
                FillBottomPoints(wallMember.BottomPlateViewPolygon,row);
            }
        }

        private void FillStripBraceMemberData(PlateRow row, IStripBraceMember wallMember)
        {
            if (wallMember != null)
            {
                row.PartTypeEnum = wallMember.MemberType;
                FillBottomPoints(wallMember.BottomPlateViewPolygon,row);
            }
        }

        private void FillShearMemberData(PlateRow row, IShearMember wallMember)
        {
            if (wallMember != null)
            {
                // Shear members always get the Shear type and are marked vertical, whatever their
                // own properties say.
                row.PartTypeEnum = Daldaren.Member.MemberType.Shear;
                row.MemberIsVertical = true;
                Polygon4 poly = wallMember.MemberPolygon;
                // When the parent wall starts at its right end the elevation polygon is mirrored,
                // the same handling FillPortalInfo gives its opening segment.
                if (wallMember.ParentWall.StartsAtRightEnd)
                {
                    poly = wallMember.ParentWall.MirrorElevation(poly);
                }
                FillBottomPoints(new PolygonN(poly), row);
            }
        }

        private void FillRoughOpeningInfo(PlateRow row, IRoughOpening roughOpening, IWoodWall wall)
        {
            // Only the horizontal span of the opening's elevation extents is kept.
            var poly = roughOpening.CalcOpeningElevProjExtents(true, wall as CommonWall);
            // A rectangle is built from that span across the wall thickness, e.g. left 36, right
            // 72, thickness 5.5 gives (36,0), (72,0), (72,5.5), (36,5.5).
            poly = new Polygon4(poly.Left(), 0, poly.Right(), 0, poly.Right(), wall.Thickness, poly.Left(), wall.Thickness); 
            FillBottomPoints(new PolygonN(poly), row);
            row.PartTypeEnum = Daldaren.Member.MemberType.RoughOpening;
        }

        /// <summary>
        /// Builds the same kind of rectangle from the X values of the portal's opening segment,
        /// mirrored first if the wall starts at its right end. Portals are typed as RoughOpening,
        /// so they share a part type with rough openings.
        /// </summary>
        private void FillPortalInfo(PlateRow row, IPortalComponent portal)
        {
            IWall wall = portal.ParentWall;
            LineSeg outline = portal.OpeningSegment;
            if (wall.StartsAtRightEnd)
                outline = wall.MirrorElevation(outline);
            Polygon4 bottomPoly = new Polygon4(outline[0].X,0,outline[1].X,0,outline[1].X,wall.Thickness, outline[0].X, wall.Thickness);
            FillBottomPoints(new PolygonN(bottomPoly), row);
            row.PartTypeEnum = Daldaren.Member.MemberType.RoughOpening;
        }

        /// <summary>
        /// Every outline goes through this method, so all BottomPoints are converted with the
        /// shared units.
        /// </summary>
        private void FillBottomPoints(PolygonN bottomPoly, PlateRow row)
        {
            row.BottomPoints = ConvertUtils.ConvertPolygonToPoints(bottomPoly, units);
        }
    }
}

namespace LormeNix.Structure.Reporting.Panel.Elevation
{
    /// <summary>
    /// An immutable set of fourteen flags for drawing the bottom plate view. They are set only in
    /// the constructor, and a default instance has every flag false.
    /// </summary>
    public struct BottomPlateViewDrawingSettings
    {
        public readonly bool ShowShading;
        public readonly bool ShowCripples;
        public readonly bool ShowStudIndicators;
        public readonly bool ShowOpeningLabels;
        public readonly bool ShowOpeningSizeLabels;
        public readonly bool ShowHeaderLabels;
        public readonly bool ShowHeaderHeightLabels;
        public readonly bool ShowBracingLabels;
        public readonly bool ShowSubcomponentLabels;
        public readonly bool ShowJunctionLabels;
        public readonly bool ShowMemberDimensions;
        public readonly bool ShowMajorComponentDimensions;
        public readonly bool ShowSheathingExtensions;
        public readonly bool ShowConnectingWallLabels;

        /// <summary>
        /// Each argument goes to the field of the same name, except that showMemberDims and
        /// showMajorComponentDims go to the fields spelled out as Dimensions.
        /// </summary>
        public BottomPlateViewDrawingSettings(
            bool showShading,
            bool showCripples,
            bool showStudIndicators,
            bool showOpeningLabels,
            bool showOpeningSizeLabels,
            bool showHeaderLabels,
            bool showHeaderHeightLabels,
            bool showBracingLabels,
            bool showSubcomponentLabels,
            bool showJunctionLabels,
            bool showMemberDims,
            bool showMajorComponentDims,
            bool showSheathingExtensions,
            bool showConnectingWallLabels)
        {
            ShowShading = showShading;
            ShowCripples = showCripples;
            ShowStudIndicators = showStudIndicators;
            ShowOpeningLabels = showOpeningLabels;
            ShowOpeningSizeLabels = showOpeningSizeLabels;
            ShowHeaderLabels = showHeaderLabels;
            ShowHeaderHeightLabels = showHeaderHeightLabels;
            ShowBracingLabels = showBracingLabels;
            ShowSubcomponentLabels = showSubcomponentLabels;
            ShowJunctionLabels = showJunctionLabels;
            ShowMemberDimensions = showMemberDims;
            ShowMajorComponentDimensions = showMajorComponentDims;
            ShowSheathingExtensions = showSheathingExtensions;
            ShowConnectingWallLabels = showConnectingWallLabels;
        }
    }
}
