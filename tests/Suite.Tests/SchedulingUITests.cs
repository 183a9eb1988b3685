using System;
using System.Globalization;
using System.Threading;
using LormeNix.Foundation.UI;
using LormeNix.Scheduling.UI;
using LormeNix.Scheduling.UI.Converters;
using Prism.Unity;
using Unity;
using Xunit;

namespace Suite.Tests
{
    // Part 183: the scheduling module as Management.exe's bootstrapper initializes it, and the
    // percentage its screens show.
    public partial class SchedulingUITests
    {
        [Fact]
        public void SchedulingModule_StartsOnlyWithAContainer()
        {
            Assert.Throws<ArgumentNullException>(() => new SchedulingModule(new UnityContainer()).OnInitialized(null));
        }

        // With a container, its start loads its rules, then asks the user's scheduling privilege,
        // which is read on SQL Server: the start stops there, with no launcher added.
        [Fact]
        public void SchedulingModule_StopsAtThePrivilegeReadOnTheServer()
        {
            int before = ShellManager.ShellLaunchers.Count;
            Exception error = Record.Exception(() => new SchedulingModule(new UnityContainer()).OnInitialized(new UnityContainerExtension(new UnityContainer())));
            Assert.NotNull(error);
            Assert.Contains("GetCurrentUserPrivilege", error.StackTrace + error.InnerException?.StackTrace);
            Assert.Equal(before, ShellManager.ShellLaunchers.Count);
        }

        [Fact]
        public void PercentageConverter_ShowsTwoDecimalsOfAPercentAndNothingForText()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal("12.50 %", new PercentageConverter().Convert("0.125", typeof(string), null, CultureInfo.InvariantCulture));
                Assert.Null(new PercentageConverter().Convert("abc", typeof(string), null, CultureInfo.InvariantCulture));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
