/*
 * Static helpers for a roof-framing entity manager: geometry and enum conversions, fascia end and
 * connection maintenance, and shipping-length checks. The main fascia path starts at
 * UpdateFasciaConnections. It builds connection objects for the non-fascia structurals it is given
 * and uses FindFasciaCutSegment and GetBestEndLine to find end lines to cut the fascia against. It
 * then lines its ends up with neighbouring fascias through AdjustFasciaEnds, and optionally lets
 * trim-to-fascia managers cut the connected members. ShippingLengthValidator hands the length rule
 * to the job's engineering setup and can let the user override a failed check.
 */
using System;
using System.Collections.Generic;
using Daldaren.Dependency;
using Daldaren.Entity;
using Daldaren.Errors;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities.RoofSolid;
using Daldaren.Shared.PackageDependency;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Accessory;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Stateless conversion helpers; every member is static and keeps no state between calls.
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// Returns the angle in radians between the plane's normal and the vertical axis, as atan2
        /// of the normal's horizontal length over its C component. For example, a normal of (0,0,1)
        /// gives 0, and (1,0,1) normalised to about (0.707,0,0.707) gives π/4. The first atan2
        /// argument is a distance and never negative, so the result lies between 0 and π.
        /// </summary>
        public static float GetPlanePitch(Plane3D plane)
        {
            // The normal is normalised first so that A, B and C are components of a unit vector
            // before they are fed to atan2.
            plane.Normalise();
            return (float)Math.Atan2(new FPoint(0, 0).Distance(new FPoint(plane.A, plane.B)), plane.C);
        }

        /// <summary>
        /// Converts a justification through MemberCalculator by mapping to MemberFixedSide and
        /// back. Both mapping helpers swap Left and Right, so the swaps cancel and only
        /// MemberCalculator's change relative to refSeg shows in the result.
        /// </summary>
        public static BasicEdge ConvertOrientedToVectorJustification(LineSeg refSeg, BasicEdge orientedJust)
        {
            return ConvertToBasicEdge(MemberCalculator.ConvertOrientedToVector(refSeg, ConvertToMemberFixedSide(orientedJust)));
        }

        public static BasicEdge ConvertVectorToOrientedJustification(LineSeg refSeg, BasicEdge vectorJust)
        {
            return ConvertToBasicEdge(MemberCalculator.ConvertVectorToOriented(refSeg, ConvertToMemberFixedSide(vectorJust)));
        }

        /// <summary>
        /// Maps Left to Right and Right to Left, keeps Center as Center, and maps any other enum
        /// value to Center through the initial default.
        /// </summary>
        private static MemberFixedSide ConvertToMemberFixedSide(BasicEdge justification)
        {
            MemberFixedSide result = MemberFixedSide.Center;

            switch (justification)
            {
                case BasicEdge.Left:
                    result = MemberFixedSide.Right;
                    break;
                case BasicEdge.Right:
                    result = MemberFixedSide.Left;
                    break;
                case BasicEdge.Center:
                    result = MemberFixedSide.Center;
                    break;
            }

            return result;
        }

        /// <summary>
        /// The inverse of ConvertToMemberFixedSide: it swaps Left and Right again, and unlisted
        /// values fall back to Center.
        /// </summary>
        private static BasicEdge ConvertToBasicEdge(MemberFixedSide side)
        {
            BasicEdge result = BasicEdge.Center;

            switch (side)
            {
                case MemberFixedSide.Left:
                    result = BasicEdge.Right;
                    break;
                case MemberFixedSide.Center:
                    result = BasicEdge.Center;
                    break;
                case MemberFixedSide.Right:
                    result = BasicEdge.Left;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Every direction except Inwards, including any unlisted value, becomes Outwards.
        /// </summary>
        public static RoofAccessoryPropDirection Convert(RoofAccessoryDirection d)
        {
            if (d == RoofAccessoryDirection.Inwards)
            {
                return RoofAccessoryPropDirection.Inwards;
            }

            return RoofAccessoryPropDirection.Outwards;
        }

        /// <summary>
        /// Unlisted justification values share the Center branch through the default label.
        /// </summary>
        public static RoofAccessoryPropJustification Convert(RoofAccessoryJustification j)
        {
            switch (j)
            {
                case RoofAccessoryJustification.Left:
                    return RoofAccessoryPropJustification.Left;
                case RoofAccessoryJustification.Right:
                    return RoofAccessoryPropJustification.Right;
                case RoofAccessoryJustification.Center:
                default:
                    return RoofAccessoryPropJustification.Center;
            }
        }
    }

    /// <summary>
    /// Keeps a fascia's end cuts, its joints with other fascias and the trimming of members it
    /// touches up to date after the fascia or its surroundings change.
    /// </summary>
    public class FasciaUtilities
    {
        public static void UpdateFasciaConnections(IRoofFascia fascia, IJobPortalEx jobPortal)
        {
            // Convenience overload: checks against the entities on the fascia's own level, passing
            // Filter a true flag and the IStructural type.
            IEnumerable<IEntity> structuralsToCheck = ((IEntity)fascia).ContainingLevel.Entities.Filter(true, typeof(IStructural));
            UpdateFasciaConnections(fascia, structuralsToCheck, jobPortal);
        }

        /// <summary>
        /// Each element of structuralsToCheck is cast to IStructural by the foreach, so the
        /// sequence must hold only IStructural entities.
        /// </summary>
        public static void UpdateFasciaConnections(IRoofFascia fascia, IEnumerable<IEntity> structuralsToCheck, IJobPortalEx jobPortal)
        {
            // connections holds the connection objects handed later to TrimToFascia,
            // streetCatentities holds the entities those connections were made with, and
            // otherFascias holds neighbouring fascias for AdjustFasciaEnds.
            List<IConnectionObject> connections = new List<IConnectionObject>();
            List<IRoofFascia> otherFascias = new List<IRoofFascia>();
            EntityCollection streetCatentities = new EntityCollection();
            foreach (IStructural st in structuralsToCheck)
            {
                // The fascia itself may be in the sequence, for example when it comes from the
                // overload that reads the whole level, so it is skipped.
                if (st != fascia)
                {
                    if (st is Daldaren.Entity.IAddinRoofDecking)
                    {
                        continue;
                    }

                    // Other fascias get no connection object here; they are only collected so
                    // AdjustFasciaEnds can snap or miter against them.
                    IRoofFascia  maybeFascia= st as IRoofFascia;
                    // don't needlessly create connection objects for fascia-to-fascia connections
                    if (maybeFascia != null)
                    {
                        otherFascias.Add(maybeFascia);
                    }
                    else
                    {
                        //do not create connection if the gable does not have contact surfaces
                        ILayinGableStructural gable = st as ILayinGableStructural;
                        if (gable != null && !gable.HasValidContactSurfaces)
                        {
                            //do nothing
                        }
                        else
                        {
                            // Only entities that actually produced a non-null connection become
                            // candidates for end cuts and trimming.
                            ConnectionObject con = jobPortal.Job.ConnectionManager.LocallyUpdateConnectionObject(fascia, st);
                            if (con != null)
                            {
                                connections.Add(con);
                                streetCatentities.Add(st);
                            }
                        }
                    }
                }
            }

            // Chooses which side of RefSeg the fascia's width lies on. A probe segment is offset
            // by twice the distance tolerance. If the roof's 2D cut polygon exists and the probe
            // midpoint falls outside it, the sign flips to -1, so the width points into the roof.
            // With no polygon the sign stays 1.
            float  sign = 1;
            LineSeg checkSeg = fascia.RefSeg.ParallelVectorDis(sign * Daldaren.Shared.Units.ToleranceDistance * 2);
            if (!object.Equals(fascia.RoofPlane.Get2DCutPlanePoly(), null) 
                && !fascia.RoofPlane.Get2DCutPlanePoly().IsPointInside(checkSeg.MidPoint))
            {
                sign *= -1;
            }

            //the Ref Seg is always the left side for a fascia.  Invert the sign
            if (fascia.Properties.Justification == FasciaJustification.Right)
            {
                // A right-justified fascia flips the sign once more, so a right-justified fascia
                // whose probe fell outside ends up with a sign of 1.
                sign *= -1;
            }

            EntitySegment firstSeg = null;
            EntitySegment lastSeg = null;
            LineSeg refSeg = fascia.RefSeg;
            // offsetSeg is the fascia's opposite long edge, a full TotalWidth away from RefSeg on
            // the side chosen above.
            LineSeg offsetSeg = refSeg.ParallelVectorDis(fascia.Properties.TotalWidth * sign);
            if (streetCatentities.Count > 0)
            {
                // The start cut is searched for from refSeg[0] toward refSeg[1]. The end cut
                // reuses the same search on reversed copies of both edges, so the search then runs
                // from refSeg[1].
                firstSeg = FindFasciaCutSegment(streetCatentities, refSeg, offsetSeg);

                //reverse the direction for the last
                LineSeg reverseRefSeg = new LineSeg(refSeg[1], refSeg[0]);
                LineSeg reverseOffsetSeg = new LineSeg(offsetSeg[1], offsetSeg[0]);
                lastSeg = FindFasciaCutSegment(streetCatentities, reverseRefSeg, reverseOffsetSeg);
            }
            // A cut line counts only if it passes through the matching end point of RefSeg; a line
            // found elsewhere along the fascia is ignored.
            bool hasFirstSeg = firstSeg != null && firstSeg.Eq2D.IsPointOn(refSeg[0]);
            bool hasLastSeg = lastSeg != null && lastSeg.Eq2D.IsPointOn(refSeg[1]);
            // Both ends use the two-segment Create overload. A single end passes true for the
            // start end and false for the finish end. With no usable cut line, Create is not
            // called.
            if (hasFirstSeg || hasLastSeg)
            {
                if (hasFirstSeg && hasLastSeg)
                {
                    fascia.Create(firstSeg, lastSeg);
                }
                else if (hasFirstSeg)
                {
                    fascia.Create(firstSeg, true);
                }
                else
                {
                    fascia.Create(lastSeg, false);
                }
            }
            // These display properties decide later whether fascia-to-fascia corners are mitered
            // or overlapped.
            DisplayRoofFasciaEndCutProperties dispRoofFasciaCutProps = jobPortal.Job.CreatePropertiesType<DisplayRoofFasciaEndCutProperties>();

            AdjustFasciaEnds(fascia,
                            otherFascias,
                            jobPortal.Job.ConnectionManager,
                            dispRoofFasciaCutProps);

            // Connected members are trimmed only when the fascia's TrimMembers property asks for
            // it, and this runs after the fascia's own ends have been set.
            if (fascia.Properties.TrimMembers)
            {
                TrimToFascia(fascia, connections, jobPortal);
            }
        }

        /// <summary>
        /// Tells every trim-to-fascia manager about the deleted fascia's ID for each structural it
        /// claims. If two managers claim the same structural, each one is notified.
        /// </summary>
        public static void HandleFasciaDelete(IRoofFascia fascia, IEnumerable<IEntity> structuralsToCheck, IJobPortalEx jobPortal)
        {
            EntityManagers trimToFasciaManagers = (EntityManagers)jobPortal.AllManagers.AllManagersOfType(typeof(IManageTrimToFascia));

            foreach (IManageTrimToFascia manager in trimToFasciaManagers)
            {
                foreach (IStructural st in structuralsToCheck)
                {
                    if (manager.IsMyEntity(st))
                    {
                        manager.HandleFasciaDelete(st as ITrimToFascia, fascia.ID);
                    }
                }
            }
        }

        /// <summary>
        /// Looks for an end line first along the outer edge and then along the inner edge, and
        /// returns null if neither gives a usable pair. For each edge it takes the nearest end line
        /// and that input entity's opposite trim line. If the edge's start point lies on different
        /// Fsign sides of the two lines, the line nearer the edge's far point is returned.
        /// </summary>
        private static EntitySegment FindFasciaCutSegment(EntityCollection connections, LineSeg outerRefSeg, LineSeg innerRefSeg)
        {
            // These are fresh nulls, so GetBestEndLine starts with no previous best point and
            // takes the first hit it finds.
            Enum outerEnd = null;
            IAllowFasciaInput outerFi = null;
            FPoint outerPt = null;
            // Find the convex segment of this side
            if (GetBestEndLine(connections, outerRefSeg, outerRefSeg[0], outerRefSeg[1], false, ref outerEnd, ref outerFi, ref outerPt))
            {
                EntitySegment convexSeg = new EntitySegment(outerFi, outerEnd);
                Enum oppositeEnd = outerFi.GetOppositeTrimLine(outerEnd);
                EntitySegment oppositeSeg = new EntitySegment(outerFi, oppositeEnd);
                if (convexSeg.Eq2D.Fsign(outerRefSeg[0]) != oppositeSeg.Eq2D.Fsign(outerRefSeg[0]))
                {
                    //NOTE: this condition of the if statement should not be necessary.
                    float convexDsq = convexSeg.Eq2D.DistanceSq(outerRefSeg[1]);
                    float oppDsq = oppositeSeg.Eq2D.DistanceSq(outerRefSeg[1]);
                    return convexDsq < oppDsq ? convexSeg : oppositeSeg;
                }
            }

            // Reached when the outer edge found nothing or its two lines left the start point on
            // the same side; the inner edge gets the same test.
            Enum innerEnd = null;
            IAllowFasciaInput innerFi = null;
            FPoint innerPt = null;
            // Find the concave segment
            if (GetBestEndLine(connections, innerRefSeg, innerRefSeg[0], innerRefSeg[1], false, ref innerEnd, ref innerFi, ref innerPt))
            {
                EntitySegment convexSeg = new EntitySegment(innerFi, innerEnd);
                Enum oppositeEnd = innerFi.GetOppositeTrimLine(innerEnd);
                EntitySegment oppositeSeg = new EntitySegment(innerFi, oppositeEnd);
                // Side is tested against the inner start point and distance is measured to the
                // inner far point, matching the outer edge handling.
                if (convexSeg.Eq2D.Fsign(innerRefSeg[0]) != oppositeSeg.Eq2D.Fsign(innerRefSeg[0]))
                {
                    //NOTE: this condition of the if statement should not be necessary.
                    float convexDsq = convexSeg.Eq2D.DistanceSq(innerRefSeg[1]);
                    float oppDsq = oppositeSeg.Eq2D.DistanceSq(innerRefSeg[1]);
                    return convexDsq < oppDsq ? convexSeg : oppositeSeg;
                }
            }
            return null;
        }

        //Adjusts the ends of an existing fascia and whatever is in the structuralsToCheck so that their ends line up
        private static void AdjustFasciaEnds(IRoofFascia roofFascia, 
                                             List<IRoofFascia> otherRoofFasciaEntities, 
                                             IConnectionManager connManager,
                                             DisplayRoofFasciaEndCutProperties dispRoofFasciaCutProps)
        {
            // With no neighbouring fascias there is nothing to line up, so the early return skips
            // the work.
            if (otherRoofFasciaEntities.Count == 0)
            {
                return;
            }

            LineSeg refSegEdge = roofFascia.LeftSide;
            LineSeg refSegOtherEdge = roofFascia.RightSide;

            // Soffit-lineal and outlooker pairs are skipped in either order, so those two types
            // are never snapped to each other here.
            foreach (IRoofFascia otherRoofFascia in otherRoofFasciaEntities)
            {
                //assume that the user *wants* to trim the outlooker off of the live end - don't attempt to snap
                if (otherRoofFascia.Properties.FasciaType == FasciaType.SoffitLineal && roofFascia.Properties.FasciaType == FasciaType.Outlooker)
                {
                    continue;
                }
                else if (otherRoofFascia.Properties.FasciaType == FasciaType.Outlooker && roofFascia.Properties.FasciaType == FasciaType.SoffitLineal)
                {
                    continue;
                }

                if (roofFascia != otherRoofFascia)
                {
                    // A connection object is refreshed for the pair. The pair is skipped when
                    // there is no connection, when the contact is a left or right butt, or when
                    // the reference segments are parallel within the slope tolerance.
                    ConnectionObject conObj = connManager.LocallyUpdateConnectionObject(roofFascia, otherRoofFascia);
                    //if there is no connection or the connection is butted then don't do anything.
                    if (null == conObj || conObj.Geometry == ContactGeometry.Butt_L || conObj.Geometry == ContactGeometry.Butt_R)
                    {
                        continue;
                    }

                    //fascias should never be parallel, so
                    if (roofFascia.RefSeg.IsParallel(otherRoofFascia.RefSeg, Daldaren.Shared.Units.ToleranceSlope))
                    {
                        continue;
                    }

                    LineSeg otherRefSegEdge = otherRoofFascia.LeftSide;
                    LineSeg otherRefSegOtherEdge = otherRoofFascia.RightSide;

                    // Ends are adjusted only when the two fascias' side edges share an end point.
                    if (LinearMemberUtilities.HasCommonEndPoint(refSegEdge, refSegOtherEdge, otherRefSegEdge, otherRefSegOtherEdge))
                    {
                        // The job-level non-collinear end cut setting chooses a miter; any other
                        // value falls through to the overlap rule.
                        if (dispRoofFasciaCutProps.RoofFasciaEndCutProps.NonCollinearEndCut == RoofFasciaEndCutProperties.FasciaEndCutType.Miter)
                        {
                            RoofMemberEntityUtilities.TrimMiter(roofFascia, otherRoofFascia);
                        }
                        else 
                        {
                            OverlapFasciaMembersWithClosestToOriginPriority(roofFascia, otherRoofFascia);
                        }

                        // Both fascias are rebuilt before their parents are told about
                        // UpdateConnections, so the notifications see the adjusted geometry.
                        roofFascia.Rebuild();
                        otherRoofFascia.Rebuild();
                        roofFascia.Parent.EntityChanged(roofFascia, EntityChangeType.UpdateConnections);
                        otherRoofFascia.Parent.EntityChanged(otherRoofFascia, EntityChangeType.UpdateConnections);
                    }
                }
            }
        }

        /// <summary>
        /// For each connection it takes the entity on the far side from the fascia. If that entity
        /// implements ITrimToFascia, every manager that claims it trims it against the fascia using
        /// that connection.
        /// </summary>
        private static void TrimToFascia(IRoofFascia fascia, IEnumerable<IConnectionObject> localConnections, IJobPortalEx jobPortal)
        {
            EntityManagers trimToFasciaManagers = (EntityManagers)jobPortal.AllManagers.AllManagersOfType(typeof(IManageTrimToFascia));

            foreach (IConnectionObject con in localConnections)
            {
                ITrimToFascia connectingStructural = (con.Supported == fascia ? con.Supporter : con.Supported) as ITrimToFascia;
                if (connectingStructural != null)
                {
                    foreach (IManageTrimToFascia manager in trimToFasciaManagers)
                    {
                        if (manager.IsMyEntity(connectingStructural))
                        {
                            manager.TrimToFascia(connectingStructural, fascia, con);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the input entity and end line whose hit point is nearest fixedPt among all
        /// structurals whose AutoEndTrussInputEntity implements IAllowFasciaInput. The best values
        /// go back through the ref parameters, and the return value is true only when an end and an
        /// entity were found.
        /// </summary>
        private static bool GetBestEndLine(EntityCollection InterferenceStructs, LineSeg refLine, FPoint fixedPt, FPoint directionalPt, bool away, ref Enum bestEnd, ref IAllowFasciaInput bestAt, ref FPoint bestPt)
        {
            foreach (IStructural s in InterferenceStructs)
            {
                IAllowFasciaInput thisAt = s.AutoEndTrussInputEntity as IAllowFasciaInput;
                if (thisAt != null)
                {
                    FPoint thisPt;
                    // The away flag and the trailing false are passed straight through to
                    // FindAutoEndLine. A null end means this entity has no line along refLine.
                    Enum thisEnd = thisAt.FindAutoEndLine(refLine, fixedPt, directionalPt, away, out thisPt, false);
                    if (thisEnd != null)
                    {
                        if (bestPt != null)
                        {
                            float bestDist = fixedPt.DistanceSq(bestPt);
                            // Squared distances are compared, and only a strictly closer point
                            // replaces the best one, so on a tie the entity met first wins.
                            if (fixedPt.DistanceSq(thisPt) < bestDist)
                            {
                                bestPt = thisPt;
                                bestEnd = thisEnd;
                                bestAt = thisAt;
                            }
                        }
                        else
                        {
                            bestPt = thisPt;
                            bestEnd = thisEnd;
                            bestAt = thisAt;
                        }
                    }
                }
            }
            return (bestEnd != null && bestAt != null);
        }

        /// <summary>
        /// Picks which fascia goes first in TrimOverlap. When exactly one is horizontal, the
        /// non-horizontal one is passed first. Otherwise the longer one is passed first, following
        /// the existing comments that the longer one is trimmed.
        /// </summary>
        private static void OverlapFasciaMembersWithClosestToOriginPriority(IRoofFascia fascia, IRoofFascia otherFascia)
        {
            bool hFasciaIsHorizontal = fascia.RefSegment3D.IsHorizontal();
            bool hOtherFasciaIsHorizontal = otherFascia.RefSegment3D.IsHorizontal();
            // if this fascia is horizontal and the other is not then the other is trimmed to this fascia, vise versa if this fascia is not horizontal
            if (!hFasciaIsHorizontal && hOtherFasciaIsHorizontal)
            {
                RoofMemberEntityUtilities.TrimOverlap(fascia, otherFascia);
            }
            else if (hFasciaIsHorizontal && !hOtherFasciaIsHorizontal)
            {
                RoofMemberEntityUtilities.TrimOverlap(otherFascia, fascia);
            }
            // if both fascias are horizontal or both fascias are not horizontal then the long one is trimmed to the shorter one
            else
            {
                // With both horizontal, fascia 12 long and otherFascia 8, the other is shorter, so
                // fascia goes first. When the lengths are equal within the tolerance, the test
                // fails and otherFascia goes first.
                if ((otherFascia.RefSeg.Length()).IsLessThan(fascia.RefSeg.Length(), Daldaren.Shared.Units.ToleranceDistance))
                {
                    RoofMemberEntityUtilities.TrimOverlap(fascia, otherFascia);
                }
                else
                {
                    RoofMemberEntityUtilities.TrimOverlap(otherFascia, fascia);
                }
            }
        }
    }

    /// <summary>
    /// Checks member lengths against the job's shipping length limit, either silently or with a
    /// prompt that lets the user accept an overlong member.
    /// </summary>
    public class ShippingLengthValidator
    {
        /// <summary>
        /// A failed check shows a caution message with Yes and No buttons, and the result becomes
        /// true only if the user answers Yes. A length that passes never shows the message.
        /// </summary>
        public static bool PassShippingLengthWithMsg(float length, IMaterial mat, MaterialEntityType matType, IJobPortalEx jobPortal)
        {
            bool valid = PassShippingLength(length, mat, matType, jobPortal);
            if (!valid)
            {
                valid = Daldaren.Shared.DisplayProperties.DisplayPropertiesBaseMessaging.ShowMessage(
                                    Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel.Caution,
                                    Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.EXCEEDS_SHIPPING_LENGTH),
                                    Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.OVERRIDE_SHIPPING_LENGTH_LIMIT_PROMPT),
                                    Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.YesNo,
                                    Daldaren.LocalizedStrings.Strings.ID.EXCEEDS_SHIPPING_LENGTH.ToString())
                                == Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Yes;
            }

            return valid;
        }

        /// <summary>
        /// The rule itself sits in the job's structure check settings; this method only forwards
        /// the material, its entity type and the length.
        /// </summary>
        public static bool PassShippingLength(float length, IMaterial mat, MaterialEntityType matType, IJobPortalEx jobPortal)
        {
            return jobPortal.Job.EngineeringSetup.StructureCheckSettings.PassesShippingLength(mat, matType, length);
        }

        /// <summary>
        /// Roof solid overload: it uses the entity's selected instance material and its material
        /// type.
        /// </summary>
        public static bool PassShippingLength(float length, Daldaren.Entity.IAddinRoofSolid entity, IJobPortalEx jobPortal)
        {
            return PassShippingLength(length, entity.Properties.Material.SelectedInstanceMaterial, entity.MaterialType, jobPortal);
        }

        /// <summary>
        /// Same prompt behaviour as the material overload, built on the roof solid check.
        /// </summary>
        public static bool PassShippingLengthWithMsg(float length, Daldaren.Entity.IAddinRoofSolid entity, IJobPortalEx jobPortal)
        {
            bool valid = PassShippingLength(length, entity, jobPortal);
            if (!valid)
            {
                valid = Daldaren.Shared.DisplayProperties.DisplayPropertiesBaseMessaging.ShowMessage(
                                    Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel.Caution,
                                    Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.EXCEEDS_SHIPPING_LENGTH),
                                    Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.OVERRIDE_SHIPPING_LENGTH_LIMIT_PROMPT),
                                    Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.YesNo,
                                    Daldaren.LocalizedStrings.Strings.ID.EXCEEDS_SHIPPING_LENGTH.ToString())
                                == Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.Yes;
            }

            return valid;
        }
    }
}
