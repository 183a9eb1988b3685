using Daldaren.Entity;
using Daldaren.Shared.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    public partial class EntityWoodWallTests
    {
        [Fact]
        public void ACopiedTiePlateComponentKeepsItsPlateSettings()
        {
            var component = new MetalTiePlateComponent(true) { MetalTiePlateProps = new MetalTiePlateProperties { Application = PlateFaceApplication.Both } };

            var copy = (MetalTiePlateComponent)component.CreateCopy();

            Assert.Equal(PlateFaceApplication.Both, copy.MetalTiePlateProps.Application);
        }
    }
}
