using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Daldaren.Geometry;
using Daldaren.Member;
using Xunit;

namespace Suite.Tests
{
    // Part 080: the contact of two members' faces, clipped as CMember's adjacent faces are.
    public sealed class MemberContactTests
    {
        // The faces' outlines as the member adds them (subject 1, the other 2); each ring typed 's'
        // or 'c' as the member takes it, with its points less the closing one, sorted.
        private static string[] Contact(float[] a, float[] b)
        {
            Assert.NotNull(Daldaren.Shared.UnitsFactory.DefaultInstance);
            var clipper = new Clipper();
            for (int i = 0; i < a.Length; i += 2)
                clipper.add(a[i], a[i + 1], 1);
            for (int i = 0; i < b.Length; i += 2)
                clipper.add(b[i], b[i + 1], 2);
            ArrayList rings = clipper.clip();
            return rings.Cast<ClippedPolygon>().Select(ring => (ring.type == 's' || ring.type == 'c' ? "" : "untyped ")
                + string.Join(" ", ring.points.Cast<FPoint>().Take(ring.points.Count - 1).Select(p => p.X + "," + p.Y).OrderBy(p => p))).ToArray();
        }

        private static float[] Box(float x1, float y1, float x2, float y2) => new[] { x1, y1, x2, y1, x2, y2, x1, y2 };

        [Fact]
        public void OverlappingFacesGiveTheirOverlapAndFacesApartGiveNone()
        {
            Assert.Equal(new[] { "10,10 10,20 20,10 20,20" }, Contact(Box(0, 0, 20, 20), Box(10, 10, 30, 30)));
            Assert.Equal(new[] { "0,18 0,8 20,18 20,8" }, Contact(Box(0, 0, 20, 20), Box(-5, 8, 25, 18)));
            Assert.Equal(new[] { "19,10 19,12 20,10 20,12" }, Contact(Box(0, 0, 20, 20), Box(19, 10, 21, 12)));
            Assert.Empty(Contact(Box(0, 0, 20, 20), Box(30, 0, 50, 20)));
        }

        [Fact]
        public void PliesOffsetAlongTheirLengthGiveTheirOverlapAndNoSlivers()
        {
            // Both faces on the same edge lines, as the touching faces of two plies 0..40 and 10..50.
            Assert.Equal(new[] { "10,0 10,10 40,0 40,10" }, Contact(Box(0, 0, 40, 10), Box(10, 0, 50, 10)));
        }

        // A ply as the member's polyhedron is built: its side profile (x along the length, y up)
        // with one face type per edge, given a depth of 5 along z.
        private static object Ply(float endTopX)
        {
            var profile = new Point3DArray { new Point3D(0, 0, 0), new Point3D(100, 0, 0), new Point3D(endTopX, 10, 0), new Point3D(0, 10, 0) };
            var faces = new ArrayList { FaceType.Bottom, FaceType.EndEnd, FaceType.Top, FaceType.EndStart };
            return Activator.CreateInstance(typeof(IMember).Assembly.GetType("Daldaren.Member.CMember+Polyhedron"), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { profile, faces, new Point3D(0, 0, 5) }, null);
        }

        [Fact]
        public void APlyHasSkewedEndsOnlyWhenAnEndIsCutAtAnAngle()
        {
            bool Skewed(object ply) => (bool)ply.GetType().GetProperty("HasSkewedEnds").GetValue(ply);
            Assert.True(Skewed(Ply(110)));
            Assert.False(Skewed(Ply(100)));
        }

        [Fact]
        public void APlaneAcrossAPlyMeetsItOnlyWithinItsEdges()
        {
            var ply = Ply(100);
            var args = new object[] { new Plane3D(1, 1, 0, -50), null };
            Assert.True((bool)ply.GetType().GetMethod("IntersectsPlane", new[] { typeof(Plane3D), typeof(Point3DArray).MakeByRefType() }).Invoke(ply, args));
            var hits = (Point3DArray)args[1];
            Assert.NotEmpty(hits);
            Assert.All(hits, hit => Assert.InRange(hit.Y, -0.01f, 10.01f));
        }

        [Fact]
        public void AFaceWhollyInsideTheOtherIsTheirContact()
        {
            Assert.Equal(new[] { "10,2 10,8 30,2 30,8" }, Contact(Box(0, 0, 40, 10), Box(10, 2, 30, 8)));
        }
    }
}
