using Daldaren.DisplayProperties;
using Daldaren.EntityManager;
using Xunit;

namespace Suite.Tests
{
    // The material lists' web-bracing code order (part 211, ManagerMaterialList.dll).
    public sealed class ManagerMaterialListTests
    {
        [Fact]
        public void BracingCodesSortByLetterLengthThenDigitRun()
        {
            var ascending = new WebBracingTypeCodeComparer();
            var descending = new WebBracingTypeCodeComparer(SortOrder.Descending);

            Assert.True(ascending.Compare("A9", "A10") < 0);
            Assert.True(ascending.Compare("B", "AA") < 0);
            Assert.True(descending.Compare("A9", "A10") > 0);
            Assert.True(descending.Compare("B", "AA") > 0);
            Assert.Equal(0, ascending.Compare("A10", "A10"));
            Assert.Equal(0, descending.Compare("A10", "A10"));
        }

        [Fact]
        public void SameLengthDigitRunsCompareAsNumbersAndPositionsDoNotCount()
        {
            var comparer = new WebBracingTypeCodeComparer();

            Assert.True(comparer.Compare("A12", "A09") > 0);
            // Letters and digits are taken wherever they stand, so these two codes are one.
            Assert.Equal(0, comparer.Compare("A1B", "AB1"));
        }

        [Fact]
        public void LetterPartsOfOneLengthSortAlphabetically()
        {
            var comparer = new WebBracingTypeCodeComparer();

            Assert.True(comparer.Compare("AB1", "AC1") < 0);
            Assert.True(comparer.Compare("AC", "AB") > 0);
        }
    }
}
