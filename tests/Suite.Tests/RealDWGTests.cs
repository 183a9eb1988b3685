using System.Collections.Generic;
using System.Linq;
using Daldaren.DXFObject;
using Daldaren.Geometry;
using Daldaren.RealDWG;
using Daldaren.Shared;
using Xunit;

namespace Suite.Tests
{
    public class RealDWGTests
    {
        private class Record : IAutoCADEntityRecord
        {
            public AutoCADEntityType Type { get; set; }
            public string FirstValue { get; set; }
            public string SecondValue { get; set; }
            public FPoint[] FirstSeg { get; set; }
            public double Angle { get; set; }
            public double Height { get; set; }
            public double Width { get; set; }
            public int FirstFlag { get; set; }
            public int SecondFlag { get; set; }
            public Mesh Mesh { get; set; }
            public string Layer { get; set; }
            public int Color { get; set; }
            public bool ColorByLayer { get; set; }
            public double LineScale { get; set; } = 1;
        }

        // A drawing written through SaveEntities reads back as DXF records: lines keep their layer
        // and colour, a closed polyline exploded into lines gives one line per side.
        [Fact]
        public void SavedEntitiesReadBackAsDxfRecords()
        {
            RealDWGHost host = new RealDWGHost("drawing.txt", true);
            var layer = new Record { Type = AutoCADEntityType.Layer, FirstValue = "Walls", Color = 3 };
            var line = new Record { Type = AutoCADEntityType.Line, Layer = "Walls", Color = 5, FirstSeg = new[] { new FPoint(0, 0), new FPoint(10, 0) } };
            var start = new Record { Type = AutoCADEntityType.PolylineStart, Layer = "Walls", FirstSeg = new[] { new FPoint(0, 0) } };
            var mid = new Record { Type = AutoCADEntityType.PolylineZPoint, Layer = "Walls", FirstSeg = new[] { new FPoint(4, 0) } };
            var end = new Record { Type = AutoCADEntityType.PolylineEnd, Layer = "Walls", FirstFlag = 1, FirstSeg = new[] { new FPoint(4, 3) } };

            Assert.Equal(0, host.SaveEntities(new[] { line, start, mid, end }.Cast<IAutoCADEntityRecord>().ToList(), new IAutoCADEntityRecord[] { layer }.ToList(), null));

            DXFRecordCollection read = host.ReadEntities(true);
            var lines = read.Records.Cast<DXFLineRecord>().ToList();
            Assert.Equal(4, lines.Count);
            Assert.Equal("Walls", lines[0].Layer);
            Assert.Equal(5, lines[0].Color);
            Assert.Equal(10f, lines[0].End.X);
            Assert.Equal(new[] { 0f, 4f, 4f }, lines.Skip(1).Select(l => l.Start.X));
            Assert.Equal(0f, lines[3].End.Y);
            Assert.Equal(3, host.ReadLayers().Single(l => l.Name == "Walls").Color);
        }

        // A circle saved through SaveEntities is in the drawing that is read back.
        [Fact]
        public void SavedCircleReadsBack()
        {
            RealDWGHost host = new RealDWGHost("circle.txt", true);
            var circle = new Record { Type = AutoCADEntityType.ArcCenter, Layer = "0", Height = 2, FirstSeg = new[] { new FPoint(5, 5) } };

            host.SaveEntities(new IAutoCADEntityRecord[] { circle }.ToList(), new List<IAutoCADEntityRecord>(), null);

            Assert.IsType<DXFCircleRecord>(Assert.Single(host.ReadEntities(false).Records));
        }
    }
}
