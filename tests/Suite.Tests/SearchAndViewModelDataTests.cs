using System;
using System.ComponentModel;
using System.Linq;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 323's search-and-view rows of a connector assembly (ModelDataAssembly): the
    /// grid's columns come from the row's attributes, as part 020's group control asks the presenter
    /// for them, and a row tells its grid of a changed value only.
    /// </summary>
    public class SearchAndViewModelDataTests
    {
        [Fact]
        public void AConnectorAssemblyGroupsColumnsComeFromItsRowsAttributes()
        {
            var columns = SearchAndViewPresenter.GenerateGridColumns(ModelDataGroup.CONNECTOR_ASSEMBLY).ToList();
            ColumnSetting manufacturer = columns.Single(c => c.PropertyName == "Manufacturer");

            // Each column at the place its hint gives, headed by its localized name.
            Assert.Equal(5, manufacturer.ColumnOrderHint);
            Assert.Equal(30, columns.Single(c => c.PropertyName == "Stiffness").ColumnOrderHint);
            Assert.Equal(new LocDisplayNameAttribute(Strings.ID.Strings_23732).Name, manufacturer.ColumnHeader);
            // The development kit's column needs its licence option, which is refused; the group is no column.
            Assert.DoesNotContain(columns, c => c.PropertyName == "LormenixEquivalent");
            Assert.DoesNotContain(columns, c => c.PropertyName == "GroupType");
        }

        [Fact]
        public void AnAssemblyRowTellsItsGridOfAChangedValueOnly()
        {
            var list = (ModelDataGroupBindingList)new SearchAndViewPresenter(null, null).GetGridData(ModelDataGroup.CONNECTOR_ASSEMBLY);
            var row = new ModelDataAssembly(Guid.NewGuid());
            list.Add(row);
            int changes = 0;
            list.ListChanged += (s, e) => { if (e.ListChangedType == ListChangedType.ItemChanged) changes++; };

            row.Manufacturer = "Maker";
            row.Manufacturer = "Maker";
            row.Cost = 2.5f;

            Assert.Equal(2, changes);
            Assert.Equal(ModelDataGroup.CONNECTOR_ASSEMBLY, row.GroupType);
        }
    }
}
