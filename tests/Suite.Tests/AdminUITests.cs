using System;
using System.Globalization;
using LormeNix.Admin.UI;
using LormeNix.Admin.UI.Rules;
using Xunit;

namespace Suite.Tests
{
    public class AdminUITests
    {
        [Fact]
        public void AdminModule_StartsOnlyWithAContainer()
        {
            Assert.Throws<ArgumentNullException>(() => new AdminModule().OnInitialized(null));
        }

        // With the licensing stand-in refusing, the modules that need the full licence are hidden;
        // a name on none of the lists never is.
        [Fact]
        public void ManagementLite_HidesTheDashboardModule_NotAnUnlistedName()
        {
            Assert.True(ManagementLiteHelper.IsHidden("DashboardModule"));
            Assert.False(ManagementLiteHelper.IsHidden("NoSuchModule"));
        }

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
