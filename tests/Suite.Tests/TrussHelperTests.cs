using LormeNix.TrussHelper;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Truss helper (part 188): the factory loads its helpers from LormeNix.TrussHelper.*.dll
    /// plug-ins; none is built, so it has none to give.
    /// </summary>
    public class TrussHelperTests
    {
        [Fact]
        public void FactoryScansForHelperPluginsAndHasNoneWithoutThem()
        {
            Assert.Null(TrussHelperFactory.CreateTrussHelper(true));
            Assert.Null(TrussHelperFactory.CreateTrussHelper(false));
        }
    }
}
