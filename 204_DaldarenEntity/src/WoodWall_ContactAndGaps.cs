/*
 * Handles how a wood wall meets other entities: end-gap setup against butting wood walls,
 * contact-overlap tests, beam-pocket support, opening placement against junctions and brickwork,
 * and how header design results are applied. Many members discard the cached `_regions2D` (and,
 * for end gaps, the fabricated end segments) whenever location, height, contact surfaces or end
 * gaps change, so later reads cannot see stale geometry. Changes at the start or end of the wall
 * are forwarded to each component and then clear the sheathing framing holdback for the physical
 * side involved. Right-start walls also shift their custom components when a corner changes. The
 * file also covers custom serialization, the cutting-list table built from the consolidated
 * material list, and choosing a structural material for a bearing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Geometry.Objects;
using LormeNix.ModeledWall;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.Utilities;
using Daldaren.Defaults.Interfaces;
using Daldaren.DesignInterface;
using Daldaren.Entity;
using Daldaren.Entity.Interface;
using Daldaren.Entity.SheetZones;
using Daldaren.Framing;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Messages;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Plates.V1;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    partial class WoodWall : CommonWall, ISelectableWithOthers, IWoodWall, ISimpleWall, IExportTBK, IMergeableWall, IStackableWallPanel, IDragDropMove, IAutoDimensionable, IOptionableEntityHighlight, IWallGlobalStudReference, IProvideProductionNote, IWallPlanCheckerEntity, ILinkToEntity, ICanProvideCuttingList, IPanelMaterialEntity, IRebuildWall, IAttachToLayer, IToolWindowDisplay, IComplexStructuralMaterial, IAutomationTraceOutputEntity, IReviewable, IModelDataProvider, IValidBOMLicensing, IBeamPocketLocation, IElevationViewDisplayer, IModelDataComplexProvider, IModelDataSelectionProvider, IWoodWallShared, ICommonWallShared, IProvideAdditionalBuildingEnvelopeSurfaces, IExposesWeight, IPanelLifting, IExposesEngineeredConstruct, IProvideNailingRegionComponents, IInteractiveWoodWall, IAutomationXmlWallOutput, IDrawOrthogonalConnections
        {
            /// <summary>
            /// Scans direct `OpeningAssembly` children and their `IWoodWallMember`s for
            /// header-under-stud members. It returns true as soon as any connection point,
            /// converted to elevation coordinates, has an X equal within tolerance to the X of any
            /// vertex of that member's polygon. Only X is compared, so the point's height plays no
            /// part. A connection with no points, or a wall with no such members, gives false.
            /// </summary>
            override public bool IsHeaderWithUnderStudAtConnection(IConnection conn)
            {
                bool result = false;
                foreach (OpeningAssembly opening in ((EntityBase)this).Entities.Filter(false, typeof(OpeningAssembly)))
                {
                    foreach (IWoodWallMember member in opening.Entities.Filter(true, typeof(IWoodWallMember)))
                    {
                        if (member.Type == MemberType.HeaderUnderStud || member.Type == MemberType.HeaderUnderStudTruss)
                        {
                            foreach (Point3D connPoint in conn.PolyThing)
                            {
                                FPoint elevConnPoint = this.ElevationPoint(connPoint);
                                if (member.Poly.Points.Any(p => FloatingPointExtensions.IsEqual(p.X, elevConnPoint.X, Units.ToleranceDistance)))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return result;
            }

            /// <summary>
            /// Undoes the plan-view transform and then measures height from the wall bottom. For
            /// example, a local Z of 120 on a wall whose bottom elevation is 100 gives Y = 20, and
            /// X passes through unchanged.
            /// </summary>
            private FPoint ElevationPoint(Point3D point)
            {
                Point3D elevPoint = this.PlanViewTransformer.Reverse(point);
                return new FPoint(elevPoint.X, elevPoint.Z - base.EntityBottomElevation);
            }

            /// <summary>
            /// The contact is the overlap of the surface's Z span (taken from raw vertex Z, without
            /// the plan-view reverse transform) with the polygon's vertical extent: min of the tops
            /// minus max of the bottoms. For example, a surface spanning 0..50 and a polygon
            /// spanning 10..80 overlap by 40, which passes a requirement of 38. Spans that do not
            /// meet give a negative overlap, which fails any non-negative requirement.
            /// </summary>
            private bool IsSufficientVerticalContact(ContactSurface surface, float requiredVerticalContact, PolygonN elevPoly)
            {
                float surfaceTop = surface.Vertices.Max(p => p.Z) - this.EntityBottomElevation;
                float surfaceBottom = surface.Vertices.Min(p => p.Z) - this.EntityBottomElevation;
                float max = Math.Min(surfaceTop, (float)elevPoly.Top());
                float actualContact = max - Math.Max(surfaceBottom, (float)elevPoly.Bottom());
                bool result;
                if (actualContact.IsGreaterThanOrEqual(requiredVerticalContact, Units.ToleranceDistance))
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
                return result;
            }

            /// <summary>
            /// Same overlap rule along X, but each surface vertex goes through ElevationPoint
            /// first. For example, a surface spanning 0..100 against a polygon spanning 60..200
            /// gives 100 - 60 = 40 of horizontal contact.
            /// </summary>
            private bool IsSufficientHorizontalContact(ContactSurface surface, float requiredHorizontalContact, PolygonN elevPoly)
            {
                float surfaceFarxLeft = surface.Vertices.Min(p => this.ElevationPoint(p).X);
                float surfaceFarxRight = surface.Vertices.Max(p => this.ElevationPoint(p).X);
                float polyBtmFarxLeft = (float)elevPoly.Left();
                float polyBtmFarxRight = (float)elevPoly.Right();
                float max = Math.Max(surfaceFarxLeft, polyBtmFarxLeft);
                float actualContact = Math.Min(surfaceFarxRight, polyBtmFarxRight) - max;
                bool result;
                if (actualContact.IsGreaterThanOrEqual(requiredHorizontalContact, Units.ToleranceDistance))
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
                return result;
            }

            /// <summary>
            /// The cached regions are cleared before the base update, so any rebuild during or
            /// after it starts with no cached value.
            /// </summary>
            public override void UpdateLocation()
            {
                this._regions2D = null;
                base.UpdateLocation();
            }

            /// <summary>
            /// Discards the cached left and right fabricated segments and the 2D regions, because
            /// all of them depend on the end gaps.
            /// </summary>
            public void UpdateOnWallEndGapChange()
            {
                this.leftFabricatedSegment = null;
                this.rightFabricatedSegment = null;
                this._regions2D = null;
            }

            /// <summary>
            /// Only another `IWoodWall` is considered, and the four cases are tried in order with
            /// the first match winning: end-to-end butt at the start, then at the end, then a side
            /// butt at the start, then at the end. A gap is written only when this end's current
            /// gap is zero and the new gap is non-zero, so existing gaps are never overwritten.
            /// Returns true only if a gap was written, and in that case clears the caches.
            /// </summary>
            public override bool UpdateWallEndGaps(IWall otherWall)
            {
                bool endGapChanged = false;
                IWoodWall otherWoodWall = otherWall as IWoodWall;
                if (otherWoodWall != null)
                {
                    float tol = Units.ToleranceDistance;
                    if (base.ButtsEnd(otherWoodWall, WallInputEnd.Start))
                    {
                        if (this.StartEndGap.IsZero(tol))
                        {
                            // Parallel walls take half of the end-to-end gap, so 12 becomes 6 on
                            // this end; a non-parallel end butt uses the full end-to-side gap.
                            float endGap = base.IsParallel(otherWoodWall) ? (this.WallIntersectionProps.WallGapEndtoEnd / 2f) : this.WallIntersectionProps.WallGapEndtoSide;
                            if (endGap.IsNotZero(tol))
                            {
                                this.StartEndGap = endGap;
                                endGapChanged = true;
                            }
                        }
                    }
                    else if (base.ButtsEnd(otherWoodWall, WallInputEnd.End))
                    {
                        if (this.EndEndGap.IsZero(tol))
                        {
                            float endGap = base.IsParallel(otherWoodWall) ? (this.WallIntersectionProps.WallGapEndtoEnd / 2f) : this.WallIntersectionProps.WallGapEndtoSide;
                            if (endGap.IsNotZero(tol))
                            {
                                this.EndEndGap = endGap;
                                endGapChanged = true;
                            }
                        }
                    }
                    else if (base.Butts(otherWoodWall, WallInputEnd.Start))
                    {
                        if (this.StartEndGap.IsZero(tol) && this.WallIntersectionProps.WallGapEndtoSide.IsNotZero(tol))
                        {
                            this.StartEndGap = this.WallIntersectionProps.WallGapEndtoSide;
                            endGapChanged = true;
                        }
                    }
                    else if (base.Butts(otherWoodWall, WallInputEnd.End))
                    {
                        if (this.EndEndGap.IsZero(tol) && this.WallIntersectionProps.WallGapEndtoSide.IsNotZero(tol))
                        {
                            this.EndEndGap = this.WallIntersectionProps.WallGapEndtoSide;
                            endGapChanged = true;
                        }
                    }
                }
                // Invalidation is done once, after whichever case wrote a gap.
                if (endGapChanged)
                {
                    this.UpdateOnWallEndGapChange();
                }
                return endGapChanged;
            }

            /// <summary>
            /// `heightChanged` comes straight from the base call; the regions are discarded only
            /// when the base reports a change, and the result mirrors the base result.
            /// </summary>
            public override bool ContactSurfacesChanged(out bool heightChanged)
            {
                bool result;
                if (base.ContactSurfacesChanged(out heightChanged))
                {
                    this._regions2D = null;
                    result = true;
                }
                else
                {
                    result = false;
                }
                return result;
            }

            /// <summary>
            /// During a break or merge no component is told about the start change, and while
            /// option modifications are being applied, components implementing `IOptionModify` are
            /// skipped. The holdback reset after the loop runs in every case, including during a
            /// break or merge.
            /// </summary>
            override protected void UpdateWallComponentsForWallStartChange(float extendLength)
            {
                if (!base.IsBreakingOrMerging)
                {
                    using (IEnumerator<WoodWallComponentEntity> enumerator = this.Components.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            IWoodWallComponent component = enumerator.Current;
                            if (!base.ApplyingOptionModifications || !(component is IOptionModify))
                            {
                                component.UpdateForWallStartChange(extendLength);
                            }
                        }
                    }
                }
                ResetSheathingHoldback(WallInputEnd.Start);
            }

            /// <summary>
            /// Mirror of the start-change handler for the end of the wall, with the same skip rules
            /// and an unconditional holdback reset.
            /// </summary>
            override protected void UpdateWallComponentsForWallEndChange(float extendLength)
            {
                if (!base.IsBreakingOrMerging)
                {
                    using (IEnumerator<WoodWallComponentEntity> enumerator = this.Components.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            IWoodWallComponent component = enumerator.Current;
                            if (!base.ApplyingOptionModifications || !(component is IOptionModify))
                            {
                                component.UpdateForWallEndChange(extendLength);
                            }
                        }
                    }
                }
                ResetSheathingHoldback(WallInputEnd.End);
            }

            /// <summary>
            /// Maps an input end to a physical side: when the wall starts at its right end, Start
            /// means the right side and End the left; otherwise Start is left and End is right. It
            /// clears only that side's framing-holdback flag by assigning the value returned by
            /// `AutoSheetZoneProperties.New` with the flag set to false.
            /// </summary>
            private void ResetSheathingHoldback(WallInputEnd wallEnd)
            {
                if (this.StartsAtRightEnd)
                {
                    if (wallEnd == WallInputEnd.Start)
                    {
                        this.Properties.SheathingProps = AutoSheetZoneProperties.New(this.Properties.SheathingProps, AutoSheetZoneProperties.Property.IsFramingHoldbackAtRightEnd, false);
                    }
                    else
                    {
                        this.Properties.SheathingProps = AutoSheetZoneProperties.New(this.Properties.SheathingProps, AutoSheetZoneProperties.Property.IsFramingHoldbackAtLeftEnd, false);
                    }
                }
                else if (wallEnd == WallInputEnd.Start)
                {
                    this.Properties.SheathingProps = AutoSheetZoneProperties.New(this.Properties.SheathingProps, AutoSheetZoneProperties.Property.IsFramingHoldbackAtLeftEnd, false);
                }
                else
                {
                    this.Properties.SheathingProps = AutoSheetZoneProperties.New(this.Properties.SheathingProps, AutoSheetZoneProperties.Property.IsFramingHoldbackAtRightEnd, false);
                }
            }

            /// <summary>
            /// The base corner update runs first, so `this.LeftSegment` read below already has its
            /// new length, while `oldLeftSeg` keeps the old one. Only walls that start at their
            /// right end move custom components; other walls keep their locations.
            /// </summary>
            override protected void FormCornerUpdates(WallInputEnd end, IWall otherWall, LineSeg oldLeftSeg, LineSeg oldRightSeg)
            {
                base.FormCornerUpdates(end, otherWall, oldLeftSeg, oldRightSeg);
                this.ResetSheathingHoldback(end);
                if (this.StartsAtRightEnd)
                {
                    // Taking each `LineEq(1, 0, -L/2)` as the vertical line x = L/2, mirroring
                    // about the old half-length and then the new half-length maps x to x + (new -
                    // old). For example, with old 100 and new 120, a location of 30 maps to 70 and
                    // then to 50.
                    LineEq refLine = new LineEq(1f, 0f, -oldLeftSeg.Length() / 2f);
                    LineEq perpLine = new LineEq(1f, 0f, -this.LeftSegment.Length() / 2f);
                    foreach (CustomComponent component in ((EntityBase)this).Entities.Filter(false, typeof(CustomComponent)))
                    {
                        if (end == WallInputEnd.End)
                        {
                            // For an end change the location moves by the length change. Traced
                            // through: 30 becomes 50 when the length goes from 100 to 120.
                            FPoint point = new FPoint(component.DefinedLineLocation, 0f);
                            point = refLine.GetMirrorPoint(point);
                            point = perpLine.GetMirrorPoint(point);
                            component.DefinedLineLocation = point.X;
                        }
                        else
                        {
                            // For a start change the location is measured from the other end
                            // before mirroring and converted back afterwards, so it moves by minus
                            // the change. With 100 → 120, 30 becomes p = 70, then 30, then 90, and
                            // finally 100 - 90 = 10.
                            FPoint point = new FPoint(oldLeftSeg.Length() - component.DefinedLineLocation, 0f);
                            point = refLine.GetMirrorPoint(point);
                            point = perpLine.GetMirrorPoint(point);
                            component.DefinedLineLocation = oldLeftSeg.Length() - point.X;
                        }
                    }
                }
            }

            /// <summary>
            /// Allows a gap between an opening and the wall top as large as the wall's whole top
            /// height.
            /// </summary>
            override protected float MaxGapBetweenOpeningAndTopOfWallForBearingIslands
            {
                get
                {
                    return base.TopHeight;
                }
            }

            /// <summary>
            /// Calls `Filter` again on every access, so it always reflects the current `Entities`
            /// contents.
            /// </summary>
            public IEnumerable<WoodWallComponentEntity> Components
            {
                get
                {
                    return ((EntityBase)this).Entities.Filter<WoodWallComponentEntity>(false);
                }
            }

            /// <summary>
            /// Removes every message of Posting origin from `MemberProblem`. Only if there was at
            /// least one does it report a Calculate change to the containing level and ask the
            /// engineering-process manager, when present, to refresh this entity's errors and
            /// warnings.
            /// </summary>
            public void RemoveWallGeometryMessages(IJobPortalEx portal)
            {
                MessageCollection msgs = MemberProblem.GetMessages(MessageOrigin.Posting);
                if (msgs.Any())
                {
                    foreach (IMessage msg in msgs)
                    {
                        RemoveMessage(msg);
                    }
                    ContainingLevel.EntityChanged(this, EntityChangeType.Calculate);
                    portal.AllManagers.ManagerEngineeringProcess?.UpdateEntityErrorsAndWarnings(portal, this);
                }
            }

            public override bool Delete()
            {
                // The material list items are cleared before the base delete runs.
                this.ClearMaterialListItems();
                return base.Delete();
            }

            override public Mask HatchingMask
            {
                get
                {
                    // Use same drawing mask as wallpanel.
                    return this.SwitchMask;
                }
            }

            /// <summary>
            /// Rejects an opening that meets any junction's minimum required extents, using a
            /// one-sixteenth-inch tolerance. The three tests are: start inside the junction, end
            /// inside the junction, or the junction lying wholly within the opening. For example, a
            /// junction at 50..60 rejects an opening at 40..55 because its end falls inside. An
            /// opening that clears every junction is then judged by the base check.
            /// </summary>
            override public bool CheckOpeningPlacement(float start, float end)
            {
                float tol = Units.TolSixteenthInchToInternal;
                foreach (object obj in this.Junctions)
                {
                    float juncStart;
                    float juncEnd;
                    Junction junction = (Junction)obj;
                    junction.CalculateMinimumRequiredJunctionExtents(out juncStart, out juncEnd);
                    if ((start >= (juncStart - tol) && start < (juncEnd - tol))
                        || (end >= (juncStart + tol) && end < (juncEnd + tol))
                        || ((juncStart >= (start - tol)) && (juncEnd <= (end + tol))))
                    {
                        return false;
                    }
                }
                return base.CheckOpeningPlacement(start, end);
            }

            /// <summary>
            /// After a successful add, the elevation drawing cache is marked stale; a panel
            /// obstruction also reports a geometry change to the parent, if there is one.
            /// </summary>
            override public bool AddEntity(IEntity e)
            {
                bool result = base.AddEntity(e);
                if (result)
                {
                    this.ElevationDrawingCacheNeedsUpdated = true;

                    IPanelObstruction obstruction = e as IPanelObstruction;
                    if ((obstruction != null) && (this.Parent != null))
                    {
                        this.Parent.EntityChanged(this, EntityChangeType.Geometry);
                    }
                }
                return result;
            }

            /// <summary>
            /// Removing a shear component from a wall whose properties mark it as containing a
            /// standalone shear component deletes the whole wall and returns at once, without
            /// touching the drawing cache. Otherwise a successful removal marks the cache stale
            /// and, for a panel obstruction, reports a geometry change to the parent.
            /// </summary>
            override public bool RemoveEntity(IEntity e)
            {
                bool result = base.RemoveEntity(e);
                if (result)
                {
                    if ((e is IShearComponent) && (this.Properties.ContainsStandaloneShearComponent))
                    {
                        this.Delete();
                        return result;
                    }

                    this.ElevationDrawingCacheNeedsUpdated = true;
                    if (e is IPanelObstruction)
                    {
                        this.Parent.EntityChanged(this, EntityChangeType.Geometry);
                    }
                }
                return result;
            }

            /// <summary>
            /// Shifts both opening edges (by ref) so that the distance from a reference location to
            /// the opening's revealed edge equals the brickwork's nearest optimum section length.
            /// Without a `Brickwork` zone it returns false and leaves the edges untouched. Returns
            /// true only when the edges actually moved.
            /// </summary>
            public override bool GetOptimumBrickworkOpeningLocation(FPoint refPoint, float brickworkReveal, ref float openingLeftEdge, ref float openingRightEdge)
            {
                // get the brickwork zone.
                Brickwork brickwork = this.AutoBrickwork as Brickwork;
                if (brickwork != null)
                {
                    float loc = openingLeftEdge;
                    float shift = 0f;
                    // With no reference point, the reference is the edge of the starting brick
                    // polygon on the side where the wall starts.
                    if (refPoint == null)
                    {
                        PolygonN poly = brickwork.StartBrickPolygon();
                        if (this.StartsAtRightEnd)
                        {
                            loc = (float)poly.Right();
                        }
                        else
                        {
                            loc = (float)poly.Left();
                        }
                    }
                    else
                    {
                        // refPoint is relative to the wall, but we need an X coord relative to the entity local
                        // so that we can offset the opening polygon properly.

                        loc = ((FPoint)this.PlanViewTransformer.Reverse(refPoint)).X;
                        // if refPoint within opening bounds, no shift occurs.
                        if ((loc > openingLeftEdge) && (loc < openingRightEdge))
                        {
                            return false;
                        }

                        // A reference inside a brick region snaps to that region's right edge when
                        // the reference lies beyond the opening's right edge, and to its left edge
                        // otherwise.
                        foreach (PolygonN poly in brickwork.BrickRegions)
                        {

                            float left = (float)poly.Left();
                            float right = (float)poly.Right();
                            if ((loc >= left) && (loc <= right))
                            {
                                loc = (loc > openingRightEdge) ? right : left;
                                break;
                            }
                        }
                    }

                    // Measuring from the left uses the left edge plus the reveal. For example,
                    // with loc 0, left edge 95 and reveal 5 the distance is 100; an optimum of
                    // 112.5 gives a shift of +12.5.
                    bool measureFromLeft = loc <= openingLeftEdge;
                    float distFromLoc = Math.Abs(((measureFromLeft) ? (openingLeftEdge + brickworkReveal) : (openingRightEdge - brickworkReveal)) - loc);
                    float optimumSectionLength = brickwork.NearestOptimumSectionLength(distFromLoc);
                    shift = optimumSectionLength - distFromLoc;
                    // Measuring from the right uses the right edge minus the reveal, so the shift
                    // is negated. For example, with loc 300, right edge 200 and reveal 5 the
                    // distance is 105; an optimum of 110 gives 5, negated to -5, which moves the
                    // revealed edge to 190, exactly 110 from loc.
                    if (!measureFromLeft)
                    {
                        shift = -shift;
                    }
                    // A shift within distance tolerance counts as already optimal: the edges stay
                    // unchanged and false is returned.
                    if (Math.Abs(shift) > Units.ToleranceDistance)
                    {
                        openingLeftEdge = openingLeftEdge + shift;
                        openingRightEdge = openingRightEdge + shift;

                        return true;
                    }
                }
                return false;
            }

            override public void UpdatePlateMarkups()
            {
                // Asks each `Plates` entity found in this wall's entities to update its own
                // markups.
                foreach (IEntity plateEntity in EntityEnumerableUtilities.GetAllEntitiesOfType(((EntityBase)this).Entities, typeof(Plates), false))
                {
                    ((Plates)plateEntity).UpdatePlateMarkups();
                }
            }

            /// <summary>
            /// For every member of every design grouping whose parent component is an
            /// `OpeningAssembly` with a header, a Header-type grouping becomes the solution of that
            /// header's solid member problem. The `as` cast leaves the solution null if the
            /// grouping does not implement `IDesignSolution`. Several members of one header simply
            /// assign the same grouping again.
            /// </summary>
            public override void ApplyDesignResults()
            {
                IMemberProblemWall mpWall = MemberProblem as IMemberProblemWall;
                if (mpWall != null && mpWall.DesignGroupings != null)
                {
                    foreach (IWallDesignGroupingWithSolution designGroup in mpWall.DesignGroupings)
                    {
                        foreach (IModeledWallMember modeledWallMember in designGroup.Members)
                        {
                            // The design results are applied to the members of the header so we have to look for those members to find the solution.
                            IWoodWallMember wallMember = modeledWallMember as IWoodWallMember;
                            OpeningAssembly assembly = wallMember.ParentComponent as OpeningAssembly;
                            if (assembly != null && assembly.Header != null)
                            {
                                IMemberProblemSolid problemSolid = assembly.Header.MemberProblem as IMemberProblemSolid;

                                if (problemSolid != null && designGroup.GroupingType == DesignGroupingType.Header)
                                {
                                    problemSolid.Solution = designGroup as Lormenix.Design.IDesignSolution;
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// A null connection or a null supported entity gives false. Otherwise the connection's
            /// world intersection is taken into local XZ. It is supported when some `BeamPocket`
            /// (considered only for voluminous connections or pockets set to extend to the beam)
            /// has a bottom equal to the connection's bottom and fully contains its top and X span,
            /// within tolerance. For example, a pocket spanning X 10..20 with bottom 80 and top 92
            /// supports a connection at X 12..18 with bottom 80 and top 90, but not one with bottom
            /// 81.
            /// </summary>
            override public bool IsSupportedByBeamPocket(IConnection conn)
            {
                if (conn == null || conn.Supported == null)
                {
                    return false;
                }
                Region2D connXZ = GetXZLocalIntersection(conn.WorldIntersectionObject());
                float tol = Units.ToleranceDistance;
                foreach (WoodWallComponentEntity comp in this.Components)
                {
                    BeamPocket pocket = comp as BeamPocket;

                    if (pocket != null)
                    {
                        // Voluminous represents beams use as blocking with closed webs.
                        // showModel represents beams(I-joists) with open webs.  We want all beams to be treated as being
                        // within a beam pocket.
                        if (conn.IsVoluminous() || pocket.Properties.ExtendPocketToBeam)
                        {
                            Region2D beamPocketRegionXZ = pocket.BeamRegion;

                            if (beamPocketRegionXZ.YBtm.IsEqual(connXZ.YBtm, tol)
                                && connXZ.YTop.IsLessThanOrEqual(beamPocketRegionXZ.YTop, tol)
                                && beamPocketRegionXZ.XStart.IsLessThanOrEqual(connXZ.XStart, tol)
                                && connXZ.XEnd.IsLessThanOrEqual(beamPocketRegionXZ.XEnd, tol))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Builds a new list on every read from the connections in which this wall is the
            /// supporter, keeping only Member-type supported entities that sit in a beam pocket.
            /// `AddUnique` stops a member with several such connections from appearing twice.
            /// </summary>
            public override IEnumerable<IEntity> EntitiesSupportedByBeamPockets
            {
                get
                {
                    IList<IEntity> entities = new List<IEntity>();

                    foreach (IConnection conn in this.ContainingJob.ConnectionManager.GetAllConnectionInvolvingSupporter(this))
                    {
                        if (conn.Supported.StructureType == StructuralType.Member)
                        {
                            if (this.IsSupportedByBeamPocket(conn))
                            {
                                entities.AddUnique(conn.Supported);
                            }
                        }
                    }
                    return entities;
                }
            }

            /// <summary>
            /// `error` comes from the base call, and the regions are discarded only when the base
            /// reports a height change.
            /// </summary>
            public override bool UpdateTopHeight(out bool error)
            {
                if (base.UpdateTopHeight(out error))
                {
                    _regions2D = null;
                }
                return false;
            }

            /// <summary>
            /// Same as the top-height update, but for the bottom height.
            /// </summary>
            public override bool UpdateBottomHeight(out bool error)
            {
                if (base.UpdateBottomHeight(out error))
                {
                    _regions2D = null;
                }
                return false;
            }

            /// <summary>
            /// After the base deserializes, `numberOfFixedLadders` starts at 0, since it is never
            /// written out. For files at serialized version 16 or earlier, a stored
            /// `isFramingValid` flag is inverted into `CLEANUPONLY_NeedsRefab`; when the key is
            /// absent, that field is left as it was.
            /// </summary>
            private WoodWall(SerializationInfo info, StreamingContext context) : 
                    base(info, context)
            {
                numberOfFixedLadders = 0;
                if (FileSerializedVersion <= 16)
                {
                    if (info.Contains("isFramingValid"))
                    {
                        CLEANUPONLY_NeedsRefab = !(bool)info.GetValue("isFramingValid", typeof(bool));
                    }
                }
            }

            override public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                // Stamps the serialized format version, which the deserializing constructor
                // compares against 16.
                this.FileSerializedVersion = 31;

                // remove info that is not persistable
                ArrayList clsPointLoads = this.pointLoads;
                LineSegArray clsVerticalSeamsAt1200 = this.verticalSeams;
                // Empty point-load and vertical-seam collections are written as null, while
                // non-empty ones stay in place for the base call. The original references are kept
                // in locals and put back afterwards.
                if (this.pointLoads != null && this.pointLoads.Count == 0)
                {
                    this.pointLoads = null;
                }
                if (this.verticalSeams != null && this.verticalSeams.Count == 0)
                {
                    this.verticalSeams = null;
                }

                // The local shadows the field of the same name, so `this.` distinguishes the two.
                // The field and the load applicator are always nulled for the base call and then
                // restored, so the live object ends up unchanged.
                Nullable<int> numberOfFixedLadders = this.numberOfFixedLadders;
                this.numberOfFixedLadders = null;

                WoodWallLoadApplicator staticWallLoadApplicator = this.wallLoadApplicator;
                this.wallLoadApplicator = null;

                base.GetObjectData(info, context);

                // restore
                this.numberOfFixedLadders = numberOfFixedLadders;

                this.pointLoads = clsPointLoads;
                this.verticalSeams = clsVerticalSeamsAt1200;
                this.wallLoadApplicator = staticWallLoadApplicator;
            }

            /// <summary>
            /// Elevation identifiers are regenerated first, so the member labels in the rows are
            /// current. The table has 13 header columns, and each row lists its 13 values in the
            /// same order. Lengths, widths and depths are converted from internal units to display
            /// strings. Each row also carries the item's ID and ID list.
            /// </summary>
            public Table GetCuttingListData()
            {
                this.GenerateElevationViewIdentifiers(true);

                Table table = new Table(DrawingMaskCache.WoodWallMaterialList);
                table.Headers.AddRange(HeaderItem.CreateHeaderItems(new[] { Strings.Text((Strings.ID)12543), Strings.Text((Strings.ID)12544), Strings.Text((Strings.ID)12545), Strings.Text((Strings.ID)12546), Strings.Text((Strings.ID)12547), Strings.Text((Strings.ID)12548), Strings.Text((Strings.ID)12549), Strings.Text((Strings.ID)12550), Strings.Text((Strings.ID)12551), Strings.Text((Strings.ID)12552), Strings.Text((Strings.ID)12553), Strings.Text((Strings.ID)12554), Strings.Text((Strings.ID)12555) }, false));
                table.Name = "Materials";

                foreach (ConsolidatedMaterialListItem item in this.materialListItems)
                {
                    string member = this.GetTypeName(item);
                    string material = item.material;
                    string orientation = item.orientation.ToString();
                    string length = UnitsFactory.DefaultInstance.InternalToDisplayString(item.length, Units.Type.Distance, true);
                    string width = UnitsFactory.DefaultInstance.InternalToDisplayString(item.width, Units.Type.Distance, true);
                    string depth = UnitsFactory.DefaultInstance.InternalToDisplayString(item.depth, Units.Type.Distance, true);
                    string startAngleCuts = item.startAngleCuts;
                    string endAngleCuts = item.endAngleCuts;
                    string startBevelCuts = item.startBevelCuts;
                    string endBevelCuts = item.endBevelCuts;
                    string fasteningType = item.attachment.ExtractDisplayName();
                    TableRow row = new TableRow(new List<object>() { item.MemberLabel, item.quantity, member, material, orientation, fasteningType, length, width, depth, startAngleCuts, endAngleCuts, startBevelCuts, endBevelCuts }.ToArray());
                    row.ID = item.ID;
                    row.IDList = item.IDList;
                    table.Rows.Add(row);
                }

                return table;
            }

            /// <summary>
            /// When the bearing's bottom matches the wall's top height within tolerance, the
            /// material comes from the lowest top plate (TopPlate or TopPlateFlat, by bottom
            /// height). When the bearing's intersection reaches above the wall top instead, it
            /// comes from the Stud or Jack with the highest top height. Ties keep the first member
            /// found. Otherwise the result is null. Any exception is swallowed, and whatever
            /// material had been picked by then is returned.
            /// </summary>
            Daldaren.Materials.IMaterial IComplexStructuralMaterial.GetMaterial(IBearing bearing)
            {
                Daldaren.Materials.IMaterial material = null;
                try
                {
                    if (Math.Abs(this.TopHeight - bearing.EntityBottomElevation) < Units.ToleranceDistance)
                    {
                        // Top Plate...  Find the first (lowest) top plate component.
                        float height = float.MaxValue;
                        foreach (IWoodWallMember wallMember in ((EntityBase)this).Entities.Filter(true, typeof(IWoodWallMember)))
                        {
                            if (height > wallMember.BottomHeight)
                            {
                                if (wallMember.Type == MemberType.TopPlate || wallMember.Type == MemberType.TopPlateFlat)
                                {
                                    material = wallMember.Properties.MaterialPicker.SelectedInstanceMaterial;
                                    height = wallMember.BottomHeight;
                                }
                            }
                        }
                    }
                    else if (this.TopHeight < bearing.IntersectionPolygon.MaxZ())
                    {
                        // Wallshare...  find the top most vertical member.
                        float height = float.MinValue;
                        foreach (IWoodWallMember wallMember in ((EntityBase)this).Entities.Filter(true, typeof(IWoodWallMember)))
                        {
                            if (height < wallMember.TopHeight)
                            {
                                if (wallMember.Type == MemberType.Stud || wallMember.Type == MemberType.Jack)
                                {
                                    material = wallMember.Properties.MaterialPicker.SelectedInstanceMaterial;
                                    height = wallMember.TopHeight;
                                }
                            }
                        }
                    }
                }
                catch
                {

                }
                return material;
            }

            List<Daldaren.Materials.IMaterial> IComplexStructuralMaterial.GetMaterials()
            {
                // Returns null, not an empty list.
                return null;
            }

            /// <summary>
            /// Read from the application mode settings on every access, so it tracks the current
            /// input mode.
            /// </summary>
            bool InPlateEditorMode
            {
                get { return ApplicationModeSettings.IsInputModeValid(StructureInputMode.PlateEditor); }
            }
        }
}
