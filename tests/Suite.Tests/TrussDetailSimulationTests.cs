using Daldaren.Entity;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss;
using Xunit;

namespace Suite.Tests
{
    // Part 112: a truss detail simulated with the truss parameters of its properties.
    public class TrussDetailSimulationTests
    {
        [Fact]
        public void Create_GivesTheDetailItsOwnCopyOfTheParametersItIsSimulatedWith()
        {
            var properties = new TrussDetailSimulationProperties
            {
                HeelHeight = 4.5f,
                OverhangLength = 24f,
                HeelMethod = CustomDetailHeelMethod.Custom
            };

            ITrussDetailSimulationEntity detail = TrussDetailSimulationFactory.Create("Raised heel", properties);
            properties.HeelHeight = 9f;

            Assert.Equal("Raised heel", detail.DetailName);
            Assert.Equal("Raised heel", detail.EntityName);
            Assert.NotSame(properties, detail.Properties);
            ICustomDetailSimulatedInformation simulated = detail.SimulationDetails;
            Assert.Equal(4.5f, simulated.HeelHeight);
            Assert.Equal(24f, simulated.OverhangLength);
            Assert.Equal(CustomDetailHeelMethod.Custom, simulated.HeelMethod);
        }
    }
}
