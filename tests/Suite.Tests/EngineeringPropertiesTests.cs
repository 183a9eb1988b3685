using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using EngineeringProperties;
using LormeNix.Configuration;
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties;
using LormeNix.EngineeringProperties.BusinessLogic;
using LormeNix.EngineeringProperties.NorthAmerica;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Engineering properties (part 042) and its North American plug-in (part 238), which the
    /// factory loads from the program folder. No SQL Server here: a database job runs up to its
    /// transaction scope or DatabaseFactoryWrapper.CreateDatabase, whose connection to a closed
    /// loopback port fails.
    /// </summary>
    public sealed class EngineeringPropertiesTests : IDisposable
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3";

        private readonly string _root = Path.Combine(Path.GetTempPath(), "lnxengprop-" + Guid.NewGuid().ToString("N"));

        // As the materials initializer (part 159) joins the engineering properties controller.
        static EngineeringPropertiesTests()
        {
            NonEntityBCCompositeFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new EngineeringPropertiesNonEntityBCFactory() });
        }

        public EngineeringPropertiesTests()
        {
            // The default database of the program (the transaction manager's) is unreachable.
            Directory.CreateDirectory(_root);
            var ini = Path.Combine(_root, "LormeNix.ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=" + Unreachable, "DBSecondary=" + Unreachable });
            Assert.True(ConfigLibrary.SetLormeNixINILoc(ini));
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        private static void AssertStopsAtTheTransactionScope(Action job)
        {
            var error = Assert.Throws<ServiceException>(job);
            var notFound = Assert.IsType<DatabaseNotFoundException>(error.InnerException);
            Assert.IsAssignableFrom<SqlException>(notFound.InnerException);
        }

        private sealed class HingePlate : IHingePlate
        {
            public Guid Id { get; } = Guid.NewGuid();
            public Guid MaterialCategoriesId => Guid.Empty;
            public LormeNix.Materials.Common.MaterialKey Key => new LormeNix.Materials.Common.MaterialKey(Id);
            public LormeNix.Materials.Common.MaterialKey MaterialKey => Key;
            public string Name => string.Empty;
            public string OriginalName => string.Empty;
            public string Description => string.Empty;
            public bool IsObsolete => false;
            public MaterialClassType MaterialClassType => MaterialClassType.HingePlate;
            public bool IsComposite => false;
            public bool IsUserdefined => false;
            public IMaterial BaseMaterial() => this;
        }

        // Providers ---------------------------------------------------------------------------------

        [Fact]
        public void AProviderCollectionKeepsOneProviderPerStandard()
        {
            var providers = new EngineeringPropertiesProviderMetadataCollection();
            Assert.True(providers.Add(new EngineeringPropertiesProviderMetadata(typeof(HingePlatePropertiesProvider))));
            // The fasteners' provider claims the same standards (ASD, LRFD): refused.
            Assert.False(providers.Add(new EngineeringPropertiesProviderMetadata(typeof(FastenerPropertiesProvider))));

            Assert.Equal(1, providers.Count);
            Assert.Equal(typeof(HingePlatePropertiesProvider), providers[DesignStandard.Canada].ProviderType);
            Assert.Null(providers[DesignStandard.Australia]);
        }

        [Fact]
        public void ATypeThatIsNoProviderOrDeclaresNoStandardsIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new EngineeringPropertiesProviderMetadata(typeof(HingePlateProperties)));
            Assert.Throws<InvalidOperationException>(() => new EngineeringPropertiesProviderMetadata(typeof(GenericPropertiesProvider<IHingePlateProperties, HingePlateProperties, IHingePlate>)));
            // A provider that makes default records is modifiable; the others are read-only.
            Assert.False(new EngineeringPropertiesProviderMetadata(typeof(LumberPropertiesProvider)).IsReadOnly);
            Assert.True(new EngineeringPropertiesProviderMetadata(typeof(HingePlatePropertiesProvider)).IsReadOnly);
        }

        [Fact]
        public void TheFactoryServesThePlugInsStandardsAndStubsTheOthers()
        {
            var unitedStates = EngineeringPropertiesFactory.Instance.GetPropertiesForDesignCode(DesignStandard.UnitedStates);
            // The API reads the hinge plates' provider under its short class code.
            var provider = Assert.IsType<HingePlatePropertiesProvider>(unitedStates.GetProvider(MaterialClassType.HingePlate));
            Assert.Equal(DesignStandard.UnitedStates, provider.DesignCode);
            Assert.IsType<LumberPropertiesProvider>(unitedStates.GetProvider(MaterialClassType.Lumber));

            var australia = EngineeringPropertiesFactory.Instance.GetPropertiesForDesignCode(DesignStandard.Australia);
            Assert.IsNotType<HingePlatePropertiesProvider>(australia.GetProvider(MaterialClassType.HingePlate));
            Assert.True(australia.GetHingePlateProperties(new HingePlate()).IsNull);
        }

        // Import ------------------------------------------------------------------------------------

        private static DataSet HingePlateSheets(string[,] materials, params object[][] properties)
        {
            var materialTable = new DataTable(ExcelReaderHingePlates.HingePlatesTabName);
            materialTable.Columns.Add("EngPropKey");
            materialTable.Columns.Add("MaterialsId");
            for (int i = 0; i < materials.GetLength(0); i++)
            {
                materialTable.Rows.Add(materials[i, 0], materials[i, 1]);
            }

            var propertyTable = new DataTable(ExcelReaderHingePlates.IHingePlatePropertiesTabName);
            foreach (var column in new[] { "EngPropKey", "DesignCode", "EngineeringPropertyId", "Shear", "Tension", "Compression", "SheathedCompression" })
            {
                propertyTable.Columns.Add(column, typeof(object));
            }

            foreach (var row in properties)
            {
                propertyTable.Rows.Add(row);
            }

            var sheets = new DataSet();
            sheets.Tables.Add(materialTable);
            sheets.Tables.Add(propertyTable);
            return sheets;
        }

        [Fact]
        public void TwoHingePlatesOfOneKeyShareOneRecord()
        {
            string first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString(), id = Guid.NewGuid().ToString();
            var sheets = HingePlateSheets(new[,] { { "K1", first }, { "K1", second } }, new object[] { "K1", 1, id, 1200.0, 900.0, 1500.0, 1650.0 });

            var record = Assert.IsType<EngineeringPropertiesData>(Assert.Single(new HingePlatePropertiesBuilder().CreateItems(sheets)));

            Assert.Equal(new Guid(id), record.EngineeringPropertyId);
            Assert.Equal(DesignStandard.Canada, record.DesignCode);
            Assert.Equal(new[] { new Guid(first), new Guid(second) }, record.MaterialIds);
            var values = Assert.IsType<HingePlateProperties>(DesignValuesBase.FromXml(record.DesignValuesXml, record.DesignValuesTypeName));
            Assert.False(values.IsNull);
            Assert.Equal(new[] { 1200f, 900f, 1500f, 1650f }, new[] { values.Shear, values.Tension, values.Compression, values.SheathedCompression });
        }

        [Fact]
        public void TheImportRefusesANullDataSet()
        {
            Assert.Throws<ArgumentNullException>(() => new HingePlatePropertiesBuilder().CreateItems((DataSet)null));
        }

        [Fact]
        public void BlankKeysAreSkippedAndEachPropertyRowOfAKeyIsARecord()
        {
            string keyed = Guid.NewGuid().ToString();
            var sheets = HingePlateSheets(new[,] { { "K1", keyed }, { " ", Guid.NewGuid().ToString() }, { "K2", Guid.NewGuid().ToString() } },
                                          new object[] { "K1", 0, Guid.NewGuid().ToString(), 1, 1, 1, 1 },
                                          new object[] { "K1", 1, Guid.NewGuid().ToString(), 2, 2, 2, 2 },
                                          new object[] { "K3", 0, Guid.NewGuid().ToString(), 3, 3, 3, 3 });

            var records = new HingePlatePropertiesBuilder().CreateItems(sheets).Cast<EngineeringPropertiesData>().ToList();

            // K2 has no property row and K3 no material.
            Assert.Equal(new[] { DesignStandard.UnitedStates, DesignStandard.Canada }, records.Select(r => r.DesignCode).ToArray());
            Assert.All(records, r => Assert.Equal(new Guid(keyed), Assert.Single(r.MaterialIds)));
        }

        // Treatment and database --------------------------------------------------------------------

        private static LumberTreatmentTypeEnum TreatmentType(string treatment, string condition, string species)
        {
            var pick = typeof(LumberTreatmentFactorsFactory).GetMethod("GetTreatmentType", BindingFlags.Instance | BindingFlags.NonPublic);
            return (LumberTreatmentTypeEnum)pick.Invoke(LumberTreatmentFactorsFactory.Instance, new object[] { treatment, condition, species });
        }

        [Fact]
        public void DriconOnSouthernPineReadsItsFactorsFromTheServer()
        {
            Assert.Equal(LumberTreatmentTypeEnum.DriconGreenSP, TreatmentType("DRICON®", "", "SP"));
            AssertStopsAtTheTransactionScope(() => LumberTreatmentFactorsFactory.Instance.GetLumberTreatmentFactors("DRICON®", "", "SP"));
        }

        [Fact]
        public void ANullTreatmentOrConditionIsRefused()
        {
            Assert.Equal("treatment", Assert.Throws<ArgumentNullException>(() => LumberTreatmentFactorsFactory.Instance.GetLumberTreatmentFactors(null, "", "SP")).ParamName);
            Assert.Equal("condition", Assert.Throws<ArgumentNullException>(() => LumberTreatmentFactorsFactory.Instance.GetLumberTreatmentFactors("DRICON®", null, "SP")).ParamName);
        }

        [Fact]
        public void TreatmentsMatchInAnyCaseAndSpeciesExactly()
        {
            Assert.Equal(LumberTreatmentTypeEnum.DriconGreenOther, TreatmentType("dricon®", "", "sp"));
            Assert.Equal(LumberTreatmentTypeEnum.PyroGuardSP, TreatmentType("Pyro-Guard®", "", "SPF"));
            Assert.Equal(LumberTreatmentTypeEnum.Timbereco2000WithCure, TreatmentType("t", "g", null));
            Assert.Equal(LumberTreatmentTypeEnum.Timbereco2000, TreatmentType("T", "", null));
            Assert.Equal(LumberTreatmentTypeEnum.None, TreatmentType("CCA", "", "SP"));
        }

        [Fact]
        public void TreatmentFactorsScaleTheLumberDesignValues()
        {
            var lumber = new RectangularShapeProperties { BendingDesignValueFb = 1000f, TensionParallelToGrain = 600f, ModulusOfElasticityEx = 1600000f };
            lumber.ApplyLumberTreatmentFactors(new LumberTreatmentFactors(LumberTreatmentTypeEnum.DriconGreenSP, 0.9f, 1f, 0.8f, 1f, 1f, 0.95f, 1f, 1f, 1f, 1f, 1f));
            Assert.Equal(new[] { 900f, 480f, 1520000f }, new[] { lumber.BendingDesignValueFb, lumber.TensionParallelToGrain, lumber.ModulusOfElasticityEx });
            Assert.Throws<ArgumentNullException>(() => lumber.ApplyLumberTreatmentFactors(null));
        }

        [Fact]
        public void AMaterialsPropertiesAreReadFromTheServerAndNoMaterialGivesTheNullRecord()
        {
            var provider = new HingePlatePropertiesProvider();
            Assert.True(provider.GetProperties(null).IsNull);
            AssertStopsAtTheTransactionScope(() => provider.GetProperties(new HingePlate()));
            AssertStopsAtTheTransactionScope(() => EngPropManagerBC.GetEngProperties(Guid.NewGuid(), MaterialClassType.Lumber, DesignStandard.UnitedStates));
        }

        [Fact]
        public void TheControllerChecksItsArgumentsBeforeTheDatabase()
        {
            var bc = (INonEntityBC)NonEntityBCMapper.Instance.GetNonEntityBC(DataContextBuilder.Create(Unreachable), nameof(EngPropBC));
            Assert.Throws<ArgumentException>(() => bc.ExecuteNonEntityBCMethod(EngPropBC.CustomFunction.GetLumberTreatmentFactors, "DRICON®"));
            var error = Assert.Throws<DatabaseNotFoundException>(() => bc.ExecuteNonEntityBCMethod(EngPropBC.CustomFunction.GetLumberTreatmentFactors, (int)LumberTreatmentTypeEnum.DriconGreenSP));
            Assert.IsAssignableFrom<SqlException>(error.InnerException);
        }
    }
}
