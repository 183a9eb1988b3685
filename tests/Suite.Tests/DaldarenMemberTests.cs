using System.Collections;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Member;
using Xunit;

namespace Suite.Tests
{
    // Part 080 (Daldaren.Member.dll): clipping two outlines, and the saw's cuts of two members.
    public sealed class DaldarenMemberTests
    {
        [Fact]
        public void ClippingTwoOverlappingSquaresGivesTheirOverlapClosedByItsFirstPoint()
        {
            // The program's units (their tolerances) are made at its start.
            Assert.NotNull(Daldaren.Shared.UnitsFactory.DefaultInstance);
            Clipper clipper = new Clipper();
            foreach (var p in new[] { (0f, 0f), (10f, 0f), (10f, 10f), (0f, 10f) })
                clipper.add(p.Item1, p.Item2, 1);
            foreach (var p in new[] { (5f, 5f), (15f, 5f), (15f, 15f), (5f, 15f) })
                clipper.add(p.Item1, p.Item2, 2);

            ArrayList rings = clipper.clip();

            ClippedPolygon ring = Assert.IsType<ClippedPolygon>(Assert.Single(rings));
            FPoint[] points = ring.points.Cast<FPoint>().ToArray();
            Assert.Equal(5, points.Length);
            Assert.True(points[0].Equals(points[4]));
            Assert.Equal(new[] { "5,5", "10,5", "10,10", "5,10" }.OrderBy(x => x),
                points.Take(4).Select(p => p.X + "," + p.Y).OrderBy(x => x));
        }

        [Fact]
        public void AMitreOfAMissingMemberIsRefused()
        {
            Assert.False(Saw.TrimMitre(null, null));
        }
    }
}
