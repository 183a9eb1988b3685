using System.Globalization;
using LormeNix.Admin.UI.Rules;
using Xunit;

namespace Suite.Tests
{
    public class AdminUITests
    {
        [Fact]
        public void AdminNamesTakeLettersDigitsUnderscoresDashesAndSpacesOnly()
        {
            var rule = new AlphanumericUnderscoreDashSpaceRule();

            Assert.True(rule.DoValidate("Truss-01 A", CultureInfo.InvariantCulture).IsValid);
            Assert.False(rule.DoValidate("a/b", CultureInfo.InvariantCulture).IsValid);
            Assert.False(rule.DoValidate(null, CultureInfo.InvariantCulture).IsValid);
        }
    }
}
