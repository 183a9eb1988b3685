using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Xunit;

namespace Suite.Tests
{
    // Part 080 (Daldaren.Member.dll): clipping two outlines, the saw's cuts of two members, and a
    // member's contact surfaces.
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

        private static IMember Board(float endX, float endY, int plies = 1)
        {
            // A 3.5 x 1.5 board on its edge from the origin, centered on its axis.
            Point3D origin = new Point3D(0, 0, 0);
            return MemberFactory.NewInstance(origin, new Point3D(endX, endY, 0), 3.5f, 1.5f, origin, new Point3D(endX / 100, endY / 100, 0),
                new Point3D(0, 0, 1), InPlaneRefAxis.Center, OoPlaneRefAxis.Center, plies);
        }

        [Fact]
        public void ATwoPlyBoardsContactSurfacesAreItsOuterFacesWithThePliesContactResolved()
        {
            Assert.NotNull(Daldaren.Shared.UnitsFactory.DefaultInstance);
            IMember board = Board(100, 0, plies: 2);

            // On a worker with a time limit, so that a merge of the plies' faces that never ends fails.
            Task<ContactSurfaceCollection> contact = Task.Run(() => board.ContactSurfaces(SurfaceTypes.All));
            Assert.True(contact.Wait(TimeSpan.FromSeconds(30)), "the contact surfaces did not return");

            // Each side is one surface over both plies (-3.5..3.5 across); the plies' touching faces
            // at y = 0 met in CorrectAdjacentFaces and were taken out.
            ContactSurface[] surfaces = contact.Result.ToArray();
            Assert.Equal(6, surfaces.Length);
            Assert.DoesNotContain(surfaces, s => Enumerable.Range(0, s.Length).All(i => Math.Abs(s[i].Y) < 0.01f));
            ContactSurface top = Assert.Single(surfaces, s => s.Face == ContactFaceType.Top);
            Assert.Equal(new[] { -3.5f, 3.5f }, Enumerable.Range(0, top.Length).Select(i => top[i].Y).Distinct().OrderBy(y => y));
        }

        [Fact]
        public void TwoBoardsMeetingSquareAreCutOnTheirMitre()
        {
            Assert.NotNull(Daldaren.Shared.UnitsFactory.DefaultInstance);
            IMember alongX = Board(100, 0);
            IMember alongY = Board(0, 100);

            Assert.True(Saw.TrimMitre(alongX, alongY));

            // Each board's end at the corner now runs from (-1.75, -1.75) to (1.75, 1.75), the
            // diagonal of the corner; its far end is untouched.
            foreach (IMember board in new[] { alongX, alongY })
            {
                Point3D[] points = board.ExtractAllPoints().Cast<Point3D>().ToArray();
                Assert.Equal(8, points.Length);
                Assert.All(points.Where(p => p.X < 50 && p.Y < 50), p => Assert.Equal(p.X, p.Y, 2));
                Assert.Contains(points, p => Math.Abs(p.X + 1.75f) < 0.01f);
                Assert.Contains(points, p => Math.Abs(p.X - 1.75f) < 0.01f && Math.Abs(p.Y - 1.75f) < 0.01f);
            }
            Assert.Equal(100f, alongX.ExtractAllPoints().Cast<Point3D>().Max(p => p.X), 3);
        }

        [Fact]
        public void AMitreOfParallelOrMissingMembersIsRefused()
        {
            Assert.NotNull(Daldaren.Shared.UnitsFactory.DefaultInstance);
            Assert.False(Saw.TrimMitre(null, Board(100, 0)));
            IMember one = Board(100, 0);
            Assert.False(Saw.TrimMitre(one, Board(100, 0)));
            Assert.Equal(0f, one.ExtractAllPoints().Cast<Point3D>().Min(p => p.X), 3);
        }

        [Fact]
        public void AMembersCutsAndClipPlanesAreListedOncePerEnd()
        {
            Assert.NotNull(Daldaren.Shared.UnitsFactory.DefaultInstance);
            IMember board = Board(100, 0, plies: 2);
            // Each uncut ply lists its square start face with the start cuts, as with the end cuts.
            Assert.Equal(2, board.StartCutPoints.Count);
            Assert.Equal(2, board.EndCutPoints.Count);

            // A plane across both plies near the end trims them; the plane is one clip.
            var error = Daldaren.LocalizedStrings.Strings.ID.E_BadClipToPlane;
            Assert.True(board.ClipToPlane(new Plane3D(1, 0, 0.1f, -90), Guid.NewGuid(), 0, FaceType.EndEnd, false, false, ref error));
            Assert.Single(board.GetClipPlanes());
            Assert.Single(board.GetClipPlaneIDs());

            // A copy of a member's lines keeps the cut chosen at each end.
            MemberInfo info = new MemberInfo(new LineSeg(new FPoint(0, 0), new FPoint(100, 0)));
            info.SelectedCutIndex(1, 1);
            Assert.Equal(1, new MemberInfo(info).SelectedCutIndex(1));
        }

        [Fact]
        public void ATwoPlyMemberBuiltFromItsOutlineAwayFromTheOriginHasItsPliesSideBySide()
        {
            Assert.NotNull(Daldaren.Shared.UnitsFactory.DefaultInstance);
            // A 100 x 1.5 side outline from x = 10, each ply 3.5 deep, its axis starting at x = 10.
            Point3DArray outline = new Point3DArray();
            foreach (float[] p in new[] { new[] { 10f, 0f }, new[] { 10f, 1.5f }, new[] { 110f, 1.5f }, new[] { 110f, 0f } })
                outline.Add(new Point3D(p[0], 0, p[1]));
            ArrayList faces = new ArrayList { FaceType.EndStart, FaceType.Top, FaceType.EndEnd, FaceType.Bottom };
            IMember member = MemberFactory.NewInstance(outline, faces, 3.5f, new Point3D(10, 0, 0), new Point3D(11, 0, 0), new Point3D(10, 0, 1), 2);

            // The second ply spans the same length as the first, not one more axis offset along.
            float[] starts = Enumerable.Range(0, 2).Select(ply => member.GetPolygonNFromFace(FaceType.Top, ply).Points.Min(q => q.X)).ToArray();
            Assert.Equal(starts[0], starts[1], 3);
        }

        [Fact]
        public void VolumeSegmentsCrossingSymmetricallyMeetAndAWallAt45DegreesHasItsArea()
        {
            Assert.NotNull(Daldaren.Shared.UnitsFactory.DefaultInstance);
            var x = LormeNix.Volume.Segment.Create(new LormeNix.Volume.Point(-1, 0, 0), new LormeNix.Volume.Point(1, 0, 0));
            var y = LormeNix.Volume.Segment.Create(new LormeNix.Volume.Point(0, -1, 0), new LormeNix.Volume.Point(0, 1, 0));
            LormeNix.Volume.Point meet = LormeNix.Volume.Segment.NearestPoint(x, y);
            Assert.NotNull(meet);
            Assert.Equal(0, meet.X, 6);
            Assert.Equal(0, meet.Y, 6);

            // A 1-high wall along x = -y, sqrt(2) long: its plane's normal has equal X and Y parts.
            var corners = new[] { new LormeNix.Volume.Point(0, 0, 0), new LormeNix.Volume.Point(1, -1, 0),
                new LormeNix.Volume.Point(1, -1, 1), new LormeNix.Volume.Point(0, 0, 1) };
            LormeNix.Volume.Plane wall = LormeNix.Volume.Plane.Create(corners[0], corners[1], corners[2]);
            Assert.Equal(Math.Sqrt(2), Math.Abs(wall.Area(corners)), 6);
        }
    }
}
