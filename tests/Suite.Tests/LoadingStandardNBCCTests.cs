using System;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.LoadingStandards.NBCC;
using Daldaren.LoadingStandards.NBCC.Wind;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.LoadingDefinitions;
using Xunit;

namespace Suite.Tests
{
    // Part 209 (LoadingStandardNBCC.dll): the NBCC loading standard, found by the loading standard
    // lookup among the installed loading standard components, and the wind and snow zones it makes.
    public sealed class LoadingStandardNBCCTests
    {
        public LoadingStandardNBCCTests()
        {
            LormeNix.Foundation.Units.UnitsAPI.Instance.SetInternalUnits(LormeNix.Foundation.Units.InternalUnits.Imperial);
        }

        private sealed class RoofPlane : IRoofEnvelopePolygon
        {
            public RoofPlane(Polygon3DImmutable polygon) { Polygon = polygon; }
            public Polygon3DImmutable Polygon { get; }
            public EntityCollection Supporters { get; } = new EntityCollection();
            public Daldaren.Entity.RoofLineType[] LineTypes { get; } = new Daldaren.Entity.RoofLineType[0];
            public System.Collections.Generic.List<IEnvelopeLoadObstruction> EnvelopeLoadObstructionCollection { get; } = new System.Collections.Generic.List<IEnvelopeLoadObstruction>();
        }

        private static float Meters(float m) => UnitsFactory.DefaultInstance.DistanceToInternal(m, Units.LengthUnits.Meters);

        private static float Psf(float p) => UnitsFactory.DefaultInstance.PressureToInternal(p, Units.PressureUnits.lb_ft2);

        private static LoadingStandardPropertiesNBCC Properties()
        {
            return new NBCCPart9ResidentialLoadingStandard2015Properties { WindVelocityPressure = Psf(10), GroundSnowLoad = Psf(40) };
        }

        // A 30 degree roof plane rising to the north (it faces south), low enough that Ce is that of 6 m.
        private static BuildingEnvelope Envelope()
        {
            float run = Meters(3), rise = (float)(run * Math.Tan(Math.PI / 6));
            var roof = Polygon3DImmutable.Create(new Point3D(0, 0, 0), new Point3D(2 * run, 0, 0), new Point3D(2 * run, run, rise), new Point3D(0, run, rise));
            var size = new StructuralSize { EastWestLength = 2 * run, NorthSouthLength = 2 * run };
            return new BuildingEnvelope(size, new IRoofEnvelopePolygon[] { new RoofPlane(roof) });
        }

        private static float Pressure(WindZoneEntity zone, Direction wind, int index = 0)
        {
            return zone.PressureCases.Single(pc => pc.PressureCaseType.IsEqual(NBCCWindPressureCaseType.GetInstance(wind)))
                .GetPressureZoneDivisions().Single().GetPressures()[index].PressureValue;
        }

        [Fact]
        public void TheLookupFindsTheNBCCStandardWhichComputesTheRoofsWindAndSnowZones()
        {
            LoadingStandardPropertiesNBCC properties = Properties();
            ILoadingStandard standard = LoadingStandardLookup.CreateLoadingStandard(properties);
            Assert.NotNull(standard);
            Assert.Equal(properties.LoadingStandardName, standard.DisplayName);

            var wind = standard.CreateWindZones(Envelope()).ToList();
            // The external zone first, then the internal one, each with a case a cardinal direction.
            Assert.Equal(2, wind.Count);
            Assert.All(wind, zone => Assert.Equal(4, zone.PressureCases.Length));
            // p = Iw q Ce Ct CpCg: facing a south wind the plane is windward (CpCg 0.4 at 30
            // degrees), facing away from a north wind leeward (-0.8), and inside Cgi Cpi is 0.6 and -0.9.
            float basic = (float)(properties.ImportanceWindStr * Psf(10) * Math.Pow(0.6, 0.2) * properties.TopographicFactorWind);
            Assert.Equal(basic * 0.4f, Pressure(wind[0], Direction.South), 3);
            Assert.Equal(basic * -0.8f, Pressure(wind[0], Direction.North), 3);
            // Along the ridge it is an end zone: 3e (-1.0) for an east wind, 2e (-2.0) for a west one.
            Assert.Equal(basic * -1.0f, Pressure(wind[0], Direction.East), 3);
            Assert.Equal(basic * -2.0f, Pressure(wind[0], Direction.West), 3);
            Assert.Equal(basic * 0.6f, Pressure(wind[1], Direction.North, 0), 3);
            Assert.Equal(basic * -0.9f, Pressure(wind[1], Direction.North, 1), 3);

            // Snow: the balanced zone and the unbalanced one.
            Assert.Equal(2, standard.CreateSnowZones(Envelope()).Count());
        }

        [Fact]
        public void TheStandardsFilterOffersTheCasesOfItsProperties()
        {
            LoadingStandardPropertiesNBCC properties = Properties();
            ILoadCaseFilter filter = LoadingStandardLookup.CreateLoadingStandard(properties).LoadCaseAssembler.LoadCaseFilter;
            Assert.True(filter.IsLoadCaseTypeSupported(LoadCaseType.Snow_S));
            Assert.True(filter.IsLoadCaseTypeSupported(LoadCaseType.Rain_R));
            Assert.True(filter.IsLoadCaseTypeSupported(LoadCaseType.Wind_Primary_North));
            Assert.False(filter.IsLoadCaseTypeSupported(LoadCaseType.StandbyPower_Pe));
            Assert.False(filter.IsLoadCaseTypeSupported(LoadCaseType.TimberFire_Fa));
            Assert.False(filter.IsLoadCaseTypeSupported(LoadCaseType.Tornado_I_Vz));
            // The diagonal primary wind cases only with four wind directions.
            Assert.True(filter.IsLoadCaseTypeSupported(LoadCaseType.Wind_Primary_NorthEast));
            properties.WindDirectionCount = NumberOfWindDirections.Eight;
            Assert.False(filter.IsLoadCaseTypeSupported(LoadCaseType.Wind_AlternativePrimary_NorthEast));
            // No ground snow, no snow case.
            properties.GroundSnowLoad = 0;
            Assert.False(filter.IsLoadCaseTypeSupported(LoadCaseType.Snow_S));
        }

        [Fact]
        public void NoStandardForNoPropertiesAndTheNBCCFactoryRefusesOthers()
        {
            Assert.Null(LoadingStandardLookup.CreateLoadingStandard(null));
            Assert.Null(new NBCCLoadingStandardFactory().CreateLoadingStandard(new ASCE722Properties()));
        }
    }
}
