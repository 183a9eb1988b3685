using System;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Management.Common.UI.Helpers;
using Xunit;

namespace Suite.Tests
{
    // Management's common shell services and helpers (part 150).
    public sealed class ManagementCommonUITests
    {
        private static readonly Guid A = new Guid("00000000-0000-0000-0000-00000000000a");
        private static readonly Guid B = new Guid("00000000-0000-0000-0000-00000000000b");
        private static readonly Guid C = new Guid("00000000-0000-0000-0000-00000000000c");

        [Fact]
        public void ListRefreshKeepsTheCollectionAndItsMatchingItemsAndTakesTheRefreshedValues()
        {
            var itemB = new IdValuePair(B, "b");
            var current = new ObservableCollection<IdValuePair> { new IdValuePair(A, "a"), itemB };

            CollectionWithAdditionalItemHelper.RefreshCollection(new[] { new IdValuePair(B, "B2"), new IdValuePair(C, "c") }, current);

            Assert.Equal(new[] { B, C }, current.Select(p => p.Id));
            Assert.Same(itemB, current[0]);
            Assert.Equal(new[] { "B2", "c" }, current.Select(p => p.Value));
        }

        [Fact]
        public void SortedListRefreshOrdersTheItemsByValue()
        {
            var current = new ObservableCollection<IdValuePair> { new IdValuePair(A, "zeta") };

            CollectionWithAdditionalItemHelper.RefreshAndSortCollection(new[] { new IdValuePair(A, "zeta"), new IdValuePair(B, "alpha"), new IdValuePair(C, "mid") }, current);
            Assert.Equal(new[] { "alpha", "mid", "zeta" }, current.Select(p => p.Value));
        }
    }
}
