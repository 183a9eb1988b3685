using Daldaren.FloorContainer.Utilities;
using Daldaren.Geometry;
using Xunit;

namespace Suite.Tests
{
    // Part 333 (EntityFloorContainer.dll): finding a floor's two sides parallel to a reference
    // segment, the nearer one right, and its refusal when more than two sides are parallel.
    public sealed class FloorContainerUtilitiesTests
    {
        private static readonly LineSeg Bottom = new LineSeg(new FPoint(0, 0), new FPoint(1000, 0));

        [Fact]
        public void ARectanglesParallelSidesAreFoundNearerOneRight()
        {
            var rect = new PolygonN(new FPoint(0, 0), new FPoint(1000, 0), new FPoint(1000, 500), new FPoint(0, 500));

            Assert.True(FloorUtilities.GetLeftRightSegments(rect, Bottom, out LineSeg left, out LineSeg right));

            Assert.Equal(0, right[0].Y, 3);
            Assert.Equal(0, right[1].Y, 3);
            Assert.Equal(500, left[0].Y, 3);
            Assert.Equal(500, left[1].Y, 3);
        }

        [Fact]
        public void ThreeParallelSidesGiveFalseAndNoSides()
        {
            var ell = new PolygonN(new[] { new FPoint(0, 0), new FPoint(1000, 0), new FPoint(1000, 300),
                new FPoint(500, 300), new FPoint(500, 500), new FPoint(0, 500) });

            Assert.False(FloorUtilities.GetLeftRightSegments(ell, Bottom, out LineSeg left, out LineSeg right));

            Assert.Null(left);
            Assert.Null(right);
        }
    }
}
