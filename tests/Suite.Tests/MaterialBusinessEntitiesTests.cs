using System;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessEntities.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces;
using Xunit;
using CostUnit = LormeNix.MaterialManagement.BusinessEntities.CostingUnitBaseType;

namespace Suite.Tests
{
    // Part 158 (LormeNix.MaterialManagement.BusinessEntities): the material entities, their costs
    // and the accumulation schemes. Nothing here reaches a database.
    public sealed class MaterialBusinessEntitiesTests
    {
        private static RandomLengthAccumulationRuleMember Member(double length, byte percentage, bool isDefault)
        {
            return new RandomLengthAccumulationRuleMember { Length = length, Percentage = percentage, IsDefault = isDefault };
        }

        // The conversions read the process-wide internal units: the test sets imperial units and
        // puts back what it found.
        private static void WithImperialUnits(Action test)
        {
            UnitsAPI.ForceInitialization();
            var before = UnitsAPI.Instance.InternalUnits;
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            try
            {
                test();
            }
            finally
            {
                if (before.HasValue)
                {
                    UnitsAPI.Instance.SetInternalUnits(before.Value);
                }
            }
        }

        // Jobs ------------------------------------------------------------------------------------

        [Fact]
        public void ARandomLengthSetIsCompleteWithOneDefaultAndARangeEndsAtItsResultingLength()
        {
            var properties = new RandomLengthProperties();
            properties.Members.Add(Member(144, 60, true));
            properties.Members.Add(Member(168, 30, false));
            properties.Members.Add(Member(192, 10, false));

            Assert.True(properties.IsCompleteSet());
            Assert.True(properties.HasDefault());

            properties.Members[1].IsDefault = true;
            Assert.False(properties.HasDefault());

            var range = new RangeProperties { From = 96, To = 144, ResultingLength = 120 };
            Assert.False(range.ValidateValues());
        }

        [Fact]
        public void ALumberWithABlankAliasIsNamedByItsTrimmedOriginalName()
        {
            var lumber = new Lumber { OriginalName = " 2x4 SPF ", Alias = "  " };

            Assert.Equal("2x4 SPF", lumber.Name);
        }

        [Fact]
        public void ALinealCostIsShownPerThousandLinealFeetAndEachAsItIs()
        {
            WithImperialUnits(() =>
            {
                // $0.05 an inch is $600 a thousand lineal feet.
                float external = MaterialCost.ConvertToExternalUnit(0.05f, CostUnit.Lineal, null);
                Assert.Equal(600f, external, 2);
                Assert.Equal(0.05f, MaterialCost.ConvertToInternalUnit(external, CostUnit.Lineal, null), 6);

                Assert.Equal(2.5f, MaterialCost.ConvertToExternalUnit(2.5f, CostUnit.Each, null));
                Assert.Equal(2.5f, MaterialCost.ConvertToInternalUnit(2.5f, CostUnit.Each, null));
            });
        }

        // Rules the jobs rest on ------------------------------------------------------------------

        [Fact]
        public void ARandomLengthSetIsIncompleteUnlessTheSharesMakeAHundredAndNeedsADefault()
        {
            var properties = new RandomLengthProperties();
            Assert.False(properties.IsCompleteSet());
            Assert.False(properties.HasDefault());

            properties.Members.Add(Member(144, 60, false));
            properties.Members.Add(Member(168, 30, false));
            Assert.False(properties.IsCompleteSet());
            Assert.False(properties.HasDefault());

            // Shares above a byte's range in total are summed without wrapping.
            properties.Members.Add(Member(192, 200, true));
            Assert.False(properties.IsCompleteSet());
            Assert.True(properties.HasDefault());
        }

        [Fact]
        public void ARangeMustRunUpwardsAndMayEndExactlyAtItsResultingLength()
        {
            Assert.True(new RangeProperties { From = 96, To = 120, ResultingLength = 120 }.ValidateValues());
            Assert.False(new RangeProperties { From = 130, To = 120, ResultingLength = 144 }.ValidateValues());
        }

        [Fact]
        public void AClonedSchemeKeepsItsRulesIdsWhileACopyRenewsEveryId()
        {
            var rule = new RandomLengthAccumulationRule(Guid.NewGuid(), Guid.NewGuid(), "Random");
            rule.Properties.Members.Add(Member(144, 100, true));
            var scheme = new AccumulationScheme(Guid.NewGuid(), "Scheme", "Lengths");
            scheme.AccumulationRules.Add(rule);

            var clone = (AccumulationScheme)scheme.Clone();
            Assert.Equal(scheme.Id, clone.Id);
            Assert.NotSame(scheme.AccumulationRules, clone.AccumulationRules);
            var clonedRule = (RandomLengthAccumulationRule)clone.AccumulationRules.Single();
            Assert.NotSame(rule, clonedRule);
            Assert.Equal(rule.Id, clonedRule.Id);
            Assert.NotSame(rule.Properties.Members[0], clonedRule.Properties.Members[0]);

            var copy = scheme.Copy();
            Assert.NotEqual(scheme.Id, copy.Id);
            var copiedRule = (RandomLengthAccumulationRule)copy.AccumulationRules.Single();
            Assert.NotEqual(rule.Id, copiedRule.Id);
            Assert.NotEqual(rule.Properties.Members[0].Id, copiedRule.Properties.Members[0].Id);
            Assert.Equal(144, copiedRule.Properties.Members[0].Length);
        }

        [Fact]
        public void BoardAreaAndLinealCostsUseTheirTradeUnitsBothWays()
        {
            WithImperialUnits(() =>
            {
                // Internal costs are per cubic inch, square inch and inch: a thousand board feet is
                // 144000 in³, a hundred square feet 14400 in².
                Assert.Equal(144f, MaterialCost.ConvertToExternalUnit(0.001f, CostUnit.Board, null), 3);
                Assert.Equal(144f, MaterialCost.ConvertToExternalUnit(0.001f, CostUnit.Bundle, null), 3);
                Assert.Equal(14.4f, MaterialCost.ConvertToExternalUnit(0.001f, CostUnit.Area, null), 3);
                Assert.Equal(14.4f, MaterialCost.ConvertToExternalUnit(0.001f, CostUnit.Area, new Sheet()), 3);
                Assert.Equal(0.001f, MaterialCost.ConvertToInternalUnit(144f, CostUnit.Board, null), 6);
                Assert.Equal(0.001f, MaterialCost.ConvertToInternalUnit(14.4f, CostUnit.Area, new Sheet()), 6);

                // Units the conversions do not name pass through unchanged.
                Assert.Equal(7f, MaterialCost.ConvertToExternalUnit(7f, CostUnit.BdFt, null));
            });
        }

        [Fact]
        public void AnAliasNamesTheMaterialAndNullNamesAreStoredEmpty()
        {
            var lumber = new Lumber { OriginalName = "2x4 SPF", Alias = " Stud " };
            Assert.Equal("Stud", lumber.Name);

            lumber.OriginalName = null;
            lumber.Alias = null;
            lumber.Description = null;
            Assert.Equal(string.Empty, lumber.Name);
            Assert.Equal(string.Empty, lumber.Description);
        }

        [Fact]
        public void AHybridIdComesFromTwoOrThreeMembersInNameOrder()
        {
            var spf = Tuple.Create(Guid.NewGuid(), "SPF");
            var df = Tuple.Create(Guid.NewGuid(), "DF");

            var id = AlternateLumber.GenerateHybridId(new[] { spf, df });
            Assert.Equal(id, AlternateLumber.GenerateHybridId(new[] { df, spf }));
            var digits = id.ToString("N");
            Assert.Equal(spf.Item1.ToString("N").Substring(0, 8), digits.Substring(0, 8));
            Assert.Equal('2', digits[12]);
            Assert.Equal(df.Item1.ToString("N").Substring(13), digits.Substring(13));

            Assert.Throws<ArgumentNullException>(() => AlternateLumber.GenerateHybridId(null));
            Assert.Throws<ArgumentException>(() => AlternateLumber.GenerateHybridId(new[] { spf }));
            Assert.Throws<ArgumentException>(() => AlternateLumber.GenerateHybridId(new[] { spf, df, spf, df }));
        }

        [Fact]
        public void EachFastenerKindReportsItsTypeAndTheFastenerClass()
        {
            Assert.Equal(FastenerTypesEnum.Bolt, new Bolt().FastenerType);
            Assert.Equal(FastenerTypesEnum.Washer, new Washer().FastenerType);
            Assert.Equal(MaterialClassType.Connector, new Nail().MaterialClassType);
            // A fastener of a kind with no class of its own.
            Assert.Equal(MaterialClassType.Connector, new Fastener().MaterialClassType);
        }
    }
}
