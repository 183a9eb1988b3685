using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Xunit;

namespace Suite.Tests
{
    // EntityCommonWall.dll: a wall member carried into another wall when walls merge, and trimmed
    // to a line.
    public sealed class CommonWallMemberTests
    {
        // A member of the kind the wall's components build: its outline and middle segment.
        private sealed class Member : CommonWallMember
        {
            public Member(PolygonN outline, LineSeg middle)
            {
                Poly = outline;
                CenterSegment = middle;
            }

            public override string EntityName => "member";

            public override string EntityTypeName => "member";

            public override IEntity CreateCopy() => new Member(new PolygonN(Poly), new LineSeg(CenterSegment));
        }

        private static Member Rectangle(float left, float bottom, float right, float top, LineSeg middle)
        {
            return new Member(new PolygonN(new FPoint(left, bottom), new FPoint(right, bottom), new FPoint(right, top), new FPoint(left, top)), middle);
        }

        [Fact]
        public void A_member_merged_from_a_wall_running_the_other_way_lands_mirrored_at_the_offset()
        {
            var stud = Rectangle(10, 0, 12, 90, new LineSeg(new FPoint(11, 0), new FPoint(11, 90)));
            float winding = stud.Poly.AreaSigned();

            stud.HorizontalTransform(100, true);

            Assert.Equal(88, stud.SmallestX, 3);
            Assert.Equal(90, stud.GreatestX, 3);
            Assert.Equal(89, stud.Start.X, 3);
            Assert.True(stud.IsVertical);
            Assert.Equal(winding, stud.Poly.AreaSigned(), 3);

            stud.ShiftHorizontally(-40);
            Assert.Equal(48, stud.SmallestX, 3);
        }

        [Fact]
        public void A_member_extended_to_a_line_moves_its_nearer_end_and_refuses_a_parallel_line()
        {
            var plate = Rectangle(0, 0, 50, 2, new LineSeg(new FPoint(0, 1), new FPoint(50, 1)));

            Assert.False(plate.ExtendToLine(new LineEq(new FPoint(0, 5), new FPoint(10, 5)), HitTestDetail.End.NearestEnd));
            Assert.Equal(50, plate.GreatestX, 3);

            Assert.True(plate.ExtendToLine(new LineEq(new FPoint(60, 0), new FPoint(60, 10)), HitTestDetail.End.NearestEnd));
            Assert.Equal(0, plate.SmallestX, 3);
            Assert.Equal(60, plate.GreatestX, 3);
            Assert.Equal(60, plate.End.X, 3);
            Assert.Equal(60, plate.LongestLength(), 3);
            Assert.True(plate.IsHorizontal);
        }
    }
}
