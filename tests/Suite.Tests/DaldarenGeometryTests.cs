using Daldaren.Geometry;
using Xunit;

namespace Suite.Tests
{
    // Part 133 (Daldaren.Geometry.dll): snapping a point to a segment, and the projection onto the
    // segment's line that it rests on.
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
    }
}
