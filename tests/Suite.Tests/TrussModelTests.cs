using System.Collections.Generic;
using LormeNix.Geometry;
using LormeNix.Truss;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Truss model (part 168): two trusses' chord profiles are compared segment by segment, to a
    /// sixteenth of an inch, forward or against a mirrored truss.
    /// </summary>
    public class TrussModelTests
    {
        private static List<Point2D> Profile(params float[] xy)
        {
            var points = new List<Point2D>();
            for (int i = 0; i < xy.Length; i += 2)
                points.Add(new Point2D(xy[i], xy[i + 1]));
            return points;
        }

        [Fact]
        public void ChordProfilesMatchWithinASixteenthButNotRisesOfOppositeSign()
        {
            var peak = Profile(0, 0, 60, 30, 120, 0);

            Assert.True(StructureGeometry.IsChordProfileSame(peak, Profile(0, 0, 60, 30.05f, 120, 0), false, true));
            Assert.False(StructureGeometry.IsChordProfileSame(peak, Profile(0, 0, 60, 30.1f, 120, 0), false, true));
            Assert.False(StructureGeometry.IsChordProfileSame(peak, Profile(0, 0, 60, -30, 120, 0), false, true));
        }

        [Fact]
        public void AMirroredChordMatchesOnlyBackwardsAndOtherPointCountsNever()
        {
            var left = Profile(0, 0, 40, 20, 120, 0);
            var mirrored = Profile(0, 0, 80, 20, 120, 0);

            Assert.False(StructureGeometry.IsChordProfileSame(left, mirrored, false, true));
            Assert.True(StructureGeometry.IsChordProfileSame(left, mirrored, false, false));
            Assert.False(StructureGeometry.IsChordProfileSame(left, Profile(0, 0, 40, 20, 80, 10, 120, 0), false, true));
        }
    }
}
