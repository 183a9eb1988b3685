using System.Linq;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.UI;
using LormeNix.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// UI.exe's search-and-view properties: the dialog's custom groups and the dockable
    /// views made from them.
    /// </summary>
    public class SearchAndViewPropertiesTests
    {
        [Fact]
        public void ADockableViewMadeFromAnEditedCustomGroupShowsTheGroupsNowTicked()
        {
            // The properties as the search-and-view opens them: its core groups, and a custom group
            // of the roof trusses.
            ModelDataGroupKey[] core = new[] { ModelDataGroup.RoofTruss, ModelDataGroup.FloorTruss, ModelDataGroup.Material }
                .Select(group => new ModelDataGroupKey(group)).ToArray();
            var dialog = new DisplaySnVDialogContainer(core, new[] { new ModelDataGroupKey(new[] { ModelDataGroup.RoofTruss }, "Trusses") },
                new ModelDataGroupKey[0], new SearchAndViewFilter[0]);
            var custom = dialog.CustomGroupContainer.Cast<DisplaySnVCustomGroupProperties>().Single();

            // The user ticks the floor trusses too, then makes a dockable view of the group.
            custom.Groups = new CheckBoxPicker(new[] { ModelDataGroup.RoofTruss.GetDisplayName(), ModelDataGroup.FloorTruss.GetDisplayName() }.ToList(),
                core.Select(key => key.GroupName).ToList());
            ObjectAction makeView = custom.Actions.Cast<ObjectAction>().Single(action => action.Name == Strings.Text(Strings.ID.DisplaySnVDisplay_CreateDockableView));
            Assert.True(makeView.TriggerEvent(custom, dialog.CustomGroupContainer, null));

            DisplaySnVDockableViewProperties view = dialog.DockableViewContainer.Cast<DisplaySnVDockableViewProperties>().Single();
            Assert.Equal(new[] { ModelDataGroup.RoofTruss, ModelDataGroup.FloorTruss }, view.GroupKey.GroupTypes);
        }
    }
}
