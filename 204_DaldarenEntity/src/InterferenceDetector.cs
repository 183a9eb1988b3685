/*
 * Decides whether two wood wall members clash in the wall elevation and, if they do, builds an
 * ElevationInterferenceOccurrence describing the overlap. The extension methods let any
 * interference member supply its regions and parent component, preferring the data held by the
 * internal interface and falling back to the public polygon and Parent. Interferes first screens
 * out strap pairs that cannot clash and then tests the region collections for intersection. It
 * then checks that the members' side spans overlap and clips the two polygons to get the shared
 * area. Overlaps that are too small, allowed by blocking or header rules, or treated as notching
 * are dropped unless the user-allowed notching case applies, and the type stored on the occurrence
 * depends on external members, resolver rules and whether wall design is available.
 */
using System;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Reactions;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.Utilities;
using Daldaren.Defaults.Interfaces;
using Region2DCollection = Daldaren.Woodwall.Utilities.Region2DCollection;
using MemberType = Daldaren.Member.MemberType;
using Daldaren.ServiceInterfaces.WallNotching;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Engineering;
using Daldaren.Entity.Wall.Anchor;

namespace Daldaren.Entity
{
    internal static class WoodWallInterferenceMemberExtension
    {
        internal static Region2DCollection GetInterferenceRegions(this IWoodWallInterferenceMember woodWallInterferenceMember)
        {
            IInternalWoodWallInterferenceMember internalWoodWallInterferenceMemeber = woodWallInterferenceMember as IInternalWoodWallInterferenceMember;

            // An internal member supplies its stored Regions; any other implementation gets a
            // collection built from its Poly.
            return internalWoodWallInterferenceMemeber != null
                ? internalWoodWallInterferenceMemeber.Regions
                : new Region2DCollection(woodWallInterferenceMember.Poly);
        }

        internal static IWoodWallComponent GetParentComponent(this IWoodWallInterferenceMember woodWallInterferenceMember)
        {
            IInternalWoodWallInterferenceMember internalWoodWallInterferenceMemeber = woodWallInterferenceMember as IInternalWoodWallInterferenceMember;

            // The fallback casts Parent with as, so a parent that is not an IWoodWallComponent
            // yields null.
            return internalWoodWallInterferenceMemeber != null
                ? internalWoodWallInterferenceMemeber.ParentComponent
                : woodWallInterferenceMember.Parent as IWoodWallComponent;
        }
    }
    internal static class  InterferenceDetector
    {
        #region Methods

        internal static bool Interferes(IWoodWallInterferenceMember member1, IWoodWallInterferenceMember member2)
        {
            ElevationInterferenceOccurrence retVal;
            // Convenience overload for callers that only need the yes/no answer; the occurrence is
            // discarded.
            return Interferes(member1, member2, out retVal);
        }
        
        internal static bool Interferes(IWoodWallInterferenceMember member1, IWoodWallInterferenceMember member2, out ElevationInterferenceOccurrence interferingOccurence)
        {
            // The occurrence stays null on every path that does not find a reportable overlap, and
            // the return value is simply whether it was set.
            interferingOccurence = null;

            // A member never interferes with itself
            if (member1 == member2)
                return false;


            // STRAPPING EXCEPTIONS
            StrappingEntity strap1 = member1 as StrappingEntity;
            StrappingEntity strap2 = member2 as StrappingEntity;
            // Strap rules: under the NoInterferenceDetection configuration any pair involving a
            // strap is skipped, a strap never clashes with a non-strap, and loose or loose-end
            // straps are ignored. Straps on a different primary/secondary layer or a different
            // layer number also never clash, so only two fixed straps on the same layer go on to
            // the geometric test.
            if (strap1 != null || strap2 != null)
            {
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NoInterferenceDetection))
                    return false;

                if (strap2 == null || strap1 == null)
                    return false;

                if(strap1.IsLooseMember || strap2.IsLooseMember || strap1.IsLooseEndMember || strap2.IsLooseEndMember)
                    return false;

                if (strap1.IsPrimaryLayer != strap2.IsPrimaryLayer || strap1.LayerNumber != strap2.LayerNumber)
                    return false;
            }


            // This converted tolerance is used only on the NoInterferenceDetection path of the
            // intersection test below.
            float internalToleranceDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1.35e-05f, Daldaren.Shared.Units.LengthUnits.IF);

            // The region intersection is the first geometric filter, and only the
            // NoInterferenceDetection configuration passes a tolerance to it. Nothing further is
            // computed when the regions do not intersect.
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NoInterferenceDetection) ?
                member1.GetInterferenceRegions().Intersects(member2.GetInterferenceRegions(), internalToleranceDistance) :
                member1.GetInterferenceRegions().Intersects(member2.GetInterferenceRegions()))
            {
                float rightSideLocation = member1.RightSideLocation;
                float leftSideLocation = member1.LeftSideLocation;

                float otherRightSideLocation = member2.RightSideLocation;
                float otherLeftSideLocation = member2.LeftSideLocation;

                // The same tolerance is used both by the overlap test and as the minimum accepted
                // length of the overlap segment.
                float tolerance = Shared.Units.TolSixteenthInchToInternal;

                bool shouldCheckInterference = true;

                bool member1IsStripBrace = member1 is IStripBraceMember;
                bool member2IsStripBrace = member2 is IStripBraceMember;

                // When exactly one member is a strip brace, the other must be an IWoodWallMember
                // that passes CanInterfereWithStripBracing. Two strip braces, or two non-brace
                // members, are always checked.
                if (member2IsStripBrace && !member1IsStripBrace)
                {
                    // only certain members can interfere with a brace strip
                    IWoodWallMember otherMemberWWM = member1 as IWoodWallMember;
                    shouldCheckInterference = (otherMemberWWM != null) && CanInterfereWithStripBracing(otherMemberWWM);
                }
                else if (member1IsStripBrace && !member2IsStripBrace)
                {
                    // only certain members can interfere with a brace strip
                    IWoodWallMember otherMemberWWM = member2 as IWoodWallMember;
                    shouldCheckInterference = (otherMemberWWM != null) && CanInterfereWithStripBracing(otherMemberWWM);
                }


                if (shouldCheckInterference)
                {
                    // Each member's right and left side locations become the ends of a segment, so
                    // the Overlap call compares the two side spans. For example, spans of 0 to 3.5
                    // and 2 to 5 share 2 to 3.5, and that shared length (1.5) is later stored on
                    // the occurrence.
                    LineSeg thisLeftRight = new LineSeg(0, rightSideLocation, 0, leftSideLocation, DefaultConstants.Walls.TolWallRegion);
                    LineSeg otherLeftRight;
                    LineSeg otherArm = new LineSeg(0, otherRightSideLocation, 0, otherLeftSideLocation, DefaultConstants.Walls.TolWallRegion);

                    const float OTHER_MINIMUM_LENGTH = 0.0025f;

                    // Both conditions must hold: Overlap must succeed with the given minimum
                    // length, and the resulting segment must be at least the sixteenth-inch
                    // tolerance long.
                    if (thisLeftRight.Overlap(otherArm, tolerance, out otherLeftRight, OTHER_MINIMUM_LENGTH) &&
                        otherLeftRight.Length() >= tolerance)
                    {
                        // Determine the actual intersection
                        PolygonN thisPoly = member1.Poly;
                        PolygonN otherPoly = member2.Poly;

                        // The polygons are clipped as convex shapes. A null result, or one with
                        // fewer than three points (a shared edge or corner), has no area and is
                        // not reported.
                        PolygonN intersection = thisPoly.ClipConvexToConvex(otherPoly);
                        if (intersection != null && intersection.NumPoints > 2)
                        {
                            bool isUserAllowedHappyInterferenceSituation = false;

                            // The user-allowed notching check applies only when both members are
                            // IWoodWallMember; otherwise the flag stays false.
                            IWoodWallMember castedMember1 = member1 as IWoodWallMember;
                            if (castedMember1 != null)
                            {
                                IWoodWallMember castedMember2 = member2 as IWoodWallMember;
                                if (castedMember2 != null)
                                {
                                    isUserAllowedHappyInterferenceSituation = IsUserAllowedInterferenceSituation(castedMember1, castedMember2);
                                }
                            }

                            // A user-allowed notching pair is always reported. Any other pair is
                            // reported only if the overlap is large enough, is not allowed by a
                            // blocking or header rule, and is not a notching situation.
                            if ((IsSizeSignificant(intersection) && !IsInterferenceIntentional(member1, member2) && !IsInterferenceANotchingSituation(member1, member2, thisPoly, otherPoly, intersection)) || isUserAllowedHappyInterferenceSituation)
                            {
                                // The parent component of member1 is dereferenced directly, so
                                // member1 must have one at this point.
                                IWall containingWall = member1.GetParentComponent().ParentWall;
                                if(containingWall != null)
                                {
                                    // Elevation always displays beginning at left coordinate, even if the wall
                                    // begins at the right coordinate
                                    if(containingWall.StartsAtRightEnd)
                                        intersection = containingWall.MirrorElevation(intersection);
                                }

                                // Pairs reported only because notching is allowed are marked
                                // InformationOnly; all others are Other.
                                InterferenceType interferenceType = isUserAllowedHappyInterferenceSituation ? InterferenceType.InformationOnly : InterferenceType.Other;

                                if (member1 is ExternalInterferenceMember || member2 is ExternalInterferenceMember)
                                {
                                    InterferenceType forcedType;
                                    // A temporary occurrence is built just to ask the resolver for
                                    // a rule. If a rule exists, its forced type replaces the
                                    // computed one.
                                    if(AutoInterferenceResolver.HasInterferenceTypeRule(new ElevationInterferenceOccurrence(member1, member2, intersection, otherLeftRight.Length()), containingWall as IWoodWall, out forcedType))
                                    {
                                        interferingOccurence = new ElevationInterferenceOccurrence(member1, member2, intersection, otherLeftRight.Length(), forcedType);
                                    }
                                    else
                                    {
                                        interferingOccurence = new ElevationInterferenceOccurrence(member1, member2, intersection, otherLeftRight.Length(), interferenceType);
                                    }
                                }
                                else if(ProgramConfiguration.IsWallDesignSupported() && WallDesignEngineUtility.EngineExists)
                                {
                                    // If walls can be designed, the occurrence carries its interference type
                                    interferingOccurence = new ElevationInterferenceOccurrence(member1, member2, intersection, otherLeftRight.Length(), interferenceType); 
                                }
                                else
                                {
                                    // Without an external member and without wall design support,
                                    // the occurrence is created without an explicit interference
                                    // type.
                                    interferingOccurence = new ElevationInterferenceOccurrence(member1, member2, intersection, otherLeftRight.Length());
                                }
                            }
                        }
                    }
                }          
            }

            return (interferingOccurence != null);
        }

        /// <summary>
        /// Uses the bounding box of the clipped polygon: both width and height must exceed
        /// ToleranceDistance. A sliver 2 units wide but only as tall as the tolerance returns
        /// false.
        /// </summary>
        private static bool IsSizeSignificant(PolygonN intersection)
        {
            float width = System.Math.Abs(intersection.Right() - intersection.Left());
            float height = System.Math.Abs(intersection.Top() - intersection.Bottom());
            if ((width > Daldaren.Shared.Units.ToleranceDistance) && (height > Daldaren.Shared.Units.ToleranceDistance))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Order of checks: strap pairs are never intentional, then the blocking allowances for
        /// either side are checked, then the header allowances between two WoodWallMembers.
        /// </summary>
        private static bool IsInterferenceIntentional(IWoodWallInterferenceMember member1, IWoodWallInterferenceMember member2)
        {
            // NOTE: This is an interference entry exception list.  Interferences are allowed to happen under the following situations

            // Check to see if a blocking component has allowed certain members to interfere with itself.
            IBlockingComponent blocking1 = member1.GetParentComponent() as IBlockingComponent;
            IBlockingComponent blocking2 = member2.GetParentComponent() as IBlockingComponent;
            WoodWall woodWall = member1.GetParentComponent().ParentWall as WoodWall;

            // exception for strapping bracers
            if (member1 is StrappingEntity && member2 is StrappingEntity)
                return false;

            // Each blocking component is asked about the member on the other side, so the check
            // covers a blocking member appearing as either member1 or member2.
            if (blocking1 != null && member2 is WoodWallMember && woodWall.IsBlockingInterferenceAllowed(blocking1, member2 as WoodWallMember)) return true;
            if (blocking2 != null && member1 is WoodWallMember && woodWall.IsBlockingInterferenceAllowed(blocking2, member1 as WoodWallMember)) return true;


            WoodWallMember wallMember1 = member1 as WoodWallMember;
            if (wallMember1 != null)
            {
                WoodWallMember wallMember2 = member2 as WoodWallMember;
                if (wallMember2 != null)
                {
                    // check for header exceptions
                    if (wallMember1.Parent is IHeader)
                    {
                        if (woodWall.IsHeaderInterferenceAllowed(wallMember1, wallMember2)) return true;
                    }
                    else if (wallMember2.Parent is IHeader)
                    {
                        if (woodWall.IsHeaderInterferenceAllowed(wallMember2, wallMember1)) return true;
                    }
                }
            }

            return false;
        }

        private static bool IsInterferenceANotchingSituation(IWoodWallInterferenceMember member1, IWoodWallInterferenceMember member2, PolygonN wm1Poly, PolygonN wm2Poly, PolygonN intersection)
        {
            // Only two concrete WoodWallMember instances are passed to the notching generator; any
            // other pair is never treated as notching.
            bool isNotchingException = false;
            WoodWallMember memberA = member1 as WoodWallMember;
            WoodWallMember memberB = member2 as WoodWallMember;
            if (memberA != null && memberB != null)
            {
                isNotchingException = WallNotchingGenerator.IsInterferenceANotchingSituation(memberA, memberB, wm1Poly, wm2Poly, intersection);
            }
            return isNotchingException;
        }

        public static bool IsUserAllowedInterferenceSituation(IWoodWallMember member1, IWoodWallMember member2)
        {
            // True when at least one member has notching turned on and their center lines are not
            // parallel. Parallel, side-by-side members are never allowed through this rule.
            if (ShouldMemberNotch(member1) || ShouldMemberNotch(member2))
            {
                // notching is allowed and there are members that want to notch, only if this is not a side by side situation
                if (!member1.CenterLine.IsParallel(member2.CenterLine))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// A non-vertical member qualifies only as a Horizontal member. A vertical member qualifies
        /// as a king stud of an opening, as a mirror king stud in any component, as a member of a
        /// beam pocket, or as part of auto-created critical studs that are not nailers. Every other
        /// member returns false.
        /// </summary>
        private static bool CanInterfereWithStripBracing(IWoodWallMember otherMember)
        {
            IWoodWallComponent otherParent = otherMember.ParentComponent;

            if (!otherMember.IsVertical)
            {
                if (otherMember.Type == MemberType.Horizontal)
                    return true;
            }
            else
            {
                // King stud of an opening, or a mirror king stud
                if (((otherParent.ComponentTypeName == WoodWallComponent.Opening) && (otherMember.Type == MemberType.King)) || (otherMember.Type == MemberType.MirrorKing))
                    return true;

                // beam pocket
                if (otherParent.ComponentTypeName == WoodWallComponent.BeamPocket)
                    return true;

                // auto-created critical studs that are not nailers
                if (otherParent.ComponentTypeName == WoodWallComponent.CriticalStud)
                {
                    // The cast relies on a CriticalStud component being a CriticalStuds instance.
                    CriticalStuds criticalStuds = otherParent as CriticalStuds;

                    if (criticalStuds.IsAutoCreated && !criticalStuds.IsNailer)
                        return true;
                }
            }

            return false;
        }


        public static bool ShouldMemberNotch(IWoodWallMember member)
        {
            // Reads only the Notch flag from the member's properties.
            return member.Properties.Notch;
        }

        #endregion Methods
    }
}
