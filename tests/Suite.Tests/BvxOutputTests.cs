using System;
using System.Data;
using System.IO;
using System.Linq;
using Daldaren.Interfaces;
using LormeNix.PlugIn.BVXExporter;
using LormeNix.Plugin.MaterialExportBase;
using LormeNix.PlugIn.Settings;
using LormeNix.Production.Output.Drivers.BVX;
using LormeNix.Production.Output.ProductionItemObjects;
using Xunit;

namespace Suite.Tests
{
    // Parts 116 (LormeNix.Production.Output.Drivers.BVX), 101 (the material export base) and
    // 014 (the BVX exporter plug-in): consolidation, the BVX part list and file, the menu entry.
    public class BvxOutputTests
    {
        private static DataTable ItemTable(DataSet dataset, string name)
        {
            DataTable table = dataset.Tables.Add(name);
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("DesignId", typeof(Guid));
            table.Columns.Add("MatchKey", typeof(string));
            table.Columns.Add("SortKey", typeof(string));
            table.Columns.Add("FamilyMember", typeof(string));
            table.Columns.Add("Item", typeof(object));
            return table;
        }

        private static RectPrismObject Member(string label, int plies = 1)
        {
            return new RectPrismObject
            {
                PartLabel = label, Plies = plies, Profile = "Rectangular", EntityType = "IWoodWallMember",
                PanelId = "P1", MaterialCode = "SPF", ActualThickness = 1.5f, ActualWidth = 3.5f, Length = 96f
            };
        }

        // No ConfigurationInfo.xml beside the suite, so no LormeNix paths: the entry stays in the
        // menu, and running it returns before any folder, directory change or dialog.
        [Fact]
        public void The_BVX_menu_entry_returns_without_a_configuration()
        {
            var exporter = new BvxExporter();
            Assert.Equal("Hundegger BVX Output", exporter.GetDisplayName);
            Assert.Equal("BVXPrefScheme.xml", exporter.PreferenceFileName);
            Assert.Equal(RenreRioPlacement.DynamicMenu, exporter.GetLocation);
            string directory = Environment.CurrentDirectory;

            exporter.DoMirror(null);

            Assert.Equal(directory, Environment.CurrentDirectory);
        }

        [Theory]
        [InlineData(2, 3, 5)]
        [InlineData(0, 0, 0)]
        public void Rows_of_one_key_are_consolidated_by_their_plies(int first, int second, int expected)
        {
            var dataset = new DataSet();
            DataTable items = ItemTable(dataset, "dtItemObject");
            DataTable consolidated = ItemTable(dataset, "dtConsolidatedItemObject");
            items.Rows.Add(Guid.NewGuid(), Guid.Empty, "K", "1", "F", Member("S1", first));
            items.Rows.Add(Guid.NewGuid(), Guid.Empty, "K", "2", "F", Member("S2", second));

            MaterialExporterHelpers.GenerateConsolidatededItemObjectCollection(dataset);

            // The source items keep their own plies.
            Assert.Equal(new[] { first, second }, items.Rows.Cast<DataRow>().Select(r => ((RectPrismObject)r["Item"]).Plies));
            Assert.Equal(expected == 0 ? 0 : 1, consolidated.Rows.Count);
            if (expected > 0)
                Assert.Equal(expected, ((RectPrismObject)consolidated.Rows[0]["Item"]).Plies);
        }

        [Fact]
        public void The_match_key_of_a_member_with_a_hole_gets_its_row_number()
        {
            var dataset = new DataSet();
            DataTable table = ItemTable(dataset, "dtItemObject");
            RectPrismObject holed = Member("S2");
            holed.Features.Add(new CircularHoleFeature { Width = 1f });
            table.Rows.Add(Guid.NewGuid(), Guid.Empty, "K", "1", "", Member("S1"));
            table.Rows.Add(Guid.NewGuid(), Guid.Empty, "K", "2", "", holed);

            BvxHelpers.ModifyItemObjectMatchkey(dataset);

            Assert.Equal("K", table.Rows[0]["MatchKey"]);
            Assert.Equal("K-1", table.Rows[1]["MatchKey"]);
        }

        [Fact]
        public void A_rounded_rectangular_hole_is_milled_back_to_where_it_began()
        {
            var dataset = new DataSet();
            DataTable table = ItemTable(dataset, "dtConsolidatedItemObject");
            RectPrismObject holed = Member("S1");
            holed.Features.Add(new RoundedRectangularHoleFeature { Width = 4f, Height = 2f, Radius = 0.5f, XLocation = 20f, YLocation = 1.75f });
            table.Rows.Add(Guid.NewGuid(), Guid.Empty, "A", "1", "", holed);

            var parts = BvxHelpers.GenerateBvxPartListForItemObjectCollection(dataset, new SchemeDef { FileVersion = "2.0" }, "Job");

            var lines = parts[0].Operations.OfType<Contour>().Single().Parameters.OfType<ContourLine>().ToList();
            Assert.Equal(lines[0].EndPointX, lines[lines.Count - 1].EndPointX);
            Assert.Equal(lines[0].EndPointY, lines[lines.Count - 1].EndPointY);
        }

        [Fact]
        public void Parts_are_numbered_from_one_and_written_without_a_declaration()
        {
            var dataset = new DataSet();
            DataTable table = ItemTable(dataset, "dtConsolidatedItemObject");
            table.Rows.Add(Guid.NewGuid(), Guid.Empty, "A", "1", "", Member("S1", 2));
            table.Rows.Add(Guid.NewGuid(), Guid.Empty, "B", "2", "", "not a member");
            table.Rows.Add(Guid.NewGuid(), Guid.Empty, "C", "3", "", Member("S3"));
            var options = new SchemeDef { FileVersion = "2.0" };

            var parts = BvxHelpers.GenerateBvxPartListForItemObjectCollection(dataset, options, "Job");

            Assert.Equal(2, parts.Count);
            Assert.Equal(1, parts[0].PartId);
            Assert.Equal(2, parts[1].PartId);
            Assert.Equal(2, parts[0].ReqQuantity);

            var bvx = new Bvx { Operator = "op", DeliveryDate = "1.1.2026", BvxVersion = "2.0", ProgVersion = "1" };
            bvx.Parts.AddRange(parts);
            string path = Path.Combine(Path.GetTempPath(), "bvx-" + Guid.NewGuid() + ".bvx");
            try
            {
                BvxHelpers.WriteBvxToFile(bvx, path, options);
                string text = File.ReadAllText(path);
                Assert.StartsWith("<Job", text);
                Assert.Contains("Name=\"S3\"", text);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
