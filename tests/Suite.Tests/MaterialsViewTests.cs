using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Configuration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Model.Costing;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View;
using Prism.Events;
using Prism.Regions;
using Prism.Unity;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace Suite.Tests
{
    // Part 067 (LormeNix.Materials.View): the materials screens' module, size ordering and cost
    // import. Its views are WPF, which does not run under Mono; the classes below run without them.
    public sealed class MaterialsViewTests
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Materials;Connect Timeout=3";

        // Runs in a domain of its own: the ini location and the components set up are kept for
        // the life of the process.
        public sealed class ModuleProgram : MarshalByRefObject
        {
            public string Initialize(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                var container = new UnityContainerExtension();
                container.Instance.RegisterInstance<IRegionManager>(new RegionManager());
                container.Instance.RegisterInstance<IEventAggregator>(new EventAggregator());
                new MMSModule().RegisterTypes(container);
                try
                {
                    container.Instance.Resolve<MMSPresentationManager>();
                    return "resolved";
                }
                catch (Exception error)
                {
                    string trace = error.ToString();
                    return error.GetBaseException().GetType().Name + " " + trace.Contains("MMSController..cctor") + " " + trace.Contains("MaterialApi..cctor") + " " + trace.Contains("DBVersionChecker.TestDbConnection");
                }
            }
        }

        private static DataHandle UnreachableData()
        {
            var source = new V4Handle("SQL Server", Unreachable, 30, DataContextBuilder.Create(Unreachable));
            return new DataHandle(source.Name, source.Initialize());
        }

        // Job 1: sizes order by width, then depth; text that is no size sorts after them as text.
        [Fact]
        public void LumberSizesSortByWidthThenDepthAndOtherTextAfterThem()
        {
            var sizes = new List<string> { "2x6", "4x2", "abc", "2x4" };
            sizes.Sort(new LumberSizeComparer());
            Assert.Equal(new[] { "2x4", "2x6", "4x2", "abc" }, sizes);
            Assert.False(LumberSizeComparer.TryParse("2x4x6", out float width, out float depth));
            Assert.True(new LumberSizeComparer().Compare("2X10", "2x4") > 0);
        }

        // Job 2: the importer checks its arguments, then the file (part 161); an unsupported
        // version updates nothing and leaves the data handle unread. A supported file goes on to
        // the selected block's cost categories, which the screen has read from the server when the
        // organization was selected: with none selected here there is no block.
        [Fact]
        public void CostImportChecksItsArgumentsAndTheFileBeforeTheSelectedBlock()
        {
            var importer = new XmlCostImporter();
            Assert.Equal("data", Assert.Throws<ArgumentNullException>(() => importer.ImportMaterialsCosts(null, "costs.xml", out _)).ParamName);
            DataHandle data = UnreachableData();
            Assert.Equal("filePath", Assert.Throws<ArgumentNullException>(() => importer.ImportMaterialsCosts(data, " ", out _)).ParamName);

            string file = Path.Combine(Path.GetTempPath(), "lnxcosts-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                File.WriteAllText(file, "<MatCost Version=\"2\" />");
                Assert.False(importer.ImportMaterialsCosts(data, file, out CostImportModel.ValidationIssueTracker issues));
                Assert.Single(issues.Warnings);

                File.WriteAllText(file, "<MatCost Version=\"1\" />");
                Assert.Null(data.SelectedBlockHandle);
                var error = Assert.Throws<NullReferenceException>(() => importer.ImportMaterialsCosts(data, file, out issues));
                Assert.Contains("XmlCostImporter.UpdateCostsFromImport", error.StackTrace);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // Job 3: the controller and the presentation manager are registered as singletons.
        [Fact]
        public void TheModuleRegistersTheControllerAndPresentationManagerAsSingletons()
        {
            Assert.Throws<ArgumentNullException>(() => new MMSModule().RegisterTypes(null));
            var container = new UnityContainerExtension();
            new MMSModule().RegisterTypes(container);
            var singletons = container.Instance.Registrations.Where(r => r.LifetimeManager is ContainerControlledLifetimeManager).Select(r => r.RegisteredType).ToList();
            Assert.Contains(typeof(MMSController), singletons);
            Assert.Contains(typeof(MMSPresentationManager), singletons);
        }

        // Job 3: OnInitialized first hands the module's types to the presentation manager, which
        // loads every view type (WPF, which does not run under Mono: followed through the code).
        // Outside the materials shell it then resolves the presentation manager from the registered
        // types; the controller's data handle starts MaterialApi.Instance, whose start-up stops at
        // the database check with no server (DBVersionChecker.TestDbConnection).
        [Fact]
        public void ThePresentationManagersControllerStartsTheMaterialsApiWhichStopsAtTheServer()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxmms-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            try
            {
                AppDomain domain = AppDomain.CreateDomain("materials screens", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var program = (ModuleProgram)domain.CreateInstanceAndUnwrap(typeof(ModuleProgram).Assembly.FullName, typeof(ModuleProgram).FullName);
                Assert.Equal("SqlException True True True", program.Initialize(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
