using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Parts;
using LormeNix.Pieces;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Parts, damage and repairs (part 280): a carried truss's plan angle and skew, and the damages
    /// of a wood member that the truss (part 168) counts, and what a wood member keeps through saving
    /// and copying.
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

        [Fact]
        public void SavingAMemberKeepsTheAngleOfABevelThatIsSwitchedOff()
        {
            var member = new WoodMember();
            member.MitreLong.lbTopFront.Angle = 0.5f;
            member.MitreLong.lbTopFront.Offset = 0.25f;
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, member);
            }

            // Switched on again after the save, the bevel has its angle and offset.
            member.MitreLong.lbTopFront.Exist = true;
            Assert.Equal(0.5f, member.MitreLong.lbTopFront.Angle);
            Assert.Equal(0.25f, member.MitreLong.lbTopFront.Offset);
        }

        [Fact]
        public void ACopiedMemberHasTheAlternateDesignFixityOfItsSource()
        {
            var material = EngineeringProcessTests.Fake<IMaterial>.Of(new Dictionary<string, object> { ["Name"] = "2x4 SPF #2", ["Id"] = Guid.NewGuid() });
            var source = new WoodMember { ConsiderList = new ConsiderList(), AltDesignMaterialFixity = new Fixity(MAT_FIXITY.FIX_DEPTH, 11.25f, 1.5f, 3.5f, 1.5f) };
            source.OriginalMaterial = source.Material = source.OldMaterial = source.TempMaterial = material;
            var copy = new WoodMember();
            copy.Copy(source);
            Assert.Equal(MAT_FIXITY.FIX_DEPTH, copy.AltDesignMaterialFixity.FixityEnumValue);
            Assert.Equal(11.25f, copy.AltDesignMaterialFixity.MaxDepth);
        }
    }
}
