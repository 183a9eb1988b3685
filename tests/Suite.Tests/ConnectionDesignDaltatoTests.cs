using System;
using System.Collections.Generic;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager;
using Daldaren.ServiceManager.EvteRen;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ConnectionDesign;
using LormeNix.ConnectionDesign.Daltato.NorthAmerica;
using LormeNix.LoadingDefinitions;
using Xunit;
using LoadDuration = Simpson.Product.EUCS.SelectorEngine.EUCSConnectorSchema.LoadDuration;

namespace Suite.Tests
{
    /// <summary>
    /// Part 054 (LormeNix.ConnectionDesign.Daltato.dll): the hanger engines' engine file, the EU
    /// connector load combinations (compiled into part 324) and the species rules.
    /// </summary>
    public class ConnectionDesignDaltatoTests
    {
        class Load : IBearingLoad
        {
            public LoadCaseComponent TypeOfLoad { get; set; }
            public BearingLoadDirection Direction { get; set; }
            public Vector3D PlaneDir { get; set; }
            public float PointLoadValue { get; set; }
            public IEnumerable<float> Values() => new[] { PointLoadValue };
            public int Size => System.Linq.Enumerable.Count(Values());
        }

        static T Of<T>(string name, object value) => EngineeringProcessTests.Fake<T>.Of(new Dictionary<string, object> { [name] = value });

        [Fact]
        public void The_engine_file_follows_the_region_and_is_missing_here()
        {
            ConnectorEnginePlatformHelper.Init(ConnectorDesignMethod.LsdUs);
            Assert.Equal(Environment.Is64BitOperatingSystem ? "daltatoHangerNet64.DLL" : "daltatoHangerNet32.DLL", ConnectorEnginePlatformHelper.AssemblyName);
            Assert.Null(ConnectorEnginePlatformHelper.DaltatoHangerAssembly);

            ConnectorEnginePlatformHelper.Init(ConnectorDesignMethod.LsdCan);
            Assert.EndsWith("Can.DLL", ConnectorEnginePlatformHelper.AssemblyName);

            ConnectorEnginePlatformHelper.Init(ConnectorDesignMethod.ASD);
            Assert.Equal("", ConnectorEnginePlatformHelper.AssemblyName);
            Assert.Null(ConnectorEnginePlatformHelper.DaltatoHangerAssembly);
        }

        [Theory]
        [InlineData(AreaUsageCategory.A, -3.7f)]
        [InlineData(AreaUsageCategory.G, -5.5f)]
        public void The_EU_load_combinations_factor_the_bearings_loads_by_the_floor_category(AreaUsageCategory category, float snowLeadingUplift)
        {
            var loads = new IBearingLoad[]
            {
                new Load { TypeOfLoad = LoadCaseComponent.Dead, Direction = BearingLoadDirection.Down, PointLoadValue = 10 },
                new Load { TypeOfLoad = LoadCaseComponent.Snow, Direction = BearingLoadDirection.Down, PointLoadValue = 4 },
                new Load { TypeOfLoad = LoadCaseComponent.Wind, Direction = BearingLoadDirection.Up, PointLoadValue = 6 },
            };
            var geom = new ConnectorGeom(new BearingsCollection { Of<IBearing>("GetBearingLoads", loads) }, 0);
            var code = Of<IBuildingCodeCommonEC5>("FloorAreaUsageCategory", category);
            var job = Of<IJobPortalEx>("Job", Of<IJob>("EngineeringSetup", Of<IEngineeringSetup>("BuildingCode", code)));
            var standard = Of<ILoadingStandard>("LoadCaseAssembler", new LoadCaseAssembler(
                Of<ILoadCaseFilter>("IsLoadCaseTypeSupported", true), Of<ILoadCaseLabeler>("GetLoadCaseTypeDescription", "")));

            var combinations = new BsenConnectorLoadCombinationAssembler().CalcLoadCombination(job, geom, standard);

            Assert.Equal(16, combinations.Length);
            Assert.Equal(-13.5f, combinations[0].Item1, 4);
            Assert.Equal(LoadDuration.Permanent, combinations[0].Item2);
            Assert.Equal(-19.5f, combinations[10].Item1, 4);
            Assert.Equal(LoadDuration.ShortTerm, combinations[10].Item2);
            // Uplift: the dead load unfactored against the wind, which the floor category's factor reduces.
            Assert.Equal(snowLeadingUplift, combinations[11].Item1, 4);
            Assert.Equal(LoadDuration.Instantaneous, combinations[11].Item2);
            Assert.Equal(-1f, combinations[13].Item1, 4);
            Assert.Throws<ArgumentNullException>(() => new BsenConnectorLoadCombinationAssembler().CalcLoadCombination(job, geom, null));
        }

        [Fact]
        public void The_species_rules_read_dimensional_lumber_as_sawn_and_keep_SPF_apart_from_SP()
        {
            Assert.True(MaterialUtilities.IsSpeciesDF("DF-L", MaterialClassification.DimensionalLumber));
            Assert.False(MaterialUtilities.IsSpeciesDF("DF-L", MaterialClassification.RectEwp));
            Assert.True(MaterialUtilities.IsSpeciesSP("SP", MaterialClassification.DimensionalLumber));
            Assert.False(MaterialUtilities.IsSpeciesSP("SPF", MaterialClassification.DimensionalLumber));
            Assert.True(MaterialUtilities.IsSpeciesSPF("SPF", MaterialClassification.IShape));
        }
    }
}
