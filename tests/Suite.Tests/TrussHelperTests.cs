using LormeNix.TrussHelper;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Truss helper (part 188): the factory loads its helpers from LormeNix.TrussHelper.*.dll
    /// plug-ins in the AddIns folder, where part 189's North American helper is copied.
    /// </summary>
    public class TrussHelperTests
    {
        [Fact]
        public void FactoryFindsTheNorthAmericanHelperAsTheIntegratedOne()
        {
            ITrussHelper integrated = TrussHelperFactory.CreateTrussHelper(true);

            // Loaded from bin/AddIns/, so compared by name rather than by type.
            Assert.NotNull(integrated);
            Assert.Equal("LormeNix.TrussHelper.NorthAmericaPlugin.TrussHelper", integrated.GetType().FullName);
            Assert.Equal("LormeNix.TrussHelper.NorthAmericaPlugin", integrated.GetType().Assembly.GetName().Name);
            // The helper does not support non-integrated design, so there is no such helper.
            Assert.Null(TrussHelperFactory.CreateTrussHelper(false));
            // The scan runs once: a second request gives the same helper.
            Assert.Same(integrated, TrussHelperFactory.CreateTrussHelper(true));
        }
    }
}
