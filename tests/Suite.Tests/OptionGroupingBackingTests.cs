using System;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.Shared.DisplayProperties.Grouping;
using Xunit;

namespace Suite.Tests
{
    // Part 325 (Shared.dll): the option grouping's model (the display backings): option groups, each
    // with its delivery and production truss groups of grouped trusses, shown as the grouping
    // dialog's tree.
    public sealed class OptionGroupingBackingTests
    {
        private sealed class Truss : IEntityID
        {
            public Guid ID { get; } = Guid.NewGuid();
        }

        private static OptionGroupCollectionDisplayBacking OptionGroups(OptionGroupCollectionParentDisplayBacking parent, IEntityID truss, out OptionGroupDisplayBacking option)
        {
            OptionGroupCollectionDisplayBacking collection = new OptionGroupCollectionDisplayBacking(parent);
            parent.Add(collection);
            option = new OptionGroupDisplayBacking("Option A", parent);
            collection.Add(option);
            OptionTrussGroupDisplayBacking group = new OptionTrussGroupDisplayBacking("1", parent);
            group.Add(new GroupedTrussProperties { EntityReference = truss, EntID = truss.ID, Name = "T01" });
            ((OptionTrussGroupCollectionDisplayBacking)option[1]).Add(group);
            return collection;
        }

        [Fact]
        public void AnOptionGroupShowsInTheDialogWithItsDeliveryAndProductionTrussGroups()
        {
            Truss truss = new Truss();
            OptionGroupCollectionParentDisplayBacking parent = new OptionGroupCollectionParentDisplayBacking();
            OptionGroupCollectionDisplayBacking collection = OptionGroups(parent, truss, out OptionGroupDisplayBacking option);

            // A new option group gets the system groupings, delivery first; each finds its settings
            // in the job's truss grouping settings.
            Assert.Equal(new[] { SystemTrussGroupingType.Delivery, SystemTrussGroupingType.Production },
                option.OfType<OptionTrussGroupCollectionDisplayBacking>().Select(c => c.GroupType).ToArray());
            Assert.NotNull(((OptionTrussGroupCollectionDisplayBacking)option[1]).TrussGroupingProperties);

            DisplayOptionGroupCollection display = Assert.IsType<DisplayOptionGroupCollection>(collection.CreateDisplayProps());
            Assert.Same(collection, display.GetBaseProperties());
            DisplayOptionGroup displayOption = Assert.IsType<DisplayOptionGroup>(Assert.Single(display));
            Assert.Equal("Option A", displayOption.Name);
            DisplayOptionTrussGroupCollection production = displayOption.OfType<DisplayOptionTrussGroupCollection>().Single(c => c.GroupType == SystemTrussGroupingType.Production);
            DisplayOptionTrussGroup displayGroup = Assert.IsType<DisplayOptionTrussGroup>(Assert.Single(production));
            Assert.Equal("1", displayGroup.Name);
            Assert.Empty(displayOption.OfType<DisplayOptionTrussGroupCollection>().Single(c => c.GroupType == SystemTrussGroupingType.Delivery));

            // The dialog takes the truss out of the groups shown.
            DisplayGroupedTrussProperties removed = Assert.IsType<DisplayGroupedTrussProperties>(Assert.Single(display.RemoveTruss(truss)));
            Assert.Equal("T01", removed.Label);
            Assert.Empty(displayGroup);
        }

        [Fact]
        public void RemovingATrussDropsOnlyTheGroupsItEmptiedWhenAsked()
        {
            Truss truss = new Truss();
            OptionGroupCollectionParentDisplayBacking parent = new OptionGroupCollectionParentDisplayBacking();
            OptionGroupCollectionDisplayBacking collection = OptionGroups(parent, truss, out OptionGroupDisplayBacking option);

            Assert.True(collection.Contains(truss));
            // An equal id of another entity is not the truss.
            Assert.False(collection.Remove(new Truss()));
            Assert.True(collection.Remove(truss));
            Assert.False(collection.Contains(truss));
            // Without the flag the emptied truss group stays.
            Assert.Single((OptionTrussGroupCollectionDisplayBacking)option[1]);

            OptionGroupCollectionDisplayBacking again = OptionGroups(new OptionGroupCollectionParentDisplayBacking(), truss, out option);
            Assert.True(again.Remove(truss, true));
            // The emptied truss group and production grouping go; the delivery grouping, empty
            // before, stays, so the option group stays.
            Assert.Same(option, Assert.Single(again));
            OptionTrussGroupCollectionDisplayBacking left = Assert.IsType<OptionTrussGroupCollectionDisplayBacking>(Assert.Single(option));
            Assert.Equal(SystemTrussGroupingType.Delivery, left.GroupType);
        }

        [Fact]
        public void ACopyOfTheOptionGroupingKeepsItsOwnGroupsAndSharesTheSettings()
        {
            Truss truss = new Truss();
            OptionGroupCollectionParentDisplayBacking parent = new OptionGroupCollectionParentDisplayBacking();
            OptionGroups(parent, truss, out OptionGroupDisplayBacking option);

            OptionGroupCollectionParentDisplayBacking copy = new OptionGroupCollectionParentDisplayBacking(parent);

            Assert.Same(parent.TrussGroupingPropertiesContainer, copy.TrussGroupingPropertiesContainer);
            OptionGroupCollectionDisplayBacking copied = Assert.IsType<OptionGroupCollectionDisplayBacking>(Assert.Single(copy));
            OptionGroupDisplayBacking copiedOption = Assert.IsType<OptionGroupDisplayBacking>(Assert.Single(copied));
            Assert.NotSame(option, copiedOption);
            Assert.Equal("Option A", copiedOption.Name);
            Assert.True(copied.Remove(truss));
            Assert.True(((OptionGroupCollectionDisplayBacking)parent[0]).Contains(truss));
        }

        [Fact]
        public void AGroupingNameOfNoSystemGroupingIsRefused()
        {
            Assert.Equal(SystemTrussGroupingType.Delivery, OptionTrussGroupCollectionDisplayBacking.GetGroupTypeFromName(
                OptionTrussGroupCollectionDisplayBacking.GetGroupNameFromType(SystemTrussGroupingType.Delivery)));
            Assert.Throws<ArgumentException>(() => OptionTrussGroupCollectionDisplayBacking.GetGroupTypeFromName("Variant"));
        }
    }
}
