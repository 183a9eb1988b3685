using System;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using Xunit;

namespace Suite.Tests
{
    public class GeometryUtilitiesTests
    {
        public GeometryUtilitiesTests()
        {
            // The tolerances are read through the unit system, which the program starts first.
            if (UnitsAPI.Instance.InternalUnits == null)
                UnitsAPI.Instance.SetInternalUnits(InternalUnits.Metric);
        }

        private static Polygon2D Square(float x, float y, float size)
        {
            return new Polygon2D(new Point2D(x, y), new Point2D(x, y + size), new Point2D(x + size, y + size), new Point2D(x + size, y));
        }

        [Fact]
        public void PolygonAreaCentroidAndContainment()
        {
            // Internal units are millimetres; points closer than 1 mm are merged.
            var lShape = new Polygon2D(new Point2D(0, 0), new Point2D(0, 200), new Point2D(100, 200),
                new Point2D(100, 100), new Point2D(200, 100), new Point2D(200, 0));
            Assert.Equal(30000f, Polygon2DUtils.CalcArea(lShape), 1);
            Point2D centroid = Polygon2DUtils.CalcCentroid(lShape);
            Assert.Equal(250f / 3f, centroid.X, 2);
            Assert.Equal(250f / 3f, centroid.Y, 2);

            var square = Square(0, 0, 200);
            Assert.True(Polygon2DUtils.IsPointInPolygon(new Point2D(100, 100), square));
            Assert.False(Polygon2DUtils.IsPointInPolygon(new Point2D(300, 100), square));
            // On an edge: "in" takes the boundary, "inside" does not.
            Assert.True(Polygon2DUtils.IsPointInPolygon(new Point2D(200, 100), square));
            Assert.False(Polygon2DUtils.IsPointInsidePolygon(new Point2D(200, 100), square));
        }

        [Fact]
        public void DegeneratePolygonsHaveNoAreaAndABoxCentroid()
        {
            var sliver = new Polygon2D(new Point2D(0, 0), new Point2D(200, 0), new Point2D(400, 0));
            Assert.Equal(0f, Polygon2DUtils.CalcArea(sliver));
            Point2D centroid = Polygon2DUtils.CalcCentroid(sliver);
            Assert.Equal(200f, centroid.X, 4);
            Assert.Equal(0f, centroid.Y, 4);
            // A polygon that cannot be made clockwise is not clipped.
            Assert.Empty(ClippingUtil.ClipPolygon(new Polygon2D(new Point2D(0, 0), new Point2D(100, 100)), Square(0, 0, 200)));
        }

        [Fact]
        public void SegmentsAndLinesIntersectIn2D()
        {
            Point2D hit;
            Assert.True(Point2DUtils.IntersectLsegLseg(out hit, new Point2D(0, 0), new Point2D(2, 2), new Point2D(0, 2), new Point2D(2, 0)));
            Assert.Equal(1f, hit.X, 4);
            Assert.Equal(1f, hit.Y, 4);
            // The lines meet at (2, 0), beyond the end of the first segment.
            Assert.False(Point2DUtils.IntersectLsegLseg(out hit, new Point2D(0, 0), new Point2D(1, 0), new Point2D(2, -1), new Point2D(2, 1)));

            Point2D? crossing = Point2DUtils.IntersectLines(new Line(new Point2D(0, 0), new Point2D(1, 1)), new Line(new Point2D(5, 0), new Point2D(5, 1)));
            Assert.True(crossing.HasValue);
            Assert.Equal(5f, crossing.Value.X, 3);
            Assert.Equal(5f, crossing.Value.Y, 3);
        }

        [Fact]
        public void ParallelLinesDoNotIntersect()
        {
            Assert.Null(Point2DUtils.IntersectLines(new Line(new Point2D(0, 0), new Point2D(1, 1)), new Line(new Point2D(0, 1), new Point2D(1, 2))));

            Point3D point;
            var line1 = new Line3D(new Point3D(0, 0, 0), new Vector3D(1, 1, 0));
            var line2 = new Line3D(new Point3D(0, 0, 1), new Vector3D(2, 2, 0));
            Assert.False(LinearEntity3DUtils.IntersectWith(line1, line2, out point));
        }

        [Fact]
        public void SegmentsAndLinesIntersectIn3D()
        {
            Point3D point;
            Assert.True(LineSeg3DUtils.IntersectWith(new LineSeg3D(new Point3D(0, 0, 0), new Point3D(2, 2, 2)),
                new LineSeg3D(new Point3D(2, 0, 2), new Point3D(0, 2, 0)), out point));
            Assert.Equal(1f, point.X, 4);
            Assert.Equal(1f, point.Y, 4);
            Assert.Equal(1f, point.Z, 4);

            Assert.True(LinearEntity3DUtils.IntersectWith(new Line3D(new Point3D(0, 0, 5), new Vector3D(1, 0, 0)),
                new Line3D(new Point3D(3, 7, 5), new Vector3D(0, 1, 0)), out point));
            Assert.Equal(3f, point.X, 4);
            Assert.Equal(0f, point.Y, 4);
            Assert.Equal(5f, point.Z, 4);

            // Segments whose lines cross beyond their ends do not intersect.
            Assert.False(LineSeg3DUtils.IntersectWith(new LineSeg3D(new Point3D(0, 0, 0), new Point3D(1, 0, 0)),
                new LineSeg3D(new Point3D(3, -1, 0), new Point3D(3, 1, 0)), out point));
        }

        [Fact]
        public void SegmentsFromOneCornerOrStartingMidwayIntersectIn3D()
        {
            Point3D point;
            var wall = new LineSeg3D(new Point3D(0, 0, 0), new Point3D(200, 0, 0));
            Assert.True(LineSeg3DUtils.IntersectWith(wall, new LineSeg3D(new Point3D(0, 0, 0), new Point3D(0, 200, 0)), out point));
            Assert.Equal(0f, point.X, 4);
            Assert.True(LineSeg3DUtils.IntersectWith(new LineSeg3D(new Point3D(100, 0, 0), new Point3D(100, 200, 0)), wall, out point));
            Assert.Equal(100f, point.X, 4);
        }

        [Fact]
        public void APointLevelWithARingVertexIsInsideOnlyWhenTheRingCrosses()
        {
            var diamond = new Ring();
            RingUtils.AddVertices(diamond, new Point3D(0, -100, 0), new Point3D(100, 0, 0), new Point3D(0, 100, 0), new Point3D(-100, 0, 0));
            Assert.False(RingUtils.IsPointInRing(diamond, new Point3D(-200, 100, 0)));
            Assert.True(RingUtils.IsPointInRing(diamond, new Point3D(0, 0, 0)));
        }

        [Fact]
        public void ZeroLengthLineIsRejectedWithItsMessage()
        {
            Point3D point;
            var error = Assert.Throws<InvalidOperationException>(() => LinearEntity3DUtils.IntersectWith(
                new Line3D(new Point3D(1, 1, 1), new Vector3D(0, 0, 0)), new Line3D(new Point3D(0, 0, 0), new Vector3D(1, 0, 0)), out point));
            Assert.Equal("The undefined line can not be zero length.", error.Message);
        }

        [Fact]
        public void ClipAndSubtractPolygons()
        {
            var clipped = ClippingUtil.ClipPolygon(Square(0, 0, 200), Square(100, 100, 200));
            Assert.Single(clipped);
            Assert.Equal(10000f, Polygon2DUtils.CalcArea(clipped[0]), 1);
            Assert.True(Polygon2DUtils.IsPointInPolygon(new Point2D(150, 150), clipped[0]));

            // An overlapping corner leaves an L-shaped outline.
            var notched = ClippingUtil.SubtractPolygons(Square(0, 0, 200), Square(100, 100, 200));
            Assert.Single(notched);
            Assert.Equal(30000f, Polygon2DUtils.CalcArea(notched[0]), 1);

            // A hole strictly inside comes back as pieces that cover the rest of the square.
            var pieces = ClippingUtil.SubtractPolygons(Square(0, 0, 400), Square(100, 100, 100));
            Assert.True(pieces.Count > 1);
            Assert.Equal(150000f, pieces.Sum(p => Polygon2DUtils.CalcArea(p)), 0);
            Assert.DoesNotContain(pieces, p => Polygon2DUtils.IsPointInsidePolygon(new Point2D(150, 150), p));
        }

        [Fact]
        public void PointAtAnOffsetAlongThePolygon()
        {
            var roof = new Polygon2D(new Point2D(0, 0), new Point2D(2, 2), new Point2D(4, 0), new Point2D(0, -1));
            Point2D point;
            Assert.True(Polygon2DUtils.PointAtOffset(roof, 1, true, out point));
            Assert.Equal(1f, point.X, 4);
            Assert.Equal(1f, point.Y, 4);
            // Without the first segment the last one that spans the offset wins: the base.
            Assert.True(Polygon2DUtils.PointAtOffset(roof, 1, false, out point));
            Assert.Equal(-0.75f, point.Y, 4);
            Assert.False(Polygon2DUtils.PointAtOffset(roof, 5, true, out point));
        }

        [Fact]
        public void RoundingToSevenDecimalsTakesAValueOfAFewHundred()
        {
            // Scaled by ten million, 300 lies beyond the range of an int.
            Assert.Equal(300.1234568m, Tolerance.Rounding(300.12345678, 7));
        }

        [Fact]
        public void TransformPointsByAMatrix()
        {
            var point = new Point3D(2, 0, 0);
            point.TransformBy(TransformationMatrixUtils.Rotation(Math.PI / 2, new Vector3D(0, 0, 1), new Point3D(1, 0, 0)));
            Assert.Equal(1f, point.X, 4);
            Assert.Equal(1f, point.Y, 4);
            Assert.Equal(0f, point.Z, 4);

            // Rotate about Z, then move: the right-hand matrix acts first.
            var matrix = TransformationMatrixUtils.Multiply(TransformationMatrixUtils.Translation(new Vector3D(0, 0, 3)),
                TransformationMatrixUtils.RotationAboutZAxis(Math.PI / 2));
            var moved = new Point3D(1, 0, 0);
            moved.TransformBy(matrix);
            Assert.Equal(0f, moved.X, 4);
            Assert.Equal(1f, moved.Y, 4);
            Assert.Equal(3f, moved.Z, 4);

            var back = new Point3D(moved);
            back.TransformBy(TransformationMatrixUtils.Inverse(matrix));
            Assert.Equal(1f, back.X, 4);
            Assert.Equal(0f, back.Y, 4);
            Assert.Equal(0f, back.Z, 4);
        }
    }
}
