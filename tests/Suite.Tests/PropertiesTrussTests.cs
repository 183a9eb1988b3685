using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using Xunit;

namespace Suite.Tests
{
    // Part 318 (PropertiesTruss.dll): comparing beam-pocket details, whether a pocket takes a
    // filler and whether two details are the same.
    public sealed class PropertiesTrussTests
    {
        private static float Inches(float value)
        {
            return UnitsFactory.DefaultInstance.DistanceToInternal(value, Units.LengthUnits.Inches);
        }

        private static BeamPocketDetailProperties Pocket(RoofBeamPocketTypes type, float width, float maximumWidth = 12f)
        {
            return new BeamPocketDetailProperties { BeamPocketType = type, WidthWithoutBearing = Inches(width), BeamPocketMaximumWidth = Inches(maximumWidth) };
        }

        [Fact]
        public void APocketUnderItsMaximumWidthTakesAFiller()
        {
            var pocket = new BeamPocketDetailProperties();
            Assert.True(pocket.UseFiller(Pocket(RoofBeamPocketTypes.Standard, 10f)));
            Assert.False(pocket.UseFiller(Pocket(RoofBeamPocketTypes.Standard, 13f)));
            // A maximum of about nothing limits nothing.
            Assert.True(pocket.UseFiller(Pocket(RoofBeamPocketTypes.Standard, 13f, 0f)));
        }

        [Fact]
        public void PocketsCompareOnlyWhileThereIsAPocket()
        {
            Assert.True(Pocket(RoofBeamPocketTypes.None, 10f).SameDetailProperties(Pocket(RoofBeamPocketTypes.None, 13f)));
            Assert.False(Pocket(RoofBeamPocketTypes.Standard, 10f).SameDetailProperties(Pocket(RoofBeamPocketTypes.Standard, 13f)));
            Assert.True(Pocket(RoofBeamPocketTypes.Standard, 10f).SameDetailProperties(Pocket(RoofBeamPocketTypes.Standard, 10f)));
            Assert.False(Pocket(RoofBeamPocketTypes.None, 10f).SameDetailProperties("not a pocket"));
        }
    }
}
