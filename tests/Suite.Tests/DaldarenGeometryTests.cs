using Daldaren.Geometry;
using Xunit;

namespace Suite.Tests
{
    // Part 133 (Daldaren.Geometry.dll): snapping a point to a segment, and the projection onto the
    // segment's line that it rests on; where an arc or a circle crosses a line or a circle.
    public sealed class DaldarenGeometryTests
    {
        private static readonly LineSeg Segment = new LineSeg(new FPoint(0, 0), new FPoint(10, 0));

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
    }
}
