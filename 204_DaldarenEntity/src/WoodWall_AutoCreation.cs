/*
 * Works out how far sheathing is held back at a connected wall, decides when sheeting may run on
 * across collinear walls, and adds, updates or places critical studs, elevation polygons, support
 * islands, stud ties and metal tie plates for a wood wall. CalculateHoldbackLeftRight picks
 * openings by the sheet-openings setting and shortens the run with AdjustForOpenings or a
 * collinear or user hold back. It then writes the leftover sheet amount onto the connected wall
 * through LeftEdgePanelHoldBack, so the _leftEdgePanelHoldBack field is shared between walls.
 * GetIslandsForSupportingMemberLocations moves points into a flat wall-elevation space, clips
 * member polygons there, merges touching pieces with CombineIslands, then projects the result back
 * into model space.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Diagnostics;
using LormeNix.Settings;
using LormeNix.ModeledWall;
using Daldaren.ServiceInterfaces;
using Daldaren.ProductionNotes;
using Daldaren.Geometry;
using Daldaren.BOM;
using ProgramConfiguration = Daldaren.Utilities.ProgramConfiguration;
using Daldaren.CanadaAnalysis;
using Daldaren.Member;
using Daldaren.ModeledMember.Interfaces;
using Daldaren.PlanChecker;
using Daldaren.ProductionNotes.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Materials;
using Daldaren.Entity.SheetZones;
using Daldaren.Woodwall.Utilities;
using Daldaren.ModeledWall.Interface;
using Daldaren.Common.Utilities;
using ObjectJustification = Daldaren.Shared.DisplayProperties.ObjectJustification;

namespace Daldaren.Entity
{
    internal partial class WoodWall : CommonWall
    {
        #region AutoCreation

        // Helper: returns the left/right hold back required (in plan units) for the intersecting (connect) wall
        private float CalculateHoldbackLeftRight(WoodWall connWall)
        {
            // The sheet material comes from the primary material picker of this wall's sheet zone
            // properties, not from the connected wall.
            IMaterial material = Properties.SheathingProps.SheetZoneProps.PrimaryMaterialPicker.SelectedInstanceMaterial;
            float sheetExtent;
            // Vertical orientation uses the material's sheet length as the repeat size; any other
            // orientation uses its width.
            if (Properties.SheathingProps.SheetZoneProps.SheetOrientation == SheetZoneProperties.SheetOrientationType.Vertical)
                sheetExtent = WoodWallUtilities.SheetMaterialLength(material);
            else
                sheetExtent = WoodWallUtilities.SheetMaterialWidth(material);

            // Determine left edge panel hold back. For non-connecting wall it is directly from input. For connecting wall, we need to ensure no sheet seam touches the openings if possible.
            float extent = GetActualLength();
            // Filled by AdjustForOpenings only when openings are found; with no openings it keeps
            // float.MaxValue.
            float maxLeftHoldBack = float.MaxValue;

            // Get the proper openings that we need to break sheeting around.
            IEnumerable<OpeningAssembly> openings = Enumerable.Empty<OpeningAssembly>();
            // None skips openings entirely. SheetThroughOpeningsOnly keeps only openings whose
            // contained rough opening does not report SheetThroughOpening. Every other setting
            // takes all opening assemblies.
            if (Properties.SheathingProps.SheetZoneProps.SheetOpenings != SheetZoneProperties.SheetOpeningsType.None)
            {
                if (Properties.SheathingProps.SheetZoneProps.SheetOpenings == SheetZoneProperties.SheetOpeningsType.SheetThroughOpeningsOnly)
                    openings = Components.Filter<OpeningAssembly>(false, e => !e.ContainedRoughOpening.SheetThroughOpening());
                else
                    openings = Components.Filter<OpeningAssembly>(false); // SheetZoneProperties.SheetOpeningsType.AllOpenings also is the default
            }
 
            // With openings, the run is measured from the opening edges. Without them, the wall
            // length is trimmed or extended by a hold back instead.
            if(openings.Count() > 0)
            {
                // AdjustForOpenings replaces the full wall length with the sheeted run left after
                // the openings.
                extent = AdjustForOpenings(openings /*Holders*/, extent, out maxLeftHoldBack);
            }
            else
            {                
                // connectWallEnd is overwritten by IsCollinear's out parameter before it could be
                // read.
                WallInputEnd connectWallDirection,connectWallEnd; 
                
                // No holders, but the wall could be a collinear wall - adjust what we return if so.
                // Get the direction of the sheet zone(s) based on the starting location property.
                connectWallDirection = GetSheetZoneDirectionByLayoutStartLocation();

                // The wall is looked up at the end given by the layout start location. A collinear
                // neighbour removes this wall's own stored hold back from the run. Otherwise a
                // user-edited hold back is added to it.
                IWall adjacentWall = (IWall)GetConnectingWall(connectWallDirection, out connectWallEnd);
                if (adjacentWall != null && IsCollinear((IWoodWall)adjacentWall, out connectWallEnd, out var startEnd))
                    extent -= _leftEdgePanelHoldBack;
                else if (Properties.SheathingProps.LeftEdgePanelHoldbackUserModified)
                    extent += Properties.SheathingProps.LeftEdgePanelHoldback;
            }

            // The remainder of the run modulo the sheet size is what the last sheet overhangs, and
            // the hold back fills the rest of that sheet. Example: sheetExtent 1200 and extent
            // 3000 gives 3000 % 1200 = 600, so the hold back is 600. Because C# keeps the sign on
            // %, a negative extent gives a value above sheetExtent.
            float leftHoldBackAmount = sheetExtent - extent % sheetExtent;
            // An exact multiple, such as an extent of 2400 with 1200 sheets, gives 1200 - 0 =
            // 1200. That is a full sheet, so it is reset to 0.
            if (leftHoldBackAmount.IsEqual(sheetExtent, Units.ToleranceDistance))
                leftHoldBackAmount = 0;
            // The value is stored on the connected wall, where CalculateHoldbackLeftRight later
            // reads it as that wall's _leftEdgePanelHoldBack. It is also returned to the caller.
            connWall.LeftEdgePanelHoldBack = leftHoldBackAmount;
            return leftHoldBackAmount;
        }

        // Helper:  via an out parameter, provides the maximum/further distance past the end of the collinear wall the sheeting could be held back to. Returns the updated sheeting extent
        float AdjustForOpenings(IEnumerable<OpeningAssembly> openings, float sheetLength, out float maxLeftHoldBack)
        {
            // Get the adjusted sheeting extent ignoring the openings in the layout direction of the sheet
            SheetZoneProperties.LayoutStartLocationType layoutStartLocation = Properties.SheathingProps.SheetZoneProps.LayoutStartLocation;
            // For Even and TwoSides, sheeting ends at the openings when the wall starts at its
            // right end. For every other start location, it ends there when the wall starts at its
            // left end.
            bool sheetingEndsAtOpenings;
            if (layoutStartLocation == SheetZoneProperties.LayoutStartLocationType.Even || layoutStartLocation == SheetZoneProperties.LayoutStartLocationType.TwoSides)
                sheetingEndsAtOpenings = StartsAtRightEnd ? true : false;
            else
                sheetingEndsAtOpenings = !StartsAtRightEnd;

            // Determine the smallest opening left and largest opening right of this wall
            float maxRight = float.MinValue, rightHoldBack = float.MinValue;
            // The loop tracks the opening whose header reaches farthest left and the one whose
            // header reaches farthest right. It records the opening edges of those two openings,
            // not the minimum or maximum opening edges over all openings.
            float maxLeft = float.MaxValue, leftHoldBack = float.MaxValue;
            foreach (var opening in openings)
            {
                // Header extents decide which opening is outermost, because a header can be wider
                // than its opening.
                opening.GetOpeningAndHeaderExtents(out var openingLeft, out var openingRight, out var headerLeft, out var headerRight);
                if (headerLeft < leftHoldBack)
                {
                    leftHoldBack = headerLeft;
                    maxLeft = openingLeft;
                }
                if (headerRight > rightHoldBack)
                {
                    rightHoldBack = headerRight;
                    maxRight = openingRight;
                }
            }
            // This is the left opening edge of the opening with the leftmost header. It stays
            // float.MaxValue if the sequence is empty.
            maxLeftHoldBack = maxLeft;
            // Calculate amount of sheet extent beyond full end. If sheeting not ending at opening, replace opening extent with our largest opening extent
            if (sheetingEndsAtOpenings)
                sheetLength = maxLeft;
            else
                sheetLength -= maxRight;
            return sheetLength;
        }

        /// <summary>
        /// Maps the layout start location to the wall end where the sheet zone starts. Even,
        /// TwoSides and any unlisted value use the end the wall starts from. FullfromLeft and
        /// FullFromRight use the opposite end. The result tells CalculateHoldbackLeftRight which
        /// end to search for a collinear neighbour.
        /// </summary>
        WallInputEnd GetSheetZoneDirectionByLayoutStartLocation()
        {
            WallInputEnd result;

            switch (Properties.SheathingProps.SheetZoneProps.LayoutStartLocation)
            {
                case SheetZoneProperties.LayoutStartLocationType.Even:
                case SheetZoneProperties.LayoutStartLocationType.TwoSides:
                    result = StartsAtRightEnd ? WallInputEnd.RightEnd : WallInputEnd.LeftEnd;
                    break;

                case SheetZoneProperties.LayoutStartLocationType.FullfromLeft:
                case SheetZoneProperties.LayoutStartLocationType.FullFromRight:
                    result = StartsAtRightEnd ? WallInputEnd.LeftEnd : WallInputEnd.RightEnd;
                    break;

                default:
                    // For remaining cases including method = None, default start direction to left-to-right
                    result = StartsAtRightEnd ? WallInputEnd.RightEnd : WallInputEnd.LeftEnd;
                    break;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Returns true only when both walls are distinct and non-null, both have
        /// IgnorePanelBreaks, they are collinear and they share the same layout start location. The
        /// way they meet must also fit the layout. This wall's right end must meet the other wall's
        /// left end for Even or TwoSides. Its left end must meet the other wall's right end for any
        /// other method. Because IgnorePanelBreaks already rejects None and FullFromEnd, "other"
        /// here means the full-from-side layouts.
        /// </summary>
        public bool AllowSheetingContinuityAcrossPanels(IWoodWall wall)
        {
            bool xStart = false;

            if (this != wall && wall != null && IgnorePanelBreaks && wall.IgnorePanelBreaks &&
                IsCollinear(wall, out WallInputEnd thisEnd, out WallInputEnd wallEnd) &&
                Properties.SheathingProps.SheetZoneProps.LayoutStartLocation == wall.Properties.SheathingProps.SheetZoneProps.LayoutStartLocation)
            {
#pragma warning disable RECS0083 // LayoutStartLocationType.None/FullFromEnd shows implicit default switch - recommended to add explicit case
                SheetZoneProperties.LayoutStartLocationType method = Properties.SheathingProps.SheetZoneProps.LayoutStartLocation;
                bool layoutStartLocationEven = (method == SheetZoneProperties.LayoutStartLocationType.Even || method == SheetZoneProperties.LayoutStartLocationType.TwoSides);
#pragma warning restore RECS0083 // Switch statement for an enumeration type does not handle all values explicitly
                // Any other pairing of ends, such as left meeting left, leaves the result false.
                if (thisEnd == RightEnd && wallEnd == wall.LeftEnd)
                {
                    xStart = layoutStartLocationEven ? true : false;
                }
                else if (thisEnd == LeftEnd && wallEnd == wall.RightEnd)
                {
                    xStart = layoutStartLocationEven ? false : true;
                }
            }

            return xStart;
        }

        /// <summary>
        /// True only in the Australia configuration when the joining stud placement is not Sandwich
        /// and the layout start location is neither None nor FullFromEnd. At least one end must
        /// also have a collinear connecting wall found by GetConnectingCollinearWall.
        /// </summary>
        public bool IgnorePanelBreaks   // Should sheeting continuity be allowed across bearing-stud-to-bearing-stud corners?
        {
            get
            {
                if (!ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Australia))
                    return false;

                if (Properties.AutoStudProps.StudPlacementNailer == JoiningStudPlacement.Sandwich)
                    return false;

                SheetZoneProperties.LayoutStartLocationType method = Properties.SheathingProps.SheetZoneProps.LayoutStartLocation;
                if (method == SheetZoneProperties.LayoutStartLocationType.None || method == SheetZoneProperties.LayoutStartLocationType.FullFromEnd)
                    return false;
                IWall leftWall = GetConnectingCollinearWall(WallInputEnd.LeftEnd);
                IWall rightWall = GetConnectingCollinearWall(WallInputEnd.RightEnd);
                if (leftWall != null || rightWall != null)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Returns the wall connected at the given end only when it is collinear at that end and
        /// its primary line matches this wall's primary line under EquivalentLine2 within distance
        /// tolerance. Otherwise it returns null.
        /// </summary>
        private IWall GetConnectingCollinearWall(WallInputEnd end)
        {
            IWall connectingWall = GetConnectingWall(end);
            if (connectingWall != null && IsCollinear(connectingWall, end, out WallInputEnd otherEnd) &&
                PrimaryLine.EquivalentLine2(connectingWall.PrimaryLine, Units.ToleranceDistance))
            {
                // IgnorePanelBreaks overrides sheathing hold backs so no need to add the hold back line here
                return connectingWall;
            }
            else
                return null;
        }

        /// <summary>
        /// Backed by _leftEdgePanelHoldBack. Another wall's CalculateHoldbackLeftRight sets it on
        /// this wall, and this wall's own CalculateHoldbackLeftRight subtracts it when a collinear
        /// neighbour is found.
        /// </summary>
        public float LeftEdgePanelHoldBack
        {
            get => _leftEdgePanelHoldBack;
            set => _leftEdgePanelHoldBack = value;
        }

        /// <summary>
        /// Created on first read, so the getter never returns null even after null has been
        /// assigned.
        /// </summary>
        private ArrayList PointLoads
        {
            get
            {
                if (pointLoads == null)
                    pointLoads = new ArrayList();
                return pointLoads;
            }
            set => pointLoads = value;
        }

        /// <summary>
        /// Returns true only when a new critical stud is built and its Shift succeeds. Replacing an
        /// existing stud still returns false. Nothing happens when the load has no point location.
        /// </summary>
        private bool CreateCriticalStudAtUserLoad(IUserLoad load)
        {
            bool result = false;
            if (load.GetPointLoadLocation(out Point3D modelLoc))
            {
                // After reversing into plan view, X is the load's position along the wall and is
                // used as the stud location.
                modelLoc = PlanViewTransformer.Reverse(modelLoc); // Plan View
                float location = modelLoc.X;
                CriticalStuds existingCs = null;

                int pliesUDL = (int)Properties.AutoStudProps.PliesUDL;
                // On true, a new jack-type critical stud is built with the UDL ply count and
                // material. On false, CheckDistanceToExistingCriticalStuds may return an existing
                // stud in existingCs, and that stud is replaced only if it has no user load of its
                // own.
                if (CheckDistanceToExistingCriticalStuds(location, pliesUDL, Properties.AutoStudProps.DistanceToExisting, out existingCs))
                {
                    CriticalStudProperties csProps = CriticalStudProperties.New(
                        pliesUDL,
                        MemberType.Jack,
                        Properties.AutoStudProps.MatUnderUDL
                    );

                    CriticalStuds cs = new CriticalStuds(GetWallRegionsMinusPlates(), csProps, location, ObjectJustification.LateralPosition.Center, CriticalStudsCreationType.AutoCalcInt);
                    cs.UserLoadAbove = load;
                    cs.Parent = this;

                    // project the extents
                    var fabSeg = PlanViewTransformer.Reverse(LeftFabricatedSegment);
                    var fabSegEnd = PlanViewTransformer.Reverse(RightFabricatedSegment);

                    // The allowed range is the overlap of the two fabricated faces: the larger of
                    // their first X values up to the smaller of their second X values. Example:
                    // left face 0 to 5000 and right face 90 to 4910 give 90 to 4910.
                    float start = fabSeg[0].X < fabSegEnd[0].X ? fabSegEnd[0].X : fabSeg[0].X;
                    float end = fabSeg[1].X < fabSegEnd[1].X ? fabSeg[1].X : fabSegEnd[1].X;

                    // The stud is added to the wall only when Shift accepts it within that range.
                    if (cs.Shift(0.0f, start, end))
                    {
                        AddEntity(cs);
                        result = true;
                    }
                }
                else if (existingCs != null && existingCs.UserLoadAbove == null)
                {
                    // The replacement is built from existingCs before the old stud is deleted. The
                    // old stud is detached from its parent container only when it is contained in
                    // a job.
                    CriticalStuds newAutoCs = new CriticalStuds(existingCs, load);
                    existingCs.Delete();
                    if (existingCs.ContainedInJob)
                        existingCs.RemoveFromParentContainer();
                    AddEntity(newAutoCs);
                }
            }
            return result;
        }

        /// <summary>
        /// Applies only to studs carrying a user load. It moves the stud to the load's current
        /// plan-view X and refreshes its available regions, and returns false if the load has no
        /// point location.
        /// </summary>
        private bool UpdateCriticalStudforUserLoadChange(CriticalStuds cs)
        {
            bool result = false;
            if (cs.UserLoadAbove != null)
            {
                if (!cs.UserLoadAbove.GetPointLoadLocation(out Point3D modelLoc))
                    return false;
                modelLoc = PlanViewTransformer.Reverse(modelLoc); // Plan View
                cs.Location = modelLoc.X;
                cs.AvailableRegions = GetWallRegionsMinusPlates();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// A wall that starts at its right end uses the left fabricated face and reflects it.
        /// Otherwise the right face is used as is. trimTopThickness is passed straight to the
        /// shared elevation helper.
        /// </summary>
        public PolygonN GetFabricatedWallElevPolygon(float trimTopThickness = 0f)
        {
            PolygonN polygon;

            if (StartsAtRightEnd)
            {
                polygon = GetFabricatedElevPolygonLeft(trimTopThickness);
                polygon = polygon.Reflect();
            }
            else
                polygon = GetFabricatedElevPolygonRight(trimTopThickness);

            return polygon;
        }

        /// <summary>
        /// The four face helpers each reverse one fabricated plan segment into wall space and build
        /// its elevation polygon with CommonWallStructuralHelper.GetElevPolyForSide.
        /// </summary>
        protected PolygonN GetFabricatedElevPolygonLeft(float trimTopThickness) =>
            CommonWallStructuralHelper.GetElevPolyForSide(PlanViewTransformer.Reverse(LeftFabricatedSegment), trimTopThickness, this);

        protected PolygonN GetFabricatedElevPolygonRight(float trimTopThickness) =>
            CommonWallStructuralHelper.GetElevPolyForSide(PlanViewTransformer.Reverse(RightFabricatedSegment), trimTopThickness, this);

        protected virtual PolygonN GetFabricatedElevPolygonPrimary(float trimTopThickness) =>
            CommonWallStructuralHelper.GetElevPolyForSide(PlanViewTransformer.Reverse(PrimaryFabricatedLineSegment), trimTopThickness, this);

        protected virtual PolygonN GetFabricatedElevPolygonSecondary(float trimTopThickness) =>
            CommonWallStructuralHelper.GetElevPolyForSide(PlanViewTransformer.Reverse(SecondaryFabricatedLineSegment), trimTopThickness, this);

        /// <summary>
        /// Finds areas where eligible support members meet the region given by polygon, and returns
        /// them as model-space IslandData. Vertical supports are always used. Non-vertical supports
        /// are added only under the Australia rule below, and their pieces are split by spacing,
        /// width and offsets.
        /// </summary>
        private List<IslandData> GetIslandsForSupportingMemberLocations(Point3D[] polygon, IEnumerable<IEntity> verticalSupportMembers, IEnumerable<IEntity> nonVerticalSupportMembers, float supportSpacing, float supportWidth, float startOffset, float endOffset)
        {
            var islandData = new List<IslandData>();
            var aboveThresholdIslands = new List<PolygonN>();
            var belowThresholdIslands = new List<PolygonN>();

            // A plane needs three points, so shorter input gives an empty list.
            if (polygon.Length < 3)
                return islandData;

            // This plane through the first three points is used at the end to put the islands back
            // onto the input polygon's surface.
            Plane3D outline = new Plane3D(polygon[0], polygon[1], polygon[2]);

            PolygonN fullWallBoundary = CommonWallStructuralHelper.GetElevPolygonRight(0.0f, this);
            float height = LevelHeight;

            // Ensure polygon is running along inside line of sheathing and has no redundant points (after revising earlier points).
            Point3D[] polygonUpdated = AdjustPolygonToInsideSheathing(polygon);

            // make into a 2D polygon and then reduce to 2d convex hull, this gets the largest possible extents encompassing all the islands
            Point3DArray elevPts = PlanViewTransformer.Reverse(new Point3DArray(polygonUpdated));

            // In elevation space X runs along the wall and Y is height measured from LevelHeight,
            // so the two agree with member elevation polygons.
            FPointArray poly = new FPointArray();
            foreach (Point3D point in elevPts)
                poly.Add(new FPoint(point.X, point.Z - height));

            // The convex hull of the points is the largest area any island can fill.
            PolygonN allIslandsPolygon = new PolygonN(poly.ConvexHull(Units.ToleranceDistance));

            // Non-vertical members count as supports only in the Australia configuration, and only
            // when the hull's longest side is horizontal.
            IEnumerable<IEntity> supportMembers = Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Australia) && allIslandsPolygon.Side(allIslandsPolygon.iIndexStartOfLongestSide()).IsHorizontal(Units.ToleranceAngle) ? verticalSupportMembers.Concat(nonVerticalSupportMembers) : verticalSupportMembers;
            foreach (IEntity supportMember in supportMembers)
            {
                IModeledWallMember modWallMember = supportMember as IModeledWallMember;
                IWoodWallMember wwMember = supportMember as IWoodWallMember;
                if (wwMember != null && modWallMember != null && WallDesignGroupingHelper.MemberEligibleForWallDesign(modWallMember))
                {
                    PolygonN polyMember = wwMember.LocalPlanPolygon;
                    bool membershareWallPlate = false;
                    for (int i = 0; i < polyMember.NumPoints; i++)
                    {
                        // A member qualifies if any point of its local plan polygon has the same
                        // Y, within tolerance, as the first elevation point.
                        if (Math.Abs(polyMember[i].Y - elevPts[0].Y) < Units.ToleranceDistance)
                        {
                            membershareWallPlate = true;
                            break;
                        }
                    }

                    if (membershareWallPlate) // Only interested in supports that are connected to the top wall plate
                    {
                        var memberPolys = wwMember.GetElevationPolys(false);
                        if(memberPolys != null)
                        {
                            bool isNonVertical = nonVerticalSupportMembers.Contains(supportMember);
                            List<PolygonN> targetIslands = isNonVertical ? belowThresholdIslands : aboveThresholdIslands;
                            foreach (PolygonN tmpPoly in memberPolys)
                            {
                                // A collinear hull has no area, so no clip is attempted and the
                                // member adds nothing.
                                ArrayList intersectionResult = allIslandsPolygon.Collinear(Units.ToleranceDistance) ? new ArrayList() : PolygonN.GenericClip(allIslandsPolygon, tmpPoly);

                                if (intersectionResult.Count > 0)
                                {
                                    foreach (PolygonN piece in intersectionResult)
                                    {
                                        // Vertical pieces are always kept. Non-vertical pieces are
                                        // kept only when their height is more than
                                        // MinimumVerticalConnectionLength plus tolerance.
                                        if (!isNonVertical || piece.Top() - piece.Bottom() > (DefaultConstants.ConnectionsAndBearings.MinimumVerticalConnectionLength + Units.ToleranceDistance))
                                        {
                                            targetIslands.Add(piece);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            foreach (PolygonN bThresholdPoly in belowThresholdIslands)
            {
                // Each non-vertical piece is broken into discrete islands using the offsets,
                // spacing and width. If that yields nothing, the whole piece is kept.
                IEnumerable<PolygonN> discreteIslands = ServiceInterfaces.ConnectionUtility.BreakPolygonIntoDiscreteIslands(bThresholdPoly, startOffset, endOffset, supportSpacing, supportWidth);
                if (discreteIslands.Count() > 0)
                {
                    aboveThresholdIslands.AddRange(discreteIslands);
                }
                else
                {
                    aboveThresholdIslands.Add(bThresholdPoly);
                }
            }

            // Touching pieces are merged in place before conversion, so adjoining supports give
            // one island.
            CombineIslands(aboveThresholdIslands);

            // Convert the islands back into model space.
            foreach (PolygonN islandArea in aboveThresholdIslands)
            {
                Point3DArray translated = new Point3DArray();
                for (int i = 0; i < islandArea.NumPoints; i++)
                {
                    // Each point is moved back into plan using its X with a zero offset across the
                    // wall. The height gets LevelHeight added back, and the point is then
                    // projected onto the input plane. Repeated points are dropped.
                    var pt = PlanViewTransformer.Move(new PointF(islandArea[i].X, 0));

                    Point3D point = new Point3D(pt.X, pt.Y, islandArea[i].Y + height);
                    point = outline.Project(point);
                    if (!translated.Contains(point))
                        translated.Add(point);
                }
                islandData.Add(new IslandData(translated.CopyToArray()));  // Polygon clip may have given us some messy polygons
            }

            return islandData;
        }

        /// <summary>
        /// Merges touching islands in place until no pair touches. Each pass normalizes winding and
        /// keeps only the first polygon of each union.
        /// </summary>
        private void CombineIslands(List<PolygonN> islands)
        {
            int cMax = islands.Count;
            for (int i = 0; i < cMax; i++)
            {
                PolygonN islandPolygon1 = new PolygonN(islands[i]);
                islandPolygon1.MakeClockwiseOrAntiClockwise(true);
                for (int j = 0; j < cMax; j++)
                {
                    if (j != i)
                    {
                        PolygonN islandPolygon2 = new PolygonN(islands[j]);
                        islandPolygon2.MakeClockwiseOrAntiClockwise(true);
                        // On a merge, island j is removed and i is decremented when j came before
                        // it, so i still points at the merged island. Example: with islands A, B
                        // and C, if A touches C, index 2 is removed, A∪C is stored at 0 and cMax
                        // drops to 2.
                        if (PolygonsTouch(islandPolygon1, islandPolygon2))
                        {
                            PolygonN clippedPolygon = new PolygonN((PolygonN)PolygonN.Union(islandPolygon1, islandPolygon2)[0]);
                            islands.RemoveAt(j);
                            if (j < i)
                                i--;
                            islands[i] = new PolygonN(clippedPolygon);
                            islandPolygon1 = new PolygonN(clippedPolygon);
                            cMax = cMax - 1;
                            if (i >= cMax)
                                break;
                            // Setting j to -1 restarts the inner scan, so the enlarged island is
                            // checked again against every remaining island.
                            j = -1;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Reports a touch when any side of polygon1 has exactly one overlap segment with
        /// polygon2's boundary within distance tolerance.
        /// </summary>
        private static bool PolygonsTouch(PolygonN polygon1, PolygonN polygon2)
        {
            bool overlap = false;
            foreach (LineSeg boundarySegment in polygon1.Sides)
            {
                if (polygon2.GetBoundaryOverlapSegments(boundarySegment, Units.ToleranceDistance).Count == 1)
                {
                    overlap = true;
                    break;
                }
            }
            return overlap;
        }

        /// <summary>
        /// Chooses the primary or secondary side by whichever wall line is nearer to the first
        /// point, so the polygon must not be empty. The polygon is returned unchanged if any point
        /// lies on that wall line. It is moved onto the wall line, keeping Z, only when every point
        /// lies on the bounding sheathing line.
        /// </summary>
        private Point3D[] AdjustPolygonToInsideSheathing(Point3D[] polygon)
        {
            LineEq wallLine;
            GenericWallReferenceSide side;

            // Which side of the wall are we on?
            if (PrimaryLine.Distance(polygon[0].Point2D()) < SecondaryLine.Distance(polygon[0].Point2D()))
            {
                side = GenericWallReferenceSide.Primary;
                wallLine = PrimaryLine;
            }
            else
            {
                side = GenericWallReferenceSide.Secondary;
                wallLine = SecondaryLine;
            }

            // If the polygon falls on the wall line, then return the polygon we were given.
            if (polygon.Any(pt => wallLine.IsPointOn(pt.Point2D())))
                return polygon;

            LineSeg insideSheathing = BoundingSheathingSeg(side);
            LineEq sheathingLine = new LineEq(insideSheathing);

            // If all of the points fall on the sheathing line, then just change these to the wall line and return these points.
            if (polygon.All(point => sheathingLine.IsPointOn(point.Point2D())))
            {
                Point3D[] translated = new Point3D[polygon.Length];
                for (int i = 0; i < polygon.Length; i++)
                {
                    Point3D point = polygon[i];
                    FPoint pt = new FPoint(point.X, point.Y);
                    FPoint projected = wallLine.Project(pt);
                    translated[i] = new Point3D(projected.X, projected.Y, point.Z);
                }
                return translated;
            }

            return polygon;
        }


        /// <summary>
        /// Starts from the wall side's own segment and looks for the sheathing face farthest from
        /// the wall line. It checks sheet zones on the same placement side and then primary or
        /// secondary layers of AutoSheetZone.
        /// </summary>
        private LineSeg BoundingSheathingSeg(GenericWallReferenceSide wallSide)
        {
            LineEq wallSideEq;
            LineSeg primarySheeting, sheathingSeg, wallSideSeg;
            ComponentPlacementReferenceSide primaryPlacement;

            if (wallSide == GenericWallReferenceSide.Primary)
            {
                wallSideSeg = primarySheeting = PrimaryLineSegment;
                wallSideEq = PrimaryLine;
                primaryPlacement = ComponentPlacementReferenceSide.Primary;
                sheathingSeg = SheathingSeg;
            }
            else
            {
                wallSideSeg = primarySheeting = SecondaryLineSegment;
                wallSideEq = SecondaryLine;
                primaryPlacement = ComponentPlacementReferenceSide.Secondary;
                sheathingSeg = SecondarySheathingSeg;
            }

            // Find the point furthest away from the wall line.
            float maxDistanceFromWall = 0F;
            foreach (ISheetZone zone in this.GetAllEntitiesOfType(typeof(ISheetZone)))
            {
                if (zone.PlacementReferenceSide == primaryPlacement)
                {
                    // Sheet zones are compared by the distance of their outer segment's start
                    // point alone.
                    float distTest = wallSideEq.Distance(zone.PlanOuterSegment.StartPoint);
                    if (distTest > maxDistanceFromWall)
                    {
                        primarySheeting = zone.PlanOuterSegment;
                        maxDistanceFromWall = distTest;
                    }
                }
            }

            // Look for areas of sheathing which is not part of a fully formed Sheet Zone.
            if (AutoSheetZone != null)
            {
                bool isPrimary = wallSide == GenericWallReferenceSide.Primary;
                foreach (IMaterialLayer layer in AutoSheetZone.Entities.Filter<IMaterialLayer>(true))
                {
                    if (layer.IsPrimaryLayer == isPrimary)
                    {
                        // A layer is compared by its farthest vertex. When it wins, its side with
                        // the farthest midpoint becomes the candidate.
                        float distTest = layer.PlanPolygon.Points.Max(p => wallSideEq.Distance(p));
                        if (distTest > maxDistanceFromWall)
                        {
                            float maxDist = -1;
                            foreach (LineSeg ls in layer.PlanPolygon.Sides)
                            {
                                float testDist = wallSideEq.Distance(ls.MidPoint);
                                if (testDist > maxDist)
                                {
                                    maxDist = testDist;
                                    primarySheeting = ls;
                                }
                            }
                            maxDistanceFromWall = distTest;
                        }
                    }
                }
            }

            // Any chosen segment other than the side's stored sheathing segment is replaced by
            // wallSideSeg.ParallelPoint taken at its start point. This includes the wall side
            // segment itself when nothing farther was found.
            if (primarySheeting != sheathingSeg)
                primarySheeting = wallSideSeg.ParallelPoint(primarySheeting.StartPoint);

            return primarySheeting;
        }
       

        #region Accessory Creation

        /// <summary>
        /// Adds stud ties to one member through the stud tie component returned by
        /// GetStudTieComponent(false). The three boolean options are all passed as true.
        /// </summary>
        public void AddStudTiesToMember(IWoodWallMember member, StudTieInputProperties inputProperties)
        {
            StudTieComponent.AddStudTiesToMember(GetStudTieComponent(false), member, inputProperties, true, true, true);
        }

        /// <summary>
        /// In elevation input, X is a position along the wall and Y is a height. The point is
        /// mirrored for right-start walls, and Y is replaced with half of MinimumWidthOfTopPlates
        /// to sit mid-width on the plates. It is then moved into model plan, and both modes finish
        /// with a reverse into wall plan space. Example: a plate width of 3.5 puts Y at 1.75.
        /// </summary>
        private FPoint TransformPlateLocation(FPoint location, bool IsPlanView)
        {
            if (!IsPlanView) // Y is the height, X is it's location in the polygon
            {
                if (StartsAtRightEnd)
                    location = MirrorElevation(location);
                location = new FPoint(location.X, MinimumWidthOfTopPlates * 0.5f);
                location = (FPoint)PlanViewTransformer.Move(location);
            }

            return (FPoint)PlanViewTransformer.Reverse(location);
        }

        /// <summary>
        /// The location is converted first, so both input modes reach AddMetalTiePlateToPlate in
        /// the same wall plan space.
        /// </summary>
        public void AddMetalTiePlatesToWall(EntityCollection members, FPoint location, MetalTiePlateInputProperties inputProperties, bool systemGenerated = false)
        {
            var plateComp = GetMetalTiePlateComponent(systemGenerated);
            FPoint where = TransformPlateLocation(location, inputProperties.IsPlanInputMode);

            // We must only look for plates that are on the set side we are working with, not the entire wall.
            // But for plan input mode we need to take the whole wall into account
            if (inputProperties.IsPlanInputMode)
            {
                // Plan input adds a plate to each of the four plate types whose Application is not
                // None, so any of those types may be skipped.
                if (inputProperties.VeryTopPlate.Application != PlateFaceApplication.None)
                    MetalTiePlateComponent.AddMetalTiePlateToPlate(MemberType.VeryTopPlate, plateComp, members, where, inputProperties);
                if (inputProperties.TopPlate.Application != PlateFaceApplication.None)
                    MetalTiePlateComponent.AddMetalTiePlateToPlate(MemberType.TopPlate, plateComp, members, where, inputProperties);
                if (inputProperties.BottomPlate.Application != PlateFaceApplication.None)
                    MetalTiePlateComponent.AddMetalTiePlateToPlate(MemberType.BottomPlate, plateComp, members, where, inputProperties);
                if (inputProperties.VeryBottomPlate.Application != PlateFaceApplication.None)
                    MetalTiePlateComponent.AddMetalTiePlateToPlate(MemberType.VeryBottomPlate, plateComp, members, where, inputProperties);
            }
            else
            { // elevation view
                // Elevation input attaches only to studs, and only when ElevationAttachment has an
                // Application other than None.
                if (inputProperties.ElevationAttachment.Application != PlateFaceApplication.None)
                    MetalTiePlateComponent.AddMetalTiePlateToPlate(MemberType.Stud, plateComp, members, where, inputProperties);
            }
        }


        #endregion

    }
}
