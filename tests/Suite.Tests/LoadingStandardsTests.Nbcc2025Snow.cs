using Daldaren.LoadingStandards.NBCC.Snow;
using Daldaren.LoadingStandards.NBCC.Snow.Unbalanced;
using Daldaren.ServiceInterfaces;
using LormeNix.Engineering.BuildingCode.NBCC;
using Xunit;

namespace Suite.Tests
{
    public sealed partial class LoadingStandardsTests
    {
        [Fact]
        public void A2025SiteWithAWinterAboveFreezingKeepsFiniteSnowFactors()
        {
            var properties = Sized(new NBCCPart4CommercialLoadingStandard2015Properties(), 20);
            properties.AvgWinterTemperature = 2;
            properties.AvgWinterWindSpeed = 20;
            NBCCSnowPressureCoefficients c = NBCC2025SnowPressureCalculator.Create(properties)
                .CalculatePressureCoefficients(LoadingCaseType.Unbalanced, UnbalancedZoneTypeIndicator.RoofParallel, true, Roof(30));

            // A winter above 0 °C counts as 0 °C: Cw 1.25, and sigma 0.45 times 1.25 above 20°.
            Assert.Equal(1.25f, c.Cw, 3);
            Assert.Equal(0.5625f, c.Ca, 3);
        }
    }
}
