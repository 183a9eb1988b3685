using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using LormeNix.Configuration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Truss;
using LormeNix.Materials.Model.Costing;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.TrussMaterial;
using LormeNix.Materials.View;
using LormeNix.Materials.View.Converters;
using Prism.Events;
using Prism.Regions;
using Prism.Unity;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace Suite.Tests
{
    // Part 067 (LormeNix.Materials.View): the materials screens' module, size and cost ordering,
    // cost import and truss member rows. Its views are WPF, which does not run under Mono; the
    // classes below run without them.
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
            Assert.True(new LumberSizeComparer().Compare("1 1/2", "2x4") > 0);
        }

        private sealed class Material : MaterialHandle
        {
            public Material(Guid category) : base(new MaterialKey(category, Guid.NewGuid()), "m", "", "", null, false) { }
            public override bool IsUserDefined => false;
            public override MaterialType MaterialType => default(MaterialType);
        }

        // Job 1: by cost and by price, a material with no cost on the date sorts after a priced
        // one on either side of the comparison, and equal to another unpriced one.
        [Fact]
        public void UnpricedMaterialsSortAfterPricedOnesByCostAndByPrice()
        {
            Guid category = Guid.NewGuid();
            var date = new EffectiveDateHandle(new CostCategoryKey(Guid.NewGuid()));
            MaterialHandle priced = new Material(category), unpriced = new Material(category), other = new Material(category);
            date.ProductCostCollection[category].Add(new ProductCostHandle(category, priced.Id, CostingMethod.Normal, CostingUnitBaseType.Piece));
            foreach (MaterialSortCriteria criteria in new MaterialSortCriteria[] { new CostSortCriteria(date), new PriceSortCriteria(date) })
            {
                Assert.Equal(1, criteria.Compare(unpriced, priced));
                Assert.Equal(-1, criteria.Compare(priced, unpriced));
                Assert.Equal(0, criteria.Compare(unpriced, other));
            }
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

        // Job 4: a wastage cell shows a percent in the binding's culture and reads the edited text
        // back in that same culture, whatever the thread's culture: "12,5 %" stays 12.5, not 125.
        [Fact]
        public void WastageConvertersReadAPercentBackInTheBindingCulture()
        {
            var german = new CultureInfo("de-DE");
            CultureInfo thread = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var accumulation = new AccumulationWastageValueConverter();
                object text = accumulation.Convert(Tuple.Create(12.5, WastageType.Percent), typeof(string), null, german);
                Assert.Equal("12,5 %", text);
                Assert.Equal(Tuple.Create(12.5, WastageType.Percent), accumulation.ConvertBack(text, typeof(Tuple<double, WastageType>), null, german));
                foreach (IValueConverter converter in new IValueConverter[] { new QuantityWastageValueConverter(), new LengthWastageValueConverter() })
                {
                    text = converter.Convert(Tuple.Create(12.5f, WastageType.Percent), typeof(string), null, german);
                    Assert.Equal(Tuple.Create(12.5f, WastageType.Percent), converter.ConvertBack(text, typeof(Tuple<float, WastageType>), null, german));
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = thread;
            }
        }

        // Job 4: a member row of the truss material screen reads the fixed-size lock from the size
        // bit and writes the minimum thickness to the thickness limit, leaving the depth limit.
        [Fact]
        public void MemberRowsKeepTheSizeLockAndTheThicknessLimitApart()
        {
            var setting = new MemberLumberSettingHandle(Fixity.SetBit(Fixity.Empty, FixityTypes.FixSize, true), Guid.Empty, Guid.Empty, Fixity.OrientationOptionsEnum.Edge, 0);
            var row = new MemberLumberSettingItem(null, new List<MemberLumberSettingHandle> { setting });
            Assert.True(row.IsFixSize);
            row.MinThickness = 1.5f;
            Assert.Equal(1.5f, setting.Fixity.MinThickness);
            Assert.Equal(0f, setting.Fixity.MinDepth);
        }

        // Job 4: a bulk cost or price change. Divide takes a value of 0.0001 or more in size, as
        // typed; a smaller one or none (NaN) changes nothing.
        [Fact]
        public void BulkDivideTakesTheSmallestAllowedValueAndNothingSmaller()
        {
            MethodInfo isValid = typeof(SingleCostSelection).GetMethod("IsValidChange", BindingFlags.NonPublic | BindingFlags.Static);
            Func<float, ChangeCostingAction, bool> valid = (value, action) => (bool)isValid.Invoke(null, new object[] { value, action });
            Assert.True(valid(0.0001f, ChangeCostingAction.Divide));
            Assert.False(valid(0.00005f, ChangeCostingAction.Divide));
            Assert.False(valid(float.NaN, ChangeCostingAction.Add));
        }
    }
}
