using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Woodwall.Utilities;
using Xunit;

namespace Suite.Tests
{
    // Part 008 (EntityWoodWallUtilities.dll): dropping duplicate sheet seams.
    public sealed class WoodWallUtilitiesTests
    {
        private static SheetSeamArray Seams(params LineSeg[] segments)
        {
            var lines = new LineSegArray();
            foreach (LineSeg segment in segments)
                lines.Add(segment);
            return SheetSeamArray.FromLineSegArray(lines);
        }

        private static LineSeg Vertical(float x, float height) => new LineSeg(new FPoint(x, 0), new FPoint(x, height));

        [Fact]
        public void OfTwoSeamsStartingWithinToleranceTheFirstIsKept()
        {
            // The program's units (their tolerances) are made at its start.
            Assert.NotNull(UnitsFactory.DefaultInstance);
            float tolerance = Units.ToleranceDistance;
            SheetSeamArray seams = Seams(Vertical(100, 96), Vertical(100 + tolerance / 2, 48), Vertical(200, 96));

            SheetSeamArray unique = WoodWallUtilities.GetUniqueOffsets(seams);

            Assert.Equal(new[] { 100f, 200f }, unique.Cast<SheetSeam>().Select(s => s.Offset));
            Assert.Equal(96, unique[0].LineSegment[1].Y);
        }

        [Fact]
        public void UniqueSegmentsAgainstNoSeamsKeepsAllEvenDuplicates()
        {
            SheetSeamArray seams = Seams(Vertical(100, 96), Vertical(100, 96), Vertical(200, 96));

            Assert.Equal(3, WoodWallUtilities.GetUniqueSegments(seams, new SheetSeamArray()).Count);
        }

        [Fact]
        public void UniqueSegmentsDropsSeamsLyingOnACompareSeamEitherWay()
        {
            SheetSeamArray seams = Seams(Vertical(100, 96), Vertical(200, 96));
            SheetSeamArray compare = Seams(new LineSeg(new FPoint(100, 96), new FPoint(100, 0)));

            SheetSeamArray unique = WoodWallUtilities.GetUniqueSegments(seams, compare);

            Assert.Equal(200, Assert.Single(unique.Cast<SheetSeam>()).Offset);
        }
    }
}
