using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Makes the envelope polygons of the building envelope generator. A Create method that returns
    /// a bool refuses an outline that is not a valid 3D polygon (under three distinct points, or
    /// not planar); the internal pressure polygons keep their outline as given.
    /// </summary>
    internal static class BuildingEnvelopePolygonFactory
    {
        internal static bool CreateRoofPolygon(IHaveRoofDecking deckingHolder, out IRoofEnvelopePolygon roofPolygon)
        {
            roofPolygon = null;
            IStructural deck = deckingHolder.Deck;
            if (deck == null || deck.PlanPolygon == null)
                return false;
            Polygon3DImmutable polygon = Polygon3DImmutable.Create(deckingHolder.PlaneEqn.ProjectPointsVertically(deck.PlanPolygon.Points));
            if (polygon == null)
                return false;

            // Each edge takes the type of the roof line that runs along it; an edge of the plane
            // that no line of the truss set follows is a plain plane edge.
            RoofLineType[] lineTypes = new RoofLineType[polygon.NumberOfVertices];
            for (int i = 0; i < lineTypes.Length; i++)
            {
                LineSeg3D edge = polygon.GetEdge(i);
                TrussSetGeometricLine line = deckingHolder.GeometricLines == null ? null : deckingHolder.GeometricLines
                    .FirstOrDefault(l => l.Segment.IsParallelTo(edge) && l.Segment.Overlap(edge, Units.ToleranceDistance));
                lineTypes[i] = line != null ? line.LineType : RoofLineType.PlaneOverhang;
            }
            roofPolygon = new RoofEnvelopePolygon(polygon, new EntityCollection { deck }, lineTypes);
            return true;
        }

        internal static bool CreateRoofPlaneOverhangPolygon(Plane3D overhangPlane, PolygonN poly, IHaveRoofDecking deckingHolder, out IRoofPlaneOverhangEnvelopePolygon overhangPolygon)
        {
            Polygon3DImmutable polygon = Polygon3DImmutable.Create(overhangPlane.ProjectPointsVertically(poly.Points));
            overhangPolygon = polygon == null ? null : new RoofPlaneOverhangEnvelopePolygon(polygon, new EntityCollection { deckingHolder.Deck });
            return overhangPolygon != null;
        }

        /// <summary>
        /// An overhang that follows the plane of the roof decking that carries it.
        /// </summary>
        internal static bool CreateStructureOverhangPolygon(Plane3D planeEqn, PolygonN poly, EntityCollection supporters, out IStructureOverhangEnvelopePolygon overhangPolygon)
        {
            return CreateStructureOverhangPolygon(planeEqn.ProjectPointsVertically(poly.Points), supporters, out overhangPolygon);
        }

        /// <summary>
        /// A level overhang at the given height.
        /// </summary>
        internal static bool CreateStructureOverhangPolygon(PolygonN poly, float height, EntityCollection supporters, out IStructureOverhangEnvelopePolygon overhangPolygon)
        {
            return CreateStructureOverhangPolygon(poly.Points.Select(p => new Point3D(p.X, p.Y, height)).ToArray(), supporters, out overhangPolygon);
        }

        private static bool CreateStructureOverhangPolygon(Point3D[] points, EntityCollection supporters, out IStructureOverhangEnvelopePolygon overhangPolygon)
        {
            Polygon3DImmutable polygon = Polygon3DImmutable.Create(points);
            overhangPolygon = polygon == null ? null : new StructureOverhangEnvelopePolygon(polygon, new EntityCollection(supporters));
            return overhangPolygon != null;
        }

        internal static void CreateInternalPressurePolygon(out IInternalEnvelopePolygon internalPolygon, Point3D[] points, IEntity supporter)
        {
            internalPolygon = new InternalEnvelopePolygon(Polygon3DImmutable.Create(false, points), new EntityCollection { supporter });
        }

        internal static bool CreateVerticalPolygon(Point3DArray points, EntityCollection entities, out IVerticalEnvelopePolygon verticalPolygon)
        {
            Polygon3DImmutable polygon = Polygon3DImmutable.Create(points);
            verticalPolygon = polygon == null ? null : new VerticalEnvelopePolygon(polygon, entities);
            return verticalPolygon != null;
        }

        internal static bool CreateInternalVerticalPolygon(Point3DArray points, EntityCollection entities, out IInternalVerticalEnvelopePolygon internalVerticalPolygon)
        {
            Polygon3DImmutable polygon = Polygon3DImmutable.Create(points);
            internalVerticalPolygon = polygon == null ? null : new InternalVerticalEnvelopePolygon(polygon, entities);
            return internalVerticalPolygon != null;
        }

        /// <summary>
        /// The obstructed strip of a roof envelope, lifted from plan onto the envelope's plane.
        /// </summary>
        internal static bool CreateRoofEnvelopeLoadObstruction(Plane3D envelopePlane, LoadObstructionType obstructionType, PolygonN poly,
            LineEq3D pitchLine, IEnumerable<IEntity> entities, LineSeg segment, float maxHeight, bool forDriftOnly, LineSeg directionLine,
            out IEnvelopeLoadObstruction loadObstruction)
        {
            Polygon3DImmutable polygon = Polygon3DImmutable.Create(envelopePlane.ProjectPointsVertically(poly.Points));
            loadObstruction = polygon == null ? null
                : new EnvelopeLoadObstruction(obstructionType, polygon, pitchLine, new EntityCollection(entities), segment, maxHeight, forDriftOnly, directionLine);
            return loadObstruction != null;
        }

        private abstract class EnvelopePolygon : IEnvelopePolygon
        {
            protected EnvelopePolygon(Polygon3DImmutable polygon, EntityCollection supporters)
            {
                Polygon = polygon;
                Supporters = supporters;
            }

            public Polygon3DImmutable Polygon { get; }

            public EntityCollection Supporters { get; }
        }

        private sealed class RoofEnvelopePolygon : EnvelopePolygon, IRoofEnvelopePolygon
        {
            public RoofEnvelopePolygon(Polygon3DImmutable polygon, EntityCollection supporters, RoofLineType[] lineTypes)
                : base(polygon, supporters)
            {
                LineTypes = lineTypes;
            }

            public RoofLineType[] LineTypes { get; }

            public List<IEnvelopeLoadObstruction> EnvelopeLoadObstructionCollection { get; } = new List<IEnvelopeLoadObstruction>();
        }

        private sealed class RoofPlaneOverhangEnvelopePolygon : EnvelopePolygon, IRoofPlaneOverhangEnvelopePolygon
        {
            public RoofPlaneOverhangEnvelopePolygon(Polygon3DImmutable polygon, EntityCollection supporters) : base(polygon, supporters) { }
        }

        private sealed class StructureOverhangEnvelopePolygon : EnvelopePolygon, IStructureOverhangEnvelopePolygon
        {
            public StructureOverhangEnvelopePolygon(Polygon3DImmutable polygon, EntityCollection supporters) : base(polygon, supporters) { }
        }

        private sealed class InternalEnvelopePolygon : EnvelopePolygon, IInternalEnvelopePolygon
        {
            public InternalEnvelopePolygon(Polygon3DImmutable polygon, EntityCollection supporters) : base(polygon, supporters) { }
        }

        private sealed class VerticalEnvelopePolygon : EnvelopePolygon, IVerticalEnvelopePolygon
        {
            public VerticalEnvelopePolygon(Polygon3DImmutable polygon, EntityCollection supporters) : base(polygon, supporters) { }
        }

        private sealed class InternalVerticalEnvelopePolygon : EnvelopePolygon, IInternalVerticalEnvelopePolygon
        {
            public InternalVerticalEnvelopePolygon(Polygon3DImmutable polygon, EntityCollection supporters) : base(polygon, supporters) { }
        }

        /// <summary>
        /// An obstruction of the load on a roof envelope: its strip, the roof's pitch line and what
        /// obstructs it.
        /// </summary>
        private sealed class EnvelopeLoadObstruction : EnvelopePolygon, IEnvelopeLoadObstruction
        {
            public EnvelopeLoadObstruction(LoadObstructionType obstructionType, Polygon3DImmutable polygon, LineEq3D pitchLine,
                EntityCollection entities, LineSeg segment, float maxHeight, bool forDriftOnly, LineSeg directionLine)
                : base(polygon, entities)
            {
                ObstructionType = obstructionType;
                PitchLine = pitchLine;
                Segment = segment;
                MaxHeight = maxHeight;
                ForDriftOnly = forDriftOnly;
                DirectionLine = directionLine;
            }

            public LoadObstructionType ObstructionType { get; }

            public LineEq3D PitchLine { get; }

            public LineSeg Segment { get; }

            public float MaxHeight { get; }

            public bool ForDriftOnly { get; }

            public LineSeg DirectionLine { get; }
        }
    }
}
