using LormeNix.FabricatedItems;
using LormeNix.Pieces;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Pieces objects (part 281): the analogs read a member's lines by location.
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
    }
}
