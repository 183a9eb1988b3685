using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// The outline of the building at one slice, and the entity polygons (structural, buffer and
    /// overhang pieces) it was built from. Each side of the outline knows the entity polygon whose
    /// edge it lies on.
    /// </summary>
    internal class BuildingPolygon
    {
        internal BuildingPolygon(PolygonN poly, IList<EntityPolygon> entityPolys)
        {
            Poly = poly;
            EntityPolysAll = new List<EntityPolygon>(entityPolys);
        }

        internal PolygonN Poly { get; }

        /// <summary>
        /// The entity polygons that make up this outline.
        /// </summary>
        internal List<EntityPolygon> EntityPolysAll { get; }

        internal int Size
        {
            get { return Poly.NumPoints; }
        }

        internal IEnumerable<IStructural> RelatedStructurals
        {
            get { return EntityPolysAll.Select(e => e.Entity as IStructural).Where(s => s != null).Distinct(); }
        }

        internal bool ContainsStructurals
        {
            get { return EntityPolysAll.Any(e => e.Type == BuildingSliceType.Structural); }
        }

        /// <summary>
        /// The kind of the entity polygon that side <paramref name="index"/> lies on; Invalid where
        /// the side lies on none.
        /// </summary>
        internal BuildingSliceType Type(int index)
        {
            EntityPolygon entityPoly = SideEntityPolygon(index);
            return entityPoly == null ? BuildingSliceType.Invalid : entityPoly.Type;
        }

        internal LineSeg Side(int index)
        {
            return Poly.Side(index);
        }

        /// <summary>
        /// The first entity polygon with an edge along side <paramref name="index"/>.
        /// </summary>
        internal EntityPolygon SideEntityPolygon(int index)
        {
            LineSeg side = Poly.Side(index);
            return EntityPolysAll.FirstOrDefault(e => e.Poly != null && EdgeAlong(e.Poly, side) != null);
        }

        /// <summary>
        /// The edge of <paramref name="poly"/> that overlaps <paramref name="side"/>, or null.
        /// </summary>
        internal static LineSeg EdgeAlong(PolygonN poly, LineSeg side)
        {
            return poly.Sides.FirstOrDefault(edge => edge.IsParallel(side) && edge.Overlap(side, Units.ToleranceDistance));
        }

        /// <summary>
        /// The convex hull of the points of every valid entity polygon (and of
        /// <paramref name="extraPoints"/>, where given); null when there are fewer than three.
        /// <paramref name="hullPoints"/> is the hull's corners; <paramref name="trussPolys"/> the
        /// polygons of trusses among the entity polygons.
        /// </summary>
        internal static PolygonN FindConvexHullPolygon(IList<EntityPolygon> entityPolys, FPointArray extraPoints,
            out FPointArray hullPoints, out IList<EntityPolygon> trussPolys)
        {
            FPointArray points = new FPointArray();
            trussPolys = new List<EntityPolygon>();
            foreach (EntityPolygon entityPoly in entityPolys)
            {
                if (entityPoly.Type == BuildingSliceType.Invalid || entityPoly.Poly == null)
                    continue;
                points.AddRange(entityPoly.Poly.Points);
                if (entityPoly.Entity is ITruss)
                    trussPolys.Add(entityPoly);
            }
            if (extraPoints != null)
                points.AddRange(extraPoints);

            hullPoints = points.Count < 3 ? null : FPointArray.ConvexHull(points, Units.ToleranceDistance, false);
            return hullPoints == null || hullPoints.Count < 3 ? null : new PolygonN(hullPoints.ToArray());
        }

        /// <summary>
        /// Draws the hull in onto the entity polygons: the outlines of their union inside the hull,
        /// one building polygon each (a checker board of structurals gives several). Each outline
        /// keeps the entity polygons that overlap it. <paramref name="numEntities"/> becomes the
        /// number of entity polygons that fall in some outline.
        /// </summary>
        internal List<BuildingPolygon> AdjustSides(FPointArray hullPoints, IList<EntityPolygon> entityPolys, ref int numEntities, string traceName)
        {
            List<EntityPolygon> members = entityPolys
                .Where(e => e.Type != BuildingSliceType.Invalid && e.Poly != null && e.Poly.NumPoints >= 3 && Poly.Overlaps(e.Poly))
                .ToList();

            List<PolygonN> outlines = new List<PolygonN>();
            foreach (EntityPolygon member in members)
            {
                PolygonN merged = member.Poly;
                // Every outline that the new piece touches is folded into it.
                for (int i = outlines.Count - 1; i >= 0; i--)
                {
                    ArrayList union = PolygonN.Union(outlines[i], merged, true);
                    if (union != null && union.Count == 1)
                    {
                        merged = (PolygonN)union[0];
                        outlines.RemoveAt(i);
                    }
                }
                outlines.Add(merged);
            }

            List<BuildingPolygon> slices = new List<BuildingPolygon>();
            numEntities = 0;
            foreach (PolygonN outline in outlines)
            {
                PolygonN cleaned = outline.RemoveCollinearPoints_ResolveOverlapSegments(Units.ToleranceDistance);
                if (cleaned == null || cleaned.NumPoints < 3)
                    continue;
                List<EntityPolygon> outlineMembers = members.Where(m => cleaned.Overlaps(m.Poly)).ToList();
                numEntities += outlineMembers.Count;
                slices.Add(new BuildingPolygon(cleaned, outlineMembers));
            }
            return slices;
        }
    }
}
