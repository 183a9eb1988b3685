using Daldaren.Geometry;
using Xunit;

namespace Suite.Tests
{
    // Part 133 (Daldaren.Geometry.dll): snapping a point to a segment, and the projection onto the
    // segment's line that it rests on; where an arc or a circle crosses a line or a circle.
    public sealed class DaldarenGeometryTests
    {
        private static readonly LineSeg Segment = new LineSeg(new FPoint(0, 0), new FPoint(10, 0));

        private static PolygonN Rectangle(float left, float right)
        {
            return new PolygonN(new FPoint(left, 0), new FPoint(right, 0), new FPoint(right, 10), new FPoint(left, 10));
        }

        private static void AssertPoint(float x, float y, FPoint point)
        {
            Assert.Equal(x, point.X, 4);
            Assert.Equal(y, point.Y, 4);
        }

        [Fact]
        public void PointPastTheEndSnapsToTheEnd()
        {
            AssertPoint(10, 0, Segment.ConstrainPoint(new FPoint(14, 3), toSegment: true));
        }

        [Fact]
        public void PointBeforeTheStartSnapsToTheStart()
        {
            AssertPoint(0, 0, Segment.ConstrainPoint(new FPoint(-3, -2), toSegment: true));
        }

        [Fact]
        public void PointBesideASlantedSegmentProjectsOntoIt()
        {
            var slanted = new LineSeg(new FPoint(0, 0), new FPoint(10, 10));

            AssertPoint(5, 5, slanted.ConstrainPoint(new FPoint(10, 0), toSegment: true));
        }

        [Fact]
        public void OffTheSegmentTheProjectionStaysOnTheLine()
        {
            AssertPoint(14, 0, Segment.ConstrainPoint(new FPoint(14, 3), toSegment: false));
        }

        [Fact]
        public void ALineFromTheCentreThroughAnArcsStartCrossesItThere()
        {
            // A quarter arc of radius 10 from 60 degrees; the line leaves the centre at 60 degrees.
            var arc = new ArcSeg(0, 0, 10, System.Math.PI / 3, System.Math.PI / 2);
            var line = new LineSeg(new FPoint(0, 0), new FPoint(10, 17.320508f));

            bool isTangent;
            AssertPoint(5, 8.660254f, Assert.Single(arc.Intersect(line, out isTangent)));
        }

        [Fact]
        public void ACircleInsideAnotherDoesNotCrossIt()
        {
            bool isTangent;
            Assert.Empty(new CircleEq(0, 0, 10).Intersect(new CircleEq(1, 0, 2), out isTangent));
        }

        [Fact]
        public void ASegmentThatIsOnePointMeasuresToThatPoint()
        {
            var point = new LineSeg3D(new Point3D(1, 2, 3), new Point3D(1, 2, 3));

            Assert.Equal(5f, point.Distance(new Point3D(4, 6, 3)), 4);
        }

        [Fact]
        public void AnEllipseOnAFlatPlaneLiesAroundItsCentre()
        {
            // A square drawn as a four-sided ellipse of width 4 on the plane z = 2: its corners lie
            // 2 / cos(45 degrees) from the centre, in the plane.
            Polygon3DImmutable square = Polygon3DFactory.CreateEllipsePolygon(new Point3D(5, 5, 2), new Plane3D(0, 0, 1, -2), 4, 4, 4);

            Assert.NotNull(square);
            Assert.All(square.Vertices, corner =>
            {
                Assert.Equal(2f, corner.Z, 3);
                Assert.Equal(2.828427f, corner.Distance(new Point3D(5, 5, 2)), 3);
            });
        }

        [Fact]
        public void PolygonsJoinedOnlyThroughAnotherMergeIntoOneOutline()
        {
            // The last square meets the first strip, which meets the second square; the second
            // square only touches the outline once the strip has joined it.
            var strip = Rectangle(8, 22);
            var farSquare = Rectangle(20, 30);
            var nearSquare = Rectangle(0, 10);

            var merged = new SmoothingPolygonClipper(0.001f, false, false).MergePolygons(new[] { strip, farSquare, nearSquare });

            Assert.Equal(300f, Assert.IsType<PolygonN>(Assert.Single(merged.ToArray())).Area(), 2);
        }
    }
}
