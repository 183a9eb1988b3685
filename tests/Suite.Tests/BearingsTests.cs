using System.Linq;
using LormeNix.Bearings;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Geometry;
using Xunit;

namespace Suite.Tests
{
    // Part 224 (LormeNix.Bearings.Interfaces.dll): the bearing base and the bearing collection, as
    // the truss hands them on through the bearing contracts.
    public class BearingsTests
    {
        // AlmedexBearing is abstract (part 072's Bearing derives from it); these derive only to
        // make one.
        private sealed class PlateBearing : AlmedexBearing
        {
            public PlateBearing(float x, float size, float depth, BearingFixity fixity, BearingLocation edge)
                : base(x, size, depth, fixity, edge) { }
        }

        private sealed class WallBearing : AlmedexBearing
        {
            public WallBearing(float x, float size, float depth, BearingFixity fixity, BearingLocation edge)
                : base(x, size, depth, fixity, edge) { }
        }

        // A bearing of another kind than AlmedexBearing.
        private sealed class ForeignBearing : IBearing
        {
            public Point2D Point => new Point2D(0, 0);
            public float Size => 0;
            public float SizeY => 0;
            public BearingLocation Location => BearingLocation.Middle;
            public BearingFixity FixityType => BearingFixity.Fixed;
            public BearingSymbolTypeEnum BearingSymbolType => default(BearingSymbolTypeEnum);
            public bool IsTopChordBearing => false;
            public bool IsReleasedBearing => false;
            public string BearingLabel => string.Empty;
            public int UserDefinedForcePerpToGrain => 0;
            public System.Guid ID => System.Guid.Empty;
        }

        [Fact]
        public void The_collection_hands_its_bearings_on_as_IBearings_and_removes_them()
        {
            var left = new PlateBearing(0, 3.5f, 1.5f, BearingFixity.Fixed, BearingLocation.Left);
            var right = new PlateBearing(240, 3.5f, 1.5f, BearingFixity.Continuous, BearingLocation.Right);
            IBearingCollection bearings = new BearingCollection { left, right };

            Assert.Equal(new IBearing[] { left, right }, bearings.ToArray());
            Assert.Same(right, bearings[1]);
            Assert.True(bearings.Remove(left));
            Assert.Equal(new IBearing[] { right }, bearings.ToArray());
        }

        [Fact]
        public void Removing_a_bearing_of_another_kind_returns_false_and_keeps_the_list()
        {
            var bearing = new PlateBearing(0, 3.5f, 1.5f, BearingFixity.Fixed, BearingLocation.Left);
            IBearingCollection bearings = new BearingCollection { bearing };

            Assert.False(bearings.Remove(new ForeignBearing()));
            Assert.Equal(new IBearing[] { bearing }, bearings.ToArray());
        }

        [Theory]
        [InlineData(BearingLocation.Left, 5f)]
        [InlineData(BearingLocation.Right, 9f)]
        [InlineData(BearingLocation.Middle, 7f)]
        public void A_new_bearing_bears_over_its_size_and_its_outline_follows_its_location(BearingLocation edge, float left)
        {
            var bearing = new PlateBearing(10, 4, 2, BearingFixity.Fixed, edge);
            Assert.Equal(4f, bearing.ContactLength);
            Assert.Equal(10f, bearing.Point.X);

            bearing.Point = new Point2D(10, 5);
            var outline = bearing.BearingRectF(1);

            Assert.Equal(new[] { left, 6f, 6f, 4f }, new[] { outline.X, outline.Y, outline.Width, outline.Height });
        }

        [Fact]
        public void A_clone_equals_its_bearing_but_a_bearing_of_another_type_does_not()
        {
            var bearing = new PlateBearing(10, 4, 2, BearingFixity.Uplift, BearingLocation.Left);
            var clone = (AlmedexBearing)bearing.Clone();
            var other = new WallBearing(10, 4, 2, BearingFixity.Uplift, BearingLocation.Left);

            Assert.True(clone == bearing);
            Assert.False(other == bearing);
            clone.Size = 5;
            Assert.False(clone == bearing);
        }

        [Fact]
        public void A_set_of_bearings_finds_an_equal_clone()
        {
            var bearing = new PlateBearing(10, 4, 2, BearingFixity.Uplift, BearingLocation.Left);
            var bearings = new System.Collections.Generic.HashSet<AlmedexBearing> { bearing };

            Assert.True(bearings.Contains((AlmedexBearing)bearing.Clone()));
        }

        [Fact]
        public void The_material_choice_texts_are_in_the_resource_libraries()
        {
            Assert.Equal("User Defined", GlobalResources.GetString("BearingMaterialChoice_UserDefined"));
            Assert.Equal("Same As Truss Or Better", GlobalResources.GetString("BearingMaterialChoice_SameAsTrussOrBetter"));
        }
    }
}
