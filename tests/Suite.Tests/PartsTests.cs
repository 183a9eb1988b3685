using System;
using System.Linq;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Geometry;
using LormeNix.Parts;
using LormeNix.Pieces;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Parts, damage and repairs (part 280): a carried truss's plan angle and skew, and the damages
    /// of a wood member that the truss (part 168) counts.
    /// </summary>
    public class PartsTests
    {
        [Fact]
        public void CarriedTrussAngleAndSkewConvertBothWays()
        {
            var truss = new CarriedTruss(Guid.NewGuid(), "T01", 60f);
            Assert.Equal(TrussHorzDir.Right, truss.HorzDir);
            Assert.Equal(TrussSkew.Right, truss.Skew);
            Assert.Equal(30f, truss.SkewAngle, 3);

            truss = new CarriedTruss(Guid.NewGuid(), "T02", 200f);
            Assert.Equal(TrussHorzDir.Left, truss.HorzDir);
            Assert.Equal(70f, truss.SkewAngle, 3);
            truss.Angle = 0f;
            truss.ConvertSkewInfoToAngle();
            Assert.Equal(200f, truss.Angle, 3);

            // Square angles are not skewed.
            truss = new CarriedTruss(Guid.NewGuid(), "T03", 270f);
            Assert.False(truss.IsSkewed);
            Assert.Equal(TrussHorzDir.Left, truss.HorzDir);
        }

        [Fact]
        public void WoodMemberDamagesAreItsMemberDamagesOnly()
        {
            var member = new WoodMember();
            Assert.False(member.IsDamagedMember);

            member.DamageList.Add(new DamageBreak(new Point2D(10f, 0f), 2f, true));
            member.DamageList.Add(new DamagePlate());
            member.DamageList.Add(new DamageNotch());

            Assert.True(member.IsDamagedMember);
            Assert.Equal(2, member.Damages.Count());
            Assert.Equal(DamageType.Break, member.Damages.First().DamageType);
            Assert.Equal(10f, member.Damages.First().DamagePoint.x);
        }
    }
}
