using System;
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;
using Xunit;

namespace Suite.Tests
{
    // Part 204 (EntityWoodWall.dll): the wood wall's components, junctions, interference rules and drawing switches.
    public partial class EntityWoodWallTests
    {
        private static ConsolidatedMaterialListItem ConsolidatedItem() => new ConsolidatedMaterialListItem(new MaterialListItem(Guid.NewGuid()));

        [Fact]
        public void AConsolidatedItemWithNoParentPassesOnNoLabelNews()
        {
            ConsolidatedMaterialListItem item = ConsolidatedItem();
            IEntityParent parent = item;

            parent.EntityRemoved(item);
            parent.EntityChanged(item, EntityChangeType.Geometry);
            Assert.False(parent.InitiateEntityDelete(item));
        }

        [Fact]
        public void APairRecordedInReverseOrderCountsAsProcessed()
        {
            AutoInterferenceResolver.Initialize();
            IEntity first = ConsolidatedItem(), second = ConsolidatedItem(), third = ConsolidatedItem();

            Assert.False(AutoInterferenceResolver.HasAutoInterferenceProcessed(first, second));
            Assert.False(AutoInterferenceResolver.HasAutoInterferenceProcessed(second, third));
            Assert.True(AutoInterferenceResolver.HasAutoInterferenceProcessed(second, first));
        }

        [Fact]
        public void FieldFramedEdgeAccessoryBlockingHasItsOwnSwitches()
        {
            Assert.NotEqual(DrawingMaskCache.EdgeAccessoryBlocking(true, false), DrawingMaskCache.EdgeAccessoryBlocking(true, true));
            Assert.NotEqual(DrawingMaskCache.EdgeAccessoryBlocking(false, false), DrawingMaskCache.EdgeAccessoryBlocking(false, true));
        }

        [Fact]
        public void ABackgroundBuiltFromAWallTakesEditedSettings()
        {
            Assert.NotNull(UnitsFactory.DefaultInstance);
            var background = new ComponentTemplateBackground((IWoodWall)null, null);
            var edited = new CustomComponentBackgroundProperties { WallRoughOpeningHeight = 80 };

            background.DisplayProperties = new DisplayCustomComponentBackgroundProperties(edited);

            Assert.Equal(80, background.Properties.WallRoughOpeningHeight);
        }

        [Fact]
        public void AGangBoxComponentLeftWithNoBoxesHasNoSwitches()
        {
            var component = new GangBoxComponent(new List<IGangBox>());

            Assert.Equal(default(Mask), component.GetMemberSwitchMask(ViewType.Elevation));
        }
    }
}
