using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Foundation.Units;
using LormeNix.ModeledTruss.Details;
using Xunit;

namespace Suite.Tests
{
    // Part 318 (PropertiesTruss.dll): a rafter end read back from the truss model, and comparing
    // hoist zones and gable bracing.
    public sealed partial class PropertiesTrussTests
    {
        [Fact]
        public void AnAngledRafterEndReadBackFromTheModelKeepsItsAngle()
        {
            // The model's detail data is in suite units.
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            float angle = UnitsFactory.DefaultInstance.AngleToInternal(30f, Units.AngleUnits.Degrees);
            IRoofRafterEndData handedToModel = new DisplayRafterEndDetailProperties(new RafterEndDetailProperties(true, angle));

            var readBack = new RafterEndDetailProperties(handedToModel);

            Assert.Equal(RafterEndDetailTypes.Angle, readBack.EndDetailType);
            Assert.True(readBack.DetailNeedsAngle);
            Assert.Equal(angle, readBack.Angle, 3);
        }

        [Fact]
        public void AHoistZoneClonedWithItsIdIsTheSameZone()
        {
            var zone = new HoistZoneProperties();

            Assert.True(zone.AreSame(new HoistZoneProperties(zone, false)));
        }

        [Fact]
        public void GableBracingCopiedFromATrussWithoutItComparesAsEmpty()
        {
            // A truss's properties copy a missing gable bracing as a copy of nothing.
            var copied = new GableEndBracingProperties(null);

            Assert.True(copied.AreEquivalent(new GableEndBracingProperties(null)));
        }
    }
}
