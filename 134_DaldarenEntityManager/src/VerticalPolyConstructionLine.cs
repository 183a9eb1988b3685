using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// One side of a building slice that gives structural support, at the slice's height: the
    /// envelope generator stacks these, slice by slice, into vertical envelope polygons.
    /// </summary>
    internal class VerticalPolyConstructionLine
    {
        private readonly EntityPolygon entityPolygon;

        internal VerticalPolyConstructionLine(BuildingPolygon slice, int sideIndex, float height)
        {
            Segment = slice.Side(sideIndex);
            Height = height;
            entityPolygon = slice.SideEntityPolygon(sideIndex);
        }

        internal LineSeg Segment { get; }

        internal float Height { get; }

        /// <summary>
        /// The entity whose polygon the side lies on.
        /// </summary>
        internal IEnumerable<IEntity> Entities
        {
            get
            {
                if (entityPolygon != null && entityPolygon.Entity != null)
                    yield return entityPolygon.Entity;
            }
        }

        /// <summary>
        /// The edge of the entity's own polygon along this side (the side itself may be only a
        /// piece of it); null where the side lies on no entity polygon.
        /// </summary>
        internal LineSeg GetStructuralSegment()
        {
            return entityPolygon == null ? null : BuildingPolygon.EdgeAlong(entityPolygon.Poly, Segment);
        }
    }

    /// <summary>
    /// The construction lines that lie on one line in plan, top slice first.
    /// </summary>
    internal class VerticalPolyConstructionLineCollection : List<VerticalPolyConstructionLine>
    {
        internal VerticalPolyConstructionLineCollection(VerticalPolyConstructionLine first)
        {
            Add(first);
            Line = new LineEq(first.Segment);
        }

        internal LineEq Line { get; }

        /// <summary>
        /// The height of the slice that last added a line.
        /// </summary>
        internal float LastHeight
        {
            get { return this[Count - 1].Height; }
        }
    }
}
