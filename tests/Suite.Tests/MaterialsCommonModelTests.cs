using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Common.Truss;
using LormeNix.Materials.Model;
using LormeNix.Materials.Model.Costing;
using Xunit;

namespace Suite.Tests
{
    // Parts 160 (LormeNix.Materials.Common) and 161 (LormeNix.Materials.Model). No SQL Server here:
    // saving the data-sync events runs up to DatabaseFactoryWrapper.CreateDatabase, whose
    // connection to a closed loopback port fails.
    public sealed class MaterialsCommonModelTests : IDisposable
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Materials;Connect Timeout=3";

        private readonly string _root = Path.Combine(Path.GetTempPath(), "lnxmat-" + Guid.NewGuid().ToString("N"));

        public MaterialsCommonModelTests()
        {
            Directory.CreateDirectory(_root);
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        // Data-sync log -------------------------------------------------------------------------

        [Fact]
        public void ChangedItemsAreSavedOneRowEachAndTheSaveStopsAtTheServer()
        {
            Guid org = Guid.NewGuid(), provider = Guid.NewGuid();
            var info = new DataSyncInfo(org);
            foreach (string item in new[] { "a", "b", "a" })
            {
                info.BeginChanges(provider, item);
                info.SetHasChanges();
                info.EndChanges();
            }
            // A section closed without SetHasChanges records nothing.
            info.BeginChanges(provider, "unchanged");
            info.EndChanges();
            info.AddValue(Guid.NewGuid(), Guid.NewGuid(), "c");

            Assert.Equal(new[] { "a", "b" }, info.Ids[provider][org].OrderBy(s => s));

            // The rows handed to [LormeNix].[Save_DataSyncEvents]: organization, provider, item.
            var table = (DataTable)typeof(DataSyncEventManager)
                .GetMethod("CreateTableForSave", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { info });
            Assert.Equal(3, table.Rows.Count);
            Assert.Equal(new[] { "ID1", "ID2", "String" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            DataRow first = table.Select("String = 'a'").Single();
            Assert.Equal(org, first["ID1"]);
            Assert.Equal(provider, first["ID2"]);

            IDataContext context = DataContextBuilder.Create(Unreachable);
            var error = Assert.Throws<DatabaseNotFoundException>(() => DataSyncEventManager.SaveEvents(context, info));
            Assert.IsAssignableFrom<SqlException>(error.InnerException);

            // Nothing recorded: no server call at all.
            DataSyncEventManager.SaveEvents(context, new DataSyncInfo(org));
            Assert.Throws<ArgumentNullException>(() => DataSyncEventManager.SaveEvents(null, info));
        }

        [Fact]
        public void UnbalancedOrInvalidSectionsAreRefused()
        {
            var info = new DataSyncInfo(Guid.NewGuid());
            Assert.Throws<InvalidOperationException>(() => info.SetHasChanges());
            Assert.Throws<InvalidOperationException>(() => info.EndChanges());

            // A refused argument leaves no section open.
            Assert.Throws<ArgumentException>(() => info.BeginChanges(Guid.Empty, "a"));
            Assert.Throws<ArgumentNullException>(() => info.BeginChanges(Guid.NewGuid(), null));
            Assert.Throws<InvalidOperationException>(() => info.EndChanges());

            info.BeginChanges(Guid.NewGuid(), "a");
            Assert.Throws<InvalidOperationException>(() => info.BeginChanges(Guid.NewGuid(), "b"));
            Assert.Throws<ArgumentException>(() => new DataSyncInfo(Guid.Empty));
        }

        // Odd-size ids --------------------------------------------------------------------------

        [Fact]
        public void PlainOddSizesMapToOneIdAndTreatedOrCamberedOnesToANewIdEachCall()
        {
            Guid parent = Guid.NewGuid();
            Guid id = OddSizeMaterialHelper.GenerateOddSizeId(parent, 3.499f, 5.5f, OddSizeTreatmentType.None, false);

            Assert.Equal(OddSizeMaterialHelper.GenerateOddSizeId(parent, 3.5f, 5.5f, OddSizeTreatmentType.None, false), id);
            Assert.Equal('2', id.ToString("N")[12]);
            Assert.NotEqual(OddSizeMaterialHelper.GenerateOddSizeId(parent, 3.49f, 5.5f, OddSizeTreatmentType.None, false), id);
            Assert.NotEqual(OddSizeMaterialHelper.GenerateOddSizeId(Guid.NewGuid(), 3.5f, 5.5f, OddSizeTreatmentType.None, false), id);

            Assert.NotEqual(OddSizeMaterialHelper.GenerateOddSizeId(parent, 3.5f, 5.5f, OddSizeTreatmentType.ACQ, false),
                            OddSizeMaterialHelper.GenerateOddSizeId(parent, 3.5f, 5.5f, OddSizeTreatmentType.ACQ, false));
            Assert.NotEqual(OddSizeMaterialHelper.GenerateOddSizeId(parent, 3.5f, 5.5f, OddSizeTreatmentType.None, true),
                            OddSizeMaterialHelper.GenerateOddSizeId(parent, 3.5f, 5.5f, OddSizeTreatmentType.None, true));
        }

        // Cost-price import file ----------------------------------------------------------------

        private string WriteCostFile(int version, string categories)
        {
            string path = Path.Combine(_root, Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, $"<MatCost Version=\"{version}\">{categories}</MatCost>");
            return path;
        }

        private static string Category(string name, string dates = "<EffectiveDate Date=\"2024-03-01T00:00:00\"><MaterialCategory Name=\"Lumber\"><Material PartCode=\"P1\" CostPer=\"Piece\" Price=\"2\" Cost=\"1\" /></MaterialCategory></EffectiveDate>")
            => $"<CostCategory Name=\"{name}\">{dates}</CostCategory>";

        [Fact]
        public void BlankAndDuplicateCostCategoriesAreDroppedWithOneWarningEach()
        {
            string path = WriteCostFile(1, Category("Retail") + Category(" ") + Category("Retail") + Category("") + Category("Retail"));

            CostImportModel model = CostImportModel.Deserialize(path, out CostImportModel.ValidationIssueTracker issues);

            CostCategoryModel kept = Assert.Single(model.CostCategories);
            Assert.Equal("Retail", kept.Name);
            Assert.Equal("P1", kept.EffectiveDates.Single().MaterialCategories.Single().Materials.Single().PartCode);
            Assert.Equal(new[] { Resource.ImportFile_BlankCostCategories, Resource.ImportFile_DuplicateCostCategories }, issues.Warnings);
        }

        [Fact]
        public void AnUnsupportedVersionGivesNoModelAndAMissingFileOneWarning()
        {
            Assert.Null(CostImportModel.Deserialize(WriteCostFile(2, Category("Retail")), out var future));
            Assert.Equal(new[] { string.Format(Resource.ImportFile_FutureVersion, 2, 1) }, future.Warnings);
            Assert.Null(CostImportModel.Deserialize(WriteCostFile(0, Category("Retail")), out var old));
            Assert.Equal(new[] { string.Format(Resource.ImportFile_VersionTooOld, 0, 1) }, old.Warnings);

            string missing = Path.Combine(_root, "missing.xml");
            Assert.Null(CostImportModel.Deserialize(missing, out var failed));
            Assert.StartsWith(string.Format(Resource.ImportFile_Failure, missing, "").TrimEnd(), Assert.Single(failed.Warnings));
        }

        [Fact]
        public void InvalidDatesAndMaterialsAreDroppedAndAnEmptiedLevelIsReported()
        {
            const string dates =
                "<EffectiveDate Date=\"2024-03-01T08:00:00\"><MaterialCategory Name=\"Lumber\">" +
                "<Material PartCode=\"P1\" CostPer=\"Piece\" StockLength=\" 120 \" Usage=\"Regular\" />" +
                "<Material PartCode=\"P1\" CostPer=\"Piece\" StockLength=\"120\" Usage=\"Regular\" />" +
                "<Material PartCode=\"P1\" CostPer=\"Piece\" StockLength=\"144\" Usage=\"Regular\" />" +
                "<Material PartCode=\"P2\" CostPer=\"None\" />" +
                "<Material PartCode=\"P3\" CostPer=\"Length\" StockLength=\"96\" Usage=\"None\" />" +
                "</MaterialCategory></EffectiveDate>" +
                "<EffectiveDate Date=\"2024-03-01T17:00:00\"><MaterialCategory Name=\"Lumber\"><Material PartCode=\"P9\" CostPer=\"Piece\" /></MaterialCategory></EffectiveDate>" +
                "<EffectiveDate><MaterialCategory Name=\"Lumber\" /></EffectiveDate>" +
                "<EffectiveDate Date=\"2024-04-01T00:00:00\"><MaterialCategory Name=\"Sheets\"><Material PartCode=\"\" CostPer=\"Piece\" /></MaterialCategory></EffectiveDate>";
            string path = WriteCostFile(1, Category("Retail", dates));

            CostImportModel model = CostImportModel.Deserialize(path, out var issues);

            var days = model.CostCategories.Single().EffectiveDates;
            Assert.Equal(new[] { new DateTime(2024, 3, 1), new DateTime(2024, 4, 1) }, days.Select(d => d.Date));
            Assert.Equal(new[] { " 120 ", "144" }, days[0].MaterialCategories.Single().Materials.Select(m => m.RawStockLength));
            Assert.Empty(days[1].MaterialCategories.Single().Materials);
            Assert.Equal(new[]
            {
                Resource.ImportFile_DuplicateMaterials, Resource.ImportFile_InvalidMaterials,
                Resource.ImportFile_DuplicateEffectiveDates, Resource.ImportFile_BlankEffectiveDates,
                Resource.ImportFile_NoMaterials
            }, issues.Warnings);
        }

        // Lumber fixity ---------------------------------------------------------------------------

        [Fact]
        public void EdgewiseAndFlatwiseFixingAreReportedEachByItsOwnFlag()
        {
            var edgewise = new Fixity(FixityTypes.FixEdgewise);
            var flatwise = Fixity.SetBit(edgewise, FixityTypes.FixOrient, false);
            flatwise = Fixity.SetBit(flatwise, FixityTypes.FixFlatwise, true);

            Assert.Equal(new[] { true, false }, new[] { edgewise.IsFixEdgewise, edgewise.IsFixFlatwise });
            Assert.Equal(new[] { false, true }, new[] { flatwise.IsFixEdgewise, flatwise.IsFixFlatwise });
        }

        // Accumulation rules --------------------------------------------------------------------

        [Fact]
        public void RangePropertiesReadBackFromTheirXmlAreEqualInAnyCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Guid formula = Guid.NewGuid();
                var props = new RangeProperties(1.25, 3.0000001, formula, 2.5, WastageTypeEnum.Percent, 12.5);

                var read = new RangeProperties(props.ToXml(), formula);

                Assert.Equal(props, read);
                Assert.True(props == read);
                Assert.Equal(WastageTypeEnum.Percent, read.WastageType);
                // The formula is not in the XML: the caller's id is taken.
                Assert.NotEqual(props, new RangeProperties(props.ToXml(), Guid.NewGuid()));
                Assert.Equal(new RangeProperties(), new RangeProperties(null, formula));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ARangeRuleKeepsItsOwnCopyAndComparesByValue()
        {
            Guid id = Guid.NewGuid();
            var props = new RangeProperties(0, 10, Guid.Empty, 12, WastageTypeEnum.None, 0);
            var rule = new RangeRule(id, "Short", 1, props);

            Assert.NotSame(props, rule.Properties);
            Assert.Same(rule.Properties, ((LormeNix.MaterialManagement.BusinessInterfaces.Accumulation.IAccumulationRule)rule).Properties);
            Assert.True(rule.Same(new RangeRule(id, "Short", 1, new RangeProperties(props))));
            Assert.False(rule.Same(new RangeRule(id, "Short", 1, new RangeProperties(0, 10, Guid.Empty, 14, WastageTypeEnum.None, 0))));
            Assert.False(rule.Same(new RangeRule(id, "Short", 2, props)));
        }
    }
}
