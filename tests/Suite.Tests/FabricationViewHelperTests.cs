using System;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces.FabricationView;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Graphics3D;
using Xunit;

namespace Suite.Tests
{
    // Part 323's fabrication view helper: a connection's 3D geometry clipped to a
    // member's 3D bounds (Daldaren.Shared.Graphics' clipper) and projected on the member's front
    // view, as the helper's connection data measures a meeting.
    public class FabricationViewHelperTests
    {
        // A member 96 long (X), 1.5 thick (Y, the front view's depth), 5.5 deep (Z).
        private static readonly CubeF MemberBounds = Buffer(Prism(new[] { new PointF(0, 0), new PointF(96, 0), new PointF(96, 5.5f), new PointF(0, 5.5f) }, 0, 1.5f)).WorldBounds3D;

        // A prism along Y from y to y + length over the outline (X, Z).
        private static Solid3D Prism(PointF[] outline, float y, float length)
        {
            var face = new Polygon3D(outline.Length, Mask.MinusOne) { Normal = new Vector3DStruct(0, 1, 0) };
            foreach (PointF p in outline)
                face.AddPoint(p.X, y, p.Y);
            return Solid3D.CreateExtrusion(face, length);
        }

        private static PrimitiveBuffer Buffer(Primitive primitive)
        {
            var group = new GroupPrimitive("connection", Guid.NewGuid(), Primitive.VisibilityCheckType.SimpleTest);
            group.Primitives.Add(primitive);
            var buffer = new PrimitiveBuffer();
            buffer.Add(group);
            return buffer;
        }

        [Fact]
        public void ADuctThroughAMemberIsClippedToItAndProjectsAsItsHoleOnTheFace()
        {
            // A 2 inch square duct through the member's thickness, 40 along and 1 up.
            Solid3D duct = Prism(new[] { new PointF(40, 1), new PointF(42, 1), new PointF(42, 3), new PointF(40, 3) }, -10, 20);
            duct.TextureName = "Steel";

            Assert.True(FabricationViewHelper.Clip(MemberBounds, Buffer(duct).FirstGroup, 0, true, out GroupPrimitive clipped));

            var solid = Assert.IsType<Solid3D>(clipped.Primitives.Flatten().Single());
            CubeF box = solid.GetBounds3D();
            Assert.Equal(0, box.Top, 3);
            Assert.Equal(1.5f, box.Bottom, 3);
            // Four sides cut short and the two slices on the member's faces; sliced faces lose the texture.
            Assert.Equal(6, solid.Faces.Count);
            Assert.Equal(string.Empty, solid.TextureName);

            var front = new ViewOrientation(Vector3DStruct.UnitX, Vector3D.UnitZ);
            RectangleF hole = clipped.Primitives.Project3DPrimitives(new Project3DPrimitiveArgs(front)).WorldBounds;
            Assert.Equal(new RectangleF(40, 1, 2, 2), hole);
        }

        [Fact]
        public void GeometryBesideTheMemberIsKeptOnlyWithinTheInflationAndHeavySolidsAreNotSliced()
        {
            // A duct a 32nd of an inch off the member's back face.
            Solid3D beside = Prism(new[] { new PointF(40, 1), new PointF(42, 1), new PointF(42, 3), new PointF(40, 3) }, 1.5f + 1 / 32f, 10);
            Assert.False(FabricationViewHelper.Clip(MemberBounds, Buffer(beside).FirstGroup, 0, false, out GroupPrimitive missed));
            Assert.Empty(missed.Primitives);
            Assert.True(FabricationViewHelper.Clip(MemberBounds, Buffer(beside).FirstGroup, 1 / 16f, false, out _));

            // A round pipe of 24 sides (26 faces): past 20 faces the clip adds no slices.
            PointF[] circle = Enumerable.Range(0, 24)
                .Select(i => new PointF(41 + (float)Math.Cos(i * Math.PI / 12), 2 + (float)Math.Sin(i * Math.PI / 12))).ToArray();
            Assert.True(FabricationViewHelper.Clip(MemberBounds, Buffer(Prism(circle, -10, 20)).FirstGroup, 0, true, out GroupPrimitive pipe));
            Assert.Equal(24, Assert.IsType<Solid3D>(pipe.Primitives.Single()).Faces.Count);
        }
    }
}
