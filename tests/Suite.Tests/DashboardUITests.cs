using System;
using System.Linq;
using LormeNix.Common.UI;
using LormeNix.Dashboard.UI;
using LormeNix.Foundation.UI;
using Prism.Regions;
using Prism.Unity;
using Unity;
using Xunit;

namespace Suite.Tests
{
    public class DashboardUITests
    {
        [Fact]
        public void DashboardModule_StartsOnlyWithAContainer()
        {
            Assert.Throws<ArgumentNullException>(() => new DashboardModule().OnInitialized(null));
        }

        [Fact]
        public void DashboardModule_AddsTheLauncherOfTheDashboardShell()
        {
            var container = new UnityContainer();
            container.RegisterInstance<IRegionManager>(new RegionManager());
            int before = ShellManager.ShellLaunchers.Count;

            new DashboardModule().OnInitialized(new UnityContainerExtension(container));

            Assert.Equal(before + 1, ShellManager.ShellLaunchers.Count);
            var launcher = Assert.IsType<DashboardShellLauncher>(ShellManager.ShellLaunchers.Last());
            Assert.Equal("DashboardShell", launcher.ModuleIdentifier);
            Assert.Equal(ShellNames.DashboardShell, launcher.ModuleIdentifier);
            Assert.True(launcher.LaunchShellCommand.CanExecute(null));
        }

        [Fact]
        public void GetMondayOfWeek_GivesTheMondayAtMidnight_AndNullForANonDate()
        {
            var function = new GetMondayOfWeekCustomFunction();

            Assert.Equal(new DateTime(2024, 5, 13), function.Evaluate(new DateTime(2024, 5, 16, 15, 30, 0)));
            Assert.Null(function.Evaluate("abc"));
        }

        [Fact]
        public void GetMondayOfWeek_CountsSundayInTheWeekThatBeganTheMondayBefore()
        {
            var function = new GetMondayOfWeekCustomFunction();

            Assert.Equal(new DateTime(2024, 5, 13), function.Evaluate(new DateTime(2024, 5, 19, 23, 59, 0)));
            Assert.Equal(new DateTime(2024, 5, 13), function.Evaluate(new DateTime(2024, 5, 13, 0, 0, 0)));
        }

        [Fact]
        public void GetISOWeekNumber_TakesTheWeekOfItsThursdayAcrossTheNewYear()
        {
            var function = new GetISOWeekNumberCustomFunction();

            Assert.Equal(53, function.Evaluate(new DateTime(2021, 1, 3)));
            Assert.Equal(1, function.Evaluate(new DateTime(2024, 12, 30)));
            Assert.Null(function.Evaluate(42));
        }

        [Fact]
        public void CustomFunctions_AcceptOneNullableDateOperand()
        {
            var function = new GetMondayOfWeekCustomFunction();

            Assert.True(function.IsValidOperandCount(1));
            Assert.False(function.IsValidOperandCount(2));
            Assert.True(function.IsValidOperandType(0, 1, typeof(DateTime?)));
            Assert.True(function.IsValidOperandType(0, 1, typeof(DateTime)));
        }
    }
}
