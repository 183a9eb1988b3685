using System;
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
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

        [Fact]
        public void AShortSeamMergesIntoALongerSeamListedAfterIt()
        {
            var seams = new LineSegArray();
            seams.Add(new LineSeg(new FPoint(400, 500), new FPoint(600, 500)));
            seams.Add(new LineSeg(new FPoint(0, 510), new FPoint(1000, 510)));
            var regions = new Region2DCollection(new Region2D(0, 0, 1000, 1000, 0, 1000));

            LineSegArray fixedSeams = SeamBlockingOperations.FixHorizontalOverlappingSeams(seams, 40, 2, BlockingJustification.Middle, regions);

            Assert.Equal(1, fixedSeams.Count);
            Assert.Equal(505, fixedSeams[0].MidPoint.Y, 2);
        }
    }
}
