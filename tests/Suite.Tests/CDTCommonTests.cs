extern alias cdtCommon;

using System;
using System.IO;
using System.Linq;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.Settings;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 015 (the CDT writers shared by the output plug-ins): a floor panel written to
    /// its .CDT file and the job's .WPS list, the decking nailed to the joist under it by 204's
    /// FloorFastenerHelper when a decking fastener tool is set.
    /// </summary>
    public class CDTCommonTests
    {
        [Fact]
        public void FloorPanelFileNailsTheDeckingAlongTheJoist()
        {
            string[] nailLines = NailLines(Write(2));
            // Joist 14.25..15.75 along Y (0..96), decking 0..48 x 0..96 on top of it at 9.25..10 (inches,
            // written in mm): along the joist's middle, 5 in from its ends, at the decking's top, field spacing 12.
            Assert.Equal("NL:     381:     127:     254:     381:    2311:     254:     305:       2;", Assert.Single(nailLines));
        }

        [Fact]
        public void NoDeckingFastenerToolWritesNoNailLine()
        {
            Assert.Empty(NailLines(Write(0)));
        }

        [Fact]
        public void StockSheetsOfMergedWallZonesKeepTheSheetHeightAndMaterial()
        {
            // Two adjacent OSB zones of a 96 in wall, their 24 in sheets no stock size: rebuilt from
            // 48 in stock as one run, each new sheet a copy of the run's first sheet.
            var panel = new PanelObj { PanelLabel = "W1" };
            for (int x = 0; x < 96; x += 48)
            {
                var zone = new SheetZoneObj { CoordXStart = x, CoordXStop = x + 48, CoordYStop = 96, CoordZStart = 3.5f, CoordZStop = 4 };
                zone.PrimarySheets.Add(new BoardObj { CoordXStart = x, CoordXStop = x + 24, CoordYStop = 96, CoordZStart = 3.5f, CoordZStop = 4, MaterialCode = "OSB" });
                panel.SheetZones.Add(zone);
            }
            var options = new SchemeDef { SheathingOptions = 2, SheathingWidthList = "48", SheathingHeightList = "96" };

            var sheathing = new cdtCommon::LormeNix.PlugIn.CDTCommon.PanelSheathing(panel, options, 0, 94.5f, 1.5f, 0.01f);

            Assert.Equal("0-48 96 OSB | 48-96 96 OSB",
                string.Join(" | ", sheathing.SheetsLayer.Select(s => $"{s.CoordXStart}-{s.CoordXStop} {s.CoordYStop - s.CoordYStart} {s.MaterialCode}")));
        }

        private static string[] Write(int deckingFastenerToolIndex)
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
            panel.Joists.Add(new FloorMemberObj
            {
                OCMStructureTypeName = "Joist",
                PartIsVertical = 1,
                CoordXStart = 14.25f, CoordXStop = 15.75f,
                CoordYStop = 96,
                CoordZStop = 9.25f
            });
            panel.Decking.Add(new FloorMemberObj
            {
                OCMStructureTypeName = "Floor",
                CoordXStop = 48,
                CoordYStop = 96,
                CoordZStart = 9.25f, CoordZStop = 10
            });
            var job = new JobObj { JobID = "J1" };
            job.FloorPanels.Add(panel);

            string folder = Path.Combine(Path.GetTempPath(), "cdt-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            cdtCommon::LormeNix.PlugIn.CDTCommon.ObjectsHelpers.WriteCDTFloorPanelsToFile(job, new SchemeDef { FileDestination = folder, FileVersion = "4.0", DeckingFastenerToolIndex = deckingFastenerToolIndex });

            try
            {
                Assert.Equal("F1", File.ReadAllText(Path.Combine(folder, "J1.WPS")).Trim());
                return File.ReadAllLines(Path.Combine(folder, "F1.CDT"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        private static string[] NailLines(string[] cdt)
        {
            Assert.Equal("EOF;", cdt.Last());
            int start = Array.IndexOf(cdt, "NAILING_BOARD_OUTSIDE;");
            Assert.True(start > 0);
            return cdt.Skip(start + 1).TakeWhile(line => line.StartsWith("NL:")).ToArray();
        }
    }
}
