using System;
using System.Collections.Generic;
using Daldaren.Entity;
using Xunit;

namespace Suite.Tests
{
    // Part 005 (EntityMaterialList): cut-list lines of sheathing (area items), consolidated when
    // equal and sorted for labelling.
    public sealed class MaterialListItemTests
    {
        private static MaterialListAreaItem Sheet(bool fullSheet)
        {
            return new MaterialListAreaItem(Guid.NewGuid()) { material = "OSB 7/16", length = 96, width = 48, depth = 0.4375f, fullSheet = fullSheet };
        }

        // Jobs ---------------------------------------------------------------------------------

        [Fact]
        public void AreaItemsDifferingInFullSheetAreNotEqualAndThePartSheetSortsFirst()
        {
            MaterialListAreaItem full = Sheet(true);
            MaterialListAreaItem part = Sheet(false);
            Assert.True(full.Equal(new MaterialListAreaItem(full), true));
            Assert.False(full.Equal(part, true));
            var items = new List<MaterialListItem> { full, part };
            items.Sort();
            Assert.Same(part, items[0]);
            // A plain item with the same values is never equal to an area item.
            Assert.False(part.Equal(new MaterialListItem(part), true));
        }

        // Rules --------------------------------------------------------------------------------

        [Fact]
        public void PlyCountsOnlyWhenAskedAndSizesSortBeforeTheSheetKind()
        {
            MaterialListAreaItem header = Sheet(false);
            var doubled = new MaterialListAreaItem(header) { headerPly = 2 };
            Assert.True(header.Equal(doubled, false));
            Assert.False(header.Equal(doubled, true));
            var shorter = new MaterialListAreaItem(Sheet(true)) { length = 48 };
            Assert.True(shorter.CompareTo(header) < 0);
        }
    }
}
