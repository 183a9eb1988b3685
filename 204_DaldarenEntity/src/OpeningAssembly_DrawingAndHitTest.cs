/*
 * Holds the geometry, drawing, hit-testing, deletion, serialization and shifting logic for an
 * opening assembly, working mostly through its rough opening, its parent wall and its properties.
 * Header-extension checks compare the header polygon with the assembly's own x extents. Cripple
 * dimensioning picks members inside the king-stud span and finds the header or sill pieces that
 * bound them. It then trims cripples flush with those bounds and builds gap segments left to
 * right. Drawing and hit testing depend on view type and stacking mode, and Shift either snaps the
 * opening to a wall end or passes the move to the rough opening.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Settings;
using Daldaren.Common;
using Daldaren.Geometry;
using Daldaren.GraphicsEngine;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.IFCExporter.Interfaces;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Wall;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DrawingPrimitives.Openings;
using Daldaren.Woodwall.Utilities;
using ISelectable = Daldaren.ServiceInterfaces.ISelectable;

namespace Daldaren.Entity
{
    public partial class OpeningAssembly : WoodWallComponentEntity,
                                   IOpeningAssembly, IShiftInWall, IBelongInWall,
                                   IContainRoughOpenings, IContainReportableEngineeredComponents,
                                   IContainHeaderInfo, IStructural, IDistributableOnWallMerge, IDistributableOnWallBreak,
                                   INeedWallBoundaryValidation, IExposeAdditionalProducts, IContainCreationTagData,
                                   IExportTBK, ITriggerCriticalStudUpdates, IMorphComponentsToCrippleComponents, IDistributableOnWoodWallMerge,
                                   IWallPlanViewEditComponent, IWallComponent, IWallPlanCheckerEntity, IPlanCheckerEntity, IOpeningMaterialEntity, IEngErrorsAndWarnings, IParticipateInEngineering, IOptionsEntity, IContainsMultipleLabels, IElevationLabelEntity, IModelDataProvider, IExportSubComponentIFC, ILabelScalableTextInformation
    {
        /// <summary>
        /// Reports true unless one of the four checks clears it. A check passes when both ends are
        /// DoNotExtend, or when an ExactLength end with zero extension pairs with a DoNotExtend end
        /// or a second zero ExactLength end. For example, left ExactLength with an extension of 2
        /// and right DoNotExtend stays true. The checks only ever set false, so their order does
        /// not matter.
        /// </summary>
        public bool IsHeaderExtended()
        {
            bool extended = true;
            if (Properties.ExtendHeaderLeftEndMethod == ExtendHeaderEnum.DoNotExtend && Properties.ExtendHeaderRightEndMethod == ExtendHeaderEnum.DoNotExtend)
            {
                extended = false;
            }

            // Left end is a user-defined range without extension and the right end is not extended.
            if ((Properties.ExtendHeaderLeftEndMethod == ExtendHeaderEnum.ExactLength) && Properties.HeaderStartExtension == 0 &&
                Properties.ExtendHeaderRightEndMethod == ExtendHeaderEnum.DoNotExtend)
            {
                extended = false;
            }

            // Right end is a user-defined range without extension and the left end is not extended.
            if ((Properties.ExtendHeaderRightEndMethod == ExtendHeaderEnum.ExactLength) && Properties.HeaderEndExtension == 0 &&
                Properties.ExtendHeaderLeftEndMethod == ExtendHeaderEnum.DoNotExtend)
            {
                extended = false;
            }

            // When both extensions are user-defined range and both extensions are zero, no header extensions are defined.
            if ((Properties.ExtendHeaderLeftEndMethod == ExtendHeaderEnum.ExactLength) && Properties.HeaderStartExtension == 0 &&
                Properties.ExtendHeaderRightEndMethod == ExtendHeaderEnum.ExactLength && Properties.HeaderEndExtension == 0)
            {
                extended = false;
            }

            return extended;
        }

        /// <summary>
        /// Builds a segment on each side where the header polygon reaches past the assembly's
        /// extents, both at the header's top height. For example, a header Left of 10 against an
        /// extents minimum of 12 gives a left segment from (10, top) to (12, top). Returns true if
        /// at least one segment was made; an end without overhang keeps its out value null.
        /// </summary>
        public bool GetHeaderExtensionLineSeg(out LineSeg leftLineSeg, out LineSeg rightLineSeg)
        {
            bool result = false;
            leftLineSeg = null;
            rightLineSeg = null;

            if (!IsHeaderExtended())
            {
                return false;
            }

            PolygonN headerPoly = new PolygonN(HeaderPoly);
            FPoint startPoint, endPoint;

            float xMinHeader = headerPoly.Left();
            float xMaxHeader = headerPoly.Right();
            float yHeader = headerPoly.Top();

            // These extents are the reference span, so any header length outside them on either
            // side counts as extension.
            Extents(out float rawXMinHeader, out float rawXMaxHeader);

            // Left side
            if (xMinHeader < rawXMinHeader)
            {
                startPoint = new FPoint(xMinHeader, yHeader);
                endPoint = new FPoint(rawXMinHeader, yHeader);
                leftLineSeg = new LineSeg(startPoint, endPoint);
                result = true;
            }

            // Right side
            if (rawXMaxHeader < xMaxHeader)
            {
                startPoint = new FPoint(rawXMaxHeader, yHeader);
                endPoint = new FPoint(xMaxHeader, yHeader);
                rightLineSeg = new LineSeg(startPoint, endPoint);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Collects wall members of the given type whose left and right edges both fall inside the
        /// complete king-stud span, within tolerance. It then measures the gaps between them and
        /// the bounding header or sill pieces. It returns an empty list when no member qualifies.
        /// </summary>
        public IEnumerable<LineSeg> GetCrippleChainDimensionLineSegs(MemberType memberType)
        {
            float tol = Units.ToleranceDistance;
            List<LineSeg> verticalDimensionLines = new List<LineSeg>();

            GetCompleteKingStudExtents(out var openingSmallestX, out var openingGreatestX);
            // Members come from the parent wall's entity collection, not only this assembly's, so
            // cripples owned elsewhere but lying inside the span are still dimensioned.
            var verticalMembers = ((IEntityParent)ParentWall).Entities.Filter<IWoodWallMember>(true).Where(type => type.Type == memberType)
               .Where(x => x.SmallestX.IsBetweenOrEqual(openingSmallestX, openingGreatestX, tol)
                && x.GreatestX.IsBetweenOrEqual(openingSmallestX, openingGreatestX, tol)).ToList();

            if (verticalMembers.Any())
            {
                GetCrippleChainDimensionXStartAndEndLocations(verticalMembers, out var xStarts, out var xEnds);
                verticalDimensionLines.AddRange(GetVerticalMemberDimensionLineSegs(verticalMembers, xStarts, xEnds));
            }

            return verticalDimensionLines;
        }

        /// <summary>
        /// Gets the starting and ending X locations where vertical dimensions should be found.
        /// </summary>
        /// <param name="verticalMembers">List of the vertical members to find X start and end locations.</param>
        /// <param name="xStarts">Outgoing value of starting X location.</param>
        /// <param name="xEnds">Outgoing value of ending X location.</param>
        private void GetCrippleChainDimensionXStartAndEndLocations(List<IWoodWallMember> verticalMembers, out float xStarts, out float xEnds)
        {
            float tol = Units.ToleranceDistance;
            // The defaults are the rough opening's edges, for example a start of 100 and a width
            // of 36 give 100 and 136. They hold when no bounding header or sill piece is found.
            xStarts = RoughOpeningStart;
            xEnds = RoughOpeningStart + ContainedRoughOpening.Properties.RoughOpeningWidth;

            // Only this assembly's header and sill members are candidates, sorted by left edge so
            // the first and last matches below are the nearest pieces on each side.
            var topMembers = Entities.Filter<IWoodWallMember>(false).Where(p => p.Type == MemberType.Header || p.Type == MemberType.Sill).OrderBy(o => o.SmallestX).ToList();
            if (topMembers != null)
            {
                // First and last are taken in the order the list arrives in.
                IWoodWallMember firstCrippleMember = verticalMembers.FirstOrDefault();
                IWoodWallMember lastCrippleMember = verticalMembers.LastOrDefault();

                // The lowest cripple top and the highest cripple bottom define the height band
                // that a bounding header or sill piece must overlap.
                float smallestXTopHeight = verticalMembers.Min(member => member.TopHeight);
                float greatestXBottomHeight = verticalMembers.Max(member => member.BottomHeight);
                // The nearest piece starting at or right of the last cripple's right edge that
                // overlaps the band; its left edge becomes the end of the chain.
                IWoodWallMember lastHeader = topMembers.FirstOrDefault(first => first.SmallestX.IsGreaterThanOrEqual(lastCrippleMember.GreatestX, tol)
                    && first.BottomHeight.IsLessThanOrEqual(smallestXTopHeight, tol)
                    && first.TopHeight.IsGreaterThanOrEqual(greatestXBottomHeight, tol));

                // The nearest piece ending at or left of the first cripple's left edge; for
                // example, a piece ending at 105 moves the chain start from 100 to 105.
                IWoodWallMember firstHeader = topMembers.LastOrDefault(first => first.GreatestX.IsLessThanOrEqual(firstCrippleMember.SmallestX, tol)
                    && first.BottomHeight.IsLessThanOrEqual(smallestXTopHeight, tol)
                    && first.TopHeight.IsGreaterThanOrEqual(greatestXBottomHeight, tol));

                if (firstHeader != null)
                {
                    xStarts = firstHeader.GreatestX;
                }

                if (lastHeader != null)
                {
                    xEnds = lastHeader.SmallestX;
                }
            }
        }

        /// <summary>
        /// Walks the members left to right, moving a running start. Each member adds a segment from
        /// the running start to its left edge, at its mid-height, and the start then moves to the
        /// member's right edge. For example, a start of 100, members at 110–111.5 and 120–121.5 and
        /// an end of 136 give 100–110, 111.5–120 and 121.5–136.
        /// </summary>
        private List<LineSeg> GetVerticalMemberDimensionLineSegs(IEnumerable<IWoodWallMember> verticalMembers, float xStarts, float xEnds)
        {
            // Keeps the height of the last member handled, so the closing segment sits at that
            // member's mid-height, or at 0 if trimming left no members.
            float yLocation = 0.0f;
            float tol = Units.ToleranceDistance;
            List<LineSeg> verticalDimensionLines = new List<LineSeg>();
            var orderedmembers = new List<IWoodWallMember>(verticalMembers.ToList().OrderBy(orderBy => orderBy.SmallestX));

            // Left boundary first, then right; each pass sees the list the previous one produced.
            orderedmembers = RemoveCripplesTouchingOpeningBoundaries(orderedmembers, xStarts, true).ToList();
            orderedmembers = RemoveCripplesTouchingOpeningBoundaries(orderedmembers, xEnds, false).ToList();

            for (int i = 0; i < orderedmembers.Count(); i++)
            {
                IWoodWallMember primitive = orderedmembers.ElementAt(i);
                yLocation = (primitive.TopHeight + primitive.BottomHeight) / 2.0f;
                // A gap within tolerance is skipped so that touching members yield no zero-length
                // dimension.
                if (primitive.SmallestX.IsGreaterThan(xStarts, tol))
                {
                    verticalDimensionLines.Add(new LineSeg(new FPoint(xStarts, yLocation), new FPoint(primitive.SmallestX, yLocation)));
                }

                xStarts = primitive.GreatestX;
            }

            // The closing segment always runs from the last member's right edge, or from the start
            // when none remain, to the end location.
            verticalDimensionLines.Add(new LineSeg(new FPoint(xStarts, yLocation), new FPoint(xEnds, yLocation)));

            return verticalDimensionLines;
        }

        // Remove cripples that are merged at start or end of the header so they do not create tiny dimensions.
        private IEnumerable<IWoodWallMember> RemoveCripplesTouchingOpeningBoundaries(IEnumerable<IWoodWallMember> verticalMembers, float startLocation, bool isLeft)
        {
            // A lone member is kept even if it touches a boundary.
            if (verticalMembers.Count() == 1)
            {
                return verticalMembers;
            }

            // Starts from every member and removes the boundary run. Each removed member's far
            // edge becomes the new boundary, so flush plies at 100–101.5 and 101.5–103 both drop.
            // The first member that does not touch stops the walk, which relies on the left-edge
            // ordering.
            List<IWoodWallMember> cripplesToRemove = new List<IWoodWallMember>(verticalMembers);

            if (isLeft)
            {
                for (int i = 0; i < verticalMembers.Count(); i++)
                {
                    IWoodWallMember member = verticalMembers.ElementAt(i);
                    if (!member.SmallestX.IsEqual(startLocation, Units.ToleranceDistance))
                    {
                        break;
                    }

                    cripplesToRemove.Remove(member);
                    startLocation = member.GreatestX;
                }
            }
            else
            {
                // !isLeft so isRight.
                for (int i = verticalMembers.Count() - 1; i >= 0; i--)
                {
                    IWoodWallMember member = verticalMembers.ElementAt(i);
                    if (!member.GreatestX.IsEqual(startLocation, Units.ToleranceDistance))
                    {
                        break;
                    }

                    cripplesToRemove.Remove(member);
                    startLocation = member.SmallestX;
                }
            }

            return cripplesToRemove;
        }

        /// <summary>
        /// Filler and above-header cripples return the extended region collection when its backing
        /// field is set and the plain one otherwise. Below cripples have only one collection, and
        /// any other member type gets a new empty collection.
        /// </summary>
        public Region2DCollection GetCrippleFabricationRegions(MemberType crippleType)
        {
            switch (crippleType)
            {
                case MemberType.CrippleFiller:
                    if (extendedFillerCrippleRegions == null)
                    {
                        return FillerCrippleRegions;
                    }
                    else
                    {
                        return ExtendedFillerCrippleRegions;
                    }

                case MemberType.CrippleAbove:
                    if (extendedHeaderCrippleRegions == null)
                    {
                        return TopCrippleRegions;
                    }
                    else
                    {
                        return ExtendedHeaderCrippleRegions;
                    }

                case MemberType.CrippleBelow:
                    return BottomCrippleRegions;
            }

            return new Region2DCollection();
        }

        public MemberWallFacingSide HeaderLocation
        {
            get
            {
                return ContainedRoughOpening.Properties.HeaderLocation;
            }
        }

        public bool InterferesWithOthers(List<IOpeningAssembly> openingAssemblies)
        {
            // Stops at the first assembly that InterferesWith reports; the collision collection it
            // fills is not used. An empty list gives false.
            foreach (var opening in openingAssemblies)
            {
                EntityCollection entityCollisions;
                if (InterferesWith(opening as IWoodWallComponent, out entityCollisions))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// In stacking mode only the rough opening outline is drawn, and only for plan and
        /// elevation; other views get no primitives from here. The draw-order hint and the
        /// tiny-visibility flag are set in every case before the group mask is taken from its
        /// primitives.
        /// </summary>
        private void GetStackingModeDrawingBuffer(GroupPrimitive gp, ViewType viewType)
        {
            gp.DrawOrderHint = Primitive.DrawingOrderHint.WallOpening;
            gp.VisibleWhenTiny = true;
            switch (viewType)
            {
                case ViewType.Plan:
                case ViewType.Elevation:
                    {
                        Mask mask = GetSwitchMask(viewType);
                        roughOpening.AddDrawingPrimitives(viewType, gp, 0, mask, parentWall as CommonWall);
                        break;
                    }
            }
            gp.SetMaskFromPrimitives();
        }

        protected override void GetComponentDrawingPrimitives(ref GroupPrimitive gp, ViewType viewType,
                                                              DrawingBufferArgs args)
        {
            // Stacking mode replaces the normal buffer, so member primitives from the base class
            // are not drawn at all.
            if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
            {
                GetStackingModeDrawingBuffer(gp, viewType);
                return;
            }

            switch (viewType)
            {
                case ViewType.Plan:
                case ViewType.ModelEditor:
                {
                    Mask mask = GetSwitchMask(viewType);
                    // Plan and model-editor views add the rough opening outline before the base
                    // members.
                    roughOpening.AddDrawingPrimitives(viewType, gp, 0, mask, parentWall as CommonWall);
                    base.GetComponentDrawingPrimitives(ref gp, viewType, args);
                    // The group mask is widened by each child's mask so the group stays visible
                    // whenever any of its primitives would be.
                    foreach (var item in gp.Primitives)
                    {
                        gp.Mask |= item.Mask;
                    }

                    break;
                }
                case ViewType.Elevation:
                {
                    // Elevation draws the members first and then the true opening outline.
                    base.GetComponentDrawingPrimitives(ref gp, viewType, args);
                    roughOpening.AddElevationTrueOpeningPrimitives(gp, (CommonWall)parentWall, true);
                    break;
                }
                case ViewType.IsometricOrientationCube:
                    break;

                default:
                    base.GetComponentDrawingPrimitives(ref gp, viewType, args);
                    break;
            }
        }

        /// <summary>
        /// Starts from the wall's switch mask. In plan view it becomes the stacked or unstacked
        /// opening mask in stacking mode, and otherwise the opening mask for the wall's
        /// load-bearing and field-framed flags. Other views change the mask only in stacking mode.
        /// </summary>
        public override Mask GetSwitchMask(ViewType viewType)
        {
            Mask mask = ((WoodWall)parentWall).SwitchMask;
            switch (viewType)
            {
                case ViewType.Plan:
                    if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
                    {
                        mask = (parentWall as IStackable).IsStacked ? DrawingMaskCache.StackedOpening : DrawingMaskCache.UnStackedOpening;
                    }
                    else
                    {
                        mask = DrawingMaskCache.Openings(parentWall.IsLoadBearing, parentWall.IsFieldFramed);
                    }
                    break;
                default:
                    if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
                    {
                        mask = (parentWall as IStackable).IsStacked ? DrawingMaskCache.StackedOpening : DrawingMaskCache.UnStackedOpening;
                    }
                    break;
            }

            return mask;
        }

        protected override Mask GetMemberSwitchMask(bool loadBearing, bool fieldFramed)
        {
            // Member masks are chosen only from the load-bearing and field-framed flags, with no
            // view or stacking check.
            return DrawingMaskCache.OpeningMembers(loadBearing, fieldFramed);
        }

        /// <summary>
        /// Removes the rough opening's label and the label of every nested entity exposing one
        /// before clearing. It then drops the shared-header link and detaches from the parent
        /// container. Always returns true.
        /// </summary>
        public bool Delete()
        {
            if (roughOpening.Label != null)
            {
                EntityRemoved(roughOpening.Label);
            }

            foreach (var entity in Entities.GetAllEntitiesOfType(typeof(IEntityLabel), true))
            {
                if ((entity as IEntityLabel).Label != null)
                {
                    EntityRemoved((entity as IEntityLabel).Label);
                }
            }

            shareHeader = false;
            openingContainingSharedHeader = null;

            Clear();
            RemoveFromParentContainer();

            return true;
        }

        public override float HitTest(ref HitTestDetail detail)
        {
            // The best distance found so far is kept before the buffer test, which receives the
            // detail by reference, so the refinement below runs only when this opening comes out
            // closer.
            float ownerDistance = detail.ClosestDistance;

            float distance = HitTestLastDrawnPrimitiveBuffer(ref detail);

            if (distance < ownerDistance)
            {
                PolygonN opening = null;
                if (detail.ViewType == ViewType.Plan)
                {
                    opening = new PolygonN(roughOpening.CalcOpeningPlanPolygon(parentWall as CommonWall));
                }
                else if (detail.ViewType == ViewType.Elevation)
                {
                    opening = roughOpening.CalcOpeningElevProjPolygon(true, (parentWall as CommonWall));
                }

                 // In plan view, when line B of openings is requested and the point lies inside
                 // the opening polygon, both distances drop by one sixty-fourth inch. This lets
                 // the opening win ties against entities drawn over it.
                 if (detail.ViewType == ViewType.Plan && 
                     (detail.RequestedTypeMask & ServiceInterfaces.Types.MaskDetail(FamilyType.Opening,WallOpeningLineID.LineB)) != 0 && 
                     opening.IsPointInside(detail.RequestedSelectionPoint))
                 {
                     detail.ClosestDistance -= Units.TolSixtyFourthInchToInternal;
                     distance -= Units.TolSixtyFourthInchToInternal;
                 }

                if (opening != null)
                {
                    // Squared distances give the same ordering as real distances; the nearer of
                    // the polygon's first two vertices decides which end is reported.
                    if (opening[0].DistanceSq(detail.RequestedSelectionPoint) < opening[1].DistanceSq(detail.RequestedSelectionPoint))
                    {
                        detail.ClosestEnd = HitTestDetail.End.Start;
                    }
                    else
                    {
                        detail.ClosestEnd = HitTestDetail.End.End;
                    }

                    detail.SetUpClosestSegment(this, detail.ClosestTypeMask, new PolygonN(opening));
                }
            }
            return distance;
        }

        /// <summary>
        /// Outside a job there is no segment and the result is null; otherwise the segment comes
        /// from the plan polygon of the rough opening.
        /// </summary>
        public override LineSeg3D LineSegment(EntitySegment entitySegment)
        {
            if (ContainedInJob)
            {
                PolygonN opening = new PolygonN(roughOpening.CalcOpeningPlanPolygon(parentWall as CommonWall));

                return entitySegment.LineSegment(opening);
            }

            return null;
        }

        public override bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            bool found = false;
            // Line and rectangle picks only succeed in plan view; every other view gives false.
            if (detail.ViewType == ViewType.Plan && LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment))
            {
                found = true;
            }

            return found;
        }

        public override bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            bool found = false;
            if (detail.ViewType == ViewType.Plan && RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside))
            {
                found = true;
            }

            return found;
        }

        public override SelectionFilter SelectionCategory
        {
            get
            {
                return SelectionFilter.Openings;
            }
        }

        public override SelectionPreferences GetSelectionPreferences(ViewType viewType)
        {
            return SelectionPreferences.Default;
        }

        /// <summary>
        /// Falls back to the generic type name while no rough opening is attached.
        /// </summary>
        public override string EntityName
        {
            get
            {
                if (roughOpening == null)
                {
                    return EntityTypeName;
                }
                else
                {
                    return roughOpening.EntityName;
                }
            }
        }

        public override string EntityTypeName
        {
            get
            {
                return Strings.Text(Strings.ID.GridEntityOpeningAssembly);
            }
        }

        public override void UpdateEntityInfo(Daldaren.Interfaces.EntityInfo entityInfo)
        {
            base.UpdateEntityInfo(entityInfo);
        }

        public override RuntimeResourceBuffer RegisterResources()
        {
            return new RuntimeResourceBuffer();
        }

        /// <summary>
        /// Serialization constructor; all field restoration is delegated to the serialize helper.
        /// </summary>
        private OpeningAssembly(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Stamps version 4 before the base writes, so saved files carry it. Loading compares
            // the stored value, and anything below 1 triggers the safety-rail cleanup.
            FileSerializedVersion = 4;

            base.GetObjectData(info, context);
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            // The header fabrication side is resynchronized from BuildOnPrimary on every load.
            Properties.WallHeaderProperties.FabricateHeaderFromPrimarySide = BuildOnPrimary;

            if (FileSerializedVersion < 1)
            {
                CleanUpOldSafetyRails();
            }
        }

        /// <summary>
        /// Sums the material plies over all safety-rail property sets. Only when that total is
        /// positive are box members lying fully inside the rough opening hole turned back into
        /// safety rails.
        /// </summary>
        private void CleanUpOldSafetyRails()
        {
            // No updating needed unless the old style safetyrails had materials
            int safetyRailPlys = 0;
            foreach (IBlockingProperties prop in Properties.SafetyRailProps.RailPropsCollection)
            {
                safetyRailPlys += prop.BlockingMaterialSelector.SelectedMaterialPly;
            }

            if (safetyRailPlys > 0)
            {
                // Box members within the rough opening become safety rails again.
                PolygonN roPoly = roughOpening.CalcAbsoluteOpeningHolePolygon(ParentWall, false);
                int mostCommonMaterialPlys = 0;
                foreach (WoodWallMember member in Entities.Filter(false, typeof(WoodWallMember)))
                {
                    PolygonN memberPoly = member.Poly;
                    if (member.Type == MemberType.Box && roPoly.CompletelyContains(memberPoly))
                    {
                        mostCommonMaterialPlys += member.Properties.MaterialPicker.SelectedMaterialPly;
                        // A new properties instance of type SafetyRail is built from the member's
                        // existing properties rather than changing the type in place.
                        member.Properties = WallMemberProperties.NewInstance(member.Properties, MemberType.SafetyRail);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false outside a job. When both shifted edges fall past the same wall end, the
        /// opening snaps to that end. When the shifted right edge lands within a sixteenth inch,
        /// less tolerance, of the wall start, or the left edge likewise near the wall end, it snaps
        /// there too. The snap branches return true. For example, edges 10 and 50 shifted by -55
        /// become -45 and -5, both left of a start of 0, so it snaps left.
        /// </summary>
        public override bool Shift(float distance, float wallStart, float wallEnd)
        {
            if (!ContainedInJob)
            {
                return false;
            }

            Extents(out float xMin, out float xMax);
            float nxMin = xMin + distance;
            float nxMax = xMax + distance;

            // The extents side passed to AllowedOffset follows whether the wall's elevation starts
            // at its right end.
            bool extentsLeft = ParentWall != null && ((IElevationViewCommonWall)ParentWall).StartsAtRightEnd;
            Properties.AllowedOffset(extentsLeft, wallStart, wallEnd, roughOpening.Properties, out float allowedOffsetMin, out float allowedOffsetMax);

            if (nxMin < wallStart && nxMax < wallStart)
            {
                UpdateLocationToEndOfWall(WallInputEnd.LeftEnd, wallStart, wallEnd);
            }
            else if (nxMax > wallEnd && nxMin > wallEnd)
            {
                UpdateLocationToEndOfWall(WallInputEnd.RightEnd, wallStart, wallEnd);
            }
            else if (Math.Abs(nxMax - wallStart) <= Units.TolSixteenthInchToInternal - Units.ToleranceDistance ||
                     Math.Abs(nxMin - wallEnd) <= Units.TolSixteenthInchToInternal - Units.ToleranceDistance)
            {
                UpdateLocationToEndOfWall(nxMin < wallStart ? WallInputEnd.LeftEnd : WallInputEnd.RightEnd, wallStart, wallEnd);
            }
            else
            {
                // The allowed range is widened on both sides by the opening's full framed width;
                // for example, a width of 36 with 3 of studs on each side adds 42 each way.
                float allowedOffset = roughOpening.Properties.RoughOpeningWidth + Properties.StartStudsWidth + Properties.EndStudsWidth;
                allowedOffsetMin -= allowedOffset;
                allowedOffsetMax += allowedOffset;
                if (roughOpening.ShiftInWall(distance, allowedOffsetMin, allowedOffsetMax))
                {
                    // On a successful move, listeners are told first and labels reset before the
                    // base class moves the member geometry.
                    EntityChanged(this);
                    ResetLabelPositions();

                    base.Shift(distance);
                    return true;
                }

                return false;
            }
            return true;
        }

        public override void Shift(float distance)
        {
            // Passing the extreme float values as wall bounds means no wall-end snapping branch
            // can match finite extents, so the move always goes to the rough opening's offset
            // check.
            Shift(distance, float.MinValue, float.MaxValue);
        }

        public override bool CanBePartiallyMovedOutsideWall()
        {
            return true;
        }

        public EntityCollection TBKEntities
        {
            get
            {
                // Always null; this assembly supplies no entities for that export.
                return null;
            }
        }
    }
}
