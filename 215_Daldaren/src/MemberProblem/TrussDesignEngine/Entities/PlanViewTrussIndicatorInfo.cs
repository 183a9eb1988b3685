/*
 * Collects, once at construction, what the floor truss plan view needs to draw indicators. It
 * gathers the horizontal top-chord and plank members, the longest side of the truss plan polygon
 * and the side opposite it, and a transformer from truss coordinates to plan coordinates. It also
 * copies the two plan display flags from the program view settings. Callers should check IsValid
 * first, because on an invalid truss every other property stays null or false.
 */
namespace MemberProblem.TrussDesignEngine.Entities
{
    using System.Collections.Generic;
    using System.Linq;
    using Daldaren.Engineering;
    using Daldaren.Entity;
    using Daldaren.Geometry;
    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared;
    using Daldaren.Shared.DisplayProperties;
    using Daldaren.Shared.DisplayProperties.Truss;
    using Daldaren.Utilities;
    using LormeNix.DisplayProperties;
    using static Daldaren.Shared.Vector2DStruct;

    /// <summary>
    /// Data needed to show indicators on the floor truss plan view
    /// </summary>
    internal class PlanViewTrussIndicatorInfo
    {
        public PlanViewTransformer Transform { get; }
        public LineSeg LongestSeg { get; }
        public LineSeg OppositeSeg { get; }
        public List<TrussDesignWoodMember> HorizontalTopChordMembers { get; }
        public bool IsValid { get; }
        public bool DisplayFloorTrussVerticals { get; }
        public bool DisplayFloorTrussNonVerticalWebs { get; }

        public PlanViewTrussIndicatorInfo(IExposesMemberProblemTruss parentTruss)
        {
            ViewProperties vp = ProgramSettings.ViewProperties;
            // Only floor trusses that are also IStructural get data, and only when the view
            // settings exist and at least one of the two plan display options is on. A null truss
            // fails here before any member is touched.
            if(parentTruss != null
                && parentTruss.BuildType == TrussBuildType.Floor
                && parentTruss is IStructural parentTrussAsStructure
                && vp != null
                && (vp.DisplayTrussVerticalInPlan || vp.DisplayTrussWebIntersectionsInPlan))
            {
                // Keeps wood members of the listed top-chord and web-plank types whose reference
                // segment is horizontal within the angle tolerance. A sloped top chord is
                // therefore left out.
                this.HorizontalTopChordMembers = parentTruss.TrussDesignEntities.Filter<TrussDesignWoodMember>(true)
                    .Where((a) => (a.Member.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.TopChordUnit
                    || a.Member.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.TopChordUnitHorizontalTail
                    || a.Member.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.TopChordUnitHorizontalTailStudAligned
                    || a.Member.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.WebPlank
                    || a.Member.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.WebPlankHorizontal
                    || a.Member.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.WebPlankHorizontalPlankVertical)
                    && a.ReferenceSegment.IsHorizontal(Units.ToleranceAngle)).ToList();

                // The opposite side is looked up from the longest side's start index, with the
                // angle tolerance converted to radians.
                int iIndexStartOfLongest = parentTrussAsStructure.PlanPolygon.iIndexStartOfLongestSide();
                int iIndexStartOfOpposite = parentTrussAsStructure.PlanPolygon.IndexStartOfSideOppLongestIndex(iIndexStartOfLongest, Units.ToleranceAngleInRadians);

                // The end point wraps to index 0 when the side starts at the last vertex. For
                // example, in a four-point polygon whose longest side starts at index 3, the
                // segment runs from point 3 to point 0.
                this.LongestSeg = new LineSeg(parentTrussAsStructure.PlanPolygon.Points[iIndexStartOfLongest], parentTrussAsStructure.PlanPolygon.Points[iIndexStartOfLongest + 1 == parentTrussAsStructure.PlanPolygon.Points.Length ? 0 : iIndexStartOfLongest + 1]);
                this.OppositeSeg = new LineSeg(parentTrussAsStructure.PlanPolygon.Points[iIndexStartOfOpposite], parentTrussAsStructure.PlanPolygon.Points[iIndexStartOfOpposite + 1 == parentTrussAsStructure.PlanPolygon.Points.Length ? 0 : iIndexStartOfOpposite + 1]);

                TrussDesignEngineUtility.GetTrussCoordinates(parentTruss, out float angle, out Point3D fPoint, out FPoint fScale);
                // The cap origin X offset is scaled by the truss scale. For example, a scale of
                // (1, -1) and an offset of 2 give (2, -2), which is subtracted from the truss
                // origin below.
                FPoint capOffsetScaled = (FPoint)Scale((Vector2DStruct)fScale, parentTruss.CapOriginOffset.X);

                this.Transform = new PlanViewTransformer(fPoint.X - capOffsetScaled.X, fPoint.Y - capOffsetScaled.Y, fScale.X, fScale.Y);

                // The flags are read once here, so later changes to the view settings do not reach
                // an instance that already exists.
                this.DisplayFloorTrussVerticals = vp.DisplayTrussVerticalInPlan;
                this.DisplayFloorTrussNonVerticalWebs = vp.DisplayTrussWebIntersectionsInPlan;

                this.IsValid = true;
            }
            else
            {
                // The other properties keep their defaults: the lists and segments stay null and
                // the display flags stay false.
                this.IsValid = false;
            }
        }
    }
}
