using System;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Pieces;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Pieces objects (part 281): the analogs read a member's lines by location; framing trusses
    /// are found by ID and cloned; line parameters are copied.
    /// </summary>
    public class PiecesObjectsTests
    {
        [Fact]
        public void MemberLinesAreFoundByLocationAndOutOfRangeIndexesClampToTheEnds()
        {
            var lines = new LineCollection(3);

            Assert.Same(lines[0], lines[LineLocn.Center]);
            Assert.Same(lines[2], lines[7]);
            Assert.Same(lines[0], lines[-1]);
        }

        [Fact]
        public void TrussLookupSkipsTheEmptySlotsOfASizedCollection()
        {
            var trusses = new FramingTrussCollection(2);
            var truss = new FramingTruss();
            trusses.Add(truss);

            Assert.Same(truss, trusses.GetTruss(truss.ID));
            Assert.Null(trusses.GetTruss(Guid.NewGuid()));
        }

        [Fact]
        public void ClonedTrussHasItsOwnMemberOutlines()
        {
            var truss = new FramingTruss();
            var poly = new MemberPoly();
            poly.Polygon.Add(new Point2D(0, 0));
            truss.MemberPolyCollection.Add(poly);

            var clone = (FramingTruss)truss.Clone();
            clone.MemberPolyCollection[0].Polygon.Add(new Point2D(10, 0));

            Assert.Single(truss.MemberPolyCollection[0].Polygon);
            Assert.Equal(2, clone.MemberPolyCollection[0].Polygon.Count);
        }

        [Fact]
        public void FixedLengthSquareCutCopyTakesTheLengthAndLinesAsItsOwn()
        {
            var source = new LineParamsSquareCutFixedLength();
            source.length.Set(12f, true);
            source.line2.Where = LineLocn.Top;
            var copy = new LineParamsSquareCutFixedLength();

            copy.Copy(source);
            source.length.Set(5f, true);
            source.line2.Where = LineLocn.Bottom;

            Assert.Equal(12f, copy.length.value);
            Assert.Equal(LineLocn.Top, copy.line2.Where);
        }
    }
}
