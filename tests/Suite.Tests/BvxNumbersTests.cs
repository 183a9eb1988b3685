using System;
using System.Data;
using System.IO;
using Daldaren.Shared;
using LormeNix.PlugIn.Settings;
using LormeNix.Production.Output.Drivers.BVX;
using LormeNix.Production.Output.ProductionItemObjects;
using Xunit;

namespace Suite.Tests
{
    // Part 116: the numbers of a BVX file, written as the production formatter writes them.
    public class BvxNumbersTests
    {
        [Fact]
        public void A_member_12_ft_long_is_written_3657_60_mm_long()
        {
            var dataset = new DataSet();
            DataTable table = dataset.Tables.Add("dtConsolidatedItemObject");
            foreach (string column in new[] { "MatchKey", "SortKey", "FamilyMember" })
                table.Columns.Add(column, typeof(string));
            table.Columns.Add("Item", typeof(object));
            table.Rows.Add("A", "1", "", new RectPrismObject
            {
                PartLabel = "S1", Plies = 1, Profile = "Rectangular", EntityType = "IWoodWallMember",
                PanelId = "P1", MaterialCode = "SPF", ActualThickness = 1.5f, ActualWidth = 3.5f,
                Length = UnitsFactory.DefaultInstance.DistanceToInternal(12, Units.LengthUnits.Feet)
            });
            var options = new SchemeDef { FileVersion = "2.0" };
            var bvx = new Bvx { Operator = "op", DeliveryDate = "1.1.2026", BvxVersion = "2.0", ProgVersion = "1" };
            bvx.Parts.AddRange(BvxHelpers.GenerateBvxPartListForItemObjectCollection(dataset, options, "Job"));
            string path = Path.Combine(Path.GetTempPath(), "bvx-" + Guid.NewGuid() + ".bvx");
            try
            {
                BvxHelpers.WriteBvxToFile(bvx, path, options);
                Assert.Contains("Length=\"3657.60\"", File.ReadAllText(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
