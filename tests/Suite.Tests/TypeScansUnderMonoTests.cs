using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Daldaren.Interfaces;
using Daldaren.Shared.Remoting;
using Daldaren.UI;
using DevComponents.DotNetBar;
using LormeNix.Common.UI.Services;
using LormeNix.Configuration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Scheduling.UI;
using Prism.Unity;
using Unity;
using Xunit;

namespace Suite.Tests
{
    // The type scans that meet classes built on WPF types, which Mono lacks (DESIGN.md, "Type scans
    // under Mono"): the gadget gallery (233), the scheduling module's permission scan (183's start,
    // through the security API) and the setting type lookup of UI.exe's main window (020, 325).
    public sealed class TypeScansUnderMonoTests
    {
        // Runs in a domain of its own, as a management host starts: the ini location and the
        // components set up are kept for the life of the domain, and the gallery loads every dll.
        public sealed class ManagementProgram : MarshalByRefObject
        {
            public string Start(string ini, bool gallery)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                DBVersionChecker.CheckDBCompatibility(DataContextBuilder.DefaultContext, false);
                SystemInitializer.Initialize<LormeNix.Common.BusinessManagers.Initializer>();
                try
                {
                    if (gallery)
                        new GadgetsGallery().LoadGadgetsGallery();
                    else
                        new SchedulingModule(new UnityContainer()).OnInitialized(new UnityContainerExtension(new UnityContainer()));
                    return "ran";
                }
                catch (Exception error)
                {
                    return error.ToString();
                }
            }
        }

        private static string Start(bool gallery)
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxscan-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            try
            {
                // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
                AppDomain domain = AppDomain.CreateDomain("scan", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var program = (ManagementProgram)domain.CreateInstanceAndUnwrap(typeof(ManagementProgram).Assembly.FullName, typeof(ManagementProgram).FullName);
                return program.Start(ini, gallery);
            }
            finally
            {
                File.Delete(ini);
            }
        }

        [Fact]
        public void TheGadgetGalleryFindsTheFusionGadgetsAndTheFirstStopsAtItsSettingReadOnTheServer()
        {
            // AddIns/LormeNix.Fusion.Gadgets.dll holds the gadgets (views built on UserControl). The
            // gallery makes each to describe it; a gadget's start reads the user's maximum number
            // of results, a selection list category, on SQL Server (a closed loopback port here).
            string error = Start(true);
            Assert.Contains("LormeNix.Fusion.Gadgets.", error);
            Assert.Contains("GadgetBase..ctor", error);
            Assert.Contains("ApplicationSelectionListCategoryManagerBC.Get", error);
            Assert.Contains("SqlException", error);
        }

        [Fact]
        public void TheSchedulingModuleStartScansThePermissionRegistrarsThenStopsAtThePermissionsReadOnTheServer()
        {
            // No registrar of the permission enum's assembly handles it, so the stored permissions
            // are read.
            string error = Start(false);
            Assert.Contains("SecurityAPI.GetPermissionId", error);
            Assert.Contains("PermissionManagerBC.GetAllPermissionEntities", error);
            Assert.Contains("SqlException", error);
            Assert.DoesNotContain("TypeLoadException", error);
        }

        [Fact]
        public void TheStructureReportsContextManagerMadeByNameScansTheProviderAssembliesForLentInProviders()
        {
            // As the report engine makes a region's context manager from its data provider assembly
            // (OfsOutputDataProvider.dll, which holds view models built on WPF types); the manager
            // takes the lent-in providers' sorts and filters of the *Provider*.dll files.
            IContextManager manager = DataProviderHelper.LoadContextManager(DataProviderHelper.StructureDataProviderConnectionString);
            Assert.Equal("LormeNix.Structure.Reporting.OfsDataProvider.OfsContextManager", manager.GetType().FullName);
        }

        [Fact]
        public void TheMainWindowOpenedAsTheStartOpensItRunsItsIdleUpdatesWithItsTabsClosesAndItsLayoutIsSaved()
        {
            const BindingFlags Hidden = BindingFlags.Static | BindingFlags.NonPublic;
            Type program = typeof(MainFrame).Assembly.GetType("Daldaren.UI.Program");
            ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local).ShutDown();
            IServices services = ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local);
            program.GetField("services", Hidden).SetValue(null, services);
            string layout = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LormeNix", "ProgramSettings",
                "Daldaren.Shared.DisplayProperties.DockedWindowLayoutSettings_00000000-0000-0000-0000-000000000000.setting");
            if (File.Exists(layout))
                File.Delete(layout);
            Exception failure = null;
            ThreadExceptionEventHandler onError = (sender, e) => { failure = e.Exception; Application.ExitThread(); };
            try
            {
                // Program.Main's steps after the licence, which the licensing stand-in refuses.
                services.StartUp();
                ApplicationFrame frame = ApplicationFrame.Instance;
                // Its one-time start-up steps are taken as done: they start the process's message listener,
                // which lives as long as the process, and the test process keeps one of its own
                // (InfrastructureIntegrationTests), which a second one on the same pipe would rob.
                typeof(ApplicationFrame).GetField("_oneTimeCommandsDone", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(frame, true);
                services.UIServices.AddLocalCommandHandlers(frame.Handlers, new AsyncExecutor());
                frame.SubscribeToAppPortal();
                services.UIServices.UIClientInitializationIsComplete();
                // The window runs its idle updates (the ribbon's among them) for a few seconds, then closes.
                var close = new System.Windows.Forms.Timer { Interval = 3000 };
                string[] tabs = null;
                close.Tick += (sender, e) =>
                {
                    close.Stop();
                    var ribbon = (RibbonControl)typeof(CommandInterface).GetField("ribbonControlMain", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frame.CommandUI);
                    tabs = ribbon.Items.OfType<RibbonTabItem>().Where(tab => tab.Visible).Select(tab => tab.Text).ToArray();
                    frame.Close();
                };
                frame.Shown += (sender, e) => close.Start();
                // An error in the close ends the loop here, so that the test fails instead of waiting.
                Application.ThreadException += onError;
                // Application.Run returns once the window has closed; then the start shuts down.
                program.GetMethod("RunMainApplicationForm", Hidden).Invoke(null, new object[] { frame });
                Assert.Null(failure);
                Assert.True(frame.IsDisposed);
                Assert.Contains("Window", tabs);
                Assert.True(File.Exists(layout));
            }
            finally
            {
                Application.ThreadException -= onError;
                program.GetField("services", Hidden).SetValue(null, null);
            }
        }
    }
}
