using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Text;
using System.Threading;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties.Grouping;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.GeometryLibrary;
using Daldaren.Shared.Graphics3D.Formats;
using Daldaren.Shared.Properties.Hangers.HangerDesignSorting;
using Daldaren.Shared.Remoting;
using Daldaren.Shared.TrussDimensionSettings;
using LormeNix.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // Parts 325 and 040 (Shared.dll): drawing primitives read from a 3D file, polygon clipping, and
    // the suite's services, which a program asks ClientHelper for.
    public sealed class DaldarenSharedTests
    {
        [Fact]
        public void AnStlTextFileReadsAsANamedGroupAndOneSolid()
        {
            const string stl = "solid wedge\n facet normal 0 0 1\n  outer loop\n   vertex 0 0 0\n   vertex 1 0 0\n   vertex 0 1 0\n  endloop\n endfacet\n"
                             + " facet normal 0 0 1\n  outer loop\n   vertex 0 0 0\n   vertex 1 0 0\n   vertex 1 1 0\n   vertex 0 1 0\n  endloop\n endfacet\nendsolid wedge\n";
            PrimitiveBuffer buffer = new STLPrimitiveReader(new MemoryStream(Encoding.ASCII.GetBytes(stl))).ReadPrimitives();

            Assert.Equal(2, buffer.Count);
            Solid3D solid = Assert.IsType<Solid3D>(buffer[1]);
            // The four-vertex loop is dropped; the triangle keeps its normal.
            Assert.Single(solid.Mesh.Faces);
            Assert.Equal(1f, solid.Mesh.Faces[0].Normal.Z);
        }

        [Fact]
        public void AnStlBinaryFileGivesOneSolidPerColourWord()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(new byte[80]);
            writer.Write(3u);
            foreach (ushort attribute in new ushort[] { 0x8000 | (31 << 10), 0, 0x8000 | (31 << 10) })
            {
                for (int i = 0; i < 12; i++)
                    writer.Write(i % 4 == 3 ? 1f : 0f);
                writer.Write(attribute);
            }
            stream.Position = 0;

            List<Solid3D> solids = new STLPrimitiveReader(stream).ReadPrimitives().Cast<Solid3D>().ToList();

            Assert.Equal(2, solids.Count);
            Assert.Equal(2, solids[0].Mesh.Faces.Count);
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), solids[0].ColorLineStyle.FillColor.ToArgb());
            // Without the colour bit and without a header colour there is no style.
            Assert.Null(solids[1].ColorLineStyle);
        }

        [Fact]
        public void ALineAcrossASquareSplitsItInTwo()
        {
            List<PointF> square = new List<PointF> { new PointF(0, 0), new PointF(10, 0), new PointF(10, 10), new PointF(0, 10) };

            List<List<PointF>> halves = ClippingUtility.SplitPolygon(square, new PointF(5, -1), new PointF(5, 11));
            Assert.Equal(2, halves.Count);
            Assert.All(halves, half => Assert.Equal(5f, half.Max(p => p.X) - half.Min(p => p.X), 3));

            // A line that misses the square leaves it whole on one side and nothing on the other.
            List<List<PointF>> missed = ClippingUtility.SplitPolygon(square, new PointF(20, -1), new PointF(20, 11));
            Assert.Equal(new[] { 4, 0 }, missed.Select(half => half.Count).OrderByDescending(n => n));
        }

        [Fact]
        public void TheServiceManagerMakesTheProcessServicesOnceAndNoUpgradeServices()
        {
            // The services come from Daldaren.ServicesFactory in ServiceManager.dll (part 324): made on
            // the first call with the program's window services, the same ones after; none for an upgrade.
            ClientHelper.GetServices("localhost", "Services", 8085, false, RemotingConnectionType.Local).ShutDown();
            IServices services = ClientHelper.GetServices("localhost", "Services", 8085, false, RemotingConnectionType.Local);
            Assert.NotNull(services.UIServices.AppPortal);
            Assert.Same(services, ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local));
            Assert.Null(ClientHelper.GetServices(new Guid("04C1A6A1-3F3B-4D8B-80C1-4917F83545F5")));
        }

        [Fact]
        public void AnStlTextFileReadsItsDecimalCoordinatesOnAMachineWithACommaDecimalSeparator()
        {
            const string stl = "solid plate\n facet normal 0 0 1\n  outer loop\n   vertex 0.5 0 0\n   vertex 1.5 0 0\n   vertex 0.5 2.25 0\n  endloop\n endfacet\nendsolid plate\n";
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                PrimitiveBuffer buffer = new STLPrimitiveReader(new MemoryStream(Encoding.ASCII.GetBytes(stl))).ReadPrimitives();

                Solid3D solid = Assert.IsType<Solid3D>(buffer[1]);
                Assert.Single(solid.Mesh.Faces);
                Assert.Equal(new[] { 0.5f, 1.5f, 0.5f }, solid.Mesh.Vertices.Select(v => v.X).ToArray());
                Assert.Equal(2.25f, solid.Mesh.Vertices[2].Y);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        private sealed class Truss : IEntityID
        {
            public Guid ID { get; } = Guid.NewGuid();
        }

        [Fact]
        public void AllTheTrussesOfALabelInAnAlignedGroupMayMoveButNotPartOfThemNorTheMaster()
        {
            Truss master = new Truss(), first = new Truss(), second = new Truss();
            AlignedTrussGroup group = new AlignedTrussGroup { Name = "1-1", MasterTruss = master };
            group.Add(new GroupedTrussProperties { EntityReference = master, EntID = master.ID, Name = "M01" });
            group.Add(new GroupedTrussProperties { EntityReference = first, EntID = first.ID, Name = "T01" });
            group.Add(new GroupedTrussProperties { EntityReference = second, EntID = second.ID, Name = "T01" });
            AlignedTrussGrouping grouping = new AlignedTrussGrouping();
            grouping.Add(group);

            DisplayAlignedTrussGrouping display = new DisplayAlignedTrussGrouping(grouping);
            DisplayAlignedTrussGroup displayGroup = Assert.IsType<DisplayAlignedTrussGroup>(Assert.Single(display));
            List<DisplayGroupedEntityProperties> label = displayGroup.GetAllTrussesWithLabel("T01").Cast<DisplayGroupedEntityProperties>().ToList();

            Assert.True(display.IsPropsAllowedToMove(label));
            // A truss of the label left behind, or the master, keeps the selection where it is.
            Assert.False(display.IsPropsAllowedToMove(label.Take(1).ToList()));
            Assert.False(display.IsPropsAllowedToMove(displayGroup.GetAllTrussesWithLabel("M01").Cast<DisplayGroupedEntityProperties>().ToList()));
        }

        [Fact]
        public void TheDefaultHangerDesignSortPutsDesignsWithFillerFirst()
        {
            List<ConnectorDesign> designs = new List<ConnectorDesign>
            {
                new ConnectorDesign { HangerName = "Plain" },
                new ConnectorDesign { HangerName = "Filled", Filler = true }
            };

            designs.Sort(new HangerDesignSortComparer(new HangerDesignListSortCategorys().SortedCategorys));

            Assert.Equal(new[] { "Filled", "Plain" }, designs.Select(d => d.HangerName).ToArray());
        }

        [Fact]
        public void TrussDimensionGroupEditsStayWhenTheSettingsAreShownAgain()
        {
            DisplayTrussDimensionSettingsContainer container = new DisplayTrussDimensionSettingsContainer();
            DisplayTrussDimensionSettingsGroup group = Assert.IsType<DisplayTrussDimensionSettingsGroup>(container[0]);
            group.DisplayUniqueToTruss = new YesNo(true);

            container.ViewedAsProperties = true;

            TrussDimensionSettingsContainer settings = Assert.IsType<TrussDimensionSettingsContainer>(container.GetBaseProperties());
            Assert.True(settings.Groups.First().UniqueToTruss);
        }
    }
}
