using System.Collections.Generic;
using System.Reflection;
using Daldaren.Entity;
using Daldaren.EntityType.BusinessEntities;
using Daldaren.Geometry;
using Daldaren.Member;
using Xunit;

namespace Suite.Tests
{
    // Part 006 (in EntityFloorContainer.dll): the floor truss has no job of its own; these
    // test the rules its floor's jobs rest on: which truss of a key is extended, and the end details
    // of a truss (two top chord end details at one end become one covering both), and the short
    // end verticals a key's overlap gives both its halves.
    public sealed class FloorTrussTests
    {
        private static FloorTruss Truss(float length)
        {
            return new FloorTruss { MemberInfo = new OrientedMemberInfo(new LineSeg(new FPoint(0, 0), new FPoint(length, 0)), MemberFixedSide.Center) };
        }

        [Fact]
        public void ANewKeyExtendsItsOwnTrussAChangedOneTheOther()
        {
            FloorTruss top = Truss(3000), bottom = Truss(3000), other = Truss(3000);
            var keys = new KeyedFloorTrussCollection();
            keys.Add(new KeyedFloorTruss(top, KeyedFloorTruss.KeyChangeType.New, KeyedFloorTruss.KeyDetailType.Top));
            keys.Add(new KeyedFloorTruss(bottom, KeyedFloorTruss.KeyChangeType.Changed, KeyedFloorTruss.KeyDetailType.Bottom));

            Assert.True(keys.TopOfKey(top));
            Assert.False(keys.BottomOfKey(top));
            Assert.True(keys.BottomOfKey(bottom));
            Assert.True(keys.ExtendThisTruss(top));
            Assert.False(keys.ExtendOtherTruss(top));
            Assert.False(keys.ExtendThisTruss(bottom));
            Assert.True(keys.ExtendOtherTruss(bottom));
            // A truss in no key is neither extended nor a half of one.
            Assert.False(keys.ExtendThisTruss(other) || keys.ExtendOtherTruss(other) || keys.TopOfKey(other));
        }

        [Fact]
        public void TwoTopChordEndDetailsAtAnEndBecomeOneCoveringBoth()
        {
            FloorTruss truss = Truss(3000);
            // Two details reaching the start, over -20..40 and 0..100 along the truss, the first
            // standing higher.
            var first = new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail) { Location = new FPoint(10, 0), Width = 60, Height = 80 };
            var second = new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail) { Location = new FPoint(50, 0), Width = 100, Height = 50 };
            var details = new List<IFloorTrussDetail> { second, first };

            object[] args = { details, truss.RefSegment, null, null };
            typeof(FloorTruss).GetMethod("ValidateEndDetails", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(truss, args);

            Assert.Same(second, Assert.Single(details));
            Assert.Same(second, args[2]);
            Assert.Null(args[3]);
            Assert.Equal(120, second.Width, 3);
            Assert.Equal(40, second.Location.X, 3);
            Assert.Equal(80, second.Height, 3);
        }

        [Fact]
        public void AKeyThatExtendsNeitherTrussTakesItsShortVerticalsFromTheOverlap()
        {
            FloorTruss top = Truss(3000), bottom = Truss(3000);
            bottom.Properties = new Daldaren.Shared.DisplayProperties.FloorTrussProperties { WebDepth = 300 };
            var bottomKey = new KeyFloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.BottomKeyDetail) { Parent = bottom, Width = 600, Properties = Daldaren.Shared.DisplayProperties.KeyDetailProperties.New() };
            var topKey = new KeyFloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.TopKeyDetail) { Parent = top, Location = new FPoint(0, 0), Width = 600, Properties = bottomKey.Properties };
            float overlap = 600, min = 0, max = 600;

            // The helper's key holds a third truss, so neither of these two is extended: an
            // overlap of two web depths gives both halves two short end verticals.
            new KeyDetailHelper(Truss(3000)).HandleOverlapChangesAtKeyDetail(top, topKey, bottomKey, bottom, ref overlap, ref min, ref max);

            Assert.Equal(2, topKey.Properties.BottomChordEndDetailProps.FirstNotchShortEndVerticals);
            Assert.Equal(2, bottomKey.Properties.BottomChordEndDetailProps.FirstNotchShortEndVerticals);
        }
    }
}
