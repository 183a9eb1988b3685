using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using Xunit;

namespace Suite.Tests
{
    // The project management business controllers (part 180).
    public sealed class ProjectManagementBusinessLogicTests
    {
        // Option name ----------------------------------------------------------------------------

        [Fact]
        public void ANewOptionNameIsNumberedPastTheNamesTakenIgnoringCase()
        {
            Assert.Equal("Base 002", OptionBC.GenerateUniqueOptionName("Base", new[] { "Base", "base 001" }));
            Assert.Equal("Base", OptionBC.GenerateUniqueOptionName("Base", null));
        }
    }
}
