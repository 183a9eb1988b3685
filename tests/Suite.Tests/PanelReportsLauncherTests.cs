using System.IO;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.ServiceManager;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 172, the panel reports launcher: the reporting mirror as the program finds it
    /// beside itself, and what it answers before any run. It holds no licence check of its own (its
    /// OCMAccessComponentID is for the host's check around DoMirror), so these answers stand
    /// unlicensed; DoMirror opens the WPF viewer and is not run here.
    /// </summary>
    public class PanelReportsLauncherTests
    {
        [Fact]
        public void LauncherIsAReportingMirrorOnTheIplmToolbarAndOutOfTheOutputMenu()
        {
            string bin = Path.GetDirectoryName(typeof(PanelReportsLauncherTests).Assembly.Location);
            Assert.True(RenreRioManager.IsMirrorAssembly(Path.Combine(bin, "Lormenix.TrussFramer.PlugIn.PanelReportsLauncher.dll")));

            IRenreRioEx launcher = new RenreRioManager(bin).MirrorList.OfType<IRenreRioEx>()
                .Single(mirror => mirror.GetType().FullName == "Lormenix.TrussFramer.PlugIn.PanelReportsLauncher.PanelReportsExporter");

            Assert.Equal(RenreRioPlacement.IPLM_TOOLBAR, launcher.GetLocation);
            Assert.Equal(RenreRioType.IPLM, launcher.SupportedTriggerTypes);
            // Neither a button of the Output menu nor a mirror run after each save.
            Assert.Equal(RenreRioType.None, launcher.SupportedTriggerTypes & RenreRioType.ActiveButtonCommand);
            Assert.Equal(RenreRioType.None, launcher.SupportedTriggerTypes & RenreRioType.DatabaseSave);
            Assert.Null(launcher.GetIcon);

            // No viewer before the first DoMirror creates the reporting root.
            IReportingRenreRio reporting = Assert.IsAssignableFrom<IReportingRenreRio>(launcher);
            Assert.False(reporting.ReportDialogOpen);
        }
    }
}
