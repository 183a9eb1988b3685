using System;
using System.Linq;
using System.Reflection;
using LormeNix.Admin.UI;
using LormeNix.Foundation.UI;
using LormeNix.Management;
using LormeNix.Materials.View;
using LormeNix.Reporting.UI;
using Prism.Modularity;
using Prism.Unity;
using Unity;
using Xunit;

namespace Suite.Tests
{
    // Management.exe (LormeNix.Management): its bootstrapper's steps that are not WPF's (the region
    // adapters and the application are, and do not run under Mono), in Run's order.
    public sealed class ManagementStartTests
    {
        private const BindingFlags Protected = BindingFlags.Instance | BindingFlags.NonPublic;

        [Fact]
        public void TheStartLoadsTheModulesTheLicenceLeavesThatAreBesideItAndStopsAtTheAdminViews()
        {
            var bootstrapper = new ManagementBootstrapper();

            // The licensing stand-in refuses the full licence: the projects, dashboard and scheduling
            // modules are hidden; the logon has no module.
            var catalog = (IModuleCatalog)typeof(ManagementBootstrapper).GetMethod("CreateModuleCatalog", Protected).Invoke(bootstrapper, null);
            Assert.Equal(new[] { typeof(AdminModule), typeof(ReportingModule), typeof(MMSModule) }, catalog.Modules);

            typeof(UnityBootstrapper).GetProperty("ModuleCatalog", Protected).SetValue(bootstrapper, catalog);
            typeof(UnityBootstrapper).GetProperty("Container").SetValue(bootstrapper, typeof(UnityBootstrapper).GetMethod("CreateContainer", Protected).Invoke(bootstrapper, null));

            // The admin module registers its types, then its views (WPF) stop it under Mono before
            // its privilege check (the database) would register the startup shell's launcher.
            var error = Assert.Throws<TargetInvocationException>(() => typeof(UnityBootstrapper).GetMethod("InitializeModules", Protected).Invoke(bootstrapper, null));
            Assert.IsType<ReflectionTypeLoadException>(error.InnerException);
            Assert.Contains("AdminModule.OnInitialized", error.InnerException.StackTrace);
            Assert.DoesNotContain(ShellManager.ShellLaunchers, launcher => launcher.ModuleIdentifier == ManagementLiteHelper.GetStartupShell());
        }
    }
}
