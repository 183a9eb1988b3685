using LormeNix.Geometry;
using Xunit;

namespace Suite.Tests
{
    public class GeometryTests
    {
        [Fact]
        public void SegmentDistanceProjectsOntoTheWholeLine()
        {
            var segment = new LineSeg2D(new Point2D(0, 0), new Point2D(4, 0));
            Point2D closest;

            Assert.Equal(3f, segment.GetDistance(new Point2D(1, 3), out closest), 4);
            Assert.Equal(1f, closest.X, 4);
            Assert.Equal(0f, closest.Y, 4);

            // Beyond the end the projection is not clamped to the segment.
            Assert.Equal(2f, segment.GetDistance(new Point2D(6, -2), out closest), 4);
            Assert.Equal(6f, closest.X, 4);

            // A segment of no length measures from its start.
            var point = new LineSeg2D(new Point2D(1, 1), new Point2D(1, 1));
            Assert.Equal(5f, point.GetDistance(new Point2D(4, 5), out closest), 4);
            Assert.Equal(1f, closest.X, 4);
            Assert.Equal(1f, closest.Y, 4);
        }
    }
}
