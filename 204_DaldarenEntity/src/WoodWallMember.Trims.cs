using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// A wood wall member's plan outline, its trims to a cutting plane and the plates its ends
    /// sit on, as the wall's stud ties, plates, notching and packers read them. The wall's local
    /// frame has x along the wall, y up the elevation and z through the wall from its primary face.
    /// </summary>
    public partial class WoodWallMember
    {
        /// <summary>Cuts the member's start (or its end) where the plane crosses the wall's elevation;
        /// false when the plane runs parallel to the elevation or the trim fails.</summary>
        public bool TrimToPlane(Plane3D plane, bool trimStart)
        {
            LineEq line = ElevationCrossing(plane);
            return line != null && TrimToLine(line, trimStart);
        }

        // The line where the plane meets the wall's elevation (z = 0), or null when it runs parallel to it.
        private static LineEq ElevationCrossing(Plane3D plane)
        {
            if (plane == null)
                return null;
            LineEq3D crossing;
            if (!plane.Intersect(new Plane3D(0f, 0f, 1f, 0f), out crossing) || crossing == null)
                return null;
            // The crossing runs through Point0 along the line's direction (A, B, C); C is nil on the elevation.
            Point3D p0 = crossing.Point0();
            FPoint a = new FPoint(p0.X, p0.Y);
            FPoint b = new FPoint(p0.X + crossing.A, p0.Y + crossing.B);
            if (a.Distance(b) <= Units.ToleranceDistance * Units.ToleranceDistance)
                return null;
            return new LineEq(a, b);
        }

        /// <summary>The assembly group the member was put in (0: none); the group sets and clears it.</summary>
        public int AssemblyGroupID { get; set; }

        /// <summary>Whether the plane crosses the member's outline where it meets the wall's elevation.</summary>
        public bool IntersectsPlane(Plane3D plane)
        {
            LineEq line = ElevationCrossing(plane);
            if (line == null)
                return false;
            PolygonN poly = Poly;
            bool below = false, above = false;
            for (int i = 0; i < poly.NumPoints; i++)
            {
                FPoint p = poly[i];
                float side = line.A * p.X + line.B * p.Y + line.C;
                if (side < -Units.ToleranceDistance)
                    below = true;
                else if (side > Units.ToleranceDistance)
                    above = true;
                else
                    return true;
            }
            return below && above;
        }

        public bool VerticalMemberTouchesPlate(bool top)
        {
            IWoodWallMember plate = null;
            return VerticalMemberTouchesPlate(top, ref plate);
        }

        /// <summary>Whether the top (or bottom) end of this upright member sits against a plate (a
        /// horizontal member of the same wall across it); the plate found is handed back.</summary>
        public bool VerticalMemberTouchesPlate(bool top, ref IWoodWallMember plate)
        {
            return TouchesPlate(top, ref plate);
        }

        /// <summary>Whether the top (or underside) of this lying member sits against a plate above (or below) it.</summary>
        public bool HorizontalMemberTouchesPlate(bool top, ref IWoodWallMember plate)
        {
            return TouchesPlate(top, ref plate);
        }

        private bool TouchesPlate(bool top, ref IWoodWallMember plate)
        {
            IEntityParent wall = ParentWall as IEntityParent;
            if (wall == null)
                return false;
            PolygonN poly = Poly;
            float height = top ? poly.Top() : poly.Bottom();
            float start, end;
            XExtents(out start, out end);
            foreach (IWoodWallMember other in wall.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
            {
                if (ReferenceEquals(other, this) || other.CenterSegment == null || !other.CenterSegment.IsHorizontal(Units.ToleranceDistance))
                    continue;
                PolygonN otherPoly = other.Poly;
                float face = top ? otherPoly.Bottom() : otherPoly.Top();
                if (System.Math.Abs(face - height) > Units.ToleranceDistance)
                    continue;
                float otherStart = otherPoly.Left(), otherEnd = otherPoly.Right();
                if (otherEnd < start - Units.ToleranceDistance || otherStart > end + Units.ToleranceDistance)
                    continue;
                plate = other;
                return true;
            }
            return false;
        }
    }
}
