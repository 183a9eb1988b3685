using System;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.Structure.FileExporters.ObjExporter;
using Xunit;

namespace Suite.Tests
{
    // The OBJ exporter (part 293).
    public class ObjExporterTests
    {
        // The program's job portal, as the host hands it to an exporter: its job draws the given
        // buffer and makes the projection view's switch scheme.
        private class PortalHost : RealProxy
        {
            private readonly PrimitiveBuffer _drawing;
            private readonly SwitchInfoCollection _switches;

            private PortalHost(Type type, PrimitiveBuffer drawing, SwitchInfoCollection switches) : base(type)
            {
                _drawing = drawing;
                _switches = switches;
            }

            public static IJobPortalEx Portal(PrimitiveBuffer drawing, SwitchInfoCollection switches)
            {
                return (IJobPortalEx)new PortalHost(typeof(IJobPortalEx), drawing, switches).GetTransparentProxy();
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                if (call.MethodName == "get_Job")
                    result = new PortalHost(typeof(IJob), _drawing, _switches).GetTransparentProxy();
                else if (call.MethodName == "GetDrawingBuffer")
                    result = _drawing;
                else if (call.MethodName == "CreatePropertiesType")
                    result = new DisplaySwitchProjectionViewProperties { Properties = { SwitchInfoCollection = _switches } };
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        private static readonly Mask BoxMask = new Mask(4);

        private static Polygon3D Square()
        {
            var square = new Polygon3D(4, BoxMask) { Normal = new Vector3DStruct(0, 0, 1) };
            square.AddPoint(0, 0, 0);
            square.AddPoint(1, 0, 0);
            square.AddPoint(1, 1, 0);
            square.AddPoint(0, 1, 0);
            return square;
        }

        private static string Export(bool boxSwitchOn, out string mtl, params Primitive[] drawnAfterTheBox)
        {
            var drawing = new PrimitiveBuffer();
            drawing.Add(Solid3D.CreateExtrusion(Square(), 1));
            foreach (var primitive in drawnAfterTheBox)
                drawing.Add(primitive);
            var switches = new SwitchInfoCollection { new SwitchInfo("Trusses", "Trusses", boxSwitchOn ? SwitchInfo.ON : SwitchInfo.OFF) { Mask = BoxMask } };

            var folder = Path.Combine(Path.GetTempPath(), "objexport-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var exporter = new FileExporterObj();
            Assert.True(exporter.ExportFile(Path.Combine(folder, "a.obj"), PortalHost.Portal(drawing, switches)));
            mtl = File.ReadAllText(Path.Combine(folder, "a.mtl"));
            var obj = File.ReadAllText(Path.Combine(folder, "a.obj"));
            Directory.Delete(folder, true);
            return obj;
        }

        [Fact]
        public void A_box_is_written_with_each_shared_corner_once_and_its_faces()
        {
            Assert.Equal("obj", new FileExporterObj().SupportedFileExtension);
            var lines = Export(true, out var mtl).Split('\n').Select(l => l.TrimEnd('\r')).ToList();

            Assert.Contains("mtllib ./a.mtl", lines);
            // The extrusion holds 24 corners (four a face); the file keeps the 8 distinct ones.
            Assert.Equal(8, lines.Count(l => l.StartsWith("v ")));
            // Six square faces, two triangles each, every index one of the 8 vertices.
            var faces = lines.Where(l => l.StartsWith("f ")).ToList();
            Assert.Equal(12, faces.Count);
            Assert.All(faces.SelectMany(f => f.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(1)).Select(int.Parse),
                i => Assert.InRange(i, 1, 8));
            // No color is loaded for the mask, so the box takes the black "Undefined" material.
            Assert.Contains("usemtl Undefined", lines);
            Assert.Contains("newmtl Undefined", mtl);
        }

        [Fact]
        public void A_face_drawn_on_corners_the_box_already_wrote_keeps_its_faces()
        {
            // The square is the box's bottom face: all four corners were written with the box.
            var lines = Export(true, out _, Square()).Split('\n').Select(l => l.TrimEnd('\r')).ToList();

            Assert.Equal(8, lines.Count(l => l.StartsWith("v ")));
            Assert.Equal(14, lines.Count(l => l.StartsWith("f ")));
        }

        [Fact]
        public void A_shape_whose_switch_is_off_is_left_out()
        {
            var lines = Export(false, out _).Split('\n');

            Assert.DoesNotContain(lines, l => l.StartsWith("v ") || l.StartsWith("f "));
        }

        [Fact]
        public void A_zero_scale_is_refused()
        {
            Assert.Throws<ArgumentException>(() => new ObjOptionsProvider(0));
        }
    }
}
