using System;
using System.IO;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager;
using LormeNix.PlugIn.FloorPanelWUPGenerator;
using LormeNix.PlugIn.PanelExportShared;
using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.Settings;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Parts 103 (CDT), 058 (Virtek PNL) and 171 (Weinmann WUP), the panel output mirrors,
    /// as part 020's Output menu finds them beside the program; 021's board contact rules; the floor
    /// panels' WUP file as 171 writes it through the shared file assembler.
    /// </summary>
    public class PanelOutputPlugInsTests
    {
        [Fact]
        public void LicensedMirrorsHaveAPlaceAndUnlicensedOnesStopAtTheCheck()
        {
            string bin = Path.GetDirectoryName(typeof(PanelOutputPlugInsTests).Assembly.Location);
            var mirrors = new RenreRioManager(bin).MirrorList.Cast<IRenreRioEx>().ToDictionary(mirror => mirror.GetType().FullName);

            // The licence stand-in refuses the CDT and Virtek outputs; the WUP output asks no licence.
            IRenreRioEx cdt = mirrors["LormeNix.PlugIn.CDTGenerator.EvsaDexGenerator"];
            IRenreRioEx virtek = mirrors["LormeNix.Plugin.PanelLineVirtekGenerator.RenreRio"];
            Assert.Equal(RenreRioPlacement.None, cdt.GetLocation);
            Assert.Equal(RenreRioPlacement.None, virtek.GetLocation);
            Assert.Equal(RenreRioPlacement.kSHOP_DRAWINGS, mirrors["LormeNix.PlugIn.FloorPanelWUPGenerator.WeinmannWUPGenerator"].GetLocation);

            string folder = Environment.CurrentDirectory;
            cdt.DoMirror(null);
            virtek.DoMirror(null);
            Assert.Equal(folder, Environment.CurrentDirectory);
        }

        [Fact]
        public void BoardsSideBySideTouchWithoutOverlapping()
        {
            var stud = new BoardObj { CoordXStop = 1.5f, CoordYStop = 92 };
            var beside = new BoardObj { CoordXStart = 1.5f, CoordXStop = 3, CoordYStop = 92 };
            var across = new BoardObj { CoordXStart = 1, CoordXStop = 2.5f, CoordYStop = 92 };
            var apart = new BoardObj { CoordXStart = 10, CoordXStop = 11.5f, CoordYStop = 92 };

            Assert.False(MPOHelpers.overlap(stud, beside));
            Assert.True(MPOHelpers.touch(stud, beside));
            Assert.True(MPOHelpers.overlap(stud, across));
            Assert.False(MPOHelpers.touch(stud, apart));
        }

        [Fact]
        public void BoardsWhoseEdgesMeetWithinRoundingTouchOnlyWithASharedRange()
        {
            var stud = new BoardObj { CoordXStop = 1.5f, CoordYStop = 92 };
            // Its left edge sits a rounding inside the stud's right edge, but it lies wholly above it.
            var above = new BoardObj { CoordXStart = 1.499f, CoordXStop = 3, CoordYStart = 100, CoordYStop = 192 };

            Assert.False(MPOHelpers.touch(stud, above));
        }

        [Fact]
        public void WupFileHoldsTheJoistTheDeckingAndItsNailLine()
        {
            var panel = new FloorPanelObj
            {
                PanelLabel = "F1",
                CoordXStop = 48,
                CoordYStop = 96,
                CoordZStop = 10,
                CenterOfGravity = new Point3DObj(24, 48, 5),
                SpacingAndOffsets = new SpacingAndOffsets(12, 6, 0.5f, 0.5f, 5, false, NailPlacementMethod.MemberGeneralPanelExtent, 5, 3)
            };
            panel.Joists.Add(new FloorMemberObj { OCMStructureTypeName = "Joist", MemberLabel = "J1", PartIsVertical = 1, CoordXStart = 14.25f, CoordXStop = 15.75f, CoordYStop = 96, CoordZStop = 9.25f, ActualLength = 96, ActualThickness = 1.5f, ActualWidth = 9.25f });
            panel.Decking.Add(new FloorMemberObj { OCMStructureTypeName = "Floor", CoordXStop = 48, CoordYStop = 96, CoordZStart = 9.25f, CoordZStop = 10 });
            var job = new JobObj { JobID = "J1" };
            job.FloorPanels.Add(panel);

            // The writer of the version the export's dialog offers, as its run takes it.
            var writer = new WeinmannWUPGenerator().WriterFactory.GetObjectWriter("3.4");
            string folder = Path.Combine(Path.GetTempPath(), "wup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                FileAssembler.Instance.WriteFloorPanelsToFile(job, new SchemeDef { FileDestination = folder, FileVersion = "3.4", DeckingFastenerToolIndex = 2, PerimeterTrimmingType = "None" }, writer);
                string[] wup = File.ReadAllLines(Path.Combine(folder, "F1.WUP"));
                Assert.Equal("VERSION 3.4;", wup[0]);
                // The element is measured over its members, and placed from the first of them:
                // the joist at the corner, the deck's outline 14.25 in before it, on the joist.
                Assert.Contains("ELM 1.5, 96, 10, 1;", wup);
                Assert.Contains("QS 96, 1.5, 9.2, 0, 0, 0, J1, 0;", wup);
                Assert.Contains("PLI1 48, 96, 0.8, -14.2, 0, 0, , 9.2;", wup);
                // Along the joist's middle, 5 in from its ends, at the field spacing, with the deck's tool.
                Assert.Equal("NR 0.8, 5, 0.8, 91, 12, 2;", Assert.Single(wup, line => line.StartsWith("NR ")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void VirtekPnlNumbersTakeAPointWhateverTheCulture()
        {
            string bin = Path.GetDirectoryName(typeof(PanelOutputPlugInsTests).Assembly.Location);
            Type builderType = System.Reflection.Assembly.LoadFrom(Path.Combine(bin, "LormeNix.Plugin.PanelLineVirtekGenerator.dll"))
                .GetType("LormeNix.Plugin.PanelLineVirtekGenerator.VirtekPNLBuilder");
            object builder = Activator.CreateInstance(builderType, new object[] { null });
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                builderType.GetMethod("AppendLineMember").Invoke(builder, new object[] { 0f, 0f, 2.5f, 0f, 1.5f, null });
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Contains("|2.5000|0.0000|", builder.ToString());
        }
    }
}
