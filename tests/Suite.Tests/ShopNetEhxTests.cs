using System;
using Daldaren.Interfaces;
using LormeNix.PlugIn.ShopNetEhxGenerator;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 283 (the ShopNet EHX output mirror): the licence stand-in refuses it, so it has
    /// no menu place and its run stops at the check; behind it, a board's element, where a
    /// placeholder part (888) leaves out its cutting values.
    /// </summary>
    public class ShopNetEhxTests
    {
        [Fact]
        public void UnlicensedMirrorHasNoPlaceAndStopsAtTheCheck()
        {
            var mirror = new ShopNetGenerator();
            Assert.Equal(RenreRioPlacement.None, mirror.GetLocation);

            string folder = Environment.CurrentDirectory;
            mirror.DoMirror(null);
            Assert.Equal(folder, Environment.CurrentDirectory);
        }

        [Fact]
        public void PlaceholderBoardLeavesOutItsLength()
        {
            var board = new BoardObj { FamilyMember = 888, FamilyMemberName = "Stud", Length = 92.625f };
            Assert.Null(board.ToXml(true, "Board", "0.00", 2).Element(XmlMD70aDataFormat.Length));

            board.FamilyMember = (int)BoardLabel.EHXFutCode.StudType;
            var stud = board.ToXml(true, "Board", "0.00", 2);
            Assert.Equal("92.63", stud.Element(XmlMD70aDataFormat.Length).Value);
            Assert.Equal(((int)BoardLabel.EHXFutCode.StudType).ToString(), stud.Element(XmlMD70aDataFormat.FamilyMember).Value);
        }
    }
}
