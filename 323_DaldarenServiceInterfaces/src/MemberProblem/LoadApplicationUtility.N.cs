using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Shared;
using LormeNix.ModeledWall;

namespace Daldaren.Engineering
{
    /// <summary>
    /// The pieces of putting a surface's loads on its members that the wall load applicator
    /// (part 204) takes from here: a member's own load cell, and the members an unsupported cell
    /// (one over an opening) hands its load to. Written from that caller.
    /// </summary>
    public static partial class LoadApplicationUtility
    {
        /// <summary>
        /// A member an unsupported load cell bears on, and the point on the cell's side where the
        /// cell's share of the load is put on it.
        /// </summary>
        public class SupportPoint<T>
        {
            public SupportPoint(T support, FPoint loadPoint)
            {
                Support = support;
                LoadPoint = loadPoint;
            }

            public T Support { get; }

            public FPoint LoadPoint { get; }
        }

        /// <summary>
        /// The member's load cell: the outline the member takes in the wall, as the design engine
        /// holds it (in the suite's units), in the program's internal units.
        /// </summary>
        public static PolygonN GetMemberCellPolygon(IModeledWallMember member)
        {
            if (member == null || member.Polygon == null || member.Polygon.Count < 3)
            {
                return null;
            }
            Units units = UnitsFactory.DefaultInstance;
            FPoint[] points = new FPoint[member.Polygon.Count];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new FPoint(units.DistanceFromSuite(member.Polygon[i].X), units.DistanceFromSuite(member.Polygon[i].Y));
            }
            return new PolygonN(points);
        }

        /// <summary>
        /// The members of the kind that an unsupported cell bears on: one support point for each
        /// side piece of the cell that a member's analog gives (at the middle of the piece);
        /// returns how many there are.
        /// </summary>
        public static int GetNumberOfSupportPoints<T>(LoadCells cell, out List<SupportPoint<T>> points) where T : class
        {
            points = new List<SupportPoint<T>>();
            if (cell == null || cell.CellSegmentsList == null)
            {
                return 0;
            }
            foreach (CellSegments side in cell.CellSegmentsList)
            {
                T support = side.ConnectionCA?.GetSupportByType<T>();
                if (support == null || side.ACellSegment == null)
                {
                    continue;
                }
                points.Add(new SupportPoint<T>(support, side.ACellSegment.MidPoint));
            }
            return points.Count;
        }
    }
}
