using Daldaren.Materials;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The application category sets (part 328) hold the categories above 128 that the truss
    /// engine's mapping (part 185) gives: the masks must reach them.
    /// </summary>
    public sealed class MaterialCategoryMaskTests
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
    }
}
