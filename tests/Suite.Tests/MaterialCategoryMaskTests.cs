using System;
using Daldaren.Materials;
using Daldaren.Materials.DAL;
using Daldaren.Materials.External;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The application category sets (part 328) hold the categories above 128 that the truss
    /// engine's mapping (part 185) gives: the masks must reach them.
    /// </summary>
    public sealed partial class MaterialCategoryMaskTests
    {
        [Fact]
        public void ACategoryAbove128IsHeldAndMaskedApartFromTheOthers()
        {
            var set = new MaterialApplicationCategoryCollection(MaterialApplicationCategory.FloorGussets);

            Assert.True(set.Contains(MaterialApplicationCategory.FloorGussets));
            Assert.False(set.Contains(MaterialApplicationCategory.Bank));
            Assert.Equal(1, set.Count);

            long[] mask = MatCatHelper.GetValidAppCatMask();
            int value = (int)MaterialApplicationCategory.FloorGussets;
            Assert.Equal(1L, (mask[value / 64] >> (value % 64)) & 1L);
        }

        [Fact]
        public void TwoAccumulationSchemesMadeWithoutRulesCompareAsTheSameInsteadOfThrowing()
        {
            var id = Guid.NewGuid();
            var scheme = new AccumulationScheme(id, "Scheme", "No rules yet");
            var same = new AccumulationScheme(id, "Scheme", "No rules yet");

            Assert.True(scheme.SameContents(same));
        }

        [Fact]
        public void TwoCostsThatDifferOnlyInTheirCostMethodAreNotTheSame()
        {
            var perPiece = new InventoryCost { Name = "Stock", StockLength = 144f, ItemCost = 3.5f, Method = CostMethod.Piece };
            var perFoot = new InventoryCost { Name = "Stock", StockLength = 144f, ItemCost = 3.5f, Method = CostMethod.LinealFoot };

            Assert.False(perPiece.IsSame(perFoot));
            Assert.True(perPiece.IsSame(new InventoryCost { Name = "Stock", StockLength = 144f, ItemCost = 3.5f, Method = CostMethod.Piece }));
        }

        [Fact]
        public void AJoistBoxFromTheInventoryIsPlacedAsAJoistBoxAndNotAsAFastener()
        {
            var maker = new MaterialManufacturer(Guid.NewGuid(), "Box maker", DateTime.Now, DateTime.Now, "", "USD");
            var source = new MaterialSource(Guid.NewGuid(), "Catalog", "", MaterialSourceStatus.Active, DateTime.Now,
                ConsumptionMethod.Lender, new Version(1, 0), "1.0", DateTime.Now);
            var tags = Activator.CreateInstance(typeof(ProductTags), true);
            var box = (IInventoryMaterial)Activator.CreateInstance(
                typeof(InventoryMaterial).Assembly.GetType("Daldaren.Materials.InventoryJoistBox", true),
                new object[] { Guid.NewGuid(), "JB 2x10", 1.5f, 9.25f, maker, true, "", source, false, tags, true });

            IMaterial placed = MaterialsFactory.CreateMaterialInstance(box, false);

            Assert.IsAssignableFrom<IJoistBox>(placed);
            Assert.Equal(MaterialType.JoistBox, box.MaterialType);
        }
    }
}
