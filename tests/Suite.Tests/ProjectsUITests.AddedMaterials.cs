using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Projects.UI.Items.UserControls;
using Xunit;

namespace Suite.Tests
{
    // Part 182: faults in the projects UI that a run can show without WPF.
    public partial class ProjectsUITests
    {
        // Added-materials grid sorted by the project tree hierarchy column while one row has no
        // hierarchy entry: the comparer called it equal to every row, so mapped rows kept the
        // wrong order.
        [Fact]
        public void AddedMaterialsComparer_SortsHierarchyWithAnUnmappedRow()
        {
            var first = new AddedItemModel(new IndividualItem(Guid.NewGuid()));
            var second = new AddedItemModel(new IndividualItem(Guid.NewGuid()));
            var third = new AddedItemModel(new IndividualItem(Guid.NewGuid()));
            var unmapped = new AddedItemModel(new IndividualItem(Guid.NewGuid()));
            var hierarchies = new Dictionary<Guid, string>
            {
                { first.Item.Id, "Level 1" },
                { second.Item.Id, "Level 2" },
                { third.Item.Id, "Level 3" },
            };
            var rows = new List<AddedItemModel> { second, unmapped, first, third };

            rows.Sort(new AddedMaterialsGridColumnComparer("_projectTreeHierarchyColumn", hierarchies,
                new ObservableCollection<IdValuePair>(), ListSortDirection.Ascending));

            Assert.Equal(new[] { first, second, third }, rows.Where(row => row != unmapped));
        }
    }
}
