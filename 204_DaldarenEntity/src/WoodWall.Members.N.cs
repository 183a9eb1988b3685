using System;
using System.Linq;
using Daldaren.Commonwall.Utilities;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Entity.SheetZones;

namespace Daldaren.Entity
{
    /// <summary>
    /// Members of the wood wall its own files call by name (written from those callers): its
    /// framing's length and weight, its elevation's centre and primary outline, its bottom plate
    /// view's orientation, its end taken to another wall, and the longest piece of its outline
    /// along a line.
    /// </summary>
    internal partial class WoodWall
    {
        /// <summary>The length of the wall's framing as fabricated, from its first framing to its last (no end gaps).</summary>
        public float GetActualLength()
        {
            return FabricatedEndMostX - FabricatedStartMostX;
        }

        /// <summary>
        /// The weight of the wall's framing members: a lumber member by its volume (its length by
        /// its material's depth and width) and density, another by its length and the weight a
        /// length of its product has. The members of the strip bracing, sheathing, shear panels
        /// and cavity fillers are weighed with those.
        /// </summary>
        private float CalculateWeightFraming()
        {
            float weight = 0f;
            foreach (WoodWallMember member in this.GetAllEntitiesOfType(typeof(WoodWallMember), true))
            {
                if (member.FindParent<IStripBracingComponent>() != null || member.FindParent<ISheetZone>() != null
                    || member.FindParent<IShearComponent>() != null || member.FindParent<WallCavityFiller>() != null)
                {
                    continue;
                }
                IMaterial material = member.Properties?.MaterialPicker?.SelectedInstanceMaterial;
                if (material == null)
                {
                    continue;
                }
                float length = member.LongestLength();
                IDimensionLumber lumber = material as IDimensionLumber;
                if (lumber != null)
                {
                    float volume = length * CommonWallUtilities.GetMaterialDepth(lumber) * CommonWallUtilities.GetMaterialWidth(lumber);
                    weight += Units.CalculateWeight(volume, lumber.Density);
                }
                else if (material is IUserDefinedMaterial userDefined)
                {
                    weight += length * userDefined.ProductWeight;
                }
                else if (material is ISteelBracing steel)
                {
                    weight += length * steel.ProductWeight;
                }
            }
            return weight;
        }

        /// <summary>The vertical line through the middle of the wall's elevation, which its elevation is mirrored about.</summary>
        private LineEq CenterElevationLine()
        {
            float centre = Length / 2f;
            return new LineEq(new FPoint(centre, 0f), new FPoint(centre, 1f));
        }

        /// <summary>The wall's outline in elevation over its primary face.</summary>
        private PolygonN GetElevPolygonPrimary()
        {
            return CommonWallStructuralHelper.GetElevPolyForSide(PlanViewTransformer.Reverse(PrimaryLineSegment), 0f, this);
        }

        /// <summary>
        /// A plan outline laid in the bottom plate view as a wall that starts at its left end is
        /// seen there: turned over across the wall, about the middle of the wall's strip (the view
        /// keeps the wall's plate face at 0, its other face a wall thickness up). A wall that
        /// starts at its right end is mirrored along its length instead.
        /// </summary>
        public override PolygonN OrientPlanPolygonForBottomPlateView(PolygonN polygon)
        {
            if (polygon == null)
            {
                return null;
            }
            float middle = WallThickness / 2f;
            LineEq axis = new LineEq(new FPoint(0f, middle), new FPoint(1f, middle));
            return polygon.Reflect(axis);
        }

        /// <summary>
        /// Takes the wall's end to the other wall's line (its sheathing face, or the face chosen
        /// for the corner); false when the wall runs parallel to it.
        /// </summary>
        private bool FormEnd(WallInputEnd end, LineEq otherLine, IWall otherWall)
        {
            if (otherLine == null)
            {
                return false;
            }
            return ExtendToLine(end, otherLine);
        }

        /// <summary>
        /// The longest side of the wall's plan outline lying along the line; where no side does,
        /// the outline's extent along the line.
        /// </summary>
        private LineSeg LongestSeg(LineEq line)
        {
            PolygonN outline = new PolygonN(GetWallPlanPolygon());
            float tolerance = Units.ToleranceDistance;
            LineSeg longest = outline.Sides
                .Where(side => line.IsPointOn(side.StartPoint, tolerance) && line.IsPointOn(side.EndPoint, tolerance))
                .OrderByDescending(side => side.Length())
                .FirstOrDefault();
            if (longest != null)
            {
                return longest;
            }
            FPoint origin = line.Project(outline[0]);
            FPoint direction = line.Project(new FPoint(origin.X + 1f, origin.Y)) - origin;
            if (Math.Sqrt(direction.VectorMagnitudeSq()) < tolerance)
            {
                direction = line.Project(new FPoint(origin.X, origin.Y + 1f)) - origin;
            }
            direction = direction * (1f / (float)Math.Sqrt(direction.VectorMagnitudeSq()));
            float min = float.MaxValue, max = float.MinValue;
            for (int i = 0; i < outline.NumPoints; i++)
            {
                FPoint p = line.Project(outline[i]);
                float along = (p.X - origin.X) * direction.X + (p.Y - origin.Y) * direction.Y;
                min = Math.Min(min, along);
                max = Math.Max(max, along);
            }
            return new LineSeg(origin + direction * min, origin + direction * max);
        }
        [NonSerialized]
        private bool inactiveManager;

        /// <summary>
        /// Whether the wall is drawn as held by a manager that is not the active one (greyed in
        /// plan, its outline in the disabled colour): off until whoever draws the wall so sets it.
        /// </summary>
        public bool InactiveManager
        {
            get { return inactiveManager; }
            set { inactiveManager = value; }
        }

        /// <summary>
        /// The plan hit test of the wall: the distance from the pick to the wall's plan outline (0
        /// inside it), each side offered to the detail; the end nearer the pick is noted when the
        /// wall is the closest hit so far.
        /// </summary>
        private float HitTestCommonWall(ref HitTestDetail detail)
        {
            float closestDist = detail.ClosestDistance;
            FPoint pick = detail.RequestedSelectionPoint;
            PolygonN outline = new PolygonN(GetWallPlanPolygon());
            float nearest = float.MaxValue;
            foreach (LineSeg side in outline.Sides)
            {
                nearest = Math.Min(nearest, side.ConstrainPoint(pick, true).Distance(pick));
                detail.CheckSeg(side, detail.ClosestTypeMask);
            }
            if (outline.NumPoints > 2 && outline.IsPointInside(pick))
            {
                nearest = 0f;
            }
            if (nearest < closestDist)
            {
                detail.ClosestEnd = ClosesEndToPoint(pick);
            }
            return nearest;
        }
        /// <summary>
        /// The wall's material settings as the common wall holds them (of the wall kind's own
        /// type: for the wood wall its material pickers).
        /// </summary>
        private object MaterialsBase
        {
            get { return Properties.MaterialProperties; }
        }

        /// <summary>Whether the wall's top runs in rakes (more than one piece, or a sloped one) rather than flat.</summary>
        private bool TopRakesHaveBeenModified
        {
            get { return RakesModified(TopRakeSegments); }
        }

        /// <summary>Whether the wall's bottom runs in rakes (more than one piece, or a sloped one) rather than flat.</summary>
        private bool BtmRakesHaveBeenModified
        {
            get { return RakesModified(BottomRakeSegments); }
        }

        private static bool RakesModified(System.Collections.ArrayList rakeSegments)
        {
            if (rakeSegments == null || rakeSegments.Count == 0)
            {
                return false;
            }
            if (rakeSegments.Count > 1)
            {
                return true;
            }
            LineSeg only = rakeSegments[0] as LineSeg;
            return only != null && Math.Abs(only.EndPoint.Y - only.StartPoint.Y) > Units.ToleranceDistance;
        }
        /// <summary>
        /// Whether two of the wall's openings run into each other: the spans their framing takes
        /// along the wall (the opening with its header and trimmers) overlap by more than the
        /// tolerance.
        /// </summary>
        private bool ConfirmOpeningInterference(OpeningAssembly candidateOpening, OpeningAssembly opening)
        {
            float candidateStart, candidateEnd, candidateHeaderStart, candidateHeaderEnd;
            float start, end, headerStart, headerEnd;
            candidateOpening.GetOpeningAndHeaderExtents(out candidateStart, out candidateEnd, out candidateHeaderStart, out candidateHeaderEnd);
            opening.GetOpeningAndHeaderExtents(out start, out end, out headerStart, out headerEnd);
            float candidateLeft = Math.Min(candidateStart, candidateHeaderStart);
            float candidateRight = Math.Max(candidateEnd, candidateHeaderEnd);
            float left = Math.Min(start, headerStart);
            float right = Math.Max(end, headerEnd);
            return Math.Min(candidateRight, right) - Math.Max(candidateLeft, left) > Units.ToleranceDistance;
        }
        /// <summary>The wall's openings (its components that are openings), in the wall's order.</summary>
        private System.Collections.ArrayList GetPlanPolygonOpeningInfoCollection()
        {
            System.Collections.ArrayList openings = new System.Collections.ArrayList();
            foreach (IOpeningInformation opening in this.GetAllEntitiesOfType(typeof(IOpeningInformation), false))
            {
                openings.Add(opening);
            }
            return openings;
        }

        /// <summary>
        /// The wall's openings framed without a header whose footprint in plan overlaps the
        /// outline (what a truss bearing on the wall would stand over).
        /// </summary>
        private System.Collections.Generic.IEnumerable<OpeningAssembly> GetOpeningsWithoutHeadersOverlapping(PolygonN planPolygon)
        {
            foreach (OpeningAssembly opening in this.GetAllEntitiesOfType(typeof(OpeningAssembly), false))
            {
                if (opening.Properties.IncludeHeader || opening.ContainedRoughOpening == null)
                {
                    continue;
                }
                PolygonN footprint = new PolygonN(opening.ContainedRoughOpening.CalcOpeningPlanPolygon(this));
                if (planPolygon != null && footprint.Intersect(planPolygon))
                {
                    yield return opening;
                }
            }
        }
        /// <summary>
        /// The wall's indicators in plan: the panel end indicator at the end the wall starts
        /// from (when the job's settings make them; the blocking rows draw their own).
        /// </summary>
        private void AddPlanViewIndicators(ref Daldaren.Shared.DrawingPrimitives.GroupPrimitive gp)
        {
            AddPanelEndIndicator(gp);
        }
    }
}
