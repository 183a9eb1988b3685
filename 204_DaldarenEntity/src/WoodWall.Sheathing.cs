using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces.Html;
using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared.Collections;
using Daldaren.Shared.Common.Validation;
using Daldaren.Shared.Extensions;
using Daldaren.Entity.Members;
using Daldaren.Shared.BuildingCode;
using Daldaren.Entity.Dimension.OrdinateDimension;
using Daldaren.Shared.Computation;
using Daldaren.Entity.Common.InternalUtilities;
using Daldaren.Entity.Common;
using Daldaren.Entity.Common.ModifyUtilities.WallEndDataModifyUtilities;
using Daldaren.Commands;
using Daldaren.Shared.Collections.Helpers;
using Daldaren.Entity.Common.BuildingCode;
using Daldaren.Entity.Common.Geometry;
using Daldaren.Entity.Common.Options;
using Daldaren.Entity.LayoutMembers;
using Daldaren.Entity.Common.ModifyUtilities.PanelModifyUtilities;
using Daldaren.Shared.Validation;
using Daldaren.Entity.Members.API;
using Daldaren.Entity.Common.Geometry.Intersection;
using Daldaren.Entity.Common.Geometry.Alignment;
using Daldaren.Entity.Common.Geometry.Movement;
using Daldaren.Entity.Common.EntityInteractions;
using Daldaren.Shared.TargetNailing;
using Daldaren.Shared.Results;
using Daldaren.Entity.Common.StructuralMaterialUtilities;
using Daldaren.Shared.DispatcherQueue;
using Daldaren.Shared.Async;
using Daldaren.Shared.Async.Contract;
using Daldaren.Shared.Drawings.Technical.Contract;
using Daldaren.Entity.DimensionStringDimension;

namespace Daldaren.Entity
{
    partial class WoodWall : CommonWall
    {
        //****************************************************************************************************************
        /// <summary>
        /// Calculate the auto sheathing holdback of an end of this wall
        /// </summary>
        /// <param name="wallEnd">the wall end to compute the holdback</param>
        /// <param name="holdback">holdback for wallEnd</param>
        /// <param name="formWallEnd">true if compute for the wall end, false if compute for other types</param>
        internal void CalcAutoSheathingWallEndHoldback(WallInputEnd wallEnd, out float holdback, bool formWallEnd)
        {
            // No holdback by default
            holdback = 0;

            // Find the connected wall (may be none)
            WallInputEnd connWallEnd;
            // connWallEnd receives the connected wall's end here, but on the collinear path it is
            // replaced by the end that IsCollinear reports.
            IWall connWall = GetConnectingWall(wallEnd, out connWallEnd);
            WoodWall woodWall = connWall as WoodWall;

            // If no connected wall, do nothing
            if (woodWall != null)
            {
                // The corner type is read once, before any branching. Every corner branch below is
                // then chosen by this value together with the sheathing method, so the same method
                // can give different holdbacks at Internal, External, Miter and Stepped corners.
                WallCornerType cornerType = GetCornerType(wallEnd);

                // When the walls are in line, endB replaces the end found by GetConnectingWall.
                // The overlap end checks and the continuous-sheathing holdback below are then
                // worked out against it.
                if (IsCollinear(woodWall, wallEnd, out WallInputEnd endB))
                {
                    // Update the endA value (connWallEnd)
                    connWallEnd = endB;

                    // Calculate Collinear Common Walls
                    if (Properties.SheathingProps.CollinearEndsMethod == CollinearPanelsSheathingMethod.Overlap
                        && Properties.SheathingProps.CollinearOverlapDistance > 0)
                    {
                        // The overlap applies only when both primary lines coincide within the
                        // distance tolerance. Collinear walls that are offset sideways keep a zero
                        // holdback under the Overlap method.
                        if (PrimaryLine.EquivalentLine2(woodWall.PrimaryLine, Units.ToleranceDistance))
                        {
                            // Any other pairing of ends, such as right to right, falls through
                            // both tests and keeps a zero holdback.
                            if (wallEnd == RightEnd && connWallEnd == woodWall.LeftEnd)
                            {
                                // Running past the joint by the overlap distance, less the overlap
                                // tolerance, applies only when this wall's right end meets the
                                // left end of a wall on the same primary line. The opposite
                                // pairing takes the full overlap as a negative value, so the
                                // overlap distance is split unevenly between the two ends. For
                                // example, with overlap 24 and tolerance 0.5, the right end gets
                                // 23.5 and the matching left end gets -24.
                                holdback = Properties.SheathingProps.CollinearOverlapDistance - Properties.SheathingProps.CollinearOverlapTolerance;
                            }
                            else if (wallEnd == LeftEnd && connWallEnd == woodWall.RightEnd)
                            {
                                holdback = -Properties.SheathingProps.CollinearOverlapDistance;
                            }
                        }
                    }
                    else if (Properties.SheathingProps.CollinearEndsMethod == CollinearPanelsSheathingMethod.Holdback
                        && Properties.SheathingProps.CollinearPanelHoldbackDistance > 0)
                    {
                        // The holdback is negative, so the panels stop short of the joint by the
                        // configured distance. This applies to whichever end meets the in-line
                        // wall.
                        holdback = -Properties.SheathingProps.CollinearPanelHoldbackDistance;
                    }
                    // No Holdback due to the common walls is without panel break and should use continous sheathing zone
                    else if (IgnorePanelBreaks && woodWall.IgnorePanelBreaks &&
                        FloatingPointExtensions.IsEqual(Properties.SheathingProps.CollinearPanelHoldbackDistance, 0, Units.ToleranceDistance) &&
                        PrimaryLine.EquivalentLine2(woodWall.PrimaryLine, Units.ToleranceDistance) &&
                        Properties.SheathingProps.SheetZoneProps.ValidForContinuousSheeting(woodWall.Properties.SheathingProps.SheetZoneProps))
                    {
                        // This branch is reached only when neither the overlap nor the holdback
                        // method has a positive distance. Both walls must ignore panel breaks,
                        // share a primary line and have sheet zones that allow continuous
                        // sheeting.
                        holdback = GetWallEndHoldBackCollinearWalls(wallEnd, connWallEnd, woodWall);
                    }
                }
                // Calculate Non Collinear Common Walls
                else // Calculate holdback for non-collinear common walls
                {
                    // Common to both types of corners
                    // Check external type
                    if (IsExternalSheathingCorner(wallEnd, woodWall))
                    {
                        // A mitred outside corner whose two walls both use stepped layer corners
                        // has its per-layer end offsets set by CalcSteppedMiter instead. The
                        // wall-end holdback is then reset to zero.
                        if (cornerType == WallCornerType.Miter && IsSteppedInternalCorner(woodWall))
                        {
                            // The target line is this wall's own end or start segment, matching
                            // the end being computed. Each layer is then cut back to the line
                            // through that segment.
                            LineSeg targetSegmentEndA = wallEnd == WallInputEnd.End ? EndSegment : StartSegment;
                            // true selects the outside-corner ordering. Primary layers add their
                            // thickness after being offset, and the other layers add theirs
                            // before.
                            CalcSteppedMiter(wallEnd, true, new LineEq(targetSegmentEndA));
                            holdback = 0;
                        }
                        
                        // Make a butt or overlap of an external corner
                        if (formWallEnd && cornerType == WallCornerType.External)
                        {
                            // The overlap is formed only when the caller asks to form the wall
                            // end, and only at a corner typed External. Other corner types skip
                            // it.
                            Overlap(wallEnd, woodWall);
                        }

                        // If this form a perpendicular external corner
                        if (IsPerpendicularSheathingCorner(wallEnd, woodWall))
                        {
                            // With material layers, the external method comes from the
                            // layer-specific setting. Without them, it comes from the general
                            // ExternalCornerMethod in the switch below.
                            if (IsMaterialLayersUsed)
                            {
                                ExternalCornerMaterialLayerMethod externalMethod = Properties.SheathingProps.ExternalMaterialLayerCornerMethod;
                                // If this is a outside corner use locate the wall sheathing to the corner
                                if (externalMethod == ExternalCornerMaterialLayerMethod.LocateToPassExternal
                                            || externalMethod == ExternalCornerMaterialLayerMethod.LocateToPassExternalOverlapStagger
                                            || externalMethod == ExternalCornerMaterialLayerMethod.LocateToPassExternalOverlapAlign)
                                {

                                    // At an Internal-typed end of an outside corner, the holdback
                                    // runs past the connecting wall's full thickness. This applies
                                    // only when that wall's end or start line lies on this wall's
                                    // primary line at the crossing point. If the lines do not
                                    // cross, or neither end line matches, nothing returns here and
                                    // the holdback stays at zero.
                                    if (cornerType == WallCornerType.Internal)
                                    {
                                        if (woodWall.PrimaryLine.Intersect(this.PrimaryLine, out FPoint pointOfIntersection)
                                            && (woodWall.EndLine.EquivalentLineAtLocation(this.PrimaryLine, pointOfIntersection, Units.ToleranceAngle, Units.ToleranceDistance)
                                            || woodWall.StartLine.EquivalentLineAtLocation(this.PrimaryLine, pointOfIntersection, Units.ToleranceAngle, Units.ToleranceDistance)))
                                        {
                                            // This is used to cut the nailline with spline. So we have increment it for the thickness of the walls, as well as the total sheathing thickness
                                            holdback = woodWall.Thickness;

                                            // Calculate pass sheathing step size when sheathing external method is LocateToExternalPassExternal
                                            if (IsSameSteppedMethodOnTheCorner(woodWall))
                                            {
                                                //Calcupte total thickness of sheathing of internal wall
                                                CalcSteppedOverlap(wallEnd, woodWall, true, 0, Properties.SheathingProps.InternalCornerHoldback, 0, 0, false, true);
                                                // Multipltiplay by -1 to make the second sheathing back the external corner.
                                                holdback = holdback - Properties.SheathingProps.ExternalCornerHoldback;
                                            }
                                            // The early return keeps the Internal branch's value
                                            // from being changed by anything after the corner-type
                                            // checks.
                                            return;
                                        }
                                    }
                                    else if (cornerType == WallCornerType.External)
                                    {
                                        // At the External end the holdback is
                                        // -ExternalCornerHoldback in both branches. The only
                                        // difference is whether the layers are also stepped,
                                        // through CalcSteppedOverlap with the last flag set to
                                        // false.
                                        if (IsSameSteppedMethodOnTheCorner(woodWall))
                                        {
                                            //Calcupte total thickness of sheathing of internal wall
                                            CalcSteppedOverlap(wallEnd, woodWall, true, 0, Properties.SheathingProps.InternalCornerHoldback, 0, 0, false, false);
                                            // Multipltiplay by -1 to make the second sheathing back the external corner.
                                            holdback = -Properties.SheathingProps.ExternalCornerHoldback;
                                            return;
                                        }
                                        else
                                        {
                                            holdback = -Properties.SheathingProps.ExternalCornerHoldback;
                                            return;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Methods not listed here fall through with no case and leave the
                                // holdback at zero for a perpendicular outside corner.
                                switch (Properties.SheathingProps.ExternalCornerMethod)
                                {
                                    // If this is a outside corner use locate the wall sheathing to the corner
                                    case ExternalCornerSheathingMethod.ExternalPassToOverlapExternal:
                                    // In the Internal branch below, the CrossCorner method is
                                    // handled like plain ExternalPassToOverlap. It differs only at
                                    // an External end.
                                    case ExternalCornerSheathingMethod.ExternalPassToOverlapCrossCorner:
                                    // All three pass-to-overlap methods share one path.
                                    // ExternalPassToOverlapExternal differs only by also passing
                                    // the connecting wall's sheathing thickness, and CrossCorner
                                    // only at an External end.
                                    case ExternalCornerSheathingMethod.ExternalPassToOverlap:

                                        // The end-line test follows the same rule as the
                                        // material-layer branch above. If it fails, execution
                                        // reaches the break and the holdback stays at zero.
                                        if (cornerType == WallCornerType.Internal)
                                        {
                                            if (woodWall.PrimaryLine.Intersect(this.PrimaryLine, out FPoint pointOfIntersection)
                                                && (woodWall.EndLine.EquivalentLineAtLocation(this.PrimaryLine, pointOfIntersection, Units.ToleranceAngle, Units.ToleranceDistance)
                                                || woodWall.StartLine.EquivalentLineAtLocation(this.PrimaryLine, pointOfIntersection, Units.ToleranceAngle, Units.ToleranceDistance)))
                                            {
                                                // This is used to cut the nailline with spline. So we have increment it for the thickness of the walls, as well as the total sheathing thickness
                                                holdback = woodWall.Thickness;
                                                // Under this method the sheathing also passes the
                                                // connecting wall's sheathing. For example, a
                                                // thickness of 5.5 plus sheathing of 0.5 gives a
                                                // holdback of 6.0, before any external holdback is
                                                // subtracted.
                                                if (Properties.SheathingProps.ExternalCornerMethod == ExternalCornerSheathingMethod.ExternalPassToOverlapExternal)
                                                {
                                                    holdback = holdback + woodWall.SheathingThickness;
                                                }

                                                // Calculate pass sheathing step size when sheathing external method is LocateToExternalPassExternal
                                                if (IsSameSteppedMethodOnTheCorner(woodWall))
                                                {
                                                    //Calcupte total thickness of sheathing of internal wall
                                                    CalcSteppedOverlap(wallEnd, woodWall, true, 0, Properties.SheathingProps.InternalCornerHoldback, 0, 0, false, true);
                                                    // Multipltiplay by -1 to make the second sheathing back the external corner.
                                                    holdback = holdback - Properties.SheathingProps.ExternalCornerHoldback;
                                                }
                                                // The return is needed because the switch break
                                                // alone would let later code run. None runs after
                                                // this point today, so the return also guards later
                                                // additions.
                                                return;
                                            }
                                        }
                                        else if (cornerType == WallCornerType.External)
                                        {
                                            // The stepped check comes before the CrossCorner test,
                                            // so a stepped corner never takes the CrossCorner
                                            // value.
                                            if (IsSameSteppedMethodOnTheCorner(woodWall))
                                            {
                                                //Calcupte total thickness of sheathing of internal wall
                                                CalcSteppedOverlap(wallEnd, woodWall, true, 0, Properties.SheathingProps.InternalCornerHoldback, 0, 0, false, false);
                                                // Multipltiplay by -1 to make the second sheathing back the external corner.
                                                holdback = -Properties.SheathingProps.ExternalCornerHoldback;
                                                // The value matches the non-stepped default below.
                                                // The stepped overlap is the only side effect.
                                                return;
                                            }

                                            // Not allow respective Layer method on Crosscorner method to prevent conflicting sheathing corner method on different wall ends on one connecting external wall 
                                            if (cornerType == WallCornerType.External 
                                                && Properties.SheathingProps.ExternalCornerMethod == ExternalCornerSheathingMethod.ExternalPassToOverlapCrossCorner)
                                            {
                                                // The value is positive and equals the connecting
                                                // wall's sheathing thickness. The sheathing
                                                // therefore runs past the corner by that amount
                                                // instead of stopping short by the external
                                                // holdback.
                                                holdback = woodWall.SheathingThickness;
                                                // The return prevents the general external holdback
                                                // below from overwriting the CrossCorner value.
                                                return;
                                            }

                                            // This default applies to ExternalPassToOverlap and
                                            // ExternalPassToOverlapExternal at an External end.
                                            holdback = -Properties.SheathingProps.ExternalCornerHoldback;
                                            return;
                                        }
                                        // A corner type other than Internal or External leaves the
                                        // holdback at zero.
                                        break;
                                }
                            }

                        }
                        else // Calculate wallEnd holdback of form external corner but not perpendicular
                        {
                            // If auto sheathing corner method is not used, 
                            // return the external holdback default value 
                            if (IsMaterialLayersUsed)
                            {
                                // At a non-perpendicular outside corner only the Internal-typed
                                // end gets a holdback. Other corner types keep zero.
                                ExternalCornerMaterialLayerMethod externalMethod = Properties.SheathingProps.ExternalMaterialLayerCornerMethod;
                                // If this is a outside corner use locate the wall sheathing to the corner
                                if (externalMethod == ExternalCornerMaterialLayerMethod.LocateToPassExternal
                                            || externalMethod == ExternalCornerMaterialLayerMethod.LocateToPassExternalOverlapStagger
                                            || externalMethod == ExternalCornerMaterialLayerMethod.LocateToPassExternalOverlapAlign)
                                {
                                    // A non-perpendicular corner gets no stepped or cross-corner
                                    // handling here. Only the geometric holdback from
                                    // CalcSheathingExternalCornerHoldback is used.
                                    if (cornerType == WallCornerType.Internal)
                                    {
                                        // No cross corner sheathing for non-perpendicular external corner
                                        holdback = CalcSheathingExternalCornerHoldback(woodWall, wallEnd);
                                    }
                                }
                            }
                            else// Non-perpendicular external corner is not supported in a continuous sheathing mode
                            {
                                // Without material layers, a non-perpendicular outside corner is
                                // handled only by the pass-to-overlap methods and
                                // IntegratedSpline.
                                switch (Properties.SheathingProps.ExternalCornerMethod)
                                {
                                    // If this is a outside corner use locate the wall sheathing to the corner
                                    case ExternalCornerSheathingMethod.ExternalPassToOverlapExternal:
                                    // The three pass methods share one geometric holdback for the
                                    // Internal end. Their differences apply only to perpendicular
                                    // corners.
                                    case ExternalCornerSheathingMethod.ExternalPassToOverlapCrossCorner:
                                    // CrossCorner is not applied at non-perpendicular corners, as
                                    // the comment below notes.
                                    case ExternalCornerSheathingMethod.ExternalPassToOverlap:

                                        // Compute the holdback for wall end
                                        if (cornerType == WallCornerType.Internal)
                                        {
                                            // No cross corner sheathing for non-perpendicular external corner
                                            holdback = CalcSheathingExternalCornerHoldback(woodWall, wallEnd);
                                        }
                                        // The External and other ends of a non-perpendicular
                                        // corner keep zero under these methods.
                                        break;
                                    // IntegratedSpline gives a holdback only when the corner is
                                    // Internal-typed and the primary lines meet at more than 90
                                    // degrees, taking the absolute angle.
                                    case ExternalCornerSheathingMethod.IntegratedSpline:
                                    {
                                        // The direction-change flag is an out value required by
                                        // Angle and is not used afterwards.
                                        bool isFormDirectionChange;
                                        // This adjusts panels holdback when external corners formed between end walls by substituting nonperpen common wall
                                        // with a line extended from this wall secondary line up until crossing the 2nd wall primary line. The line we're trying to calculate holdback from
                                        // becomes connecting wall, and the line being substituted becomes the wall.
                                        if (cornerType == WallCornerType.Internal 
                                            && Math.Abs(PrimaryLineSegment.Angle(woodWall.PrimaryLineSegment, out isFormDirectionChange)) > Math.PI / 2)
                                        {
                                            // LP-80121 the negative of the holdback is needed to increase the start and calc end holdback methods.
                                            holdback = -CalcSheathingCornerToLineHoldback(new LineEq(woodWall.SecondaryLine), wallEnd);
                                        }
                                        // Angles of 90 degrees or less leave the holdback at zero.
                                        break;
                                    }
                                    // Any other method leaves the holdback at zero for a
                                    // non-perpendicular outside corner.
                                    default:
                                        //No implementation for irregular ext corner holdback calc  in continuos sheathing mode without IntegratedSpline setting,
                                        // Due to we have no way of displaying indistinct external-external corner sheathing integration.
                                        break;
                                }
                            }
                        }

                    }
                    // Calculate for the wallEnd of an internal corner (but not an external one)
                    // Check internal type, must have an auto sheetZone on the connected wall 
                    else if (IsInternalSheathingCorner(wallEnd, woodWall) && !SheathingLine.EquivalentLine2(woodWall.WallEndLine(connWallEnd), Units.ToleranceAngle))
                    {
                        //LP-77611 don't take care sheathing holdback at this point due to using 'Form by sheathing' workflow, this ensures it doesn't
                        //calculate twice, as if only 'Form by dynamic sheathing with the result seen in the UI this will be taken acre later
                        if (formWallEnd && cornerType == WallCornerType.Internal)
                        {
                            // Form a butt
                            Butt(wallEnd, woodWall, false, false);
                        }

                        // A connecting wall without an auto sheet zone has no outer segment to
                        // hold back to. Only an External-typed end then gets a value, equal to the
                        // connecting wall's thickness.
                        if (woodWall.AutoSheetZone != null)
                        {
                            // If this is a perpendicular internal corner
                            if (IsPerpendicularSheathingCorner(wallEnd, woodWall))
                            {
                                // If having layer sheathing workflow
                                if (IsMaterialLayersUsed)
                                {
                                    // Stepped internal methods give a value for each corner type.
                                    // Non-stepped layer methods give values only for Miter and
                                    // Stepped corners, and other types keep zero.
                                    InternalCornerMaterialLayerMethod internalMethod = Properties.SheathingProps.InternalMaterialLayerCornerMethod;

                                    // If this is a stepped corner
                                    if (internalMethod == InternalCornerMaterialLayerMethod.Stepped
                                            || internalMethod == InternalCornerMaterialLayerMethod.SteppedExternalCross)
                                    {
                                        // The Internal end steps its layers past the connecting
                                        // wall's thickness only when the external method also
                                        // passes the external corner. Otherwise it keeps zero.
                                        if (cornerType == WallCornerType.Internal)
                                        {
                                            // This check includes OverlapAlign, unlike
                                            // IsSameSteppedMethodOnTheCorner, which pairs
                                            // OverlapAlign only with itself.
                                            if (Properties.SheathingProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.LocateToPassExternal
                                                    || Properties.SheathingProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.LocateToPassExternalOverlapStagger
                                                    || Properties.SheathingProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.LocateToPassExternalOverlapAlign)
                                            {
                                                // Calculate pass sheathing step size when the external method passes the external corner
                                                CalcSteppedOverlap(wallEnd, woodWall, false, woodWall.Thickness, 0, Properties.SheathingProps.ExternalCornerHoldback, 0, false, false);
                                                // Multipltiplay by -1 to make the second sheathing back the external corner.
                                                holdback = -Properties.SheathingProps.InternalCornerHoldback;
                                            }
                                            else // If the external method does not pass the external corner
                                            {
                                                // The external method does not pass the corner, so
                                                // the end sits at the wall end.
                                                holdback = 0;
                                            }
                                        }
                                        else if (cornerType == WallCornerType.External)
                                        {
                                            // When both walls use the same stepped internal
                                            // method, the External end steps back by thickness
                                            // only. The layer offsets, including this wall's
                                            // sheathing thickness, are set by CalcSteppedOverlap.
                                            if (IsSteppedInternalCorner(woodWall))
                                            {
                                                // when connecting walls inverse stepping sheathing methods, 
                                                // internal end uses only the cross appearance and no stepping, setting only thickness stepping for the external one
                                                holdback = -woodWall.Thickness;

                                                //Calcupte total thickness of sheathing of internal wall
                                                CalcSteppedOverlap(wallEnd, woodWall, true, 0, Properties.SheathingProps.InternalCornerHoldback,
                                                    Properties.SheathingProps.ExternalCornerHoldback, ((CommonWallProperties)Properties).SheathingThickness, true, false);
                                            }
                                            else // if connecting walls uses same stepping method on the corner
                                            {
                                                // Multipltiplay by -1 to make the sheathing back the external corner.
                                                holdback = -woodWall.Thickness - woodWall.SheathingThickness - Properties.SheathingProps.InternalCornerHoldback;
                                            }
                                        }
                                        else
                                        {
                                            // Multipltiplay by -1 to make the sheathing back the external corner.
                                            holdback = -woodWall.SheathingThickness - Properties.SheathingProps.InternalCornerHoldback;
                                        }
                                    } // If the internal method is not stepped
                                    else if (cornerType == WallCornerType.Miter)
                                    {
                                        // Miter handling here repeats the non-layer
                                        // IntegratedSpline branch further down, so changes must be
                                        // made in both places.
                                        if (IsSteppedInternalCorner(woodWall))
                                        {
                                            LineSeg targetSegmentEndA = wallEnd == WallInputEnd.End ? EndSegment : StartSegment;
                                            // false selects the inside-corner ordering for the
                                            // layer thickness totals in CalcSteppedMiter.
                                            CalcSteppedMiter(wallEnd, false, new LineEq(targetSegmentEndA));
                                            holdback = 0;
                                        }
                                        else if (Properties.SheathingProps.InternalCornerMethod == InternalCornerSheathingMethod.IntegratedSpline &&
                                            !ButtsEnd(woodWall, wallEnd))
                                        {
                                            // Under IntegratedSpline, a mitred end that does not
                                            // butt the connecting wall has no holdback. A butting
                                            // end gets the negative sheathing thickness below.
                                            holdback = 0;
                                        }
                                        // Multipltiplay by -1 to make the sheathing back the external corner.
                                        else
                                        {
                                            // The end stops short by the connecting wall's
                                            // sheathing thickness, with no internal corner
                                            // holdback added.
                                            holdback = -woodWall.SheathingThickness;
                                        }
                                    }
                                    else if (cornerType == WallCornerType.Stepped)
                                    {
                                        // The holdback is the distance from this end to the
                                        // connecting wall's outer sheet line, negated so the
                                        // panels stop short of it.
                                        holdback = -CalcSheathingCornerToLineHoldback(new LineEq(woodWall.AutoSheetZone.PlanOuterSegment), wallEnd);
                                    }
                                } // If this is not a material layer sheathing workflow
                                else
                                {
                                    // Each method below gives its own value for each corner type.
                                    // In the IntegratedSpline and default cases, corner types
                                    // other than Miter and Stepped keep zero.
                                    switch (Properties.SheathingProps.InternalCornerMethod)
                                    {
                                        // This is both pass internal and later pass external
                                        case InternalCornerSheathingMethod.DoubleMat:
                                            // For example, with sheathing 0.5 and internal
                                            // holdback 0.125: an Internal end gets -0.625, an
                                            // External end with thickness 5.5 gets -5.625, and any
                                            // other type gets -0.625.
                                            if (cornerType == WallCornerType.Internal)
                                            {
                                                // If 3/2 then the holdback to external corner becomes
                                                // the sheathing thickness of the connected wall
                                                holdback = -woodWall.SheathingThickness - Properties.SheathingProps.InternalCornerHoldback;
                                            }
                                            else if (cornerType == WallCornerType.External)
                                            {
                                                // If first sheathing end is with if spray (3/2) or reefer returns connecting wall 
                                                // at the support wall thickness, else return the wall width (ready wall).
                                                //LP-69722 If the connecting wall is in first sheathing mode, and its sheathing is selected to be on front side and the sheathing is not brought into the support wall,
                                                //then returnt he support wall.width + support thickness 
                                                holdback = -woodWall.Thickness - Properties.SheathingProps.InternalCornerHoldback;
                                            }
                                            else
                                            {
                                                // Multipltiplay by -1 to make the sheathing back the external corner.
                                                holdback = -woodWall.SheathingThickness - Properties.SheathingProps.InternalCornerHoldback;
                                            }
                                            // DoubleMat never falls into the Stagger or spline
                                            // cases.
                                            break;
                                        // This is both first pass internal and then pass external
                                        case InternalCornerSheathingMethod.SinglePassInt:
                                            // Under SinglePassInt the Internal end gets zero,
                                            // while the External end clears thickness, sheathing
                                            // and holdback. For example, 5.5 + 0.5 + 0.125 gives
                                            // -6.125.
                                            if (cornerType == WallCornerType.Internal)
                                            {
                                                // No Holdback is done on a (2/2)  or (1/2) sheathing
                                                holdback = 0;
                                            }
                                            else if (cornerType == WallCornerType.External)
                                            {
                                                // If first sheathing end is with (3/2) or (WIFIA EA 2/2) returns connecting wall 
                                                // at the support wall thickness, else return the wall width
                                                holdback = -woodWall.Thickness - woodWall.SheathingThickness - Properties.SheathingProps.InternalCornerHoldback;
                                            }
                                            else
                                            {
                                                // Multipltiplay by -1 to make the sheathing back the external corner.
                                                holdback = -woodWall.SheathingThickness - Properties.SheathingProps.InternalCornerHoldback;
                                            }
                                            // SinglePassInt sets a value for every corner type.
                                            break;
                                        // Stagger walls for sheathing
                                        case InternalCornerSheathingMethod.Stagger:
                                            // Stagger ignores the corner type and always adds the
                                            // internal holdback to the geometric distance.
                                            holdback = -CalcSheathingCornerToLineHoldback(new LineEq(woodWall.AutoSheetZone.PlanOuterSegment), wallEnd) - Properties.SheathingProps.InternalCornerHoldback;
                                            // Stagger sets a value for every corner type.
                                            break;
                                        // IntegratedSpline and unknown methods share this path,
                                        // but the spline-only zero below also checks the method,
                                        // so unknown methods with a butting Miter still get a
                                        // negative sheathing thickness.
                                        case InternalCornerSheathingMethod.IntegratedSpline:
                                        default:
                                            // Corner types other than Miter and Stepped keep the
                                            // zero set at the start.
                                            if (cornerType == WallCornerType.Miter)
                                            {
                                                // when connecting walls inverse stepping sheathing methods, 
                                                // internal end uses only the cross appearance and no stepping, setting only thickness stepping for the external one
                                                if (IsSteppedInternalCorner(woodWall))
                                                {
                                                    // Only Miter corners reach this point, so the
                                                    // stepped miter check uses the inside-corner
                                                    // ordering.
                                                    LineSeg targetSegmentEndA = wallEnd == WallInputEnd.End ? EndSegment : StartSegment;
                                                    CalcSteppedMiter(wallEnd, false, new LineEq(targetSegmentEndA));
                                                    holdback = 0;
                                                }
                                                else if (Properties.SheathingProps.InternalCornerMethod == InternalCornerSheathingMethod.IntegratedSpline &&
                                                    !ButtsEnd(woodWall, wallEnd))
                                                {
                                                    holdback = 0;
                                                }
                                                else
                                                {
                                                    holdback = -woodWall.SheathingThickness;
                                                }
                                            }
                                            else if (cornerType == WallCornerType.Stepped)
                                            {
                                                holdback = -CalcSheathingCornerToLineHoldback(new LineEq(woodWall.AutoSheetZone.PlanOuterSegment), wallEnd);
                                            }
                                            // Corner types other than Miter and Stepped keep zero.
                                            break;
                                    }
                                }
                            }
                            // Calculate holdback for non-perpendicular internal corner
                            else // If this is not a internal perpendicter corner
                            {
                                // when connecting walls inverse stepping sheathing methods, 
                                // internal end uses only the cross appearance and no stepping, setting only thickness stepping for the external one
                                if (cornerType == WallCornerType.Miter && IsSteppedInternalCorner(woodWall))
                                {
                                    // The target line is this wall's own end segment, as in the
                                    // outside-corner miter.
                                    LineSeg targetSegmentEndA = wallEnd == WallInputEnd.End ? EndSegment : StartSegment;
                                    CalcSteppedMiter(wallEnd, false, new LineEq(targetSegmentEndA));
                                    holdback = 0;
                                }
                                else if (Properties.SheathingProps.InternalCornerMethod == InternalCornerSheathingMethod.IntegratedSpline &&
                                !ButtsEnd(woodWall, wallEnd) && cornerType != WallCornerType.Stepped)
                                {
                                    // A non-butting spline corner keeps zero, except for the rule
                                    // that follows, which may override it at Internal-typed ends.
                                    holdback = 0;
                                }
                                else
                                {
                                    // The distance is taken to the connecting wall's outer sheet
                                    // line, and the internal holdback is added afterwards only for
                                    // methods other than spline.
                                    holdback = -CalcSheathingCornerToLineHoldback(new LineEq(woodWall.AutoSheetZone.PlanOuterSegment), wallEnd);
                                    // Multipltiplay by -1 to make the second sheathing back the first sheathing.
                                    if (Properties.SheathingProps.InternalCornerMethod != InternalCornerSheathingMethod.IntegratedSpline)
                                    {
                                        // The internal holdback is applied once here and is never
                                        // added by the spline override below.
                                        holdback = holdback - Properties.SheathingProps.InternalCornerHoldback;
                                    }
                                }


                                // LP-77545 added this condition to fix sheathing alignment issue with nonperpen walls that don't end up in a form Butt operation
                                // when part of the existing workflow.
                                if(Properties.SheathingProps.InternalCornerMethod == InternalCornerSheathingMethod.IntegratedSpline 
                                    && cornerType == WallCornerType.Internal
                                        && Math.Abs(PrimaryLineSegment.Angle(woodWall.PrimaryLineSegment, out bool arcTooLarge)) < Math.PI / 2){
                                    // This overrides any value set above, including the zero for
                                    // non-butting spline ends, when the lines meet at less than 90
                                    // degrees. The internal holdback is left out.
                                    holdback =  -CalcSheathingCornerToLineHoldback(new LineEq(woodWall.AutoSheetZone.PlanOuterSegment), wallEnd);
                                }
                            }

                        }
                        else
                        {
                            // Multipltiplay by -1 to make the sheathing back the external corner.
                            if (cornerType == WallCornerType.External)
                            {
                                // With no auto sheet zone on the connecting wall, only an External
                                // end stops short, and it stops by that wall's full thickness.
                                holdback = -woodWall.Thickness;
                            }
                        }
                    }
                    else if (woodWall.IsButtedBy(this) && AutoSheetZone != null && AutoSheetZone.IsSteppedOverlap)
                    {
                        // Intersect is called with false, which is assumed to mean the crossing
                        // must lie within both segments. The result selects which stepped butt
                        // mode CalcSteppedButt uses. The holdback stays at zero in either case.
                        if (PrimaryLineSegment.Intersect(woodWall.PrimaryLineSegment, out FPoint intersectionPoint, false))
                        {
                            //No ipmplementatio for auto sheathing butt holdbacks, but implenet for stepped sheathing buts
                            CalcSteppedButt(wallEnd, woodWall, true);
                        }
                        // No ipmplementatio for all butts holdbacks, but implenet for stepped sheathing buts
                        else
                        {
                            // Segments that do not meet still get stepped butt offsets, using the
                            // non-crossing mode.
                            CalcSteppedButt(wallEnd, woodWall, false);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// The Stepped pairing also requires this wall to have material layers, but the
        /// SteppedExternalCross pairing does not check for them. Both walls must use the same
        /// method.
        /// </summary>
        private bool IsSteppedInternalCorner(WoodWall connWall)
        {
            // Any mixed pairing, such as Stepped with SteppedExternalCross, returns false.
            return (Properties.MaterialLayersPropertiesList.Any() && Properties.SheathingProps.InternalMaterialLayerCornerMethod == InternalCornerMaterialLayerMethod.Stepped
                && connWall.Properties.SheathingProps.InternalMaterialLayerCornerMethod == InternalCornerMaterialLayerMethod.Stepped) ||
                    (Properties.SheathingProps.InternalMaterialLayerCornerMethod == InternalCornerMaterialLayerMethod.SteppedExternalCross
                && connWall.Properties.SheathingProps.InternalMaterialLayerCornerMethod == InternalCornerMaterialLayerMethod.SteppedExternalCross);
        }

        /// <summary>
        /// True when both walls pass the external corner compatibly. LocateToPassExternal and
        /// OverlapStagger count as the same, and OverlapAlign matches only itself.
        /// </summary>
        private bool IsSameSteppedMethodOnTheCorner(WoodWall connWall)
        {
            // Only the first pairing requires material layers on this wall.
            return (Properties.MaterialLayersPropertiesList.Any() &&
                (Properties.SheathingProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.LocateToPassExternal
                || Properties.SheathingProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.LocateToPassExternalOverlapStagger)
                && (connWall.Properties.SheathingProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.LocateToPassExternal
                || connWall.Properties.SheathingProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.LocateToPassExternalOverlapStagger)) ||
                    (Properties.SheathingProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.LocateToPassExternalOverlapAlign
                && connWall.Properties.SheathingProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.LocateToPassExternalOverlapAlign);
        }

        /// <summary>
        /// This sets each material layer's start or end overlap offset so the layer ends on the
        /// given line. Primary layers are measured from the right face, and other layers from the
        /// left face, with offsets built up through the layer stack. It changes
        /// MaterialLayersPropertiesList in place.
        /// </summary>
        private void CalcSteppedMiter(WallInputEnd wallEnd, bool externalCorner, LineEq line) {
            // The list is shared with Properties, so replacing items below changes the wall's
            // stored layer settings.
            List<MaterialLayerProperties> materialLayers = this.Properties.MaterialLayersPropertiesList;
            // The running thickness of primary layers is used to offset the right-face line inward
            // for each primary layer.
            float lastMaterialLayerThickness = 0;
            // The running thickness of non-primary layers is used to offset the left-face line for
            // each of those layers.
            float lastSheathingLayerThickness = 0;

            // Layers are processed in list order, so each layer's offset depends on the
            // thicknesses of the layers before it.
            for (int i = 0; i < materialLayers.Count(); i++)
            {
                MaterialLayerProperties materialLayerProperties = materialLayers[i];
                // A null line leaves every layer unchanged.
                if (line != null && materialLayerProperties.IsPrimaryLayer)
                {
                    // At inside corners a primary layer's own thickness is added before measuring,
                    // so it is measured at its far face. At outside corners it is measured at its
                    // near face.
                    if (!externalCorner)
                    {
                        lastMaterialLayerThickness += materialLayerProperties.MaterialThickness;
                    }
                    // Calculate the distance between the end of wall layer and the intersect point
                    LineEq rightLine = RightLine.ParallelDis(lastMaterialLayerThickness);
                    // The offset face line is intersected with the target line. The distance to
                    // the projected wall end then gives the overlap.
                    FPoint intersectionPoint = rightLine.Intersect(line);

                    LineSeg projectedRightSegment = RightSegment;
                    // The right segment is projected onto the offset line so the wall end point
                    // and the intersection lie on the same line.
                    projectedRightSegment = new LineSeg(rightLine.Project(projectedRightSegment[0]), rightLine.Project(projectedRightSegment[1]));
                    // The End uses the second point of the segment and the Start uses the first.
                    FPoint wallEndPoint = wallEnd == WallInputEnd.End ? projectedRightSegment[1] : projectedRightSegment[0];

                    // The distance has no sign, so the direction comes only from the corner type
                    // below. For example, a distance of 2.0 at an inside corner becomes -2.0, and
                    // then -2.0 minus the external holdback.
                    float nominalOverlapDistanceToWallEnd = intersectionPoint.Distance(wallEndPoint);
                    if (!externalCorner)
                    {
                        // Inside corners shorten primary layers and outside corners extend them.
                        nominalOverlapDistanceToWallEnd *= -1;
                    }

                    // Primary layers always subtract the external corner holdback, whatever the
                    // corner type.
                    nominalOverlapDistanceToWallEnd -= Properties.SheathingProps.ExternalCornerHoldback;

                    // The layer properties are rebuilt with the new offset rather than changed in
                    // place, then stored back at the same index.
                    materialLayerProperties = wallEnd == WallInputEnd.End ? MaterialLayerProperties.New_EndOverlapOffset(materialLayerProperties, nominalOverlapDistanceToWallEnd)
                        : MaterialLayerProperties.New_StartOverlapOffset(materialLayerProperties, nominalOverlapDistanceToWallEnd);

                    materialLayers[i] = materialLayerProperties;

                    if (externalCorner)
                    {
                        // At outside corners a primary layer's thickness is added after its own
                        // offset is set, so the next layer is measured past it.
                        lastMaterialLayerThickness += materialLayerProperties.MaterialThickness;
                    }
                }
                else if (line != null && !materialLayerProperties.IsPrimaryLayer)
                {

                    if (externalCorner)
                    {
                        // Non-primary layers reverse the order used for primary layers. At outside
                        // corners the thickness is added before measuring.
                        lastSheathingLayerThickness += materialLayerProperties.MaterialThickness;
                    }
                    // Calculate the distance between the end of wall layer and the intersect point
                    LineEq rightLine = LeftLine.ParallelDis(-lastSheathingLayerThickness);
                    FPoint intersectionPoint = rightLine.Intersect(line);

                    LineSeg projectedRightSegment = LeftSegment;
                    projectedRightSegment = new LineSeg(rightLine.Project(projectedRightSegment[0]), rightLine.Project(projectedRightSegment[1]));
                    FPoint wallEndPoint = wallEnd == WallInputEnd.End ? projectedRightSegment[1] : projectedRightSegment[0];

                    float nominalOverlapDistanceToWallEnd = intersectionPoint.Distance(wallEndPoint);
                    if (externalCorner)
                    {
                        // Outside corners shorten non-primary layers, the opposite sign to primary
                        // layers.
                        nominalOverlapDistanceToWallEnd *= -1;
                    }

                    // Non-primary layers subtract the internal corner holdback, while primary
                    // layers subtract the external one.
                    nominalOverlapDistanceToWallEnd -= Properties.SheathingProps.InternalCornerHoldback;

                    materialLayerProperties = wallEnd == WallInputEnd.End ? MaterialLayerProperties.New_EndOverlapOffset(materialLayerProperties, nominalOverlapDistanceToWallEnd)
                        : MaterialLayerProperties.New_StartOverlapOffset(materialLayerProperties, nominalOverlapDistanceToWallEnd);

                    materialLayers[i] = materialLayerProperties;

                    if (!externalCorner)
                    {
                        // At inside corners the thickness is added after this layer's offset, so
                        // the next layer is measured past it.
                        lastSheathingLayerThickness += materialLayerProperties.MaterialThickness;
                    }
                }
            }
        }
    }
}
